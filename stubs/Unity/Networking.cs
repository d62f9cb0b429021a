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

public class UnityWebRequestAsyncOperation : AsyncOperation
{
    public UnityWebRequest webRequest { get; internal set; }
}

public class UploadHandler : IDisposable
{
    public byte[] data { get; internal set; }
    public string contentType { get; set; }
    public void Dispose() { }
}

public sealed class UploadHandlerRaw : UploadHandler
{
    public UploadHandlerRaw(byte[] data) { this.data = data; }
}

public class DownloadHandler : IDisposable
{
    public virtual byte[] data { get { return null; } }
    public string text { get { var d = data; return d == null ? null : Encoding.UTF8.GetString(d); } }
    internal virtual void Write(byte[] buffer, int count) { }
    internal virtual void Close() { }
    public void Dispose() { Close(); }
}

public sealed class DownloadHandlerBuffer : DownloadHandler
{
    readonly MemoryStream ms = new MemoryStream();
    public override byte[] data { get { lock (ms) return ms.ToArray(); } }
    internal override void Write(byte[] buffer, int count) { lock (ms) ms.Write(buffer, 0, count); }
}

// Keeps the bytes; the texture gets a PNG's size, else 8x8 (Unity's question-mark texture).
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
            int w = 8, h = 8;
            if (d.Length > 24 && d[0] == 0x89 && d[1] == 'P')
            {
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
            }
            return new Texture2D(w, h);
        }
    }

    public static Texture2D GetContent(UnityWebRequest www) { return ((DownloadHandlerTexture)www.downloadHandler).texture; }
}

public static class UnityWebRequestTexture
{
    public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(), null); }
}

// As in Unity: the file is created (overwritten) at once; append only with the two-argument form.
public sealed class DownloadHandlerFile : DownloadHandler
{
    FileStream fs;

    public DownloadHandlerFile(string path, bool append = false)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        fs = new FileStream(path, append ? FileMode.Append : FileMode.Create, FileAccess.Write);
    }

    internal override void Write(byte[] buffer, int count) { lock (this) fs?.Write(buffer, 0, count); }

    internal override void Close()
    {
        lock (this)
        {
            fs?.Dispose();
            fs = null;
        }
    }
}

public class UnityWebRequest : IDisposable
{
    public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

    static readonly HttpClient http = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
    readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
    CancellationTokenSource cts;
    UnityWebRequestAsyncOperation op;
    internal volatile bool finished;
    long received, total = -1;

    public string url { get; set; }
    public string method { get; set; }
    public int timeout { get; set; }
    public DownloadHandler downloadHandler { get; set; }
    public UploadHandler uploadHandler { get; set; }
    public bool isDone { get; private set; }
    public long responseCode { get; private set; }
    public string error { get; private set; }
    public Result result { get; private set; }
    public bool isNetworkError { get { return result == Result.ConnectionError; } }
    public bool isHttpError { get { return result == Result.ProtocolError; } }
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

    // As Unity's: the string is URL-encoded and sent as a form body.
    public static UnityWebRequest Post(string uri, string postData)
    {
        var body = Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData ?? ""));
        return new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(body) { contentType = "application/x-www-form-urlencoded" });
    }

    public void SetRequestHeader(string name, string value) { headers.Add(new KeyValuePair<string, string>(name, value)); }

    public UnityWebRequestAsyncOperation SendWebRequest()
    {
        op = new UnityWebRequestAsyncOperation { webRequest = this };
        cts = new CancellationTokenSource();
        if (timeout > 0) cts.CancelAfter(timeout * 1000);
        UnityHost.requests.Add(this);
        Task.Run(() => Run(cts.Token));
        return op;
    }

    async Task Run(CancellationToken ct)
    {
        string err = null;
        var res = Result.Success;
        try
        {
            var msg = new HttpRequestMessage(new HttpMethod(method), ProxiedUrl(url));
            if (uploadHandler != null)
            {
                msg.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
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
                responseCode = (long)resp.StatusCode;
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
                    res = Result.ProtocolError;
                }
            }
        }
        catch (OperationCanceledException)
        {
            err = "Request timeout";
            res = Result.ConnectionError;
        }
        catch (Exception e)
        {
            err = "Cannot connect to destination host (" + e.Message + ")";
            res = Result.ConnectionError;
        }
        downloadHandler?.Close();
        lock (headers)
        {
            if (finished) return; // aborted
            error = err;
            result = res;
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
        op?.Done();
    }

    public void Abort()
    {
        lock (headers)
        {
            if (finished) return;
            error = "Request aborted";
            result = Result.ConnectionError;
            finished = true;
        }
        cts?.Cancel();
        Complete();
    }

    public void Dispose()
    {
        if (op != null && !finished) Abort();
        downloadHandler?.Dispose();
    }
}
