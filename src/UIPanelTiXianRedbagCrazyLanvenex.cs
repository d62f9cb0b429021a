/*
 * Each enable shows the envelope cash balance, the amount still missing to 10000 and the activity
 * date; the withdraw button only shows a hint.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelTiXianRedbagCrazyLanvenex : UIPanelBase
{
    public Text textCashAmount;
    public Text textHintRemain;
    public Text textDate;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        textCashAmount.text = string.Format("余额<size=55>{0}</size>元", MyUtility.getMoneyStringWithoutYuan(UserData.GetTotalCash()));
        // The missing amount is 10000 minus the total cash, floored at 0, so 9000 cash leaves
        // 1000.
        textHintRemain.text = string.Format("再赚{0}元即可提现", MyUtility.getMoneyStringWithoutYuan(Mathf.Max(0, 10000 - UserData.GetTotalCash())));
        textDate.text = string.Format("活动时间:{0}", DateUtil.GetNowMonthDay());
    }

    public void ClickWithDraw()
    {
        UIHintMessage.Show("余额满100即可提现.");
    }

}
