// Stand-in for UnityEngine.PlayerPrefs: kept in <Application.persistentDataPath>/PlayerPrefs.json,
// written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    class Store
    {
        public Dictionary<string, int> i = new Dictionary<string, int>();
        public Dictionary<string, float> f = new Dictionary<string, float>();
        public Dictionary<string, string> s = new Dictionary<string, string>();
    }

    static readonly JsonSerializerOptions opts = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static Store store;

    static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

    internal static void Load()
    {
        store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), opts) : new Store();
    }

    static Store S { get { if (store == null) Load(); return store; } }

    /// <summary>
    /// Each setter already writes the file, so this only rewrites the same content; Unity's Save
    /// flushes changes that PlayerPrefs had held in memory until then.
    /// </summary>
    public static void Save()
    {
        File.WriteAllText(FilePath, JsonSerializer.Serialize(S, opts));
    }

    static void Set<T>(Dictionary<string, T> d, string key, T value)
    {
        S.i.Remove(key);
        S.f.Remove(key);
        S.s.Remove(key);
        d[key] = value;
        Save();
    }

    public static void SetInt(string key, int value) { Set(S.i, key, value); }
    public static void SetFloat(string key, float value) { Set(S.f, key, value); }
    public static void SetString(string key, string value) { Set(S.s, key, value); }
    public static int GetInt(string key, int defaultValue = 0) { return S.i.TryGetValue(key, out var v) ? v : defaultValue; }
    public static float GetFloat(string key, float defaultValue) { return S.f.TryGetValue(key, out var v) ? v : defaultValue; }
    public static string GetString(string key, string defaultValue = "") { return S.s.TryGetValue(key, out var v) ? v : defaultValue; }
    public static bool HasKey(string key) { return S.i.ContainsKey(key) || S.f.ContainsKey(key) || S.s.ContainsKey(key); }

    public static void DeleteKey(string key)
    {
        if (S.i.Remove(key) | S.f.Remove(key) | S.s.Remove(key)) Save();
    }
}
