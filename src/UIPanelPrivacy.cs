using UnityEngine;

/// <summary>
/// 隐私政策弹窗 (prefab PanelPrivacy). Agreeing closes it for good; disagreeing quits the game.
/// </summary>
public class UIPanelPrivacy : MonoBehaviour
{
    public void ClickAgree()
    {
        UserData.AgreePrivacy();
        Close();
    }

    public void ClickDisagree()
    {
        UserData.DisAgreePrivacy();
        Application.Quit();
    }

    public void ClickPrivacy()
    {
        SettingsData.OpenPrivacy();
    }

    public void ClickAgreement()
    {
        SettingsData.OpenAgreement();
    }

    /// <summary>
    /// The panel is an instance of the prefab, so closing destroys it.
    /// </summary>
    protected void Close()
    {
        Destroy(gameObject);
    }
}
