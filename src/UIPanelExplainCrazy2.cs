/*
 * Shows a word's title, pronunciation, explanation and source, and lets the player add the word to
 * the new-word book or remove it. SetWord must run before the add or delete handlers, since both
 * read mWord.word. SetDelete toggles which of the two buttons is visible. Each handler ends by
 * switching to the opposite button, whatever the book held before.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelExplainCrazy2 : UIPanelBase
{
    private Word mWord;

    public Text textTitle;
    public Text textPron;
    public Text textExplain;
    public Text textSource;

    public GameObject objDeleteBtn;
    public GameObject objAddBtn;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetWord(Word _word)
    {
        mWord = _word;
        textTitle.text = mWord.word;
        textPron.text = mWord.pron;
        textExplain.text = mWord.expl;
        textSource.text = mWord.source;
    }

    public void SetDelete(bool bDelete = false)
    {
        // If either button reference is missing, neither is toggled.
        if(objDeleteBtn!=null && objAddBtn != null)
        {
            
            if (bDelete)
            {
                objDeleteBtn.SetActive(true);
                objAddBtn.SetActive(false);
            }
            else
            {
                objDeleteBtn.SetActive(false);
                objAddBtn.SetActive(true);
            }
        }
    }



    public void AddToNewWordBook()
    {
        // Adding a word already in the book only shows a hint; no second copy is stored.
        if (NewWordBookMgr.getInstance().HasWord(mWord.word))
        {
            UIHintMessage.Show("已加入生词本", 1f);
        }
        else
        {
            NewWordBookMgr.getInstance().AddWord(mWord.word);
            UIHintMessage.Show("添加成功", 1f);
        }
        SetDelete(true);
    }

    public void DeleteNewWordBook()
    {
        // Deleting a word that is not in the book shows a not-found hint, yet the add button still
        // appears afterward.
        if (NewWordBookMgr.getInstance().HasWord(mWord.word))
        {
            NewWordBookMgr.getInstance().Delete(mWord.word);
            UIHintMessage.Show("删除生词成功", 1f);
        }
        else
        {
            UIHintMessage.Show("未找到", 1f);
        }
        SetDelete(false);
    }




}
