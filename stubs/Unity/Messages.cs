// Stand-in for the com.ootii.Messages dispatcher: listeners per message type, delivered at once
// (the game sends every message without delay).
using System.Collections.Generic;

namespace com.ootii.Messages;

public delegate void MessageHandler(IMessage rMessage);

public interface IMessage
{
    object Data { get; set; }
}

public class Message : IMessage
{
    public object Data { get; set; }
}

public static class MessageDispatcher
{
    static readonly Dictionary<string, MessageHandler> handlers = new Dictionary<string, MessageHandler>();

    public static void AddListener(string rMessageType, MessageHandler rHandler)
    {
        handlers.TryGetValue(rMessageType, out var h);
        handlers[rMessageType] = h + rHandler;
    }

    public static void RemoveListener(string rMessageType, MessageHandler rHandler)
    {
        if (handlers.TryGetValue(rMessageType, out var h)) handlers[rMessageType] = h - rHandler;
    }

    public static void SendMessage(string rType) { SendMessageData(rType, null, 0); }

    // rDelay: every caller passes 0
    public static void SendMessageData(string rType, object rData, float rDelay)
    {
        // rDelay is ignored and the handlers run at once, whereas the ootii dispatcher holds a
        // message with a positive delay and delivers it later from its update.
        if (handlers.TryGetValue(rType, out var h) && h != null) h(new Message { Data = rData });
    }

    internal static void Clear()
    {
        handlers.Clear();
    }
}
