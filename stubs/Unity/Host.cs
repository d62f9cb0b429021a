// Stand-in for Unity's player loop, driven by the host (the start program and the tests):
// frames, scene objects, prefabs and reset; see the members' comments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine.Networking;

namespace UnityEngine;

public static class UnityHost
{
    public static float deltaTime = 1f / 30;   // game seconds per frame
    public static float timeScale = 1f;        // RunFor/RunUntil sleep deltaTime/timeScale real seconds per frame; 0 = no sleep
    public static bool quitRequested;          // set by Application.Quit()
    public static KeyCode? keyDown;            // pressed for the next frame (Input.GetKeyDown), then released
    public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

    internal static float time;
    internal static int frameCount;
    internal static List<GameObject> roots = new List<GameObject>();
    internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    internal static List<Coroutine> coroutines = new List<Coroutine>();
    internal static List<Object> destroys = new List<Object>();
    internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    internal static List<UnityWebRequest> requests = new List<UnityWebRequest>();
    internal static List<Action> nextFrame = new List<Action>();

    // The prefab becomes an asset: out of the scene, never awakened, its root marked active so
    // that clones start active. Build it inactive so that its own Awake never runs.
    public static void AddPrefab(string path, GameObject prefab)
    {
        prefab.limbo = true;
        prefab.Refresh();
        prefab.SetActive(true);
        prefabs[path] = prefab;
    }

    public static void Frame()
    {
        frameCount++;
        var bs = behaviours.ToArray();
        foreach (var b in bs)
            if (b.live && !b.started)
            {
                b.started = true;
                b.Call("Start");
            }
        foreach (var b in bs)
            if (b.live && b.started) b.Call("Update");
        foreach (var r in requests.ToArray())
            if (r.finished) r.Complete();
        var acts = nextFrame.ToArray();
        nextFrame.Clear();
        foreach (var a in acts) Try(a);
        foreach (var c in coroutines.ToArray())
            if (c.frame != frameCount) c.Step();
        coroutines.RemoveAll(c => c.done);
        LeanTween.Step(deltaTime);
        foreach (var d in destroys.ToArray())
        {
            destroys.Remove(d);
            Object.DestroyImmediate(d);
        }
        time += deltaTime;
        keyDown = null;
    }

    internal static void Try(Action a)
    {
        try { a(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    static void Sleep()
    {
        if (timeScale > 0) Thread.Sleep(TimeSpan.FromSeconds(deltaTime / timeScale));
    }

    public static void RunFor(float seconds)
    {
        for (float end = time + seconds - deltaTime / 2; time < end;)
        {
            Frame();
            Sleep();
        }
    }

    public static bool RunUntil(Func<bool> condition, float maxSeconds)
    {
        for (float end = time + maxSeconds; !condition(); Sleep())
        {
            if (time >= end) return false;
            Frame();
        }
        return true;
    }

    // Destroys every object and clears prefabs, listeners, tweens, pending calls and time.
    public static void Reset()
    {
        foreach (var r in roots.ToArray()) Object.DestroyImmediate(r);
        foreach (var r in requests.ToArray()) r.Abort();
        roots.Clear();
        behaviours.Clear();
        coroutines.Clear();
        destroys.Clear();
        prefabs.Clear();
        requests.Clear();
        nextFrame.Clear();
        LeanTween.tweens.Clear();
        com.ootii.Messages.MessageDispatcher.Clear();
        time = 0;
        frameCount = 0;
        quitRequested = false;
    }
}
