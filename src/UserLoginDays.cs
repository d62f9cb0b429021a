/*
 * Tracks how many days in a row the player has logged in, storing the count and the last counted
 * date in PlayerPrefs.
 */
using UnityEngine;

public class UserLoginDays
{
    public static int GetLoginDays()
    {
        return PlayerPrefs.GetInt("LOGIN_DAYS_CONTINUOUS", 0);
    }

    public static void SetLoginDays(int days)
    {
        PlayerPrefs.SetInt("LOGIN_DAYS_CONTINUOUS", days);
    }

    public static void Login()
    {
        // The first login ever starts the streak at 1.
        if (!PlayerPrefs.HasKey("LOGIN_LAST_DATETIME"))
        {
            PlayerPrefs.SetString("LOGIN_LAST_DATETIME", DateUtil.GetTodayDate("-"));
            SetLoginDays(1);
            return;
        }

        string lastTime = PlayerPrefs.GetString("LOGIN_LAST_DATETIME");
        string currentTime = DateUtil.GetTodayDate("-");
        int diff = DateUtil.DateDiff(DateUtil.DateStringToDateTime(lastTime), DateUtil.DateStringToDateTime(currentTime));
        // A difference of 1 extends the streak; 0 keeps both the streak and the stored date;
        // anything else restarts the streak at 1 from today.
        if (diff == 1)
        {
            SetLoginDays(GetLoginDays() + 1);
            PlayerPrefs.SetString("LOGIN_LAST_DATETIME", currentTime);
            Debug.Log("连续登录成功 当前连续登录天数:" + GetLoginDays());
        }
        else if (diff == 0)
        {
            Debug.Log("天数没有变化 当前连续登录天数:" + GetLoginDays());
        }
        else
        {
            SetLoginDays(1);
            PlayerPrefs.SetString("LOGIN_LAST_DATETIME", currentTime);
            Debug.Log("连续登录失败 重新开始计算 当前连续登录天数1天 日期:" + currentTime);
        }
    }
}
