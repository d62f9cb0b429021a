// Stand-in for UnityEngine.Resources: TextAssets read from <UnityHost.resourcesPath>/<path>.json,
// .txt or .bytes, and the prefabs that the host registered with UnityHost.AddPrefab.
using System.IO;

namespace UnityEngine;

public static class Resources
{
    public static Object Load(string path)
    {
        if (UnityHost.prefabs.TryGetValue(path, out var prefab) && prefab) return prefab;
        foreach (var ext in new[] { ".json", ".txt", ".bytes" })
        {
            string file = Path.Combine(UnityHost.resourcesPath, path + ext);
            if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
        }
        return null;
    }

    public static T Load<T>(string path) where T : Object { return Load(path) as T; }
}
