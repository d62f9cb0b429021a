// Stand-in for UnityEngine.Resources: TextAssets read from <UnityHost.resourcesPath>/<path>.json,
// and the prefabs that the host registered with UnityHost.AddPrefab.
using System.IO;

namespace UnityEngine;

public static class Resources
{
    public static Object Load(string path)
    {
        if (UnityHost.prefabs.TryGetValue(path, out var prefab)) return prefab;
        string file = Path.Combine(UnityHost.resourcesPath, path + ".json");
        return File.Exists(file) ? new TextAsset { bytes = File.ReadAllBytes(file) } : null;
    }

    public static T Load<T>(string path) where T : Object { return Load(path) as T; }
}
