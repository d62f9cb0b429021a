// Stand-in for the com.ootii.Messages dispatcher: listeners per message type, immediate or
// delayed delivery (delayed messages go out in UnityHost.Frame when due).
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Messages;

public delegate void MessageHandler(IMessage rMessage);

public interface IMessage
{
    string Type { get; set; }
    object Data { get; set; }
    float Delay { get; set; }
}

public class Message : IMessage
{
    public string Type { get; set; }
    public object Data { get; set; }
    public float Delay { get; set; }
}

public static class MessageDispatcher
{
    static readonly Dictionary<string, MessageHandler> handlers = new Dictionary<string, MessageHandler>();
    static readonly List<KeyValuePair<float, IMessage>> delayed = new List<KeyValuePair<float, IMessage>>();

    public static void AddListener(string rMessageType, MessageHandler rHandler)
    {
        handlers.TryGetValue(rMessageType, out var h);
        handlers[rMessageType] = h + rHandler;
    }

    public static void RemoveListener(string rMessageType, MessageHandler rHandler)
    {
        if (handlers.TryGetValue(rMessageType, out var h)) handlers[rMessageType] = h - rHandler;
    }

    public static void SendMessage(string rType, float rDelay = 0f) { SendMessageData(rType, null, rDelay); }

    public static void SendMessageData(string rType, object rData, float rDelay = 0f)
    {
        var m = new Message { Type = rType, Data = rData, Delay = rDelay };
        if (rDelay > 0) delayed.Add(new KeyValuePair<float, IMessage>(Time.time + rDelay, m));
        else Send(m);
    }

    static void Send(IMessage m)
    {
        if (handlers.TryGetValue(m.Type, out var h) && h != null) h(m);
    }

    internal static void Step()
    {
        foreach (var d in delayed.ToArray())
            if (d.Key <= Time.time)
            {
                delayed.Remove(d);
                UnityHost.Try(() => Send(d.Value));
            }
    }

    internal static void Clear()
    {
        handlers.Clear();
        delayed.Clear();
    }
}
