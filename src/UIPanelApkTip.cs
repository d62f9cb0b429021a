/*
 * Shows a promoted-app dialog that switches between two layouts each time it is filled. Its close
 * button stays hidden behind a five-second countdown. Clicking Play launches the app, installs it,
 * or waits on the download. SetApkInfo must be called before the click handlers, since they read
 * apkInfo. Closing can chain into a confirm-to-quit prompt, set through SetShowUI. Show, close,
 * install and start each send an analytics event tagged with the app title.
 */
using UnityEngine;
using UnityEngine.UI;
using _3rd.Apk;

public class UIPanelApkTip : MonoBehaviour {
    public ApkInfo apkInfo;

    public Image imageIcon;
    public Text textTitle;
    public Text textDesc;


    public Image imageIcon2;
    public Text textTitle2;
    public Text textDesc2;


    public Text textCount;

    public GameObject objBtnClose;

    private bool showQuitGameUI = false; //显示退出游戏提示

    public GameObject objPanel1;
    public GameObject objPanel2;
    /// <summary>
    /// Counts SetApkInfo calls on this instance; its parity decides which panel RandomShowPanel
    /// shows.
    /// </summary>
    int countOpen;


    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnEnable()
    {
        objBtnClose.SetActive(false);
        textCount.gameObject.SetActive(true);

        // Tweens 5 down to 0 over 5 seconds. The ceiling keeps the label at whole seconds, e.g.
        // 4.2 shows 5. The close button appears only when the tween completes.
        LeanTween.value(5, 0, 5).setOnUpdate((float f)=> {
            textCount.text = "" + Mathf.CeilToInt(f); }).setOnComplete(()=> {
                textCount.gameObject.SetActive(false);
                objBtnClose.SetActive(true);
            });
    }




    public void ClickClose()
    {
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_TD_APK_TIP_CLOSEUI, apkInfo.title);

        // The tip is hidden before the quit prompt opens.
        this.gameObject.SetActive(false);
        if (showQuitGameUI)
        {
            // Only OK quits the application; any other choice just leaves the tip closed.
            UIMessage.ShowMiddleTwo("提示", "确定要退出游戏吗", (action) =>
            {
                if (action == UIMessage.OK)
                {
                    Application.Quit();
                }

            }, true, 300, "即使不舍还是要退出", "我就是随便点点", TextAnchor.MiddleCenter);
        }

        
    }

    public void ClickPlay()
    {
        // Three outcomes: start the installed app, install a finished download from its full path,
        // or show a loading hint when neither holds.
        if(ApkUtil.HasInstalledApk(apkInfo.packagename))
        {
            TalkingDataAPI.getInstance().SendEvent(Events.EVENT_TD_APK_START, apkInfo.title);
            ApkUtil.StartApp(apkInfo.packagename);
        }
        else
        {
            if(apkInfo.HasDownloaded())
            {
                TalkingDataAPI.getInstance().SendEvent(Events.EVENT_TD_APK_INSTALL, apkInfo.title);
                ApkUtil.InstallApk(apkInfo.GetDownloadFullPath());
            }
            else
            {
                UIHintMessage.Show("正在加载中...", 1);
            }
        }
    }

    public void SetApkInfo(ApkInfo _apkInfo)
    {
        this.apkInfo = _apkInfo;
        RandomShowPanel();

        // Icon, title and description are filled only for the panel that RandomShowPanel just
        // activated.
        if(objPanel1.activeSelf)
        {
            AsyncImageDownload.GetInstance().SetAsyncImage(apkInfo.icon, imageIcon, false);
            textTitle.text = apkInfo.title;
            textDesc.text = apkInfo.desc;
        }

        if(objPanel2.activeSelf)
        {
            AsyncImageDownload.GetInstance().SetAsyncImage(apkInfo.icon, imageIcon2, false);
            textTitle2.text = apkInfo.title;
            textDesc2.text = apkInfo.desc;
        }

        AsyncImageDownload.GetInstance().SetAsyncImage(apkInfo.icon, imageIcon2, false);

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_TD_APK_TIP_SHOWUI, apkInfo.title);
    }

    public void SetShowUI(bool bShowQuitGameUI)
    {
        showQuitGameUI = bShowQuitGameUI;
    }

    /// <summary>
    /// Turns both panels off, then shows panel 1 when countOpen is even and panel 2 when odd, so
    /// successive calls alternate 1, 2, 1, ...
    /// </summary>
    void RandomShowPanel()
    {
        objPanel1.SetActive(false);
        objPanel2.SetActive(false);
        if (countOpen%2 == 0 )
        {
            objPanel1.SetActive(true);
        }
        else
        {
            objPanel2.SetActive(true);
        }

        countOpen++;
    }

}
