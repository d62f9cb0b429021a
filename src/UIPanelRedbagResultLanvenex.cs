using UnityEngine;
using UnityEngine.UI;

public class UIPanelRedbagResultLanvenex : UIPanelBase
{
    public Text textReward;
    public Text textRewardTotal;
    public Text textRemainHint;
    public Text textDate;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The reward is added by AddCash, which the envelope's open calls once.
    /// </summary>
    private void OnEnable()
    {
        textDate.text = string.Format("活动时间:{0}", DateUtil.GetNowMonthDay());
    }

    public void AddCash(int cash)
    {
        UserData.AddTotalCash(cash);
        textReward.text = string.Format("+<size=55>{0}</size>元", MyUtility.getMoneyStringWithoutYuan(cash));
        textRewardTotal.text = string.Format("余额<size=40>{0}</size>元", MyUtility.getMoneyStringWithoutYuan(UserData.GetTotalCash()));
        // Remaining amount is 10000 minus the balance in the same units, e.g. 10000 - 2500 = 7500;
        // none once the balance passes 10000.
        textRemainHint.text = string.Format("再赚{0}元即可提现", MyUtility.getMoneyStringWithoutYuan(Mathf.Max(0, 10000 - UserData.GetTotalCash())));
    }

    /// <summary>
    /// 返回首页
    /// </summary>
    public void ClickContinueGame()
    {
        CloseUI();
    }
}
