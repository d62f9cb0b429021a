/*
 * Reward panel that grants coins each time it is shown and offers a rewarded video to multiply
 * them. OnEnable sets the reward size from the current score, refreshes the score-to-yuan hint,
 * and adds rewardCount coins at once. Watching the video adds scale times rewardCount more, then
 * closes the panel a second later. A SCORE_CHANGED listener, added in Start and removed in
 * OnDestroy, keeps the hint current.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelEarnCoinCrazyLanvenex : UIPanelBase
{
    public int rewardCount = 20;

    public MoneyCom coinCom;
    public MoneyCom cashCom;

    public Text textHintMoney;

    public Button btnMulti;

    void Start()
    {
        CheckState();

        //获取监听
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

    void OnEnable()
    {
        CheckShowBtnMulti();
        RefreshMoney();
        AddCoin(rewardCount);
    }

    void CheckShowBtnMulti()
    {
        // Above 290000 score, the multiply button hides and rewardCount drops to 5. The field is
        // not reset in the else branch, so later enables keep 5 even if the score falls.
        if (UserData.GetTotalScore() > 290000)
        {
            btnMulti.gameObject.SetActive(false);
            rewardCount = 5;
            
        }
        else
        {
            btnMulti.gameObject.SetActive(true);
        }
    }

    public void ClickMultiReward(int scale)
    {
        ADManager.ShowRewardVideo("", 0, "", (int i, string s) =>
        {
            // The multiplied amount is added on top of the rewardCount already granted in
            // OnEnable.
            AddCoin(scale * rewardCount);
            RefreshMoney();
            LeanTween.delayedCall(1f, () =>
            {
                ClickNo();
            });
        });
    }

    public void ClickNo()
    {
        CloseUI();
    }



    private void AddCoin(int amount)
    {
        // The counter's target is computed before the score is stored, so it equals the new total.
        coinCom.SetTargetCount(UserData.GetTotalScore() + amount , null, true);
        
        UserData.AddTotalScore(amount);
    }

    private void AddCash(int amount)
    {
        cashCom.SetTargetCount(UserData.GetTotalCash() + amount , null, true);

        UserData.AddTotalCash(amount);
    }

    private void RefreshMoney()
    {
        // Example: 12345 score shows 12345 followed by the formatted value of 123, since integer
        // division drops the remainder.
        textHintMoney.text = string.Format("{0}≈{1}元", UserData.GetTotalScore(), MyUtility.getMoneyStringWithoutYuan(UserData.GetTotalScore() / 100));
    }

    private void OnEventScoreChanged(com.ootii.Messages.IMessage message)
    {
        RefreshMoney();
    }

}
