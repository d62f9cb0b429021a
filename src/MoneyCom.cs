using System;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A coin or cash (bCash, fen) counter. SetTargetCount counts from the shown value up or down to
/// the target over 30 frames and then calls the action. Callers set the target before adding the
/// amount to UserData, so a counter at rest starts from the stored total.
/// </summary>
public class MoneyCom : MonoBehaviour
{
    public bool bCash;
    public Text textCount;

    private int count;
    private int targetCount;
    private int step;
    private bool bCounting;
    private Action _action;

    void OnEnable()
    {
        if (!bCounting)
        {
            RefreshUI(GetTotal());
        }
        MessageDispatcher.AddListener(bCash ? Events.CASH_CHANGED : Events.SCORE_CHANGED, OnEventTotalChanged);
    }

    void OnDisable()
    {
        MessageDispatcher.RemoveListener(bCash ? Events.CASH_CHANGED : Events.SCORE_CHANGED, OnEventTotalChanged);
    }

    // 总数变了（别处加减、服务器返回）：不在计数动画中就直接显示
    void OnEventTotalChanged(IMessage message)
    {
        if (!bCounting)
        {
            RefreshUI(GetTotal());
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!bCounting)
        {
            return;
        }

        count = (count < targetCount) ? Math.Min(count + step, targetCount) : Math.Max(count - step, targetCount);
        ShowCount();
        if (count == targetCount)
        {
            bCounting = false;
            Action action = _action;
            _action = null;
            action?.Invoke();
        }
    }

    /// <summary>
    /// bAnimation false jumps to the target at once.
    /// </summary>
    public void SetTargetCount(int target, Action action, bool bAnimation)
    {
        if (!bCounting)
        {
            count = GetTotal();
        }
        targetCount = target;
        if (bAnimation)
        {
            _action = action;
            step = Math.Max(1, Math.Abs(targetCount - count) / 30);
            bCounting = true;
        }
        else
        {
            RefreshUI(target);
            action?.Invoke();
        }
    }

    /// <summary>
    /// 直接显示
    /// </summary>
    public void RefreshUI(int value)
    {
        count = value;
        targetCount = value;
        bCounting = false;
        ShowCount();
    }

    int GetTotal()
    {
        return bCash ? UserData.GetTotalCash() : UserData.GetTotalScore();
    }

    void ShowCount()
    {
        textCount.text = bCash ? MyUtility.getMoneyString(count) : count.ToString();
    }
}
