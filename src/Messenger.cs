using System;
using System.Collections.Generic;

/// <summary>
/// Typed front for three-argument events. Every Messenger&lt;T, U, V&gt; shares one table with
/// MessengerInternal, so an event name must always be used with the same three types.
/// </summary>
public static class Messenger<T, U, V>
{
    static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback<T, U, V> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        // The cast throws if the stored delegate has another signature.
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback<T, U, V> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3)
    {
        Broadcast(eventType, arg1, arg2, arg3, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3, Messenger.MsgMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate del;
        // A name with no entry is silently skipped. A name registered with other argument types
        // throws instead.
        if (eventTable.TryGetValue(eventType, out del))
        {
            var callback = del as Callback<T, U, V>;
            if (callback == null)
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
            callback(arg1, arg2, arg3);
        }
    }
}
