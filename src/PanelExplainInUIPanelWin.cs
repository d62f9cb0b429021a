/*
 * SetCurrentLevel looks up each idiom of the level in WordDataManager and joins the word, the
 * pronunciation in brackets and the meaning into one text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 过关界面里的成语解释：本关每个成语的拼音和释义
/// </summary>
public class PanelExplainInUIPanelWin : MonoBehaviour
{
    public Text textExplain;

    public void SetCurrentLevel(int level)
    {
        string str = "";
        List<string> listIdiom = WordDataManager.Instance.GetLevelInfo(level).idiom;
        for (int i = 0; i < listIdiom.Count; i++)
        {
            Word word = WordDataManager.Instance.GetWordExplain(listIdiom[i]);
            // Idioms with no explanation entry are left out, and a level with no idioms leaves the
            // text empty.
            if (word != null)
            {
                str += string.Format("{0} [{1}]\n{2}\n", word.word, word.pron, word.expl);
            }
        }
        textExplain.text = str;
    }
}
