/// <summary>
/// 关卡等级，Resources/Word/LevelGrade 中的一行。
/// Grade 1 pays cashReward on level 20 only; higher grades pay a red bag of minCash..maxCash fen
/// with the chance (percent) on each level from levelFrom to levelTo.
/// </summary>
public class LevelGrade
{
    public int grade;
    public int cashReward;
    public int chance;
    public int minCash;
    public int maxCash;
    public int levelFrom;
    public int levelTo;

    public int GetGrade()
    {
        return grade;
    }

    public int GetCashReward()
    {
        return cashReward;
    }

    public int GetChance()
    {
        return chance;
    }

    public int GetMinCash()
    {
        return minCash;
    }

    public int GetMaxCash()
    {
        return maxCash;
    }

    public int GetLevelFrom()
    {
        return levelFrom;
    }

    public int GetLevelTo()
    {
        return levelTo;
    }
}
