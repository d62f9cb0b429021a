/*
 * Seven-day local sign-in panel that stores the number of claimed days and the last claim time in
 * PlayerPrefs. Each OnEnable reads both values and resets them when the streak lapsed or was
 * finished on an earlier day. It then disables the claim button if today is already claimed and
 * marks claimed days on the seven item views. Claiming adds that day's coins from arrayDayReard,
 * saves the new count and time, and reruns OnEnable to redraw. While enabled, the panel listens
 * for SCORE_CHANGED to update its coin counters.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UIPanelSignLocalCrazy2 : MonoBehaviour
{
    /// <summary>
    /// Coin reward for each day in order. Index signNum gives the next day's reward, and
    /// itemArraySevenDays needs at least as many entries.
    /// </summary>
    public int[] arrayDayReard = { 100, 300, 500, 700, 1000, 1200, 1800 };

    //建议使用PlayerPrefs存储
    int signNum;
    DateTime today;
    DateTime signData;
    bool isRewardTake;

    public Button btnSign;

    public UIPanelSignLocalItemCrazy2[] itemArraySevenDays;

    //签到的总天数
    public int GetSignNum()
    {
        if (PlayerPrefs.HasKey("signNum"))
        {
            return PlayerPrefs.GetInt("signNum");
        }
        else
        {
            return 0;
        }
    }
    public void SetSignNum(int num)
    {
        PlayerPrefs.SetInt("signNum", num);
    }

    //签到时间
    public string GetSignData()
    {
        if (PlayerPrefs.HasKey("signData"))
        {
            return PlayerPrefs.GetString("signData");
        }
        else
        {
            // With no saved time, DateTime.MinValue is used, which is never today, so a first-time
            // player can claim.
            return DateTime.MinValue.ToString();
        }
    }
    public void SetSignData(DateTime data)
    {
        // Saved with the current culture's DateTime.ToString and read back by DateTime.Parse, so
        // the text must parse under the same culture.
        PlayerPrefs.SetString("signData", data.ToString());
    }

    private void OnEnable()
    {

        //获得当前时间
        today = DateTime.Now;
        //获得签到天数和时间
        signNum = GetSignNum();
        signData = DateTime.Parse(GetSignData());

        CheckNeedClean();

        // Only the calendar date matters: a claim at 23:59 blocks the button until midnight.
        if (IsOneDay(signData, today))
        {
            btnSign.interactable = false;
            btnSign.GetComponentInChildren<Text>().text = "已领取";
        }
        else
        {
            btnSign.interactable = true;
            btnSign.GetComponentInChildren<Text>().text = "立即领取";
        }

        InitData();

        //获取监听
        com.ootii.Messages.MessageDispatcher.AddListener(Events.SCORE_CHANGED, OnEventScoreChanged);
    }

    private void OnDisable()
    {
        com.ootii.Messages.MessageDispatcher.RemoveListener(Events.SCORE_CHANGED, OnEventScoreChanged);
    }

    private void OnEventScoreChanged(com.ootii.Messages.IMessage message)
    {
        // Only coin counters are updated; counters flagged by bCash are left alone.
        MoneyCom[] listScoreCom = this.gameObject.GetComponentsInChildren<MoneyCom>();
        foreach (var item in listScoreCom)
        {
            if (item.bCash == false)
            {
                item.SetTargetCount(UserData.GetTotalScore(), null, true);
            }

        }
    }

    private void CheckNeedClean()
    {
        if (NeedClean())
        {
            // Deleting both keys makes the getters fall back to 0 and DateTime.MinValue.
            PlayerPrefs.DeleteKey("signNum");
            PlayerPrefs.DeleteKey("signData");
        }
        // Reread so signNum is 0 after a reset.
        signNum = GetSignNum();
    }


    // Use this for initialization
    void Start()
    {
        
    }

    /// <summary>
    /// signNum indexes the reward array, so it has to be 0–6 here. Reaching 7 is cleared by the
    /// first OnEnable of a later day.
    /// </summary>
    public void OnBtnGetRewordClick()
    {
        //领取奖励
        UserData.AddTotalScore(arrayDayReard[signNum]);
        //签到数自增
        signNum++;
        //更新时间
        signData = today;
        // Time and count are written together, so a reopen sees a matching pair.
        SetSignData(signData);
        SetSignNum(signNum);
        // Rerunning OnEnable refreshes the button and day items from the values just saved.
        OnEnable();
    }

    public void ClickClose()
    {
        gameObject.SetActive(false);
    }

    private bool IsOneDay(DateTime t1, DateTime t2)
    {
        if (t1.Year == t2.Year && t1.Month == t2.Month && t1.Day == t2.Day)
        {
            return true;
        }
        return false;
    }
    private bool NeedClean()
    {
        // The gap uses the absolute Ticks difference, and Days counts whole days. For example, 1
        // day 23 hours gives 1 and does not clear, while 2 days 1 hour gives 2 and clears.
        TimeSpan oDate1 = new TimeSpan(today.Ticks);
        TimeSpan oDate2 = new TimeSpan(signData.Ticks);

        TimeSpan oCurrBetween = oDate1.Subtract(oDate2).Duration();
        signNum = GetSignNum();
        // Clearing happens on a later day once all 7 days are claimed, or once the absolute gap is
        // at least 2 whole days.
        if ((signNum >= 7 && !IsOneDay(signData, today)) || oCurrBetween.Days > 1)
        {
            return true;
        }
        return false;
    }

    private void InitData()
    {
        for (int i = 0; i < arrayDayReard.Length; i++)
        {
            // Day i+1 is marked signed once signNum reaches it. With signNum 3, items 0 to 2 get
            // state 1 and items 3 to 6 get state 0.
            if (signNum < (i + 1))
            {
                itemArraySevenDays[i].SetState(0, arrayDayReard[i]);
            }
            else
            {
                itemArraySevenDays[i].SetState(1, arrayDayReard[i]);
            }
        }
    }



}
