using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Downloads a picture on a hidden host object and sets it as the Image's sprite.
/// </summary>
public class AsyncImageDownload : MonoBehaviour
{
    private static AsyncImageDownload _instance;

    public static AsyncImageDownload GetInstance()
    {
        if (_instance == null)
        {
            GameObject gameObj = new GameObject("AsyncImageDownload");
            DontDestroyOnLoad(gameObj);
            _instance = gameObj.AddComponent<AsyncImageDownload>();
        }
        return _instance;
    }

    /// <summary>
    /// bNativeSize: the image takes the picture's own size; false keeps the layout's size.
    /// </summary>
    public void SetAsyncImage(string url, Image image, bool bNativeSize = true)
    {
        StartCoroutine(DownloadImage(url, image, bNativeSize));
    }

    IEnumerator DownloadImage(string url, Image image, bool bNativeSize)
    {
        using (UnityWebRequest request = UnityWebRequestTexture.GetTexture(url))
        {
            yield return request.SendWebRequest();
            if (!string.IsNullOrEmpty(request.error))
            {
                Debug.Log("AsyncImageDownload " + url + " error:" + request.error);
                yield break;
            }
            Texture2D texture = DownloadHandlerTexture.GetContent(request);
            image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            if (bNativeSize)
            {
                image.SetNativeSize();
            }
        }
    }
}
