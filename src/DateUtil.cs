/*
 * Static date helpers built on DateTime.Now and hand-split strings. They format the current time,
 * count whole days or seconds between two moments, parse "year-month-day" and "year-month-day
 * hour:minute:second" strings, and check whether two moments fall on the same calendar day.
 * SecondsDiff relies on DateTimeSecondStringToDateTime for parsing, and the string overload of
 * IsOneDay delegates to the DateTime overload.
 */
using UnityEngine;
using System;

public class DateUtil
{
    public static string GetTodayDate()
    {
        // "d" is the current culture's short date pattern, so the output changes with the device
        // locale.
        return DateTime.Now.ToString("d");
    }

    public static string GetTodayDate(string strSplit)
    {
        return DateTime.Now.ToString(string.Format("yyyy{0}MM{0}dd", strSplit));
    }
    /// <summary>
    /// 计算两个时间之间差了几天.
    /// </summary>
    /// <param name="dateStart"></param>
    /// <param name="dateEnd"></param>
    /// <returns></returns>
    public static int DateDiff(DateTime dateStart, DateTime dateEnd)
    {
        // Round-tripping through the short date string drops the time of day, so 23:59 on one day
        // to 00:01 on the next counts as 1 day, not 0.
        DateTime sTime = Convert.ToDateTime(dateStart.ToShortDateString());
        DateTime eTime = Convert.ToDateTime(dateEnd.ToShortDateString());
        return eTime.Subtract(sTime).Days;
    }
    public static int SecondsDiff(string dateStart, string dateEnd)
    {
        DateTime sTime = DateTimeSecondStringToDateTime(dateStart);
        DateTime eTime = DateTimeSecondStringToDateTime(dateEnd);
        // The int cast truncates fractional seconds, and a start later than the end gives a
        // negative result.
        return (int)(eTime.Subtract(sTime).TotalSeconds);
    }



    public static DateTime DateStringToDateTime(string dateStr)
    {
        // Expects at least three '-' separated parts; a failed number parse is logged but does not
        // stop the method.
        string[] s = dateStr.Split('-');
        int year = 2000;
        if (!int.TryParse(s[0], out year))
        {
            Debug.LogError("DateStringToDateTime year error:" + dateStr);
        }

        int month = 1;
        if (!int.TryParse(s[1], out month))
        {
            Debug.LogError("DateStringToDateTime month error:" + dateStr);
        }

        int day = 1;
        if (!int.TryParse(s[2], out day))
        {
            Debug.LogError("DateStringToDateTime day error:" + dateStr);
        }

        return new DateTime(year, month, day);
    }

    public static DateTime DateTimeSecondStringToDateTime(string dateStr)
    {
        //2015-06-24 15:06:00
        string[] sDate = dateStr.Split(' ');
        // The input needs a space between date and time; the date part splits on '-' and the time
        // part on ':', each needing three parts.
        string[] sFirst = sDate[0].Split('-');
        string[] sTwo = sDate[1].Split(':');

        int year = 2000;
        if (!int.TryParse(sFirst[0], out year))
        {
            Debug.LogError("DateStringToDateTime year error:" + dateStr);
        }

        int month = 1;
        if (!int.TryParse(sFirst[1], out month))
        {
            Debug.LogError("DateStringToDateTime month error:" + dateStr);
        }

        int day = 1;
        if (!int.TryParse(sFirst[2], out day))
        {
            Debug.LogError("DateStringToDateTime day error:" + dateStr);
        }

        int hour = 1;
        if (!int.TryParse(sTwo[0], out hour))
        {
            Debug.LogError("DateStringToDateTime hour error:" + dateStr);
        }

        int min = 1;
        if (!int.TryParse(sTwo[1], out min))
        {
            Debug.LogError("DateStringToDateTime min error:" + dateStr);
        }

        int second = 1;
        if (!int.TryParse(sTwo[2], out second))
        {
            Debug.LogError("DateStringToDateTime second error:" + dateStr);
        }


        return new DateTime(year, month, day, hour, min, second);
    }

    public static string GetNow()
    {
        // Removing the separators leaves a 14-digit yyyyMMddHHmmss string.
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Replace("-", "").Replace(":", "").Replace(" ", "");
    }

    public static string GetNowFormat()
    {
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }

    public static string GetNowMonthDay()
    {
        DateTime now = DateTime.Now;
        // Spans the whole current month, such as "2.1-2.28" for February in a non-leap year.
        return string.Format("{0}.{1}-{0}.{2}", now.Month, 1, DateTime.DaysInMonth(now.Year, now.Month));
    }

    /// <summary>
    /// 检查2个时间是不是一天
    /// </summary>
    public static bool IsOneDay(DateTime t1, DateTime t2)
    {
        // Compares calendar fields only, so the time of day is ignored.
        return (t1.Year == t2.Year && t1.Month == t2.Month && t1.Day == t2.Day);
    }

    public static bool IsOneDay(DateTime t1, string t2Str)
    {
        // DateTime.Parse reads the text with the current culture and throws if it cannot parse it.
        DateTime t2 = DateTime.Parse(t2Str);
        return IsOneDay(t1, t2);
    }
}
