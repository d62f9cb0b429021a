/*
 * Downloads one APK into a .tmp file next to the target path, resumes from the bytes already
 * there, renames the file on success and reports through MessageDispatcher. Start launches
 * DownloadFile, so apkInfo must be set before the first frame. Progress messages carry this
 * component so that listeners can read progress. Each run ends with either the finish or the error
 * event, and ApkCom handles that event by dropping the entry and destroying this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System.IO;
using System.Net;
using UnityEngine.UI;
public class ApkDownloadCom :MonoBehaviour
{
	public _3rd.Apk.ApkInfo apkInfo;
	public float progress;
	string strFileTmp;
	// Use this for initialization
	void Start ()
	{
		StartCoroutine (DownloadFile (new System.Uri (apkInfo.path), apkInfo.GetDownloadFullPath ()));
	}

	// Update is called once per frame
	void Update ()
	{
        
	}

	/// <summary>
	/// HEAD request for the server's Content-Length; a WebException reaches DownloadFile, which
	/// sends the error event.
	/// </summary>
	private long GetLength(string url)
	{
		var req = WebRequest.Create (url) as HttpWebRequest;
		req.Method = "HEAD";
		using (System.Net.HttpWebResponse response = req.GetResponse () as HttpWebResponse) {
			Debug.Log ("GetLength " + url+" :" + response.ContentLength);
			return response.ContentLength;
		}
	}

	/// <summary>
	/// Size of a partial file, or 0 when there is none, so a fresh download starts at offset 0.
	/// </summary>
	private long GetFileLength(string path)
	{
		if (File.Exists (path)) {
			using (System.IO.FileStream fileStream = new FileStream (path, FileMode.Open, FileAccess.Read)) {
				if (null != fileStream) {
					Debug.Log ("GetFileLength " + path + " :" +fileStream.Length);
					return fileStream.Length;
				}
			}
		}
		return 0;
	}

	public IEnumerator DownloadFile(System.Uri uri, string downloadFileName,Slider sliderProgress = null)
	{
		long length;
		try {
			// This request is synchronous and runs before the first yield.
			length = GetLength (apkInfo.path);
		} catch (WebException e) {
			Debug.LogError (e.Message);
			com.ootii.Messages.MessageDispatcher.SendMessageData (Events.EVENT_APK_DOWNLOAD_ERROR, this, 0);
			yield break;
		}
		strFileTmp = string.Format ("{0}.tmp", downloadFileName);
		// If 400 bytes remain from a broken run, offset is 400, so the request starts at byte 400
		// and the handler appends because its second argument is true.
		long offset = GetFileLength (strFileTmp);
		using (UnityWebRequest downloader = UnityWebRequest.Get (uri)) {
			DownloadHandlerFile downloadHandlerFile = new DownloadHandlerFile(strFileTmp, true);
			downloader.SetRequestHeader ("Range", "bytes=" + offset + "-"+length);
			downloader.downloadHandler = downloadHandlerFile;
			TalkingDataAPI.getInstance ().SendEvent (Events.EVENT_TD_APK_START_DOWNLOAD, apkInfo.title);
			print ("开始下载" + apkInfo.packagename);
			downloader.SendWebRequest ();
			print ("同步进度条");
			while (!downloader.isDone) {
				// Switching to mobile data or losing the network aborts the request; it then has
				// an error, the error event is sent and the .tmp file stays for a later resume.
				if (NetworkUtil.IsCarrier () || NetworkUtil.IsNotNetwork ()) {
					downloader.Abort ();
					Debug.Log ("网络链接失败，终止下载");
					break;
				}
				progress = downloader.downloadProgress;
				com.ootii.Messages.MessageDispatcher.SendMessageData (Events.EVENT_APK_DOWNLOAD_PROGRESS, this, 0);
				if (null != sliderProgress) {
					sliderProgress.value = downloader.downloadProgress;
					sliderProgress.GetComponentInChildren<Text> ().text = (downloader.downloadProgress * 100).ToString ("F2") + "%";
				}
				yield return null;
			}
			bool bSuccess = false;
			if (downloader.error != null) {
				Debug.LogError (downloader.error);
			} else {
				// The rename happens only on success, so the final path exists only after a
				// complete transfer.
				File.Move (strFileTmp, downloadFileName);
				print ("下载结束");
				progress = 1;
				com.ootii.Messages.MessageDispatcher.SendMessageData (Events.EVENT_APK_DOWNLOAD_PROGRESS, this, 0);
				if (null != sliderProgress) {
					sliderProgress.value = 1.0f;
					sliderProgress.GetComponentInChildren<Text> ().text = (100).ToString ("F2") + "%";
				}
				bSuccess = true;
			}
			// Each run sends exactly one of the finish or error events.
			if(bSuccess) {
				com.ootii.Messages.MessageDispatcher.SendMessageData (Events.EVENT_APK_DOWNLOAD_FINISH, this, 0);
				TalkingDataAPI.getInstance ().SendEvent (Events.EVENT_TD_APK_FINISH_DOWNLOAD, apkInfo.title);
			}
			else
				com.ootii.Messages.MessageDispatcher.SendMessageData (Events.EVENT_APK_DOWNLOAD_ERROR, this, 0);
			
        }
	}

}
