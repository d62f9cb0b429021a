using UnityEngine.UI;

/// <summary>
/// 等级不够时的提示：这笔提现要闯到第几关
/// </summary>
public class UIPanelHintUpgrade : UIPanelBase
{
    public WithDrawEntity _WithDrawEntity;

    public Text textHint;

    public void Refresh()
    {
        int heroLevel = WordDataManager.Instance.CashToHeroLevel(_WithDrawEntity.cashAmount);
        LevelGrade grade = WordDataManager.Instance.GetHeroGradeByHeroLevel(heroLevel);
        int curLevel = UserData.GetCurrentLevel();

        // Same rule as UIPanelTiXianZhuangYuan: the grade's first level must be reached.
        textHint.text = string.Format("提现{0}需解锁{1}关卡,当前第{2}关,还差{3}关.",
            MyUtility.getMoneyString(_WithDrawEntity.cashAmount), grade.GetLevelFrom() - 1, curLevel, grade.GetLevelFrom() - curLevel);
    }
}
