/*
 * Tracks progress toward the next red-packet milestone level and also supplies static helpers for
 * red-packet rules. When enabled, it waits half a second. Refresh then shows how many levels
 * remain until the next multiple of five, fills the scrollbar, and prints the percentage.
 * GetRewardRedbagCount picks a reward count from tiers of the player's total cash. IsRewardByLevel
 * marks level 1 and every fifth level as reward levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardRedbagCrazyLanvenex : MonoBehaviour
{
    public Text textNextLevel1;
    public Text textNextLevel2;

    public Text textHintRemainLevel;
    public Scrollbar scrollbar;

    public Text textPercent;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnEnable()
    {
        LeanTween.delayedCall(.5f, () =>
        {
            Refresh();
        });
    }

    void Refresh()
    {
        int curLevel = UserData.GetCurrentLevel() - 1;

        int nextLevel = GetNextLevel1(curLevel);
        // When curLevel already sits on a multiple of five, GetNextLevel1 returns it unchanged, so
        // the target moves five further: curLevel 10 gives 10, then 15.
        if ((nextLevel - curLevel) == 0)
        {
            nextLevel = GetNextLevel2(curLevel);
        }
         

        textNextLevel2.text = string.Format("第{0}关", nextLevel);


        textHintRemainLevel.text = string.Format("还差{0}关解锁红包奖励", nextLevel - curLevel);
        // Fraction of the way from zero to the target, e.g. 7/10 fills 0.7. The target is never
        // zero, because a zero from GetNextLevel1 is replaced by 5.
        scrollbar.size = (float)curLevel / nextLevel;

        int percent = Mathf.FloorToInt(((curLevel * 100f) / nextLevel));
        textPercent.text = string.Format("{0}%", percent);
    }

    private int GetNextLevel1(int curLevel)
    {
        // Rounds curLevel up to a multiple of five: 7 gives i=1, j=1, result 10. 10 gives i=2,
        // j=0, result 10.
        int i = curLevel / 5;
        int j = (curLevel % 5 == 0) ? 0 : 1;
        return (i * 5) + (j * 5);
    }

    private int GetNextLevel2(int curLevel)
    {
        return GetNextLevel1(curLevel) + 5;
    }


    public static int GetRewardRedbagCount()
    {
        int totalCash = UserData.GetTotalCash();
        // Tiers are checked from the highest cash down. Random.Range with ints excludes its upper
        // bound, so the results are 50..99, 200..299 or 400..499. Negative cash falls through to
        // 0.
        if (totalCash > 9900)
        {
            return 0;
        }

        if (totalCash > 9500)
        {
            return 1;
        }
        

        if (totalCash > 9000 && totalCash <= 9500)
        {
            return 10;
        }

        if (totalCash > 6000 && totalCash <= 9000)
        {
            return Random.Range(50, 100);
        }

        if (totalCash > 3000 && totalCash <= 6000)
        {
            return Random.Range(200, 300);
        }

        if (totalCash >= 0 && totalCash <= 3000)
        {
            return Random.Range(400, 500);
        }

        return 0;
    }

    public static bool IsRewardByLevel(int level)
    {
        // True for level 1 and every positive multiple of five. Zero and negatives return false.
        if(level > 0)
        {
            if (level == 1 || level % 5 == 0)
            {
                return true;
            }
        }
        
        return false;
    }
    



}
