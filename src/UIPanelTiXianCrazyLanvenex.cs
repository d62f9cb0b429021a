/*
 * Withdrawal panel: shows the score and its money value, keeps a list of amount buttons with one
 * selected, and submits the selected amount. Each button reports clicks to ClickBtn, which stores
 * it as selectedBtn and unselects the rest. OnEnable rewires the existing buttons and selects the
 * second one; an async task query may then show the small-amount button and reselect the first. A
 * submit goes out only when the score covers the amount, the task code is nonzero and no loading
 * message is already showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelTiXianCrazyLanvenex : UIPanelBase
{
    public Text textCoin;
    public Text textCoinToMoney;
    public GameObject prefabBtnMoney;
    public Transform rootContent;
    public UIPanelTiXianBtnCrazyLanvenex btn3Jiao;

    /// <summary>
    /// RequestData fills this, and CreateChild builds buttons only once it is set.
    /// </summary>
    QueryWithDrawEntityCrazyLanvenex _queryWithDrawEntity;

    /// <summary>
    /// 当前支持的提现金额
    /// </summary>
    public List<UIPanelTiXianBtnCrazyLanvenex> listBtn;

    /// <summary>
    /// Only ClickBtn sets this, and ClickTiXian reads it, so a button must be selected before a
    /// submit.
    /// </summary>
    UIPanelTiXianBtnCrazyLanvenex selectedBtn;

    // Use this for initialization
    void Start() { }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        Refresh();

        CheckShow3JiaoBtn();

        InitBtn();

        Refresh();

        // listBtn needs at least two entries here, or the index throws.
        ClickBtn(listBtn[1]);
    }

    /// <summary>
    /// 点击提现
    /// </summary>
    public void ClickTiXian()
    {
        // The score is turned into money by integer division by 100 and compared with the button's
        // money. For example, score 2950 gives 29, which is below 30, so the request is refused.
        if ((UserData.GetTotalScore() / 100) < selectedBtn.money)
        {
            UIHintMessage.Show("金额不够");
            return;
        }

        if (selectedBtn.taskCode == 0)
        {
            UIHintMessage.Show("余额不足，赶快去答题赚钱...", 1.0f);
        }
        else
        {
            // The loading message acts as a lock: while it shows, a second submit only gets a
            // hint. It is shown here and hidden in both the success and error callbacks.
            if (UILoadingMessage.IsShowing())
            {
                UIHintMessage.Show("正在提交中...");
                return;
            }
            UILoadingMessage.Show("提交中...", -1);
            TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_TIXIAN_CLICK_GET, 1);
            HttpConst.AddCashTransV3(selectedBtn.taskCode.ToString(), selectedBtn.money, 
            (s, entity) =>
            {
                UILoadingMessage.Hide();
                UIMessage.ShowMiddle("提现成功", "请到微信钱包查看提现记录", null, false, 300, "我知道啦", TextAnchor.UpperCenter);

                // After a success, the small-amount button is checked again and the balance is
                // queried. The texts update only when that query returns an empty error string.
                CheckShow3JiaoBtn();
                HttpConst.QueryBalance((ret, result) =>
                {
                    if (ret.Equals(""))
                    {
                        textCoin.text = UserData.GetTotalScore().ToString();
                        textCoinToMoney.text = string.Format("约{0}元", MyUtility.getMoneyStringWithoutYuan(UserData.GetTotalScore() / 100));
                    }
                });
                
            },
(errorInfo) =>
{
    UILoadingMessage.Hide();
});
        }
    }

    void RequestData()
    {
        HttpConst.QueryWithDrawV2((string s, QueryWithDrawEntityCrazyLanvenex entity) =>
        {
            _queryWithDrawEntity = entity;
            Refresh();

            // The first button is selected once the data arrives.
            ClickBtn(listBtn[0]);
        });
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public void Refresh()
    {
        textCoin.text = UserData.GetTotalScore().ToString();
        textCoinToMoney.text = string.Format("约{0}元", MyUtility.getMoneyStringWithoutYuan(UserData.GetTotalScore() / 100));
    }

    /// <summary>
    /// Every button object is destroyed and the list emptied, so listBtn afterwards holds none.
    /// </summary>
    void ClearChild()
    {
        for (int i = 0; i < listBtn.Count; i++)
        {
            Destroy(listBtn[i].gameObject);
        }
        listBtn.Clear();
    }

    void CreateChild()
    {
        if (_queryWithDrawEntity == null)
        {
            return;
        }
        List<WithDrawEntity> listWithDraw = _queryWithDrawEntity.withdrawData;
        for (int i = 0; i < listWithDraw.Count; i++)
        {
            // Each server entry gets its own button under rootContent, wired to ClickBtn and added
            // to listBtn in server order.
            GameObject go = Instantiate(prefabBtnMoney, rootContent);
            UIPanelTiXianBtnCrazyLanvenex btnMoney = go.GetComponent<UIPanelTiXianBtnCrazyLanvenex>();
            btnMoney.action = ClickBtn;
            btnMoney.SetWithDrawEntity(listWithDraw[i]);
            listBtn.Add(btnMoney);
            go.SetActive(true);
        }
    }

    void InitBtn()
    {
        for (int i = 0; i < listBtn.Count; i++)
        {
            listBtn[i].action = ClickBtn;
        }
    }

    void ClickBtn(UIPanelTiXianBtnCrazyLanvenex btn)
    {
        foreach (UIPanelTiXianBtnCrazyLanvenex card in listBtn)
        {
            if (btn == card)
            {
                selectedBtn = card;
                card.ClickSelected();
            }
            else
            {
                card.ClickUnSelect();
            }
        }
    }

    /// <summary>
    /// 提现说明
    /// </summary>
    public void ClickTiXianShuoMing()
    {
        string msg = "1.小额提现实时到账。\n" +
            "2.大额提现系统将会在3～5个工作日内审核您的提现申请，审核通过后提现金额将直接到帐。\n" +
            "3.可在提现进度里查看。\n" +
            "4.如果您连续30日未登陆本APP，那么此前发送的奖励将过期，系统会在奖励到期前发送提现提醒，预期未提现则视为用户自愿放弃提现的权利，账户余额将被清零。";
        UIMessage.Show("提现说明", msg);

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_TIXIAN_CLICK_HELP, 1);
    }

    public void ClickTiXianRecord()
    {
        UIManager.OpenUI("PanelTiXianRecord", false);
    }

    void CheckShow3JiaoBtn()
    {
        btn3Jiao.gameObject.SetActive(false);
        // The button is hidden first and shown again only if the task reports not done, after
        // which listBtn[0] is selected.
        HttpConst.QueryUserTask(btn3Jiao.taskCode.ToString(),(s, entity) =>
        {
            if (!entity.isDone)
            {
                // 显示3角提现
                btn3Jiao.gameObject.SetActive(true);

                ClickBtn(listBtn[0]);
            }
            
        });
    }
}
