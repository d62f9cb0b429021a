/*
 * Main menu panel that publishes itself through a static Instance and loads local user info in
 * Awake. It plays the main background music whenever it is enabled. Start shows the privacy prompt
 * when user data asks for it. The click handlers open other panels by name through UIManager, open
 * a daily treasure web page chosen by weight, or call Android static methods to start game
 * centres. All but the guide handler log an analytics event.
 */
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelMainCrazy2 : UIPanelBase
{
    public static UIPanelMainCrazy2 Instance;
    void Awake()
    {
        // Runs in Awake, so local user info is loaded before Start or any click handler on this
        // panel.
        UserInfoEntity.LoadFromLocal();
        AdwSwitchListEntity.GetInstance();
        // A later instance of this panel overwrites the static reference.
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("Start UIPanelMain");
        CheckState();

        if (UserData.IsShowPrivacy())
        {
            UIManager.OpenUIPrefab("PanelPrivacy"
              , true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        SoundBG.Instance.PlaySound(SoundBG.Instance.bgMain);
    }

    public void ClickStartGame(UIPanelMainCrazy2LevelBtn uiPanelMainCrazy2LevelBtn)
    {


        // Passes the clicked button's MinLevel and MaxLevel as the range for level select to show.
        UIPanelLevelSelectCrazy2 uiPanelLevelSelectCrazy2 = UIManager.OpenUI("PanelLevelSelect", false).GetComponent<UIPanelLevelSelectCrazy2>();
        uiPanelLevelSelectCrazy2.SetLevelRange(uiPanelMainCrazy2LevelBtn.MinLevel, uiPanelMainCrazy2LevelBtn.MaxLevel);

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_STARTGAME, 1);
    }

    public void ClickDuiHuan()
    {
        UIManager.OpenUI("PanelDuiHuan", false);
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_DUIHUAN, 1);
    }

    public void ClickTiXian()
    {
        UIManager.OpenUI("PanelTiXian", false);
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_TIXIAN, 1);
    }

    public void ClickSettings()
    {
        UIManager.OpenUI("PanelSettings", false);

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_SETTING, 1);
    }

    public void ClickGrade()
    {
        UIManager.OpenUI("PanelGrade", false);

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_UPGRADE, 1);
    }

    public void ClickGuide()
    {
        // Guide is the only menu action here that sends no analytics event.
        UIManager.OpenUI("PanelGuide", false);
    }

    public void ClickSign()
    {
        UIManager.OpenUI("PanelSign", false);
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_SIGN, 1);
    }

    public void ClickTodayBaoXiang()
    {
        // Picks an H5 config by weight under the IAD_DEFAULT key. A null result shows a retry
        // hint, and the analytics event is sent either way.
        H5ConfigEntity h5ConfigEntity = WeightConfig.getH5ConfigEntityByWeight("IAD_DEFAULT");

        if(h5ConfigEntity != null)
        {
            Debug.Log("BaoXiangUrl:" + h5ConfigEntity.url);
            UIPanelWebview.openUI(h5ConfigEntity.url, "每日宝箱");
        }
        else
        {
            UIHintMessage.Show("获取宝箱失败，请稍后再试", 1f);
        }


        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_BAOXIANG, 1);
    }

    public void ClickStartCMGame()
    {
        // Calls a static method on an Android Java class through Unity's JNI bridge; the analytics
        // event follows regardless.
        AndroidJavaClass javaClass = new AndroidJavaClass("com.pelviza.utils.UtilSystem");
        if (javaClass != null)
        {
            javaClass.CallStatic("startCMGameActivity");
        }
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_START_CMGAME, 1);
    }

    public void ClickStartLetoGame()
    {
        AndroidJavaClass javaClass = new AndroidJavaClass("com.pelviza.utils.UtilSystem");
        if (javaClass != null)
        {
            javaClass.CallStatic("startLetoGameCenter");
        }
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_START_LETOGAME, 1);
    }




}
