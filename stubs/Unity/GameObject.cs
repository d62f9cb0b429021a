// Stand-in for UnityEngine.GameObject, Component, Transform/RectTransform, Behaviour and
// MonoBehaviour: the object tree, component look-up, the life cycle calls, coroutines and the
// AsyncOperation they wait for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal List<Component> comps = new List<Component>();
    internal bool limbo, destroying; // limbo: prefab asset or clone under construction
    bool _active = true;

    public string tag { get; set; } = "Untagged";
    public Transform transform { get; private set; }
    public GameObject gameObject { get { return this; } }

    // Every object gets a RectTransform (a Transform), as UI objects have in Unity.
    public GameObject(string name)
    {
        this.name = name;
        UnityHost.roots.Add(this);
        Attach(transform = new RectTransform());
    }

    public bool activeSelf { get { return _active; } }

    public bool activeInHierarchy
    {
        get { return _active && !limbo && !destroying && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    public void SetActive(bool value)
    {
        if (_active == value) return;
        _active = value;
        Refresh();
    }

    // Brings every behaviour below in line with its activeInHierarchy (Awake, OnEnable, OnDisable).
    internal void Refresh()
    {
        foreach (var c in comps.ToArray())
            if (c is MonoBehaviour b) b.Refresh();
        foreach (var ch in transform.children.ToArray()) ch.gameObject.Refresh();
    }

    internal void Attach(Component c)
    {
        c.go = this;
        comps.Add(c);
        if (c is MonoBehaviour b)
        {
            UnityHost.behaviours.Add(b);
            b.Refresh();
        }
    }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

    public Component AddComponent(Type type)
    {
        var c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (var c in comps) if (c is T x) return x;
        return default(T);
    }

    public T[] GetComponents<T>()
    {
        var l = new List<T>();
        foreach (var c in comps) if (c is T x) l.Add(x);
        return l.ToArray();
    }

    public Component GetComponent(Type type)
    {
        foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
        return null;
    }

    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        var a = GetComponentsInChildren<T>(includeInactive);
        return a.Length > 0 ? a[0] : default(T);
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var l = new List<T>();
        Collect(l, includeInactive);
        return l.ToArray();
    }

    void Collect<T>(List<T> l, bool inc)
    {
        if (!inc && !activeInHierarchy) return;
        foreach (var c in comps) if (c is T x) l.Add(x);
        foreach (var ch in transform.children) ch.gameObject.Collect(l, inc);
    }

    // Active objects only; "A/B" walks down from any active object named A.
    public static GameObject Find(string name)
    {
        var parts = name.Split('/');
        foreach (var r in UnityHost.roots.ToArray())
        {
            var g = Search(r.transform, parts);
            if (g != null) return g;
        }
        return null;
    }

    static GameObject Search(Transform t, string[] p)
    {
        if (!t.gameObject.activeInHierarchy) return null;
        if (t.name == p[0])
        {
            Transform x = t;
            for (int i = 1; i < p.Length && x != null; i++)
                x = x.children.Find(c => c.name == p[i] && c.gameObject.activeInHierarchy);
            if (x != null) return x.gameObject;
        }
        foreach (var c in t.children)
        {
            var g = Search(c, p);
            if (g != null) return g;
        }
        return null;
    }

    /// <summary>
    /// Any tag gives a result here, an empty array when no object carries it; Unity throws when the
    /// tag is not defined in its tag list.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag)
    {
        var l = new List<Transform>();
        foreach (var r in UnityHost.roots.ToArray()) r.Collect(l, false);
        return l.FindAll(t => t.gameObject.tag == tag).ConvertAll(t => t.gameObject).ToArray();
    }

    internal override void DestroyNow()
    {
        destroying = true;
        transform.SetParent(null, false); // out of the tree: OnDisable below, coroutines stop
        UnityHost.roots.Remove(this);
        Kill();
    }

    void Kill()
    {
        destroying = true;
        foreach (var c in comps.ToArray()) c.DestroyNow();
        foreach (var ch in transform.children.ToArray()) ch.gameObject.Kill();
        destroyed = true;
    }
}

public class Component : Object
{
    internal GameObject go;

    public GameObject gameObject { get { return go; } }
    public Transform transform { get { return go.transform; } }
    public override string name { get { return go.name; } set { go.name = value; } }

    public T GetComponent<T>() { return go.GetComponent<T>(); }
    public T[] GetComponents<T>() { return go.GetComponents<T>(); }
    public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
    public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }

    internal override void DestroyNow()
    {
        go.comps.Remove(this);
        destroyed = true;
    }
}

public class Transform : Component, IEnumerable
{
    internal Transform _parent;
    internal List<Transform> children = new List<Transform>();

    public Vector3 localPosition { get; set; }
    public Vector3 localScale { get; set; } = Vector3.one;

    public Vector3 position
    {
        // World position here is the plain sum of local positions up the tree; the parents' scale
        // and rotation, which Unity applies, are ignored.
        get { return _parent == null ? localPosition : _parent.position + localPosition; }
        set { localPosition = _parent == null ? value : value - _parent.position; }
    }

    public Transform parent { get { return _parent; } set { SetParent(value); } }
    public int childCount { get { return children.Count; } }
    /// <summary>
    /// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
    /// throws a UnityException.
    /// </summary>
    public Transform GetChild(int index) { return children[index]; }

    public void SetParent(Transform p, bool worldPositionStays = true)
    {
        Vector3 w = position;
        if (_parent != null) _parent.children.Remove(this); else UnityHost.roots.Remove(gameObject);
        _parent = p;
        if (p != null) p.children.Add(this); else if (!gameObject.destroying) UnityHost.roots.Add(gameObject);
        if (worldPositionStays) position = w;
        gameObject.Refresh();
    }

    // Direct children by path, inactive ones included.
    public Transform Find(string path)
    {
        Transform t = this;
        foreach (var part in path.Split('/'))
        {
            t = t.children.Find(c => c.name == part);
            if (t == null) return null;
        }
        return t;
    }

    public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
}

public class Behaviour : Component
{
    /// <summary>
    /// Setting this only stores the value; no OnEnable or OnDisable runs, unlike Unity, where
    /// changing enabled calls them.
    /// </summary>
    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    internal bool awoken, live, started;
    readonly List<Coroutine> cos = new List<Coroutine>();

    internal void Refresh()
    {
        bool on = !destroyed && go.activeInHierarchy;
        if (on && !awoken)
        {
            awoken = true;
            Call("Awake");
            on = !destroyed && go.activeInHierarchy;
        }
        if (!on) StopAllCoroutines();
        if (on == live) return;
        live = on;
        Call(on ? "OnEnable" : "OnDisable");
    }

    // Unity's messages: found even when private or declared on a base class.
    internal void Call(string method)
    {
        var key = (GetType(), method);
        if (!methods.TryGetValue(key, out var mi))
        {
            for (var t = GetType(); mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
                mi = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methods[key] = mi;
        }
        if (mi == null) return;
        try
        {
            mi.Invoke(this, null);
        }
        catch (TargetInvocationException ex)
        {
            Debug.LogException(ex.InnerException);
        }
    }

    internal override void DestroyNow()
    {
        if (awoken) Call("OnDestroy");
        UnityHost.behaviours.Remove(this);
        base.DestroyNow();
    }

    public static void print(object message) { Debug.Log(message); }

    /// <summary>
    /// The coroutine starts even when the object is inactive; Unity refuses to start a coroutine on
    /// an inactive object and logs an error.
    /// </summary>
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var c = new Coroutine { frame = Time.frameCount, routine = routine };
        cos.Add(c);
        UnityHost.coroutines.Add(c);
        c.Step();
        return c;
    }

    public void StopAllCoroutines()
    {
        foreach (var c in cos) c.done = true;
        cos.Clear();
    }
}

public sealed class Coroutine
{
    internal IEnumerator routine;
    internal object wait;
    internal int frame;
    internal bool done;

    internal void Step()
    {
        if (done || wait is AsyncOperation op && !op.isDone) return;
        try
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
        }
        catch (Exception ex)
        {
            done = true;
            Debug.LogException(ex);
            return;
        }
        wait = routine.Current;
    }
}

public class AsyncOperation
{
    public bool isDone { get; internal set; }
}
