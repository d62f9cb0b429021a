using UnityEngine;
using UnityEngine.UI;

public class UIPanelGameImageRedbagHintLanvenex : MonoBehaviour
{
    /// <summary>
    /// Optional label. It is refreshed every frame, so it follows balance changes without events.
    /// </summary>
    public Text textRedbagCash;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (textRedbagCash != null)
        {
            textRedbagCash.text = MyUtility.getMoneyStringWithoutYuan(UserData.GetTotalCash());
        }
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    public void ClickBtn()
    {
        UIManager.OpenUI("PanelTiXianRedbag", false);
    }
}
