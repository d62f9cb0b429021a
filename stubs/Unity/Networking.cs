// Stand-in for UnityEngine.Networking (UnityWebRequest and its handlers):
// requests run on one shared HttpClient (so HTTP_PROXY applies; with it set, https:// URLs go
// through it as http://); the frame loop marks them done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking;

public class UploadHandler
{
    public byte[] data { get; internal set; }
    public string contentType { get; set; }
}

public sealed class UploadHandlerRaw : UploadHandler
{
    public UploadHandlerRaw(byte[] data) { this.data = data; }
}

public class DownloadHandler
{
    public virtual byte[] data { get { return null; } }
    public string text { get { return Encoding.UTF8.GetString(data); } }
    internal virtual void Write(byte[] buffer, int count) { }
    internal virtual void Close() { }
}

public sealed class DownloadHandlerBuffer : DownloadHandler
{
    readonly MemoryStream ms = new MemoryStream();
    public override byte[] data { get { return ms.ToArray(); } }
    internal override void Write(byte[] buffer, int count) { ms.Write(buffer, 0, count); }
}

// Keeps the bytes; the texture gets the PNG's size.
public sealed class DownloadHandlerTexture : DownloadHandler
{
    readonly DownloadHandlerBuffer buf = new DownloadHandlerBuffer();
    public override byte[] data { get { return buf.data; } }
    internal override void Write(byte[] buffer, int count) { buf.Write(buffer, count); }

    public Texture2D texture
    {
        get
        {
            byte[] d = data;
            // Only the width and height are read, as big-endian numbers at offsets 16 and 20 of
            // the PNG header. No pixels are decoded, and data shorter than 24 bytes throws,
            // whereas Unity decodes PNG or JPEG data into the texture.
            return new Texture2D(d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19], d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23]);
        }
    }

    public static Texture2D GetContent(UnityWebRequest www) { return ((DownloadHandlerTexture)www.downloadHandler).texture; }
}

public static class UnityWebRequestTexture
{
    public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(), null); }
}

// As in Unity: the file is opened at once, appended to or overwritten.
public sealed class DownloadHandlerFile : DownloadHandler
{
    readonly FileStream fs;

    public DownloadHandlerFile(string path, bool append)
    {
        fs = new FileStream(path, append ? FileMode.Append : FileMode.Create, FileAccess.Write);
    }

    internal override void Write(byte[] buffer, int count) { fs.Write(buffer, 0, count); }
    internal override void Close() { fs.Dispose(); }
}

public class UnityWebRequest : IDisposable
{
    static readonly HttpClient http = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
    readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
    CancellationTokenSource cts;
    AsyncOperation op;
    internal volatile bool finished;
    long received, total = -1;

    public string url { get; set; }
    public string method { get; set; }
    public DownloadHandler downloadHandler { get; set; }
    public UploadHandler uploadHandler { get; set; }
    public bool isDone { get; private set; }
    public string error { get; private set; }
    public float downloadProgress { get { return isDone ? 1f : total > 0 ? (float)Interlocked.Read(ref received) / total : 0f; } }

    public UnityWebRequest(string url, string method)
    {
        this.url = url;
        this.method = method;
    }

    public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
    {
        this.downloadHandler = downloadHandler;
        this.uploadHandler = uploadHandler;
    }

    public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null); }
    public static UnityWebRequest Get(Uri uri) { return Get(uri.AbsoluteUri); }

    public static UnityWebRequest Post(string uri, WWWForm formData)
    {
        return new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data) { contentType = "application/x-www-form-urlencoded" });
    }

    public void SetRequestHeader(string name, string value) { headers.Add(new KeyValuePair<string, string>(name, value)); }

    public AsyncOperation SendWebRequest()
    {
        op = new AsyncOperation();
        cts = new CancellationTokenSource();
        UnityHost.requests.Add(this);
        Task.Run(() => Run(cts.Token));
        return op;
    }

    async Task Run(CancellationToken ct)
    {
        string err = null;
        try
        {
            var msg = new HttpRequestMessage(new HttpMethod(method), ProxiedUrl(url));
            if (uploadHandler != null)
            {
                msg.Content = new ByteArrayContent(uploadHandler.data);
                if (uploadHandler.contentType != null) msg.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
            }
            foreach (var h in headers)
            {
                if (msg.Headers.TryAddWithoutValidation(h.Key, h.Value) || msg.Content == null) continue;
                msg.Content.Headers.Remove(h.Key);
                msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            using (var resp = await http.SendAsync(msg, HttpCompletionOption.ResponseHeadersRead, ct))
            {
                long responseCode = (long)resp.StatusCode;
                total = resp.Content.Headers.ContentLength ?? -1;
                using (var s = await resp.Content.ReadAsStreamAsync(ct))
                {
                    var buf = new byte[65536];
                    for (int n; (n = await s.ReadAsync(buf, 0, buf.Length, ct)) > 0; Interlocked.Add(ref received, n))
                        downloadHandler?.Write(buf, n);
                }
                if (responseCode >= 400)
                {
                    err = "HTTP/1.1 " + responseCode + " " + resp.ReasonPhrase;
                }
            }
        }
        catch (Exception e)
        {
            err = "Cannot connect to destination host (" + e.Message + ")";
        }
        downloadHandler?.Close();
        lock (headers)
        {
            if (finished) return; // aborted
            error = err;
            finished = true;
        }
    }

    // The server stand-in behind HTTP_PROXY speaks no TLS, so https goes to it as http.
    static string ProxiedUrl(string u)
    {
        bool proxy = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy"));
        return proxy && u.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ? "http://" + u.Substring(8) : u;
    }

    // Called by the frame loop once the transfer has ended.
    internal void Complete()
    {
        UnityHost.requests.Remove(this);
        isDone = true;
        if (op != null) op.isDone = true;
    }

    public void Abort()
    {
        lock (headers)
        {
            if (finished) return;
            error = "Request aborted";
            finished = true;
        }
        cts?.Cancel();
        Complete();
    }

    // The transfer has closed its handler when it ended.
    public void Dispose() { }
}
