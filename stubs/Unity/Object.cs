// Stand-in for UnityEngine.Object: names, Instantiate (clones a whole tree, remapping references
// into the clone), Destroy / DestroyImmediate, and Unity's "destroyed counts as null" comparisons.
using System;
using System.Collections;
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
    public override string ToString() { return name + " (" + GetType().Name + ")"; }

    public static Object Instantiate(Object original) { return Instantiate(original, null); }
    public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null); }
    public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

    public static Object Instantiate(Object original, Transform parent)
    {
        if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject src = original as GameObject ?? (original as Component)?.gameObject;
        if (src == null) return (Object)original.MemberwiseClone();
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
        return original is GameObject ? clone : map[original];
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
            if (c is Behaviour b) ((Behaviour)nc)._enabled = b._enabled;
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
                if (engine || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(IDictionary).IsAssignableFrom(f.FieldType))
                    f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }
    }

    static object Remap(object v, Dictionary<Object, Object> map)
    {
        if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
        if (v is Array a)
        {
            var n = (Array)a.Clone();
            for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
            return n;
        }
        if (v is Events.UnityEventBase e)
        {
            var n = (Events.UnityEventBase)Activator.CreateInstance(e.GetType());
            foreach (var d in e.calls)
                n.calls.Add(d.Target is Object t && map.TryGetValue(t, out var nt) ? d.Method.CreateDelegate(d.GetType(), nt) : d);
            return n;
        }
        if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
        {
            var n = (IList)Activator.CreateInstance(v.GetType());
            foreach (var x in l) n.Add(Remap(x, map));
            return n;
        }
        return v;
    }

    public static void Destroy(Object obj, float t = 0)
    {
        if (Alive(obj)) UnityHost.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
    }

    public static void DestroyImmediate(Object obj)
    {
        if (Alive(obj)) obj.DestroyNow();
    }

    internal virtual void DestroyNow() { destroyed = true; }

    // No scene is ever unloaded here, so there is nothing to keep.
    public static void DontDestroyOnLoad(Object target) { }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }
