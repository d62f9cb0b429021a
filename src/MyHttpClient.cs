/*
 * Sends HTTP requests through UnityWebRequest, each run as a coroutine on one hidden host object
 * that is made on first use and kept across scene loads. The three public senders differ only in
 * how they build the request: a form post with log-in headers, a GET with an escaped query string,
 * or a raw JSON post with optional headers. Each hands its request to Send, which waits for it,
 * reports to the callback and then disposes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Http requests on a coroutine of a hidden host object. Every callback gets ("", body) on
/// success, else (error, body).
/// </summary>
public class MyHttpClient : MonoBehaviour
{
    private static MyHttpClient _instance;

    private static MyHttpClient GetInstance()
    {
        // Unity's overloaded null check is also true once the host object has been destroyed, so a
        // new host is made then.
        if (_instance == null)
        {
            GameObject gameObj = new GameObject("MyHttpClient");
            DontDestroyOnLoad(gameObj);
            _instance = gameObj.AddComponent<MyHttpClient>();
        }
        return _instance;
    }

    /// <summary>
    /// Posts the fields as a form with the logged-in user's id and token as headers.
    /// </summary>
    public static void PostWithHeaders(string url, Dictionary<string, string> fields, Action<string, string> action)
    {
        WWWForm form = new WWWForm();
        if (fields != null)
        {
            foreach (var item in fields)
            {
                form.AddField(item.Key, item.Value);
            }
        }
        UnityWebRequest request = UnityWebRequest.Post(url, form);
        // 登录以后才有 userId 和 token
        if (PlayerPrefs.HasKey("USER_ID"))
        {
            // The token header is sent only together with the user id; both are read from
            // PlayerPrefs at send time.
            request.SetRequestHeader("userId", PlayerPrefs.GetString("USER_ID"));
            request.SetRequestHeader("token", PlayerPrefs.GetString("TOKEN"));
        }
        GetInstance().StartCoroutine(Send(request, action));
    }

    /// <summary>
    /// Get with the parameters appended to the query string.
    /// </summary>
    public static void Get(string url, Dictionary<string, object> paramsDic, Action<string, string> action)
    {
        if (paramsDic != null && paramsDic.Count > 0)
        {
            List<string> list = new List<string>();
            foreach (var item in paramsDic)
            {
                list.Add(Uri.EscapeDataString(item.Key) + "=" + Uri.EscapeDataString(item.Value.ToString()));
            }
            // Parameters are joined with "&" after "?", or after "&" if the url already has a
            // query, e.g. "a?x=1" with {b: 2} becomes "a?x=1&b=2".
            url += (url.Contains("?") ? "&" : "?") + string.Join("&", list);
        }
        GetInstance().StartCoroutine(Send(UnityWebRequest.Get(url), action));
    }

    /// <summary>
    /// Posts a JSON body; headers may be null.
    /// </summary>
    public static void Post(string url, string json, Action<string, string> action, Dictionary<string, string> headers)
    {
        UnityWebRequest request = new UnityWebRequest(url, "POST");
        request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(json));
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        if (headers != null)
        {
            foreach (var item in headers)
            {
                request.SetRequestHeader(item.Key, item.Value);
            }
        }
        GetInstance().StartCoroutine(Send(request, action));
    }

    private static IEnumerator Send(UnityWebRequest request, Action<string, string> action)
    {
        using (request)
        {
            yield return request.SendWebRequest();
            // The body is read before the error check, so a failing request still passes the
            // server's body to the callback.
            string body = request.downloadHandler.text;
            if (string.IsNullOrEmpty(request.error))
            {
                action?.Invoke("", body);
            }
            else
            {
                Debug.Log("MyHttpClient " + request.url + " error:" + request.error);
                action?.Invoke(request.error, body);
            }
        }
    }
}
