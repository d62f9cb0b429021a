/*
 * Drives the in-game red-envelope entry: on level start it may open the envelope panel by itself,
 * and on level start or an envelope claim it refreshes a hint and a claim button. Both checks read
 * the current level, whether that level carries an envelope reward and whether it has been opened.
 * The listeners added in Awake are removed in OnDestroy, so the component reacts only while it
 * exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelGameImageBagLanvenex : MonoBehaviour
{
    public Text textHint; // 提示
    public Button btnClickGet; // 领取按钮

    void Awake()
    {

        com.ootii.Messages.MessageDispatcher.AddListener(Events.LEVEL_START, AutoCheckShowRedbag);
        com.ootii.Messages.MessageDispatcher.AddListener(Events.LEVEL_START, Refresh);
        com.ootii.Messages.MessageDispatcher.AddListener(Events.EVENT_REDBAG_GET, Refresh);
    }
    void Start()
    {

    }

    void OnDestroy()
    {
        com.ootii.Messages.MessageDispatcher.RemoveListener(Events.LEVEL_START, AutoCheckShowRedbag);
        com.ootii.Messages.MessageDispatcher.RemoveListener(Events.LEVEL_START, Refresh);
        com.ootii.Messages.MessageDispatcher.RemoveListener(Events.EVENT_REDBAG_GET, Refresh);
    }

    void Update()
    {

    }

    private void OnEnable()
    {
    }

    private void Refresh(com.ootii.Messages.IMessage message)
    {
        bool showHint = false;

        // A total cash above 9000 hides the hint outright. At 9000 or below, the hint shows only
        // when the current level's envelope is a reward and has not been opened yet. The claim
        // button is enabled exactly when the hint shows.
        if (UserData.GetTotalCash() > 9000)
        {
            showHint = false;
        }
        else
        {
            int level = UserData.GetCurrentLevel();
            bool isReward = RewardRedbagCrazyLanvenex.IsRewardByLevel(level);
            bool isOpen = UserData.HasOpenRedBag(level);
            if (isReward && !isOpen)
            {
                showHint = true;
            }
        }

        textHint.gameObject.SetActive(showHint);
        btnClickGet.interactable = showHint;
    }

    public void ClickGet()
    {
        UIManager.OpenUI("PanelRedbag", false);
    }

    /// <summary>
    /// This does nothing in debug settings. The hint text is hidden here, and Refresh, which is
    /// registered on the same event, decides it by its own rule. The panel opens if this level's
    /// envelope is an unopened reward, or if the last claim date is not the same day as now, so a
    /// new day alone is enough.
    /// </summary>
    public void AutoCheckShowRedbag(com.ootii.Messages.IMessage message)
    {
        if (SettingsData.IsDebug())
        {
            return;
        }

        textHint.gameObject.SetActive(false);

        bool showRedbag = false;
        int level = UserData.GetCurrentLevel();
        bool isReward = RewardRedbagCrazyLanvenex.IsRewardByLevel(level);
        bool isOpen = UserData.HasOpenRedBag(level);
        if (isReward && !isOpen)
        {
            showRedbag = true;
        }

        if (!DateUtil.IsOneDay(DateTime.Now, UserData.GetLastDayGetRedbag()))
        {
            showRedbag = true;
        }

        if (showRedbag)
        {
            UIManager.OpenUI("PanelRedbag", false);
        }
    }
}
