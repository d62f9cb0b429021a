// Stand-in for UnityEngine.Object: names, Instantiate (clones a whole tree, remapping references
// into the clone), Destroy / DestroyImmediate, and Unity's "destroyed counts as null" comparisons.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    string _name;

    public virtual string name { get { return _name; } set { _name = value; } }

    static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
    public static implicit operator bool(Object o) { return Alive(o); }
    public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public override bool Equals(object o) { return base.Equals(o); }
    public override int GetHashCode() { return base.GetHashCode(); }

    public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

    public static Object Instantiate(Object original, Transform parent)
    {
        // Only a GameObject can be cloned here, and any other original throws
        // InvalidCastException; Unity also accepts a component, cloning its whole object and
        // returning the copied component.
        GameObject src = (GameObject)original;
        var map = new Dictionary<Object, Object>();
        GameObject clone = CloneTree(src, map);
        clone.name = src.name + "(Clone)";
        foreach (var pair in map)
        {
            if (pair.Key is Transform t)
            {
                var ct = (Transform)pair.Value;
                ct.localPosition = t.localPosition;
                ct.localScale = t.localScale;
                ((RectTransform)ct).sizeDelta = ((RectTransform)t).sizeDelta;
            }
            else if (pair.Key is Component c)
            {
                CopyFields(c, (Component)pair.Value, map);
            }
        }
        clone.transform.SetParent(parent, false);
        clone.limbo = false;
        clone.Refresh();
        return clone;
    }

    // Builds the copy with every object held out of the scene's life cycle (limbo root).
    static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
    {
        var go = new GameObject(src.name) { tag = src.tag, limbo = true };
        go.SetActive(src.activeSelf);
        map[src] = go;
        map[src.transform] = go.transform;
        foreach (var c in src.comps)
        {
            if (c is Transform) continue;
            var nc = (Component)Activator.CreateInstance(c.GetType(), true);
            map[c] = nc;
            go.Attach(nc);
        }
        foreach (var ch in src.transform.children)
        {
            var cc = CloneTree(ch.gameObject, map);
            cc.transform.SetParent(go.transform, false);
            cc.limbo = false;
        }
        return go;
    }

    // Unity copies serialized (public) fields of scripts; the engine's own components keep all their state.
    static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
    {
        for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
        {
            bool engine = t.Assembly == typeof(Object).Assembly;
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only the public fields of scripts are copied; Unity also copies private fields
                // marked SerializeField.
                if (engine || f.IsPublic)
                    f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }
    }

    static object Remap(object v, Dictionary<Object, Object> map)
    {
        return v is Object o && map.TryGetValue(o, out var c) ? c : v;
    }

    public static void Destroy(Object obj)
    {
        if (Alive(obj)) UnityHost.destroys.Add(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (Alive(obj)) obj.DestroyNow();
    }

    internal virtual void DestroyNow() { destroyed = true; }

    // No scene is ever unloaded here, so there is nothing to keep.
    public static void DontDestroyOnLoad(Object target) { }
}
