/*
 * Holds fixed game tuning values and per-build choices, all static. Reward amounts are rolled per
 * level from the LevelGrade table. The build flavour comes from comparing Application.identifier
 * with fixed package names, and IsDebug decides whether other code uses local storage or server
 * balances.
 */
using System;
using UnityEngine;

public class SettingsData
{
    /// <summary>
    /// Number of levels per level file; WordDataManager divides a level by this to pick which file
    /// to read.
    /// </summary>
    public static int GetPerPackageCount()
    {
        return 500;
    }

    public static int GetRewardScore(int level)
    {
        // Unity's integer Range excludes the upper bound, so the score is 200 to 799 whatever the
        // level.
        return UnityEngine.Random.Range(200, 800);
    }

    /// <summary>
    /// Returns -1 for no cash. Grade 1 pays its fixed amount only at level 20. Higher grades pay a
    /// random amount between their minimum and maximum when the chance roll succeeds. Levels
    /// outside every grade, and all debug runs, get -1.
    /// </summary>
    public static int GetRewardCash(int level)
    {
        if (IsDebug())
        {
            return -1;
        }

        LevelGrade grade = WordDataManager.Instance.GetLevelGrade(level);
        if (grade != null)
        {
            if (grade.GetGrade() == 1)
            {
                if (level == 20)
                {
                    return grade.GetCashReward();
                }
            }
            else
            {
                if (MyUtility.RandomIn(0, 100, grade.GetChance()))
                {
                    return MyUtility.Random(grade.GetMinCash(), grade.GetMaxCash());
                }
            }
        }

        return -1;
    }

    public static int GetMaxEnergyCount()
    {
        return 8;
    }

    public static int GetDefaultEnergyCount()
    {
        return 5;
    }

    /// <summary>
    /// Seconds needed to restore one energy, used by UserData.RestoreEnergy.
    /// </summary>
    public static int GetRestoreTimePerEnergy()
    {
        return 600;
    }

    public static bool IsDebug()
    {
        // True when the release config flag is off or the build is flagged as an audit version;
        // either one makes UserData keep level, score and cash locally.
        return !Config.GetConfig("release", false) || AdwSwitchListEntity.GetInstance().IsAuditVersion();
    }

    public static void OpenPrivacy()
    {
        // Each known build opens its own privacy page; any other identifier falls to the default
        // page.
        if (IsProductionZhuangYuan())
        {
            UIPanelWebview.openUI("http://static.publisher-one.example/cyxzy/privacy_cyxzy.html", "隐私政策");
        }
        else if (IsProductionCrazy())
        {
            UIPanelWebview.openUI("https://www.publisher-two.example/doc/privacy_crazy.html", "隐私政策");
        }
        else if (IsProductionShenTong())
        {
            UIPanelWebview.openUI("https://www.publisher-three.example/doc/privacy_shentong.html", "隐私政策");
        }
        else if (IsProductionLanvenexCrazy())
        {
            UIPanelWebview.openUI("http://static.publisher-one.example/fkcyz/privacy_fkcyz.html", "隐私政策");
        }
        else
        {
            UIPanelWebview.openUI("https://www.publisher-two.example/doc/privacy.html", "隐私政策");
        }
    }

    public static void OpenAgreement()
    {
        if (IsProductionZhuangYuan())
        {
            UIPanelWebview.openUI("http://static.publisher-one.example/cyxzy/agreement_cyxzy.html", "用户协议");
        }
        else if (IsProductionCrazy())
        {
            UIPanelWebview.openUI("https://www.publisher-two.example/doc/agreement_crazy.html", "用户协议");
        }
        else
        {
            UIPanelWebview.openUI("https://www.publisher-two.example/doc/agreement.html", "用户协议");
        }
    }

    public static bool IsProductionCrazy()
    {
        return Application.identifier.Equals("com.pelviza.idiom.crazy") || Application.identifier.Equals("com.evrodor.idiom.crazy");
    }

    public static bool IsProductionCrazy2()
    {
        return Application.identifier.Equals("com.daldevel.idiom.crazy2");
    }

    public static bool IsProductionDaTiDuoDuo()
    {
        return Application.identifier.Equals("com.belretec.idiom.datiduoduo");
    }

    public static bool IsProductionLanvenexCrazy()
    {
        return Application.identifier.Equals("com.lanvenex.idiom.crazy");
    }

    public static bool IsProductionZhuangYuan()
    {
        return Application.identifier.Equals("com.pelviza.idiom.zhuangyuan");
    }

    public static bool IsProductionShenTong()
    {
        return Application.identifier.Equals("com.pelviza.idiom.xiaoshentong");
    }

    public static bool IsProductionXiaoBaWang()
    {
        return Application.identifier.Equals("com.pelviza.idiom.conqueror");
    }

    public static bool IsOpenAD()
    {
        // Ads stay off inside the Windows and macOS editors and are on for every player build.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            return false;
        }

        return true;
    }
}
