// Stand-in for the LeanTween tweening library: linear tweens stepped by UnityHost.Frame in game time.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal float time, passed;
    internal Action start;
    internal Action<float> apply, onUpdate;
    internal Action onComplete;

    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
}

public static class LeanTween
{
    internal static List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(float time)
    {
        var d = new LTDescr { time = time };
        tweens.Add(d);
        return d;
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        var d = Add(delayTime);
        d.onComplete = callback;
        return d;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var d = Add(time);
        Vector3 from = default(Vector3);
        d.start = () => from = gameObject.transform.position;
        d.apply = t => gameObject.transform.position = Vector3.Lerp(from, to, t);
        return d;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var d = Add(time);
        Vector3 from = default(Vector3);
        d.start = () => from = gameObject.transform.localScale;
        d.apply = t => gameObject.transform.localScale = Vector3.Lerp(from, to, t);
        return d;
    }

    public static LTDescr value(float from, float to, float time)
    {
        var d = Add(time);
        d.apply = t => d.onUpdate?.Invoke(from + (to - from) * t);
        return d;
    }

    internal static void Step(float dt)
    {
        foreach (var d in tweens.ToArray())
        {
            if (!tweens.Contains(d)) continue;
            d.passed += dt;
            // Progress here is always linear in game time, while LeanTween can shape it with an
            // ease curve set on the tween through setEase.
            float t = d.time <= 0 ? 1f : Mathf.Clamp01(d.passed / d.time);
            UnityHost.Try(() =>
            {
                if (d.start != null) d.start();
                d.start = null;
                d.apply?.Invoke(t);
            });
            if (t < 1f) continue;
            tweens.Remove(d);
            if (d.onComplete != null) UnityHost.Try(d.onComplete);
        }
    }
}
