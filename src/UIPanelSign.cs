/*
 * The panel keeps no sign state of its own: both the query on enable and the sign-in reply go to
 * RefreshUI, which shows the streak from the server's answer.
 */
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 服务器签到面板(状元、疯狂产品):打开时查询今天是否签到,签到成功后发出 EVENT_SIGN_TODAY。
/// </summary>
public class UIPanelSign : MonoBehaviour
{
    public Text textSerialDay;
    public Button btnSign;
    public Text textBtnSign;

    private void OnEnable()
    {
        HttpConst.QuerySignToday((ret, signInfo) => { RefreshUI(signInfo); });
    }

    void RefreshUI(SignInfoEntity signInfo)
    {
        textSerialDay.text = "已连续签到" + signInfo.serialDay + "天";
        // When the day is already signed, the button is disabled, so this panel sends no second
        // sign-in that day.
        btnSign.interactable = !signInfo.isSignDay;
        textBtnSign.text = signInfo.isSignDay ? "今日已签到" : "签到";
    }

    public void ClickSign()
    {
        HttpConst.SignToday((ret, signInfo) =>
        {
            RefreshUI(signInfo);
            UIHintMessage.Show("签到成功");
            MessageDispatcher.SendMessage(Events.EVENT_SIGN_TODAY);
        });
    }

    public void ClickClose()
    {
        UIManager.CloseUI(gameObject);
    }
}
