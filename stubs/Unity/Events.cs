// Stand-in for UnityEngine.Events: UnityEvent with its listeners (what Button.onClick is).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();

public class UnityEventBase
{
    internal List<Delegate> calls = new List<Delegate>();
    public void RemoveAllListeners() { calls.Clear(); }
}

public class UnityEvent : UnityEventBase
{
    public void AddListener(UnityAction call) { calls.Add(call); }
    public void RemoveListener(UnityAction call) { calls.Remove(call); }

    public void Invoke()
    {
        foreach (UnityAction a in calls.ToArray()) a();
    }
}
