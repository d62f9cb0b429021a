/*
 * Withdrawal panel that subscribes to the sign-in event and loads withdrawal options each time it
 * is enabled, using fixed local values in debug builds and the server otherwise. Refresh turns
 * those options into buttons under one content root. ClickBtn tracks the chosen button and shows
 * whether the player's level allows that withdrawal. ClickTiXianMoney checks balance and level
 * before submitting and then reloads. The loaded data, the button list and the selected button are
 * shared by all these steps, and disabling the panel unsubscribes and destroys the buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelTiXianZhuangYuan : MonoBehaviour
{
    /// <summary>
    /// Last loaded options and balance, replaced on every reload.
    /// </summary>
    QueryWithDrawEntity _queryWithDrawEntity;

    public Text textMoney;
    public GameObject prefabButton;

    public GameObject rootQuickWithDraw;
    public Transform rootQuickWithDrawContent;

    public Text textHintLevel;

    
    /// <summary>
    /// Buttons in creation order; RequestData selects the first one.
    /// </summary>
    public List<UIPanelTiXianZhuangYuanBtn> listBtn;

    /// <summary>
    /// Set only by ClickBtn and read by ClickTiXianMoney.
    /// </summary>
    UIPanelTiXianZhuangYuanBtn selectedBtn;

    public Button btnPlayGame;

    public GameObject hintObj;


    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }

    public void Refresh()
    {
        hintObj.SetActive(false);
        // Old buttons are cleared first so repeated refreshes don't pile up duplicates.
        ClearChild();
        if (_queryWithDrawEntity != null)
        {
            if (_queryWithDrawEntity.isNewUser)
            {
                // A new user gets one extra option built from fixed values. It is created before
                // the quick and normal lists, so it becomes listBtn[0].
                var list = new List<WithDrawEntity>();
                list.Add(new WithDrawEntity(30, 0, "8001"));
                CreateChild(rootQuickWithDraw.transform, rootQuickWithDrawContent, list, false);
            }
            if (_queryWithDrawEntity.quickWithdrawData.Count > 0)
            {
                CreateChild(rootQuickWithDraw.transform, rootQuickWithDrawContent, _queryWithDrawEntity.quickWithdrawData, true);
            }

            
            if (_queryWithDrawEntity.normalWithdrawData.Count > 0)
            {
                CreateChild(rootQuickWithDraw.transform, rootQuickWithDrawContent, _queryWithDrawEntity.normalWithdrawData, false);
            }

        }

        textMoney.text = MyUtility.getMoneyString(_queryWithDrawEntity.cashBalance);
    }

    private void ClearChild()
    {
        ClearChild(rootQuickWithDrawContent);
        listBtn.Clear();
    }

    void ClearChild(Transform root)
    {
        // Only active children are destroyed, so an inactive child under the content root is kept.
        // Destroy takes effect at the end of the frame, so childCount stays the same during the
        // loop.
        for (int i = 0; i < root.childCount; i++)
        {
            if (root.GetChild(i).gameObject.activeSelf)
                GameObject.Destroy(root.GetChild(i).gameObject);
        }
    }


    void CreateChild(Transform root, Transform rootContent, List<WithDrawEntity> list, bool bQuickWithDraw)
    {
        // Refresh only passes non-empty lists, so this hiding branch is not reached from it.
        if (list == null || list.Count == 0)
        {
            root.gameObject.SetActive(false);
            return;
        }


        for (int i = 0; i < list.Count; i++)
        {
            GameObject obj = UnityEngine.Object.Instantiate(prefabButton, rootContent);
            UIPanelTiXianZhuangYuanBtn btn = obj.GetComponent<UIPanelTiXianZhuangYuanBtn>();
            btn._WithDrawEntity = list[i];
            // Routes the button's clicks back into ClickBtn.
            btn.action = ClickBtn;
            btn.bQuickWithDraw = bQuickWithDraw;

            // Init runs after the entity is assigned because it reads the amount for its label.
            btn.Init();

            listBtn.Add(btn);
            obj.SetActive(true);
        }
    }

    void ClickBtn(UIPanelTiXianZhuangYuanBtn btn)
    {
        // Only the clicked button ends up selected; every other button gets the unselected sprite.
        foreach (var b in listBtn)
        {
            if (btn == b)
            {
                hintObj.gameObject.SetActive(true);
                selectedBtn = b;
                b.ClickSelected();
            }
            else
                b.ClickUnSelect();
        }

        //临时 新手
        if (btn._WithDrawEntity.cashAmount == 30)
        {
            // An option with cashAmount 30 stops here, with the hint hidden and no level check.
            hintObj.SetActive(false);
            return;
        }

        hintObj.SetActive(true);
        textHintLevel.gameObject.SetActive(true);
        btnPlayGame.gameObject.SetActive(true);

        // Maps the amount to a hero level and then to a grade, whose GetLevelFrom is the threshold
        // the current level is compared against.
        int level = WordDataManager.Instance.CashToHeroLevel(btn._WithDrawEntity.cashAmount);
        var grade = WordDataManager.Instance.GetHeroGradeByHeroLevel(level);

        if (UserData.GetCurrentLevel() < grade.GetLevelFrom())
        {

            // The shown number is one below the threshold: with GetLevelFrom at 21 and current
            // level 15, the text asks to unlock level 20.
            textHintLevel.text = String.Format("解锁{0}关卡,即可提现.", grade.GetLevelFrom() - 1);
            // The play button stays clickable only while the amount is still locked; once unlocked
            // it is disabled and labelled as done.
            btnPlayGame.interactable = true;
            btnPlayGame.GetComponentInChildren<Text>().text = "去闯关";
        }
        else
        {
            textHintLevel.text = String.Format("可提现.");

            btnPlayGame.interactable = false;
            btnPlayGame.GetComponentInChildren<Text>().text = "已完成";
        }
    }

    private void OnEnable()
    {
        com.ootii.Messages.MessageDispatcher.AddListener(Events.EVENT_SIGN_TODAY, OnEventSignToday);

        // Reloads on every enable, so the panel shows fresh data each time it opens.
        RequestData();
    }

    void CreateDebug()
    {
        _queryWithDrawEntity = new QueryWithDrawEntity();
        _queryWithDrawEntity.normalWithdrawData = new List<WithDrawEntity>();
        WithDrawEntity withDrawEntity = new WithDrawEntity();
        withDrawEntity.cashAmount = 3000;
        withDrawEntity.days = 10;
        _queryWithDrawEntity.normalWithdrawData.Add(withDrawEntity);
        withDrawEntity = new WithDrawEntity();
        withDrawEntity.cashAmount = 5000;
        withDrawEntity.days = 30;

        _queryWithDrawEntity.normalWithdrawData.Add(withDrawEntity);
        withDrawEntity = new WithDrawEntity();
        withDrawEntity.cashAmount = 10000;
        withDrawEntity.days = 30;
        _queryWithDrawEntity.normalWithdrawData.Add(withDrawEntity);

        _queryWithDrawEntity.quickWithdrawData = new List<WithDrawEntity>();

        _queryWithDrawEntity.cashBalance = UserData.GetTotalCash();

    }

    /// <summary>
    /// Both paths select listBtn[0]; the debug options always hold one, the server's may hold none.
    /// </summary>
    private void RequestData()
    {
        if (SettingsData.IsDebug())
        {
            CreateDebug();
            Refresh();
            ClickBtn(listBtn[0]);
        }
        else
        {
            // The callback refreshes the panel and selects the first button only when the server
            // returned at least one option.
            HttpConst.QueryWithDrawV1((string s, QueryWithDrawEntity entity) =>
            {
                _queryWithDrawEntity = entity;
                Refresh();
                if (listBtn.Count > 0)
                {
                    ClickBtn(listBtn[0]);
                }
            });
        }
    }

    private void OnDisable()
    {

        // Removes the handler added in OnEnable, and ClearChild then empties the content so the
        // next enable starts with no buttons.
        com.ootii.Messages.MessageDispatcher.RemoveListener(Events.EVENT_SIGN_TODAY, OnEventSignToday);
        ClearChild();

    }

    void OnEventSignToday(com.ootii.Messages.IMessage message)
    {
        // Signing in today reloads the options and the balance.
        RequestData();
    }

    public void ClickBack()
    {
        gameObject.SetActive(false);
    }


    public void ClickTiXianShuoMing()
    {
        var str = "1.小额提现实时到账。\n" +
            "2.大额提现系统将会在3～5个工作日内审核您的提现申请，审核通过后提现金额将直接到帐。\n" +
            "3.可在提现进度里查看。\n" +
            "4.如果您连续30日未登陆本APP，那么此前发送的奖励将过期，系统会在奖励到期前发送提现提醒，预期未提现则视为用户自愿放弃提现的权利，账户余额将被清零。";
        UIMessage.Show("提现说明", str);
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_TIXIAN_CLICK_HELP, 1); //提现页比例-点击查看提现规则
    }

    /// <summary>
    /// 提现
    /// </summary>
    public void ClickTiXianMoney()
    {
        if (SettingsData.IsDebug())
        {
            // Debug builds never submit and always show the insufficient-balance hint.
            UIHintMessage.Show("提现余额不足.", 1);
            return;
        }
        // selectedBtn must already be set by ClickBtn; the chosen amount is compared against the
        // loaded cash balance.
        if (selectedBtn._WithDrawEntity.cashAmount > _queryWithDrawEntity.cashBalance)
        {
            UIHintMessage.Show("提现余额不足.", 1);
            return;
        }

        int level = WordDataManager.Instance.CashToHeroLevel(selectedBtn._WithDrawEntity.cashAmount);
        var grade = WordDataManager.Instance.GetHeroGradeByHeroLevel(level);
        // Uses the same threshold as ClickBtn; if the level is too low, the upgrade panel opens
        // with the chosen option.
        if (UserData.GetCurrentLevel() < grade.GetLevelFrom())
        {
            UIHintMessage.Show("等级不够", 1);
            UIPanelHintUpgrade uiHint = UIManager.OpenUI("PanelHintUpgrade", false).GetComponent<UIPanelHintUpgrade>();
            uiHint._WithDrawEntity = selectedBtn._WithDrawEntity;
            uiHint.Refresh();
            return;
        }

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_TIXIAN_CLICK_GET, 1); //提现页比例-点击领取
        // On success the data is reloaded so the balance and buttons match the server; the error
        // callback does nothing.
        HttpConst.AddCashTrans(selectedBtn._WithDrawEntity.taskCode, selectedBtn._WithDrawEntity.cashAmount,
             (string s, CashTransEntity entity) =>
             {
                 UIHintMessage.Show("恭喜您，提现成功!", 1);
                 RequestData();
             },
            (RespBase errorInfo) =>
            {
            }
            );
    }

    public void ClickSign()
    {
        UIManager.OpenUI("PanelSign", false);
    }

    public void ClickGoToGame()
    {
        if (UserData.GetEnergy() <= 0)
        {
            UIManager.OpenUI("PanelEnergyEmpty", false);
            return;
        }
        UIManager.OpenUI("PanelMain", true);

        // Waits 0.5 s after opening the main panel before starting a game through its singleton.
        LeanTween.delayedCall(0.5f, () =>
        {
            UIPanelMainCrazyLanvenex.Instance.ClickStartGame();
        });
    }
}
