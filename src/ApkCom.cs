/*
 * Keeps one persistent component that fetches a JSON list of ApkInfo entries from a config server
 * at startup. It then starts a download for every active entry that is not downloaded, not in
 * progress and not installed, and repeats that pass every 30 seconds from Update. Each download
 * runs on a child GameObject that carries either HttpDownLoadBreakResume or ApkDownloadCom, chosen
 * by bBreakResume. Finish and error messages from those components drop the entry from
 * listDownloading and destroy the child; a finish also tries to open a tip panel. The static
 * CheckShowApkTip methods read the shared instance's list.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ApkCom : MonoBehaviour
{
	/// <summary>
	/// Assigned by Awake or getInstance; the static tip methods read the list through it.
	/// </summary>
	private static ApkCom _instance;
	/// <summary>
	/// Replaced as a whole by the server response and empty until it arrives, so lookups and tips
	/// find nothing before then.
	/// </summary>
	private List<_3rd.Apk.ApkInfo> listApkInfo = new List<_3rd.Apk.ApkInfo>();

	/// <summary>
	/// Entries that currently have a download child, matched with List.Contains; an entry leaves
	/// only through the finish or error handler.
	/// </summary>
	private List<_3rd.Apk.ApkInfo> listDownloading = new List<_3rd.Apk.ApkInfo>();

	/// <summary>
	/// Time.time of the last scheduling pass, compared against the 30-second interval in
	/// CheckNeedDownload.
	/// </summary>
	private float lastCheckTime;

	/// <summary>
	/// Picks the component for new downloads and the type the handlers cast message.Data to, so it
	/// must stay unchanged while downloads are running.
	/// </summary>
	public static bool bBreakResume = true;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static ApkCom getInstance()
	{
		// AddComponent runs Awake at once, and Awake already assigns _instance.
		if (null == _instance) {
			var gameObj = new GameObject("ApkCom");
			_instance = gameObj.AddComponent<ApkCom>();
		}
		return _instance;
	}

	void Awake()
	{
		// An ApkCom placed in a scene also becomes the instance here, and a later one would
		// replace it.
		_instance = this;
		DontDestroyOnLoad (gameObject);
		// Removed again in OnDestroy so the dispatcher keeps no handler of a destroyed object.
		com.ootii.Messages.MessageDispatcher.AddListener(Events.EVENT_APK_DOWNLOAD_FINISH, OnMessageDownloaded);
		com.ootii.Messages.MessageDispatcher.AddListener(Events.EVENT_APK_DOWNLOAD_ERROR, OnMessageDownloadError);
	}

	void OnDestroy()
	{
		com.ootii.Messages.MessageDispatcher.RemoveListener(Events.EVENT_APK_DOWNLOAD_FINISH, OnMessageDownloaded);
		com.ootii.Messages.MessageDispatcher.RemoveListener(Events.EVENT_APK_DOWNLOAD_ERROR, OnMessageDownloadError);
	}

	void Start()
	{
		// The list is only filled in the response callback; until then Update's passes start
		// nothing.
		GetConfigFromServer ();
		lastCheckTime = Time.time;
	}

	void Update()
	{
		CheckNeedDownload ();
	}

	/// <summary>
	/// 从服务器获取配置信息
	/// </summary>
	private void GetConfigFromServer()
	{
		string url = string.Format ("http://switch-config.example/appdownload/app.{0}.bytes", Application.identifier);
		Dictionary<string, object> paramsDic = new Dictionary<string, object> ();
		// The timestamp prefix makes the query value differ on every call.
		string paramMachineId = MyUtility.TimestampNow () + SystemInfo.deviceUniqueIdentifier;
		paramsDic.Add ("random",paramMachineId);
		Debug.Log ("request url:" + url + " random:" + paramMachineId);
		MyHttpClient.Get(url, paramsDic, (ret, response) => {
			Debug.Log("Response:" + response);
			try{
				// An empty ret means success; any other value is logged and the previous list is
				// kept.
				if (ret.Equals("")) {
					listApkInfo = LitJson.JsonMapper.ToObject<List<_3rd.Apk.ApkInfo>>(response);
					StartAllDownload();
				} else {
					Debug.LogError("获取文件错误");
				}
			}catch(System.Exception) {
				Debug.LogError("解析错误");
				throw;
			}
		});
	}

	/// <summary>
	/// 获取Apk信息
	/// </summary>
	/// <returns>The apk info.</returns>
	public List<_3rd.Apk.ApkInfo> getApkInfos()
	{
		return listApkInfo;
	}

	/// <summary>
	/// Only the upper bound is checked: on a 3-entry list, index 3 returns null.
	/// </summary>
	public _3rd.Apk.ApkInfo getApkInfo(int index ) {
		if (index >=listApkInfo.Count) {
			return null;
		}
		return listApkInfo [index];
	}

	/// <summary>
	/// Collects active, not installed entries whose file HasDownloaded reports present; the random
	/// tip picks from these.
	/// </summary>
	private List<_3rd.Apk.ApkInfo>GetHasDownloadApk()
	{
		List<_3rd.Apk.ApkInfo> listDownloadedApk = new List<_3rd.Apk.ApkInfo> ();
		for (int index = 0; index < listApkInfo.Count; index++) {
			_3rd.Apk.ApkInfo apkInfo = listApkInfo [index];
			if (!apkInfo.active || ApkUtil.HasInstalledApk (apkInfo.packagename))
				continue;
			if (apkInfo.HasDownloaded ()) {
				listDownloadedApk.Add (apkInfo);
			}
		}
		return listDownloadedApk;
	}
	/// <summary>
	/// Starts the download.
	/// </summary>
	/// <param name="apkInfo">Apk info.</param>
	public void StartDownload(_3rd.Apk.ApkInfo apkInfo)
	{
		// Off Wi-Fi nothing starts and the entry is not recorded, so the next 30-second pass tries
		// again.
		if (NetworkUtil.IsWifi ()) {
			// The child is named after the package and parented to this persistent object, so it
			// survives scene loads until a handler destroys it.
			GameObject gameObj = new GameObject (apkInfo.packagename);
			gameObj.transform.parent = transform;
			if (bBreakResume) {
				var httpDownLoadBreakResume = gameObj.AddComponent<HttpDownLoadBreakResume> ();
				httpDownLoadBreakResume.mApkInfo = apkInfo;
				listDownloading.Add (apkInfo);
			} else {
				var apkDownload = gameObj.AddComponent<ApkDownloadCom> ();
				apkDownload.apkInfo = apkInfo;
				listDownloading.Add (apkInfo);
			}
		}
	}

	/// <summary>
	/// 开始全部下载
	/// </summary>
	public void StartAllDownload()
	{
		// Skips inactive, downloaded, in-progress and installed entries; in debug settings nothing
		// starts.
		for(int index = 0;index < this.listApkInfo.Count;index++) {
			_3rd.Apk.ApkInfo apkInfo = this.listApkInfo [index];

			//是否已经下载
			if (!apkInfo.active || apkInfo.HasDownloaded())
				continue;
			//正在下载
			if (IsDownloading (apkInfo))
				continue;

			//判断是否已经安装了此apk
			if(ApkUtil.HasInstalledApk(apkInfo.packagename))
			{
				continue;
			}

			if (!SettingsData.IsDebug ()) {
				StartDownload (this.listApkInfo [index]);
			}
		}
	}

	/// <summary>
	/// Determines if is downloading the specified apkInfo.
	/// </summary>
	/// <returns><c>true</c> if is downloading the specified apkInfo; otherwise, <c>false</c>.</returns>
	/// <param name="apkInfo">Apk info.</param>
	private bool IsDownloading(_3rd.Apk.ApkInfo apkInfo)
	{
		return listDownloading.Contains (apkInfo);		
	}


	/// <summary>
	/// Raises the message downloaded event. 下载完成
	/// </summary>
	/// <param name="message">Message.</param>
	private void OnMessageDownloaded(com.ootii.Messages.IMessage message)
	{
		// message.Data is the sending component; only an entry still in listDownloading has its
		// child destroyed.
		if (bBreakResume) {
			var apk = message.Data as HttpDownLoadBreakResume;
			_3rd.Apk.ApkInfo apkInfo = apk.mApkInfo;
			if (listDownloading.Contains (apkInfo)) {
				listDownloading.Remove (apkInfo);
				Destroy (apk.gameObject);
			}
		} else {
			var apk = message.Data as ApkDownloadCom;
			_3rd.Apk.ApkInfo apkInfo = apk.apkInfo;
			if (listDownloading.Contains (apkInfo)) {
				listDownloading.Remove (apkInfo);
				Destroy (apk.gameObject);
			}
		}
		// Offers a random downloaded entry, without the quit-game UI.
		CheckShowApkTip (false,true);
	}

	/// <summary>
	/// 下载失败
	/// </summary>
	/// <param name="message">Message.</param>
	private void OnMessageDownloadError(com.ootii.Messages.IMessage message)
	{
		// Same cleanup as a finish but with no tip; removing the entry lets a later pass retry it.
		if (bBreakResume) {
			var apk = message.Data as HttpDownLoadBreakResume;
			_3rd.Apk.ApkInfo apkInfo = apk.mApkInfo;
			if (listDownloading.Contains (apkInfo)) {
				listDownloading.Remove (apkInfo);
				Destroy (apk.gameObject);
			}
		} else {
			var apk = message.Data as ApkDownloadCom;
			_3rd.Apk.ApkInfo apkInfo = apk.apkInfo;
			if (listDownloading.Contains (apkInfo)) {
				listDownloading.Remove (apkInfo);
				Destroy (apk.gameObject);
			}
		}
	}


	/// <summary>
	/// 检测开始下载
	/// </summary>
	private void CheckNeedDownload()
	{
		float nowTime = Time.time;
		// With lastCheckTime at 10, the pass runs on the first frame after 40 and then again after
		// 70.
		if (nowTime - lastCheckTime > 30.0f) {
			StartAllDownload ();
			lastCheckTime = nowTime;
		}
	}


	/// <summary>
	/// Returns whether PanelApkTip was opened; bRandom picks among all downloaded entries,
	/// otherwise only the first list entry is tried.
	/// </summary>
	public static bool CheckShowApkTip(bool showQuitGameUI = false,bool bRandom = true)
	{
		if (SettingsData.IsDebug ()) {
			return false;
		}
		if (bRandom) {
			return CheckShowApkTipRandom (showQuitGameUI);
		} else {
			if (null != _instance
				&& _instance.listApkInfo.Count > 0) {
				_3rd.Apk.ApkInfo apkInfo = _instance.getApkInfo (0);
				if (apkInfo.active && !ApkUtil.HasInstalledApk (apkInfo.packagename) && apkInfo.HasDownloaded ()) {
					GameObject panelApkTip = UIManager.OpenUI ("PanelApkTip", false);
					panelApkTip.GetComponent<UIPanelApkTip> ().SetApkInfo (apkInfo);
					panelApkTip.GetComponent<UIPanelApkTip> ().SetShowUI (showQuitGameUI);
					return true;
				}
			}
			return false;
		}
	}

	public static bool CheckShowApkTipRandom(bool showQuitGameUI = false)
	{
		// Reads _instance directly, so ApkCom must exist before this is called.
		List<_3rd.Apk.ApkInfo> listApk = _instance.GetHasDownloadApk();
		if (null != listApk && listApk.Count > 0) {
			// The int overload excludes the upper bound, so the index runs from 0 to Count-1.
			int index = UnityEngine.Random.Range (0, listApk.Count);
			_3rd.Apk.ApkInfo apkInfo = listApk [index];
			GameObject panelApkTip = UIManager.OpenUI ("PanelApkTip", false);
			panelApkTip.GetComponent<UIPanelApkTip> ().SetApkInfo (apkInfo);
			panelApkTip.GetComponent<UIPanelApkTip> ().SetShowUI (showQuitGameUI);
			return true;
		}
		return false;
	}
}
