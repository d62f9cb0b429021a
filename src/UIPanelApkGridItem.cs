/*
 * Shows one app row: icon, title, description and a download progress slider. The play button is
 * enabled when the package is downloaded or installed. Each row listens for download progress and
 * finish messages from Awake until OnDestroy, and acts only on messages whose package name matches
 * its own ApkInfo. ClickPlay launches an installed app, otherwise installs a downloaded package,
 * otherwise only shows a loading hint.
 */
using _3rd.Apk;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelApkGridItem : MonoBehaviour
{

    public Image imageIcon;

    public Text textTitle;

    public Text textDesc;

    public Button btnPlay;

    public Slider sliderProgress;

    private ApkInfo _apkInfo;

    void Awake()
    {
        // Listeners belong to this row and are removed in OnDestroy, which runs when UIPanelApk
        // rebuilds its grid.
        MessageDispatcher.AddListener(Events.EVENT_APK_DOWNLOAD_PROGRESS,OnMessageDownloadProgress);
        
        MessageDispatcher.AddListener(Events.EVENT_APK_DOWNLOAD_FINISH,OnMessageDownloaded);
    }

    void OnDestroy()
    {
        
        MessageDispatcher.RemoveListener(Events.EVENT_APK_DOWNLOAD_PROGRESS,OnMessageDownloadProgress);
        
        MessageDispatcher.RemoveListener(Events.EVENT_APK_DOWNLOAD_FINISH,OnMessageDownloaded);
    }
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetApkInfo(ApkInfo apkInfo)
    {
        _apkInfo = apkInfo;
        // Play is allowed for either a downloaded file or an already installed package.
        btnPlay.interactable = _apkInfo.HasDownloaded() || ApkUtil.HasInstalledApk(_apkInfo.packagename);
        Refresh();
    }

    void Refresh()
    {
        AsyncImageDownload.GetInstance().SetAsyncImage(_apkInfo.icon, imageIcon);
        textTitle.text = _apkInfo.title;
        textDesc.text = _apkInfo.desc;
        
        // The slider is only set here for finished apps; otherwise it keeps its current value
        // until progress messages arrive.
        if (_apkInfo.HasDownloaded() || ApkUtil.HasInstalledApk(_apkInfo.packagename))
        {
            sliderProgress.value = 1f;
            sliderProgress.GetComponentInChildren<Text>().text = "100%";
        }
    }
    
    public void ClickPlay()
    {
        // The installed check comes first, so an installed app is launched even when its package
        // file is also downloaded.
        if (ApkUtil.HasInstalledApk(_apkInfo.packagename))
        {
            UIHintMessage.Show("启动APP",1f);
            ApkUtil.StartApp(_apkInfo.packagename);
            
            return;
        }


        if (_apkInfo.HasDownloaded())
        {
            UIHintMessage.Show("安装APP",1f);
            ApkUtil.InstallApk(_apkInfo.GetDownloadFullPath());
            return;
        }
     
        UIHintMessage.Show("正在加载中...",1f);
        
    }

    void OnMessageDownloadProgress(IMessage message)
    {
        if (sliderProgress != null)
        {
            // ApkCom.bBreakResume decides which downloader type sends the message data, and the
            // cast must match it, because `as` to the other type yields null.
            if (ApkCom.bBreakResume)
            {
                HttpDownLoadBreakResume download = message.Data as HttpDownLoadBreakResume;
            
                if (download.mApkInfo.packagename.Equals(_apkInfo.packagename))
                {
                    sliderProgress.value = download.progress;
                    // Progress runs from 0 to 1; e.g. 0.4567 is shown as "45.67%".
                    sliderProgress.GetComponentInChildren<Text>().text = (download.progress * 100f).ToString("F2") + "%";
                }
            }
            else
            {
                ApkDownloadCom download = message.Data as ApkDownloadCom;
            
                if (download.apkInfo.packagename.Equals(_apkInfo.packagename))
                {
                    sliderProgress.value = download.progress;
                    sliderProgress.GetComponentInChildren<Text>().text = (download.progress * 100f).ToString("F2") + "%";
                }
            }

        }
    }

    void OnMessageDownloaded(IMessage message)
    {
        if (sliderProgress != null)
        {
            if (ApkCom.bBreakResume)
            {
                HttpDownLoadBreakResume download = message.Data as HttpDownLoadBreakResume;
                if (download.mApkInfo.packagename.Equals(_apkInfo.packagename))
                {
                    // Rereads the download and install state instead of trusting the message, so
                    // the button is enabled once the file reports as downloaded.
                    btnPlay.interactable = _apkInfo.HasDownloaded() || ApkUtil.HasInstalledApk(_apkInfo.packagename);
                }
            }
            else
            {
                ApkDownloadCom download = message.Data as ApkDownloadCom;
                if (download.apkInfo.packagename.Equals(_apkInfo.packagename))
                {
                    btnPlay.interactable = _apkInfo.HasDownloaded() || ApkUtil.HasInstalledApk(_apkInfo.packagename);
                }
            }
        }
    }
}
