// Stand-in for UnityEngine's plain types and services: Debug, Input, Time, Application, SystemInfo,
// Random, Mathf, Vector2/Vector3, Color, Rect, enums, JsonUtility, TextAsset, Texture2D, Sprite,
// AudioClip/AudioSource, Animator, the render components that the code only looks up; WWWForm.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) { Console.WriteLine(message); }
    public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
}

public enum KeyCode { Escape = 27 }

// The key that the host holds down for one frame (the device's back key is Escape).
public static class Input
{
    public static bool GetKeyDown(KeyCode key) { return UnityHost.keyDown == key; }
}

public static class Time
{
    public static float time { get { return UnityHost.time; } }
    public static int frameCount { get { return UnityHost.frameCount; } }
}

public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

public static class Application
{
    static string _data = System.IO.Path.Combine(AppContext.BaseDirectory, "PersistentData");

    public static string identifier { get; set; } = "";
    public static string version { get; set; } = "1.0.0";
    /// <summary>
    /// This stub always returns Android, whereas Unity reports the platform the player actually
    /// runs on.
    /// </summary>
    public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
    /// <summary>
    /// Here it is settable and starts as local area network; Unity's property is read-only and
    /// follows the device's connection.
    /// </summary>
    public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

    // Setting it reloads PlayerPrefs from <path>/PlayerPrefs.json.
    public static string persistentDataPath
    {
        get { return _data; }
        // Unity's persistentDataPath has no setter.
        set { _data = value; PlayerPrefs.Load(); }
    }

    public static void Quit()
    {
        UnityHost.quitRequested = true;
        Debug.Log("Application.Quit");
    }
}

public static class SystemInfo
{
    public static string deviceUniqueIdentifier { get; } =
        Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
}

public static class Random
{
    static readonly System.Random rnd = new System.Random();
    public static int Range(int minInclusive, int maxExclusive) { return rnd.Next(minInclusive, maxExclusive); }
}

public static class Mathf
{
    public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    public static int Max(int a, int b) { return Math.Max(a, b); }
    public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public enum TextAnchor { UpperCenter, MiddleCenter }

public static class JsonUtility
{
    static readonly JsonSerializerOptions opts = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    /// <summary>
    /// System.Text.Json also writes public properties, which Unity's JsonUtility leaves out because
    /// it serializes fields only.
    /// </summary>
    public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), opts); }
}

public class TextAsset : Object
{
    public byte[] bytes { get; internal set; }
    public string text { get { return Encoding.UTF8.GetString(bytes); } }
}

public struct Rect
{
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public class Texture : Object
{
    public int width { get; protected set; }
    public int height { get; protected set; }
}

public class Texture2D : Texture
{
    public Texture2D(int width, int height) { this.width = width; this.height = height; }
}

public class Sprite : Object
{
    public Rect rect { get; private set; }
    /// <summary>
    /// Only the rect is kept and the texture and pivot are dropped, whereas Unity's sprite takes
    /// its pixels from the texture.
    /// </summary>
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { rect = rect }; }
}

public class AudioClip : Object
{
}

// Holds what would play; nothing is heard.
public class AudioSource : Behaviour
{
    public AudioClip clip { get; set; }
    public bool loop { get; set; }
    public bool mute { get; set; }
    public bool isPlaying { get; private set; }
    public void Play() { isPlaying = true; }
    public void Pause() { isPlaying = false; }
    public void Stop() { isPlaying = false; }
    public void PlayOneShot(AudioClip clip) { }
}

// Plain state holders: nothing is drawn or animated.
public class Animator : Behaviour { }
public class Canvas : Behaviour { }
public class CanvasRenderer : Component { }
public class Renderer : Component { }

public class WWWForm
{
    readonly StringBuilder sb = new StringBuilder();

    public void AddField(string fieldName, string value)
    {
        sb.Append(sb.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value));
    }

    public byte[] data { get { return Encoding.UTF8.GetBytes(sb.ToString()); } }
}
