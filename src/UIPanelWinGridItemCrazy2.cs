/*
 * Idiom item in the win panel's list. SetWord stores the word and shows its text, and a click
 * opens the explain panel for it. ClickShowExplain always shows the add button, while ClickExplain
 * lets the caller pick the delete button instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelWinGridItemCrazy2 : MonoBehaviour
{
    public Text textIdiom;

    private Word mWord;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Must be called before either click handler, since both pass mWord to the explain panel.
    /// </summary>
    public void SetWord(Word word)
    {
        mWord = word;
        textIdiom.text = this.mWord.word;
    }

    public void ClickShowExplain()
    {
        GameObject explainPanel = UIManager.OpenUI("PanelExplain", false);
        UIPanelExplainCrazy2 panelExplain = explainPanel.GetComponent<UIPanelExplainCrazy2>();
        panelExplain.SetWord(mWord);
        panelExplain.SetDelete(false);
    }

    public void ClickExplain(bool bDelete)
    {
        GameObject explainPanel = UIManager.OpenUI("PanelExplain", false);
        UIPanelExplainCrazy2 panelExplain = explainPanel.GetComponent<UIPanelExplainCrazy2>();
        panelExplain.SetWord(mWord);
        panelExplain.SetDelete(bDelete);
    }
}
