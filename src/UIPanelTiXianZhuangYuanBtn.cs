/*
 * Button for one withdrawal option. Init writes the amount into its label and shows the button
 * unselected, a click is forwarded to the action set by the owning panel, and ClickSelected or
 * ClickUnSelect swap its sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现按钮
/// </summary>
public class UIPanelTiXianZhuangYuanBtn : MonoBehaviour
{
    public WithDrawEntity _WithDrawEntity;
        
    public System.Action<UIPanelTiXianZhuangYuanBtn> action;
    public bool bQuickWithDraw;

    public Sprite spriteSelect;
    public Sprite spriteUnSelect;

    public Text textMoney;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClickBtn()
    {
        // Does nothing when no action was assigned.
        if (action != null)
            action(this);
    }

 
    public void ClickUnSelect()
    {
        // Sets both sprite and overrideSprite, because overrideSprite is drawn in place of sprite
        // when it is set.
        transform.GetComponent<Image>().sprite = spriteUnSelect;
        transform.GetComponent<Image>().overrideSprite = spriteUnSelect;
        transform.GetComponent<Button>().image.overrideSprite = spriteUnSelect;
    }

    public void ClickSelected()
    {
        transform.GetComponent<Image>().sprite = spriteSelect;
        transform.GetComponent<Image>().overrideSprite = spriteSelect;

        transform.GetComponent<Button>().image.overrideSprite = spriteSelect;
    }

    public void Init()
    {
        textMoney.text = MyUtility.getMoneyString(_WithDrawEntity.cashAmount);
        ClickUnSelect();
    }
}
