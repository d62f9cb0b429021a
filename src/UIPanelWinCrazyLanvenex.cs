/*
 * Level-win reward panel: each enable decides whether the multiply button shows, refreshes the
 * score text and adds rewardCount to the score with a counting animation. A rewarded video adds
 * the reward times scale and, one second later, moves on to the win-result panel through ClickNo.
 * While the panel exists, the score text also follows SCORE_CHANGED messages.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelWinCrazyLanvenex : UIPanelBase
{
    /// <summary>
    /// This drops to 5 once the score passes 290000, and nothing in this class raises it again, so
    /// every later enable also adds 5.
    /// </summary>
    public int rewardCount = 20;

    public MoneyCom coinCom;
    public MoneyCom cashCom;
    public Text textHintMoney;
    public Button btnMulti;


    void Start()
    {
        CheckState();

        com.ootii.Messages.MessageDispatcher.AddListener(Events.SCORE_CHANGED, OnEventScoreChanged);

    }

    void OnDestroy()
    {
        com.ootii.Messages.MessageDispatcher.RemoveListener(Events.SCORE_CHANGED, OnEventScoreChanged);

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        CheckShowBtnMulti();
        RefreshMoney();
        AddCoin(rewardCount);
    }

    void CheckShowBtnMulti()
    {
        if (UserData.GetTotalScore() > 290 * 1000)
        {
            btnMulti.gameObject.SetActive(false);
            rewardCount = 5;
        }
        else
        {
            btnMulti.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 看小视频，多倍奖励,3被奖励或是5倍奖励
    /// </summary>
    public void ClickMultiReward(int scale)
    {
        // The scaled amount is added on top of the base reward already given in OnEnable, so scale
        // 3 with reward 20 adds 60 more.
        ADManager.ShowRewardVideo("", 0, "", (i, s) =>
        {
            AddCoin(scale * rewardCount);
            RefreshMoney();

            LeanTween.delayedCall(1.0f, () =>
            {
                ClickNo();
            });
        });
    }

    /// <summary>
    /// 普通奖励
    /// </summary>
    public void ClickNo()
    {
        CloseUI();

        UIManager.OpenUI("PanelWinResult");

        if (SettingsData.IsProductionLanvenexCrazy())
        {
            Tracking.Instance.init("YOUR_TRACKING_APP_KEY", Config.GetChannelId());
        }
    }

    void AddCoin(int amount)
    {
        // The animation target is computed before the score is added, so it equals the new total.
        coinCom.SetTargetCount(UserData.GetTotalScore() + amount, null, true);
        UserData.AddTotalScore(amount);
    }

    void AddCash(int amount)
    {
        cashCom.SetTargetCount(UserData.GetTotalCash() + amount, null, true);
        UserData.AddTotalCash(amount);
    }

    void RefreshMoney()
    {
        textHintMoney.text = string.Format("{0}≈{1}元", UserData.GetTotalScore(), MyUtility.getMoneyStringWithoutYuan(UserData.GetTotalScore() / 100));
    }

    void OnEventScoreChanged(com.ootii.Messages.IMessage message)
    {
        RefreshMoney();
    }
}
