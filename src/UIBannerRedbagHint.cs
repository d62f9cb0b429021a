/*
 * Refresh reads the current level from UserData each time, so the banner follows a level change
 * only when it is re-enabled or when CheckShowRedbagHint runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏界面里的红包提示条：本关还有没领的现金红包时显示
/// </summary>
public class UIBannerRedbagHint : MonoBehaviour
{
    public GameObject objBanner;
    public Text textHint;

    void OnEnable()
    {
        Refresh();
    }

    public static void CheckShowRedbagHint(GameObject panelGame)
    {
        // GetComponentsInChildren skips inactive objects by default, so only active banners
        // refresh here; inactive ones catch up in OnEnable.
        foreach (UIBannerRedbagHint banner in panelGame.GetComponentsInChildren<UIBannerRedbagHint>())
        {
            banner.Refresh();
        }
    }

    void Refresh()
    {
        int level = UserData.GetCurrentLevel();
        bool show = UserData.IsShowRedBag(level);
        objBanner.SetActive(show);
        textHint.text = show ? string.Format("通过此关即可领取{0}现金红包", MyUtility.getMoneyString(WordGameMgr.Instance.GetRewardCashAmount(level))) : "";
    }
}
