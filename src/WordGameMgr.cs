using com.ootii.Messages;
using UnityEngine;

/// <summary>
/// 关卡流程：加载关卡、打开 PanelGame、过关后交给 PanelWin。
/// bCloseAll is passed to UIManager.OpenUI: the main panel and PanelWin replace everything,
/// the ready-start panel and the Crazy2 win panel put the game on top of the open panels.
/// </summary>
public class WordGameMgr
{
    private static WordGameMgr instance;

    public static WordGameMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WordGameMgr();
                // 已领取的红包记录
                UserData.InitRegBag();
            }
            return instance;
        }
    }

    public void LoadLevel(int level, bool bCloseAll)
    {
        WordLevelInfo levelInfo = WordDataManager.Instance.GetLevelInfo(level);

        // Opened before LEVEL_START, so the listeners inside PanelGame are awake.
        UIManager.OpenUI("PanelGame", bCloseAll);
        UIPanelGame.Instance.SetLevel(level, levelInfo);

        MessageDispatcher.SendMessage(Events.LEVEL_START);
    }

    /// <summary>
    /// 过关：PanelWin 打开在游戏界面之上（PanelWin 不进返回栈）
    /// </summary>
    public void WinLevel(int level)
    {
        GameObject panelWin = UIManager.OpenUI("PanelWin", false);
        UIPanelWinCrazy2 uiPanelWinCrazy2 = panelWin.GetComponent<UIPanelWinCrazy2>();
        if (uiPanelWinCrazy2 != null)
        {
            uiPanelWinCrazy2.ShowLevelWin(level);
        }
    }

    /// <summary>
    /// 关卡红包（分），0 为无。Same rules as SettingsData.GetRewardCash, but the roll is seeded
    /// with the level, so a level always gives the same answer.
    /// </summary>
    public int GetRewardCashAmount(int level)
    {
        if (SettingsData.IsDebug())
        {
            return 0;
        }

        LevelGrade grade = WordDataManager.Instance.GetLevelGrade(level);
        if (grade == null)
        {
            return 0;
        }

        if (grade.GetGrade() == 1)
        {
            return level == 20 ? grade.GetCashReward() : 0;
        }

        System.Random random = new System.Random(level);
        if (random.Next(0, 100) < grade.GetChance())
        {
            return random.Next(grade.GetMinCash(), grade.GetMaxCash() + 1);
        }
        return 0;
    }
}
