using UnityEngine;
using UnityEngine.UI;

public class UIPanelRegisterRedbagCrazyLanvenex : UIPanelBase
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 跳转到领取界面
    /// </summary>
    public void ClickGet()
    {
        // Closes itself first so the withdrawal panel opens on top cleanly.
        CloseUI();
        UIManager.OpenUI("PanelTiXian");
    }
}
