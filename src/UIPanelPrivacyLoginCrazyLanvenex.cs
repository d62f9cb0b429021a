/// <summary>
/// 隐私政策加微信登录 (prefab PanelPrivacyLoginCrazyLanvenex). After the log-in the user is saved
/// locally, so the next start skips this panel.
/// </summary>
public class UIPanelPrivacyLoginCrazyLanvenex : UIPanelPrivacy
{
    public void ClickLogin()
    {
        if (SettingsData.IsDebug())
        {
            HttpConst.LoginDebug(OnLogin);
        }
        else
        {
            WeChatSDK.Login((string code) =>
            {
                HttpConst.Login(code, OnLogin);
            });
        }
    }

    /// <summary>
    /// Called only when the server accepted the log-in; a refusal is shown by HttpConst.
    /// </summary>
    void OnLogin(string ret, UserInfoEntity userInfoEntity)
    {
        Close();
        HttpConst.QueryBalance(null);
    }
}
