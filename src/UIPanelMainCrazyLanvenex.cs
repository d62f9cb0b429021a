/*
 * Main menu panel: Awake loads local user info and records a login, each frame shows score and
 * cash, and each button routes to another panel, an ad video, an H5 page or a native Android call,
 * with most clicks logged as analytics events. Instance is set in Awake so other code can reach
 * the live panel. Start chooses between a login prompt, a balance query or a privacy panel based
 * on debug settings and login state, and after three seconds it checks for an APK tip. The
 * earn-coin button keeps a per-day counter in PlayerPrefs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelMainCrazyLanvenex : UIPanelBase
{
    public Text scoreText;
    public Text cashText;
    public GameObject objEnergy;
    public GameObject objEnergyBtn;
    public static UIPanelMainCrazyLanvenex Instance;

    /// <summary>
    /// Awake runs before Start, so the user info loaded here is in place when Start checks
    /// HasLogin.
    /// </summary>
    void Awake()
    {
        Instance = this;
        UserInfoEntity.LoadFromLocal();
        UserLoginDays.Login();
        AdwSwitchListEntity.GetInstance();
    }

    void Start()
    {
        CheckState();

        // Outside debug, a user who has not logged in gets the login prefab and a logged-in user
        // gets a balance query with no callback. In debug, the privacy panel shows only if
        // UserData asks for it.
        if (!SettingsData.IsDebug())
        {
            if (!UserInfoEntity.HasLogin())
            {
                UIManager.OpenUIPrefab("PanelPrivacyLoginCrazyLanvenex", false);
            }
            else
            {
                HttpConst.QueryBalance(null);
            }
        }
        else
        {
            if (UserData.IsShowPrivacy())
            {
                UIManager.OpenUIPrefab("PanelPrivacy", true);
            }
        }

        LeanTween.delayedCall(3.0f, () =>
        {
            ApkCom.CheckShowApkTip(false, true);

        });
    }

    private void OnEnable()
    {
        SoundBG.Instance.PlaySound(SoundBG.Instance.bgMain);
    }

    // Update is called once per frame
    void Update()
    {
        scoreText.text = UserData.GetTotalScore().ToString();
        cashText.text = MyUtility.getMoneyString(UserData.GetTotalCash());
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void ClickStartGame()
    {
        // With zero or less energy, the empty-energy panel opens and nothing is spent. Otherwise
        // one energy is removed at once, before the move animation, and the level loads only in
        // the callback given to that animation.
        if (UserData.GetEnergy() <= 0)
        {
            UIManager.OpenUI("PanelEnergyEmpty", false);
            return;
        }
        UserData.RemoveEnergy(1);
        MyUtility.PlayMoveAnimator(objEnergy, objEnergyBtn.transform, () =>
        {
            WordGameMgr.Instance.LoadLevel(UserData.GetCurrentLevel(), true);
        }, 0.5f);

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_STARTGAME, 1);
    }

    /// <summary>
    /// 点击兑换
    /// </summary>
    public void ClickDuiHuan()
    {
        UIManager.OpenUI("PanelDuiHuan");
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_DUIHUAN, 1);
    }

    /// <summary>
    /// 点击提现
    /// </summary>
    public void ClickTiXian()
    {
        UIManager.OpenUI("PanelTiXian", false);
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_TIXIAN, 1);
    }

    public void ClickSettings()
    {
        UIManager.OpenUI("PanelSettings", false);
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_SETTING, 1);
    }

    public void ClickGrade()
    {
        UIManager.OpenUI("PanelGrade", false);
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_UPGRADE, 1);
    }

    public void ClickGuide()
    {
        UIManager.OpenUI("PanelGuide", false);
    }

    public void ClickSign()
    {
        UIManager.OpenUI("PanelSign", false);
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_SIGN, 1);
    }

    public void ClickTodayBaoXiang()
    {
        // An H5 config is picked by weight under this key. A null result shows a failure hint
        // instead of opening the web view, and the analytics event is sent either way.
        H5ConfigEntity h5ConfigEntity = WeightConfig.getH5ConfigEntityByWeight("IAD_DEFAULT");
        if (h5ConfigEntity != null)
        {
            Debug.Log("BaoXiangUrl:" + h5ConfigEntity.url);
            UIPanelWebview.openUI(h5ConfigEntity.url, "每日宝箱");
        }
        else
        {
            UIHintMessage.Show("获取宝箱失败，请稍后再试", 1.0f);
        }

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_BAOXIANG, 1);


    }

    public void ClickGuaKa()
    {
        
    }

    public void ClickStartCMGame()
    {
        // AndroidJavaClass wraps a Java class and calls its static method, which only works on an
        // Android player.
        AndroidJavaClass jc = new AndroidJavaClass("com.bigworld.utils.UtilSystem");
        if (jc != null)
        {
            jc.CallStatic("startCMGameActivity");
        }

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_START_CMGAME, 1);
    }

    public void ClickStartLetoGame()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.bigworld.utils.UtilSystem");
        if (jc != null)
        {
            jc.CallStatic("startLetoGameCenter");
        }

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_START_LETOGAME, 1);
    }

    public void ClickEarnCoin()
    {
        // The daily counter resets when the stored date is not the same day as now. With no stored
        // date, the comparison uses DateTime.MinValue's string.
        if (!DateUtil.IsOneDay(DateTime.Now, getEarnCoinDate()))
        {
            setEarnCoinDate(DateTime.Now);
            PlayerPrefs.SetInt("DAY_EARN_COIN_TIMES", 0);
        }

        int times = PlayerPrefs.GetInt("DAY_EARN_COIN_TIMES", 0);

        // Ten videos per day: a stored count of 0 through 9 starts a video, and 10 or more shows
        // the rest-until-tomorrow hint.
        if (times < 10)
        {
            ADManager.ShowRewardVideo("", 0, "", (int paramInt, string paramStr) =>
            {
                // The count rises only when the video callback runs, not on the click itself; it is
                // read again here, so two videos count twice.
                PlayerPrefs.SetInt("DAY_EARN_COIN_TIMES", PlayerPrefs.GetInt("DAY_EARN_COIN_TIMES", 0) + 1);
                UIManager.OpenUI("PanelEarnCoin", false);
            });

            TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_EARN_COIN, 1);
        }
        else
        {
            UIHintMessage.Show("歇一歇，明日还可以领取", 1.0f);
        }
    }

    /// <summary>
    /// Dates round-trip as DateTime.ToString() text, so they are stored in the current culture's
    /// format.
    /// </summary>
    string getEarnCoinDate()
    {
        if (PlayerPrefs.HasKey("DAY_EARN_COIN"))
        {
            return UnityEngine.PlayerPrefs.GetString("DAY_EARN_COIN");
        }
        else
        {
            return DateTime.MinValue.ToString();
        }
    }

    void setEarnCoinDate(DateTime dateTime)
    {
        UnityEngine.PlayerPrefs.SetString("DAY_EARN_COIN", dateTime.ToString());
    }


    public void ClickPanelApk()
    {
        UIManager.OpenUI("PanelApk", false);
    }
}
