/*
 * One history row: SetWithDrawRecordEntity keeps the record and writes its update time, its sum as
 * money with a plus sign, and its withdraw type into three texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelTiXianRecordItemCrazyLanvenex : MonoBehaviour
{
    WithDrawRecordEntity _withDrawRecordEntity;

    public Text textDate;
    public Text textNum;
    public Text textHint;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetWithDrawRecordEntity(WithDrawRecordEntity withDrawRecordEntity)
    {
        _withDrawRecordEntity = withDrawRecordEntity;

        textDate.text = _withDrawRecordEntity.updateTime;
        // The sum goes through the same money formatter as the other panels, without the unit, and
        // the unit is added after it in the format string.
        textNum.text = string.Format("+{0}元", MyUtility.getMoneyStringWithoutYuan(_withDrawRecordEntity.sum));
        textHint.text = _withDrawRecordEntity.withdrawType;
    }
}
