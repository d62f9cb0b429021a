/*
 * One selectable withdrawal-amount button. A click is forwarded through action to the owning
 * panel, which picks the selection and calls ClickSelected or ClickUnSelect to swap the two
 * images. SetWithDrawEntity fills the amount text from a server entry and starts the button
 * unselected. The hint panel text depends on money, daysNeedLogin and the login day count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelTiXianBtnCrazyLanvenex : MonoBehaviour
{
    public WithDrawEntity _WithDrawEntity;

    /// <summary>
    /// The owning withdrawal panel sets this; while it is null, a click does nothing.
    /// </summary>
    public Action<UIPanelTiXianBtnCrazyLanvenex> action;
    public Image imageSelected;
    public Image imageUnSelected;

    public Text textMoney;

    public GameObject objHintPanel; // 已登录或需要登录的数据
    public Text textHint;

    /// <summary>
    /// This is sent as a string with the withdrawal request. A value of zero makes the panel refuse
    /// with a balance hint instead.
    /// </summary>
    public int taskCode;
    public int money; // 提现金额
    public int daysNeedLogin; // 需要登录的天数

    // Use this for initialization
    void Start() { }

    // Update is called once per frame
    void Update() { }

    /// <summary>
    /// 点击按钮
    /// </summary>
    public void ClickBtn()
    {
        if (action != null)
        {
            action(this);
        }
    }

    public void ClickUnSelect()
    {
        imageSelected.gameObject.SetActive(false);
        imageUnSelected.gameObject.SetActive(true);
    }

    public void ClickSelected()
    {
        imageSelected.gameObject.SetActive(true);
        imageUnSelected.gameObject.SetActive(false);
    }

    public void SetWithDrawEntity(WithDrawEntity withDrawEntity)
    {
        _WithDrawEntity = withDrawEntity;

        textMoney.text = MyUtility.getMoneyString(_WithDrawEntity.cashAmount);

        ClickUnSelect();
    }

    /// <summary>
    /// 显示按钮说明，已登录几天，或还需要登录几天
    /// </summary>
    void ShowHintPanel()
    {
        if (objHintPanel != null)
        {
            objHintPanel.SetActive(true);

            // For money 30, day is login days minus daysNeedLogin. For example, with daysNeedLogin
            // 3: 2 days gives -1 and the tomorrow text, 1 or 3 days give -2 or 0 and the
            // logged-in-days text, and 4 days gives 1 and the next-day text.
            if (money == 30)
            {
                int day = UserLoginDays.GetLoginDays() - daysNeedLogin;
                if (day == -1)
                {
                    textHint.text = "明天登陆\n可提现0.3~10元";
                }
                else if (day <= 0)
                {
                    textHint.text = string.Format("已登录{0}天\n可提现0.3~10元", UserLoginDays.GetLoginDays());
                }
                else
                {
                    textHint.text = "次日登录\n可提现0.3~10元";
                }
            }
            else
            {
                // Other amounts show the actual login days once daysNeedLogin is reached, and show
                // the required day count before that.
                if (UserLoginDays.GetLoginDays() >= daysNeedLogin)
                {
                    textHint.text = string.Format("已登录{0}天\n最高可提现{1}", UserLoginDays.GetLoginDays(), MyUtility.getMoneyString2(money));
                }
                else
                {
                    textHint.text = string.Format("累计登录{0}天\n最高可提现{1}", daysNeedLogin, MyUtility.getMoneyString2(money));
                }
            }
        }
    }

    /// <summary>
    /// 隐藏提示按钮
    /// </summary>
    void HideHintPanel()
    {
        if (objHintPanel != null)
        {
            objHintPanel.SetActive(false);
        }
    }
}
