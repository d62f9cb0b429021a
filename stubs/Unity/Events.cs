// Stand-in for UnityEngine.Events: UnityEvent holding its listeners (what Button.onClick is); the
// start calls the click methods by name, so nothing here invokes them.
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();

public class UnityEvent
{
    readonly List<UnityAction> calls = new List<UnityAction>();
    public void AddListener(UnityAction call) { calls.Add(call); }
}
