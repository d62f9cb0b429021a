/*
 * Level-complete panel. On enable it records the finished level, advances the saved level by one,
 * and gets the reward from the server, a random debug value or local settings. StartAddCount then
 * shows either a cash or a coin reward and schedules or offers its payout. Coins are added after a
 * short delay, and the double button adds them again through a reward video; in production builds
 * cash is added after a delay with the button hidden. ClickNextLevel spends energy and loads the
 * level stored during enable.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡完成界面
/// </summary>
public class UIPanelWin : UIPanelBase
{
    public GameObject objEnergy;
    public GameObject objEnergyBtn;


    public GameObject scoreObjRoot;
    public GameObject cashObjRoot;
    public Text scoreText;
    public Text cashText;
    public Text hintText;
    public Text levelText;

    public MoneyCom cashCom;
    public MoneyCom coinCom;
    
    public Button btnDouble;

    /// <summary>
    /// Reward shown this time: cash when bCash is true, coins otherwise. OnDisable resets it.
    /// </summary>
    private int amount;
    private bool bCash;
    private int curLevel;
    private int nextLevel;

    public PanelExplainInUIPanelWin panelExplainInUiPanelWin;

    // Use this for initialization
    void Start()
    {
        CheckState();
    }

    void OnDestroy()
    {
    }

    

    private void OnEnable()
    {
        cashText.text = "";
        scoreText.text = "";

        curLevel = UserData.GetCurrentLevel();
        levelText.text = string.Format("第 {0} 关", curLevel);

        if (SettingsData.IsProductionZhuangYuan() || SettingsData.IsProductionCrazy())
        {

            if (SettingsData.IsDebug())
            {
                // A cash value of 0 forces the coin path, with a random 20 to 49 coins.
                StartAddCount(0, UnityEngine.Random.Range(20, 50));
            }
            else
            {
                HttpConst.QueryAward(TaskCodeConst.TASK_LEVEL, (string s, TaskAwardEntity entity) =>
                {
                    StartAddCount(entity.cashAmount, entity.pointSum);
                }, curLevel);
            }
        }
        else
        {
            StartAddCount(SettingsData.GetRewardCash(curLevel), SettingsData.GetRewardScore(curLevel));
        }

        // The saved level advances as soon as the panel opens, before any button is pressed.
        nextLevel = curLevel + 1;
        UserData.SetCurrentLevel(nextLevel);

        //向panelExplain传送关卡信息
        if (panelExplainInUiPanelWin != null)
        {
            panelExplainInUiPanelWin.SetCurrentLevel(curLevel);
        }

        //增加友盟分析.
        UmengAPI.getInstance().StartLevel(UserData.GetCurrentLevel() + "");

        //TD-提现页在第几关点击关卡完成界面。
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_WIN_OPEN, 1);

    }

    private void StartAddCount(int cash, int coin)
    {
        // Cash is used whenever it is above 0; coins are used only when cash is 0 or less.
        if (cash > 0)
        {
            amount = cash;
            bCash = true;


            scoreObjRoot.SetActive(false);
            cashObjRoot.SetActive(true);

            cashText.text = MyUtility.getMoneyString(amount);
            cashText.gameObject.SetActive(true);
            scoreText.gameObject.SetActive(false);
        }
        else
        {
            amount = coin;
            bCash = false;

            scoreObjRoot.SetActive(true);
            cashObjRoot.SetActive(false);

            scoreText.text = amount + "";
            cashText.gameObject.SetActive(false);
            scoreText.gameObject.SetActive(true);
        }


        hintText.text = "奖励";
        coinCom.RefreshUI(UserData.GetTotalScore());
        cashCom.RefreshUI(UserData.GetTotalCash());

        btnDouble.gameObject.SetActive(!SettingsData.IsDebug());

        btnDouble.GetComponentInChildren<Text>(true).text = bCash ? "立即领取" : "奖励翻倍";

        // Coins are paid automatically after 0.5 s, and a later double reward pays the same amount
        // again, so 30 coins become 60.
        if (!bCash)
        {
            LeanTween.delayedCall(0.5f, () =>
            {
                AddCoin();
            });
        }
        CheckShowDoubleBtn();

        UmengAPI.getInstance().FinishLevel(curLevel + "");

        TalkingDataAPI.getInstance().SetLevel(curLevel); //当前关卡数。


        // Shows an interstitial at levels 15, 20, 25 and so on; level 10 itself is excluded.
        if (curLevel > 10 && curLevel % 5 == 0)
        {
            ADManager.ShowFullVideo();//显示插屏广告.
        }
    }



    void OnDisable()
    {
        // Clears the reward and hides both roots so the next enable starts from a blank state.
        amount = 0;
        bCash = false;
        scoreObjRoot.SetActive(false); //因为双倍界面可能直接退出
        cashObjRoot.SetActive(false);
        UIEffectManager.Instance.ShowEffectYellow(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClickNextLevel()
    {
        if (UserData.GetEnergy() <= 0)
        {
            UIManager.OpenUI("PanelEnergyEmpty", false);
            return;
        }

        if (SettingsData.IsProductionZhuangYuan())
        {
            Tracking.Instance.init("YOUR_TRACKING_APP_KEY", Config.GetChannelId());
        }

        //消耗能量.
        UserData.RemoveEnergy(1);
        //播放动画.
        MyUtility.PlayMoveAnimator(objEnergy, objEnergyBtn.transform, () =>
        {
            //进入下一关.
            WordGameMgr.Instance.LoadLevel(nextLevel, true);

            UmengAPI.getInstance().StartLevel(nextLevel + "");

            //每消耗一能量 观看广告 状态就消失.
            UIBannerRedbagHint.CheckShowRedbagHint(UIPanelGame.Instance.gameObject);

        }, 0.5f);

    }

    public void OnEventAddEnergy(int intParam, string strParam)
    {
        //播放动画.
        MyUtility.PlayScaleAnimator(objEnergy, objEnergy.transform, () =>
        {
            // Energy is added only in the animation's completion callback.
            UserData.AddEnergy(UserData.ENERGY_COUNT_PER_TIME);
        }, 2f, 0.5f);
    }

    public void ClickDoubleReward()
    {
        // The button is hidden first so the reward video can't be requested twice;
        // OnEventDoubleReward then pays the same kind of reward once more.
        btnDouble.gameObject.SetActive(false);
        ADManager.ShowRewardVideo(ADConst.DOUBLE_CASH_OR_SCORE_CODE_ID, 0, ADConst.DOUBLE_CASH_OR_SCORE_CODE_ID, OnEventDoubleReward);
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_WIN_CLICK_DOUBLE, 1); //关卡完成界面点击双倍按钮.
    }

    public void ClickGoMain()
    {
        UIManager.OpenUI("PanelMain", true);
    }


    public void OnEventDoubleReward(int intParam, string strParam)
    {
        if (bCash)
        {
            AddCash();
        }
        else
        {
            AddCoin();
        }
    }

    private void AddCoin()
    {
        // The target is computed before the total is increased, so the counter animates from the
        // old total to the old total plus amount.
        coinCom.SetTargetCount(UserData.GetTotalScore() + amount, () =>
        {
        }, true);

        UserData.AddTotalScore(amount);
    }

    private void AddCash()
    {
        cashCom.SetTargetCount(UserData.GetTotalCash() + amount, () =>
        {
        }, true);
        UserData.AddTotalCash(amount);
    }

    private void CheckShowDoubleBtn()
    {
        if (SettingsData.IsProductionZhuangYuan() || SettingsData.IsProductionCrazy())
        {
            // Only the non-debug cash case is paid automatically; in other builds the cash waits
            // for the button and its reward video.
            if (!SettingsData.IsDebug() && bCash)
            {
                btnDouble.gameObject.SetActive(false);
                LeanTween.delayedCall(0.5f, () =>
                {
                    AddCash();
                });
            }
        }
    }
}
