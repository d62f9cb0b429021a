using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Small shared helpers. Every money amount is an int in fen (100 fen = 1 yuan).
/// </summary>
public class MyUtility
{
    /// <summary>
    /// 当前时间戳(毫秒)
    /// </summary>
    public static long TimestampNow()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// 当前时间戳(秒)
    /// </summary>
    public static long currentTimeSeconds()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Lower-case hex MD5 of the UTF-8 bytes.
    /// </summary>
    public static string md5(string str)
    {
        using (MD5 md5Hash = MD5.Create())
        {
            byte[] bytes = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(str));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// 分转元, 例如 30 -> "0.30元"
    /// </summary>
    public static string getMoneyString(int fen)
    {
        return getMoneyStringWithoutYuan(fen) + "元";
    }

    /// <summary>
    /// 分转元, 去掉末尾的0, 例如 30 -> "0.3元", 1000 -> "10元"
    /// </summary>
    public static string getMoneyString2(int fen)
    {
        return (fen / 100m).ToString("0.##", CultureInfo.InvariantCulture) + "元";
    }

    /// <summary>
    /// 分转元, 不带单位, 例如 7500 -> "75.00"
    /// </summary>
    public static string getMoneyStringWithoutYuan(int fen)
    {
        return (fen / 100m).ToString("0.00", CultureInfo.InvariantCulture);
    }

    public static string getScoreString(int score)
    {
        return score.ToString();
    }

    /// <summary>
    /// Start indexes of every run of constLength inside an array of arrayLength that covers
    /// targetIndex. For example target 3, length 6, run 3 gives 1, 2, 3.
    /// </summary>
    public static List<int> GetPosStartArray(int targetIndex, int arrayLength, int constLength)
    {
        List<int> list = new List<int>();
        int start = Math.Max(0, targetIndex - constLength + 1);
        int end = Math.Min(targetIndex, arrayLength - constLength);
        for (int i = start; i <= end; i++)
        {
            list.Add(i);
        }
        return list;
    }

    /// <summary>
    /// A roll in [min, max) falls under chance, e.g. RandomIn(0, 100, 30) is true 30% of the time.
    /// </summary>
    public static bool RandomIn(int min, int max, int chance)
    {
        return UnityEngine.Random.Range(min, max) < chance;
    }

    /// <summary>
    /// 随机数, 包含 min 和 max
    /// </summary>
    public static int Random(int min, int max)
    {
        return UnityEngine.Random.Range(min, max + 1);
    }

    /// <summary>
    /// 手机号: 1 开头的 11 位数字
    /// </summary>
    public static bool IsPhoneNo(string str)
    {
        return Regex.IsMatch(str, @"^1[3-9][0-9]{9}$");
    }

    /// <summary>
    /// A copy of obj flies from obj to target in time seconds, then goes and the action runs.
    /// </summary>
    public static void PlayMoveAnimator(GameObject obj, Transform target, Action action, float time)
    {
        GameObject objFly = UnityEngine.Object.Instantiate(obj, obj.transform.parent);
        objFly.transform.position = obj.transform.position;
        objFly.SetActive(true);
        LeanTween.move(objFly, target.position, time).setOnComplete(() =>
        {
            UnityEngine.Object.Destroy(objFly);
            action?.Invoke();
        });
    }

    /// <summary>
    /// obj grows to scale times the size of trans in time seconds, is set back, then the action
    /// runs.
    /// </summary>
    public static void PlayScaleAnimator(GameObject obj, Transform trans, Action action, float scale, float time)
    {
        Vector3 localScale = obj.transform.localScale;
        LeanTween.scale(obj, trans.localScale * scale, time).setOnComplete(() =>
        {
            obj.transform.localScale = localScale;
            action?.Invoke();
        });
    }
}
