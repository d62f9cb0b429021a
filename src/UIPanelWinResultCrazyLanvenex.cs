/*
 * Win-result panel: each enable shows the finished level and its progress, advances the saved
 * current level by one and lists the level's idioms. Past level 10, every fifth level also plays a
 * full-screen ad. The next-level button spends one energy and loads nextLevel after an animation.
 * Debug settings show the idiom panel from the start, and otherwise ClickView toggles it. Each
 * frame, a hint shows how far the score is from the 30-yuan threshold.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelWinResultCrazyLanvenex : UIPanelBase
{
    public GameObject objEnergy;
    public GameObject objEnergyBtn;
    public Scrollbar scrollbar;
    public Text textPercent;
    public Text levelText;
    public Text textHintWithDraw;

    /// <summary>
    /// curLevel is the level just won, and nextLevel is curLevel + 1, which OnEnable saves as the
    /// current level.
    /// </summary>
    int curLevel;
    int nextLevel;

    List<GameObject> listIdiom = new List<GameObject>();
    public GameObject prefabGridItem;
    public Transform rootContent;

    public GameObject objMiddlePanel;
    public GameObject objMiddleBG;

    // Use this for initialization
    void Start()
    {
        CheckState();

        if (SettingsData.IsDebug())
        {
            objMiddlePanel.SetActive(true);
            objMiddleBG.SetActive(false);
        }
        else
        {
            objMiddlePanel.SetActive(false);
            objMiddleBG.SetActive(true);
        }
    }

    void OnDestroy()
    {
    }

    private void OnEnable()
    {
        // The level is read before SetCurrentLevel, so enabling the panel twice advances the saved
        // level twice.
        curLevel = UserData.GetCurrentLevel();
        levelText.text = string.Format("第<color=#ffb300><size=45>{0}</size></color>关", curLevel);
        textPercent.text = WordDataManager.Instance.GetCurrentLevelPercent(curLevel) + "%";
        scrollbar.value = WordDataManager.Instance.GetCurrentLevelProgress(curLevel);

        nextLevel = curLevel + 1;
        UserData.SetCurrentLevel(nextLevel);

        UmengAPI.getInstance().StartLevel(UserData.GetCurrentLevel().ToString());

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_WIN_OPEN, 1);
        // 更新关卡详情
        RefreshMiddlePanel();

        // Levels 15 and 20 play the ad, for example, while levels 5 and 10 do not.
        if (curLevel > 10 && curLevel % 5 == 0)
        {
            ADManager.ShowFullVideo();
        }
    }

    private void OnDisable()
    {
        UIEffectManager.Instance.ShowEffectYellow(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (textHintWithDraw != null)
        {
            // Score divided by 100 counts as money, and remain is 3000 minus that, floored at 0.
            // For example, score 250000 gives 2500 and a remain of 500.
            int remain = Mathf.Max(0, 3000 - UserData.GetTotalScore() / 100);
            textHintWithDraw.text = string.Format("距离30元提现额度还差<color=red>{0}</color>元", MyUtility.getMoneyStringWithoutYuan(remain));
        }
    }

    /// <summary>
    /// 点击下一关按钮
    /// </summary>
    public void ClickNextLevel()
    {
        // This follows the same energy rule as the main panel. The animation callback loads
        // nextLevel, reports its start again and may show the envelope banner hint on the game
        // panel.
        if (UserData.GetEnergy() <= 0)
        {
            UIManager.OpenUI("PanelEnergyEmpty", false);
            return;
        }
        UserData.RemoveEnergy(1);
        MyUtility.PlayMoveAnimator(objEnergy, objEnergyBtn.transform, () =>
        {
            WordGameMgr.Instance.LoadLevel(nextLevel, true);
            UmengAPI.getInstance().StartLevel(nextLevel.ToString());

            UIBannerRedbagHint.CheckShowRedbagHint(UIPanelGame.Instance.gameObject);
        }, 0.5f);
    }

    /// <summary>
    /// 点击领取按钮，注意一定要添加参数，消息过来
    /// </summary>
    /// <param name="intParam"></param>
    /// <param name="strParam"></param>
    public void OnEventAddEnergy(int intParam, string strParam)
    {
        // Energy grows by ENERGY_COUNT_PER_TIME only inside the animation callback, not at the
        // moment of the call.
        MyUtility.PlayScaleAnimator(objEnergy, objEnergy.transform, () =>
        {
            UserData.AddEnergy(UserData.ENERGY_COUNT_PER_TIME);
        }, 2.0f, 0.5f);
    }

    /// <summary>
    /// 返回首页
    /// </summary>
    public void ClickGoMain()
    {
        UIManager.OpenUI("PanelMain", true);
    }



    void AddCoin()
    {

    }

    void AddCash()
    {

    }

    /// <summary>
    /// Old rows are destroyed first. Idioms with no explanation found are skipped, so there can be
    /// fewer rows than idioms.
    /// </summary>
    void RefreshMiddlePanel()
    {
        RemoveAll();
        List<string> listIdiom = WordDataManager.Instance.GetLevelInfo(curLevel).idiom;
        for (int i = 0; i < listIdiom.Count; i++)
        {
            Word word = WordDataManager.Instance.GetWordExplain(listIdiom[i]);
            if (word != null)
            {
                GameObject go = CreateWordGridItem(word);

                this.listIdiom.Add(go);
            }

        }

    }

    void RemoveAll()
    {
        for (int i = 0; i < listIdiom.Count; i++)
        {
            GameObject.Destroy(listIdiom[i]);
        }
        listIdiom.Clear();
    }

    GameObject CreateWordGridItem(Word word)
    {
        GameObject go = GameObject.Instantiate(prefabGridItem, rootContent);
        UIPanelWinGridItemCrazy2 item = go.GetComponent<UIPanelWinGridItemCrazy2>();
        item.SetWord(word);
        go.SetActive(true);

        return go;
    }

    public void ClickView()
    {
        objMiddlePanel.SetActive(!objMiddlePanel.activeSelf);
    }
}
