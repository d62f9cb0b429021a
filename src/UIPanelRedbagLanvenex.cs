/*
 * Opens the current level's envelope, credits its amount at most once, then closes and hands that
 * amount to the result panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelRedbagLanvenex : UIPanelBase
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 点击了打开
    /// </summary>
    public void ClickOpen()
    {
        // If this level's envelope is already open, addCash stays 0 and the result panel adds
        // nothing. Otherwise the amount is read, the level is marked open and the claim date is
        // set to now, which AutoCheckShowRedbag later compares with today.
        int addCash = 0;
        if (!UserData.HasOpenRedBag(UserData.GetCurrentLevel()))
        {
            addCash = RewardRedbagCrazyLanvenex.GetRewardRedbagCount();
            UserData.OpenRedBag(UserData.GetCurrentLevel());
            UserData.SetLastDayGetRedbag(DateTime.Now);
        }

        CloseUI();

        UIManager.OpenUI("PanelRedbagResult", false).GetComponent<UIPanelRedbagResultLanvenex>().AddCash(addCash);
    }
}
