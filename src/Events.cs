/// <summary>
/// 消息和统计事件的名字
/// </summary>
public class Events
{
    /// <summary>
    /// Each value repeats its constant's name exactly, so the string that reaches a listener or a
    /// log reads the same as the identifier in code; a new entry should keep that pairing.
    /// </summary>
    public const string CASH_CHANGED = "CASH_CHANGED";
    public const string ENERGY_CHANGED = "ENERGY_CHANGED";
    public const string EVENT_APK_DOWNLOAD_ERROR = "EVENT_APK_DOWNLOAD_ERROR";
    public const string EVENT_APK_DOWNLOAD_FINISH = "EVENT_APK_DOWNLOAD_FINISH";
    public const string EVENT_APK_DOWNLOAD_PROGRESS = "EVENT_APK_DOWNLOAD_PROGRESS";
    public const string EVENT_REDBAG_GET = "EVENT_REDBAG_GET";
    /// <summary>
    /// UIPanelSign.ClickSign sends this through MessageDispatcher once the server answers a
    /// sign-in, after the panel has refreshed and shown its hint.
    /// </summary>
    public const string EVENT_SIGN_TODAY = "EVENT_SIGN_TODAY";
    public const string EVENT_TD_APK_FINISH_DOWNLOAD = "EVENT_TD_APK_FINISH_DOWNLOAD";
    public const string EVENT_TD_APK_INSTALL = "EVENT_TD_APK_INSTALL";
    public const string EVENT_TD_APK_START = "EVENT_TD_APK_START";
    public const string EVENT_TD_APK_START_DOWNLOAD = "EVENT_TD_APK_START_DOWNLOAD";
    public const string EVENT_TD_APK_TIP_CLOSEUI = "EVENT_TD_APK_TIP_CLOSEUI";
    public const string EVENT_TD_APK_TIP_SHOWUI = "EVENT_TD_APK_TIP_SHOWUI";
    /// <summary>
    /// The EVENT_UI_ names are built as panel, then action, then target: EVENT_UI_MAIN_CLICK_SIGN
    /// is a click on SIGN in MAIN. Keeping that order for new entries keeps the list grouped by
    /// panel.
    /// </summary>
    public const string EVENT_UI_MAIN_CLICK_BAOXIANG = "EVENT_UI_MAIN_CLICK_BAOXIANG";
    public const string EVENT_UI_MAIN_CLICK_DUIHUAN = "EVENT_UI_MAIN_CLICK_DUIHUAN";
    public const string EVENT_UI_MAIN_CLICK_EARN_COIN = "EVENT_UI_MAIN_CLICK_EARN_COIN";
    public const string EVENT_UI_MAIN_CLICK_SETTING = "EVENT_UI_MAIN_CLICK_SETTING";
    public const string EVENT_UI_MAIN_CLICK_SHARE = "EVENT_UI_MAIN_CLICK_SHARE";
    public const string EVENT_UI_MAIN_CLICK_SIGN = "EVENT_UI_MAIN_CLICK_SIGN";
    public const string EVENT_UI_MAIN_CLICK_STARTGAME = "EVENT_UI_MAIN_CLICK_STARTGAME";
    public const string EVENT_UI_MAIN_CLICK_START_CMGAME = "EVENT_UI_MAIN_CLICK_START_CMGAME";
    public const string EVENT_UI_MAIN_CLICK_START_LETOGAME = "EVENT_UI_MAIN_CLICK_START_LETOGAME";
    public const string EVENT_UI_MAIN_CLICK_TIXIAN = "EVENT_UI_MAIN_CLICK_TIXIAN";
    public const string EVENT_UI_MAIN_CLICK_UPGRADE = "EVENT_UI_MAIN_CLICK_UPGRADE";
    public const string EVENT_UI_TIXIAN_CLICK_GET = "EVENT_UI_TIXIAN_CLICK_GET";
    public const string EVENT_UI_TIXIAN_CLICK_HELP = "EVENT_UI_TIXIAN_CLICK_HELP";
    public const string EVENT_UI_WIN_CLICK_DOUBLE = "EVENT_UI_WIN_CLICK_DOUBLE";
    public const string EVENT_UI_WIN_OPEN = "EVENT_UI_WIN_OPEN";
    /// <summary>
    /// These names carry no EVENT_ prefix, and each value is still the bare name, so code that
    /// compares against a literal string must not add one.
    /// </summary>
    public const string LEVEL_CHANGED = "LEVEL_CHANGED";
    public const string LEVEL_START = "LEVEL_START";
    public const string NEW_BOOK_DATA_CHANGED = "NEW_BOOK_DATA_CHANGED";
    public const string SCORE_CHANGED = "SCORE_CHANGED";
}
