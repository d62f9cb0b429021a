/*
 * Stores player progress and preferences in PlayerPrefs behind static calls, and raises a message
 * after each change. For three builds in a non-debug run, level, score and cash are read from the
 * server-backed UserInfoEntity. In those runs, positive score or cash gains go to the server first
 * and the returned balance is then cached locally; other runs keep these values in PlayerPrefs.
 * Energy refills over real time through RestoreEnergy, and daily counters put the current date in
 * their key so they start at zero each day. The red bag record must be loaded with InitRegBag
 * before it is read or written.
 */
using System;
using System.Collections.Generic;
using com.ootii.Messages;
using LitJson;
using UnityEngine;

public class UserData
{
    public const int ENERGY_COUNT_PER_TIME = 2;

    /// <summary>
    /// Each level keeps its own score key, overwritten rather than added to.
    /// </summary>
    public static void AddLevelScore(int level, int score)
    {
        PlayerPrefs.SetInt("LEVEL_SCORE_" + level, score);
    }

    public static int GetLevelScore(int level)
    {
        return PlayerPrefs.GetInt("LEVEL_SCORE_" + level, 0);
    }

    public static void ClearLevelScore(int level)
    {
        PlayerPrefs.DeleteKey("LEVEL_SCORE_" + level);
    }

    /// <summary>
    /// A stored positive score is cleared and passed negated to AddTotalScore, returning true. On
    /// the server path AddTotalScore only raises SCORE_CHANGED for a negative amount, so the
    /// deduction changes the stored total only on the local path.
    /// </summary>
    public static bool CheckNeedRevertTotalScore(int level)
    {
        int lastScore = GetLevelScore(level);
        //这关完成扣除之前的得分
        if (lastScore > 0)
        {
            ClearLevelScore(level);
            UserData.AddTotalScore(-lastScore);
            return true;
        }

        return false;
    }

    public static int GetCurrentLevel()
    {
        // The server level is used only for these three builds outside debug, and only when
        // UserInfoEntity exists; otherwise the local level, starting at 1.
        if (!SettingsData.IsDebug())
        {
            if (SettingsData.IsProductionZhuangYuan() ||
                SettingsData.IsProductionLanvenexCrazy() ||
                SettingsData.IsProductionCrazy())
            {
                if (UserInfoEntity.GetInstance() != null)
                {
                    return UserInfoEntity.GetInstance().GetLevel();
                }
            }
        }

        return PlayerPrefs.GetInt("USER_LEVEL", 1);
    }

    public static void SetCurrentLevel(int level)
    {
        // The local copy is always written, so it stays current even when GetCurrentLevel returns
        // the server value.
        PlayerPrefs.SetInt("USER_LEVEL", level);
        
        if (!SettingsData.IsDebug())
        {
            if (SettingsData.IsProductionZhuangYuan() ||
                SettingsData.IsProductionLanvenexCrazy() ||
                SettingsData.IsProductionCrazy())
            {
                // The remark is replaced by a fresh GameInfoEntity holding only the rank, saved
                // locally and sent as JSON; the other arguments are empty strings and the callback
                // does nothing with the reply.
                UserInfoEntity.GetInstance().remark = new GameInfoEntity();
                UserInfoEntity.GetInstance().remark.rank = level;
                string data = JsonMapper.ToJson(UserInfoEntity.GetInstance().remark);
                UserInfoEntity.GetInstance().SaveToLocal();
                HttpConst.UpdateUserInfo("", "", "", "", "", "", data, (string s, UserInfoEntity entity) =>
                {
                });
            }
        }

        // Sent in every branch, after the local write.
        MessageDispatcher.SendMessage(Events.LEVEL_CHANGED);
    }

    static public void AddWordTotalNum()
    {
        int count = GetWordTotalNum();
        PlayerPrefs.SetInt("USER_WORD_TOTAL", count + 1);
    }

    static public int GetWordTotalNum()
    {
        return PlayerPrefs.GetInt("USER_WORD_TOTAL", 0);
    }

    /// <summary>
    /// The key is today's date plus a suffix, so a new day reads the default 0 and older days' keys
    /// stay behind.
    /// </summary>
    static public void AddTodayTotalNum()
    {
        int count = GetTodayTotalNum();
        PlayerPrefs.SetInt(DateUtil.GetTodayDate() + ":Word", count + 1);
    }

    static public int GetTodayTotalNum()
    {
        return PlayerPrefs.GetInt(DateUtil.GetTodayDate() + ":Word", 0);
    }

    static public int GetTodayLevelCount()
    {
        return PlayerPrefs.GetInt(DateUtil.GetTodayDate() + ":Level", 0);
    }

    static public void AddTodayLevelCount()
    {
        int count = GetTodayLevelCount();
        PlayerPrefs.SetInt(DateUtil.GetTodayDate() + ":Level", count + 1);
    }

    // 已经玩了几天
    static public int GetDaysHasPlay()
    {
        // Days between the stored first play date and today; on the very first call both dates are
        // today's.
        DateTime firstDate = DateUtil.DateStringToDateTime(GetFirstPlayDate());
        DateTime todayDate = DateUtil.DateStringToDateTime(DateUtil.GetTodayDate());
        int days = DateUtil.DateDiff(firstDate, todayDate);
        return days;
    }

    static public string GetFirstPlayDate()
    {
        // The first call with no stored date records today, so later calls keep returning that
        // day.
        string firstPlayDate = PlayerPrefs.GetString("FIRST_DATE", "");
        if (string.IsNullOrEmpty(firstPlayDate))
        {
            firstPlayDate = DateUtil.GetTodayDate();
            PlayerPrefs.SetString("FIRST_DATE", firstPlayDate);
        }

        return firstPlayDate;
    }

    /// <summary>
    /// Opened red bags, keyed by level number as text; the bool value is only a marker.
    /// </summary>
    public static Dictionary<string, bool> dicRegBag = new Dictionary<string, bool>();

    public static int GetTotalScore()
    {
        // Same build and debug rule as GetCurrentLevel, reading pointBalance instead.
        if (!SettingsData.IsDebug())
        {
            if (SettingsData.IsProductionZhuangYuan() ||
                SettingsData.IsProductionLanvenexCrazy() ||
                SettingsData.IsProductionCrazy())
            {
                if (UserInfoEntity.GetInstance() != null)
                {
                    return UserInfoEntity.GetInstance().pointBalance;
                }
            }
        }
       
        return PlayerPrefs.GetInt("TOTAL_SCORE", 0);
    }

    public static void AddTotalScore(int score)
    {
        // On the server path, positive amounts go to the V1 or V2 balance call depending on the
        // build. The callback stores the returned pointBalance and then raises SCORE_CHANGED, so
        // the event follows the reply rather than this call. A build outside the three named sends
        // nothing, and zero or negative amounts only raise the event.
        if (!SettingsData.IsDebug() && !SettingsData.IsProductionCrazy2())
        {
            if (score > 0)
            {
                if (SettingsData.IsProductionZhuangYuan()||
                    SettingsData.IsProductionCrazy())
                {
                    //V1
                    HttpConst.AddBalanceV1(TaskCodeConst.TASK_LEVEL, score, 0, (string s, AddBalanceEntity entity) =>
                    {
                        PlayerPrefs.SetInt("TOTAL_SCORE", entity.pointBalance);
                        MessageDispatcher.SendMessage(Events.SCORE_CHANGED);
                    });
                }
                else if (SettingsData.IsProductionLanvenexCrazy())
                {
                    //V2
                    HttpConst.AddBalanceV2(TaskCodeConst.TASK_REWARD_CRAZY_LANVENEX, score, 0, (string s, AddBalanceEntity entity) =>
                    {
                        PlayerPrefs.SetInt("TOTAL_SCORE", entity.pointBalance);
                        MessageDispatcher.SendMessage(Events.SCORE_CHANGED);
                    });
                }
            }
            else
            {
                MessageDispatcher.SendMessage(Events.SCORE_CHANGED);
            }
        }
        else
        {
            // The local path clamps at zero: a total of 50 with a score of -80 stores 0.
            int total = GetTotalScore() + score;
            PlayerPrefs.SetInt("TOTAL_SCORE", total > 0 ? total : 0);
            MessageDispatcher.SendMessage(Events.SCORE_CHANGED);
        }
    }

    public static void RemoveTotalScore(int score)
    {
        // Always local whatever the build, with the same clamp at zero.
        int total = GetTotalScore() - score;
        PlayerPrefs.SetInt("TOTAL_SCORE", total > 0 ? total : 0);
        MessageDispatcher.SendMessage(Events.SCORE_CHANGED);
    }

    public static void AddTotalCash(int cash)
    {
        // Same split as AddTotalScore, storing the returned cashBalance and raising CASH_CHANGED.
        if (!SettingsData.IsDebug() && !SettingsData.IsProductionCrazy2())
        {
            if (cash > 0)
            {
                if (SettingsData.IsProductionZhuangYuan() ||
                    SettingsData.IsProductionCrazy())
                {
                    //V1
                    HttpConst.AddBalanceV1(TaskCodeConst.TASK_LEVEL, 0, cash, (string s, AddBalanceEntity entity) =>
                    {
                        PlayerPrefs.SetInt("TOTAL_CASH", entity.cashBalance);
                        MessageDispatcher.SendMessage(Events.CASH_CHANGED);
                    });
                }
                else if (SettingsData.IsProductionLanvenexCrazy())
                {
                    //V2
                    HttpConst.AddBalanceV2(TaskCodeConst.TASK_REWARD_CRAZY_LANVENEX, 0, cash, (string s, AddBalanceEntity entity) =>
                    {
                        PlayerPrefs.SetInt("TOTAL_CASH", entity.cashBalance);
                        MessageDispatcher.SendMessage(Events.CASH_CHANGED);
                    });
                }
            }
            else
            {
                MessageDispatcher.SendMessage(Events.CASH_CHANGED);
            }
        }
        else
        {
            int total = GetTotalCash();
            PlayerPrefs.SetInt("TOTAL_CASH", total + cash);
            MessageDispatcher.SendMessage(Events.CASH_CHANGED);
        }
    }

    public static int GetTotalCash()
    {
        if (!SettingsData.IsDebug())
        {
            if (SettingsData.IsProductionZhuangYuan()||
                SettingsData.IsProductionLanvenexCrazy()||
                SettingsData.IsProductionCrazy())
            {
                if (UserInfoEntity.GetInstance() != null)
                {
                    return UserInfoEntity.GetInstance().cashBalance;
                }
            }
        }

        return PlayerPrefs.GetInt("TOTAL_CASH", 0);
    }

    #region 订单数据
    /// <summary>
    /// Removes all three delivery fields together.
    /// </summary>
    public static void ClearAddressData()
    {
        PlayerPrefs.DeleteKey("ORDER_NAME");
        PlayerPrefs.DeleteKey("ORDER_PHONE");
        PlayerPrefs.DeleteKey("ORDER_ADDRESS");
    }

    public static void SetName(string name)
    {
        PlayerPrefs.SetString("ORDER_NAME", name);
    }

    public static string GetName()
    {
        return PlayerPrefs.GetString("ORDER_NAME", "");
    }

    public static string GetPhone()
    {
        return PlayerPrefs.GetString("ORDER_PHONE", "");
    }

    public static void SetPhone(string phone)
    {
        PlayerPrefs.SetString("ORDER_PHONE", phone);
    }

    public static void SetAddress(string address)
    {
        PlayerPrefs.SetString("ORDER_ADDRESS", address);
    }
    public static string GetAddress()
    {
        return PlayerPrefs.GetString("ORDER_ADDRESS");
    }

    #endregion

    public static string GetUserID()
    {
        // Device identifier with its hyphens removed.
        return SystemInfo.deviceUniqueIdentifier.Replace("-", "");
    }

    /// <summary>
    /// 能量数据
    /// </summary>
    public static void AddEnergy(int count)
    {
        // The result is clamped to 0..max. Reaching the maximum also deletes the restore timer, so
        // RestoreEnergy starts a new one once energy falls below full.
        int energy = GetEnergy() + count;
        if (energy >= SettingsData.GetMaxEnergyCount())
        {
            energy = SettingsData.GetMaxEnergyCount();
            //恢复时间
            PlayerPrefs.DeleteKey("LAST_ENERGY_TIME");
        }
        else if (energy < 0)
        {
            energy = 0;
        }
        PlayerPrefs.SetInt("ENERGY", energy);
        MessageDispatcher.SendMessage(Events.ENERGY_CHANGED);
    }

    public static void RemoveEnergy(int count)
    {
        // Clamps like AddEnergy but leaves the timer key alone; if the key was deleted at full,
        // the next RestoreEnergy call sets it to now.
        int energy = GetEnergy() - count;
        if (energy > SettingsData.GetMaxEnergyCount())
        {
            energy = SettingsData.GetMaxEnergyCount();
        }
        else if (energy < 0)
        {
            energy = 0;
        }
        PlayerPrefs.SetInt("ENERGY", energy);
        MessageDispatcher.SendMessage(Events.ENERGY_CHANGED);
    }

    public static int GetEnergy()
    {
        // A player with no stored value has the default count of 5, not the maximum.
        return PlayerPrefs.GetInt("ENERGY", SettingsData.GetDefaultEnergyCount());
    }

    public static bool IsFullEnergy()
    {
        if(GetEnergy()==SettingsData.GetMaxEnergyCount())
        {
            return true;
        }

        return false;
    }

    public static float GetLastRestoreTime()
    {
        // Falls back to now when no timer is stored.
        return PlayerPrefs.GetFloat("LAST_ENERGY_TIME", (float) MyUtility.currentTimeSeconds());
    }

    public static void SetLastRestoreTime(float ticks)
    {
        PlayerPrefs.SetFloat("LAST_ENERGY_TIME", ticks);
    }

    /// <summary>
    /// 恢复能量: below the maximum one energy per GetRestoreTimePerEnergy seconds since the last
    /// restore, the time the game was closed included.
    /// </summary>
    public static void RestoreEnergy()
    {
        // Full energy needs no timer. With no stored timer, this call only starts one at now, so
        // the first refill comes a full period later.
        if (IsFullEnergy())
        {
            return;
        }
        if (!PlayerPrefs.HasKey("LAST_ENERGY_TIME"))
        {
            SetLastRestoreTime(MyUtility.currentTimeSeconds());
            return;
        }
        float last = GetLastRestoreTime();
        // Counts whole periods elapsed: last 1000, now 2500 and 600 per energy give a count of 2.
        // The timer moves to 2200 rather than to now, so the spare 300 seconds count toward the
        // next energy.
        int count = (int)((MyUtility.currentTimeSeconds() - last) / SettingsData.GetRestoreTimePerEnergy());
        if (count > 0)
        {
            SetLastRestoreTime(last + count * SettingsData.GetRestoreTimePerEnergy());
            AddEnergy(count);
        }
    }

    /// <summary>
    /// 音乐
    /// </summary>
    public static void SetMusic(bool bOpen)
    {
        PlayerPrefs.SetInt("MUSIC_SWITCH", bOpen ? 1 : 0);
    }

    public static bool GetMusic()
    {
        // Music and sound default to on when never set.
        return PlayerPrefs.GetInt("MUSIC_SWITCH", 1) == 1;
    }

    public static void SetSound(bool bOpen)
    {
        PlayerPrefs.SetInt("SOUND_SWITCH", bOpen ? 1 : 0);
    }

    public static bool GetSound()
    {
        return PlayerPrefs.GetInt("SOUND_SWITCH", 1) == 1;
    }

    /// <summary>
    /// 隐私政策
    /// </summary>
    public static bool HasAgreePrivacy()
    {
        return PlayerPrefs.GetInt("PRIVACY_AGREE", 0) == 1;
    }

    /// <summary>
    /// Shown whenever the stored version differs from the running one, including first launch when
    /// it reads NONE. For the same version it stays hidden once the player has agreed (1) or
    /// declined (2).
    /// </summary>
    public static bool IsShowPrivacy()
    {
        string last_version = PlayerPrefs.GetString("VERSION_CODE", "NONE");
        if (!Application.version.Equals(last_version))
        {
            return true;
        }
        
        if (PlayerPrefs.GetInt("PRIVACY_AGREE", 0) == 1)
            return false;
        if (PlayerPrefs.GetInt("PRIVACY_AGREE", 0) == 2)
            return false;
        return true;
    }

    /// <summary>
    /// Recording the version along with the choice keeps the dialog hidden until the app version
    /// changes.
    /// </summary>
    public static void AgreePrivacy()
    {
        PlayerPrefs.SetInt("PRIVACY_AGREE", 1);
        
        PlayerPrefs.SetString("VERSION_CODE", Application.version);
    }

    public static void DisAgreePrivacy()
    {
        PlayerPrefs.SetInt("PRIVACY_AGREE", 2);
        
        PlayerPrefs.SetString("VERSION_CODE", Application.version);
    }

    public static int GetHouseLevel()
    {
        // House and hero levels start at 1 and only go up by one per upgrade.
        return PlayerPrefs.GetInt("HOUSE_LEVEL", 1);
    }

    public static void UpgradeHouseLevel()
    {
        int level = GetHouseLevel();
        PlayerPrefs.SetInt("HOUSE_LEVEL", level + 1);
    }

    public static int GetHeroLevel()
    {
        return PlayerPrefs.GetInt("HERO_LEVEL", 1);
    }

    public static void UpgradeHeroLevel()
    {
        int level = GetHeroLevel();
        PlayerPrefs.SetInt("HERO_LEVEL", level + 1);
    }

    public static bool IsShowRedBag(int _level)
    {
        // Shown only for a level not opened yet whose cash reward amount is above zero.
        return !HasOpenRedBag(_level) && WordGameMgr.Instance.GetRewardCashAmount(_level) > 0;
    }

    public static bool HasOpenRedBag(int _level)
    {
        return dicRegBag.ContainsKey(_level.ToString());
    }

    public static bool OpenRedBag(int _level)
    {
        // The first open of a level adds it, writes the whole dictionary to REG_BAG and raises
        // EVENT_REDBAG_GET; repeats return false and change nothing.
        if (!dicRegBag.ContainsKey(_level.ToString()))
        {
            dicRegBag.Add(_level.ToString(), true);
            string rs = JsonMapper.ToJson(dicRegBag);
            PlayerPrefs.SetString("REG_BAG", rs);
            MessageDispatcher.SendMessage(Events.EVENT_REDBAG_GET);
            return true;
        }

        return false;
    }
    
    public static void InitRegBag()
    {
        // Loads the stored record, or on first run writes the empty in-memory one so the key
        // exists.
        if (PlayerPrefs.HasKey("REG_BAG"))
        {
            dicRegBag = JsonMapper.ToObject<Dictionary<string, bool>>(PlayerPrefs.GetString("REG_BAG", "{}"));
        }
        else
        {
            string rs = JsonMapper.ToJson(dicRegBag);
            PlayerPrefs.SetString("REG_BAG", rs);
        }
    }
    
    //最近一次签到
    public static string GetLastDayGetRedbag()
    {
        // Stored and fallback values both come from DateTime.ToString, which follows the current
        // culture's format; with nothing stored, the result is DateTime.MinValue as text.
        if (PlayerPrefs.HasKey("DAY_RED_BAG"))
        {
            return PlayerPrefs.GetString("DAY_RED_BAG");
        }

        return DateTime.MinValue.ToString();
    }

    public static void SetLastDayGetRedbag(DateTime dateTime)
    {
        PlayerPrefs.SetString("DAY_RED_BAG", dateTime.ToString());
    }
}
