/*
 * Routes named events to listeners through one shared dictionary that maps each event name to a
 * multicast delegate, so broadcasters never hold references to listeners. Each Messenger class
 * serves one argument count. AddListener and RemoveListener run the MessengerInternal checks
 * before they combine or subtract delegates in the table. Broadcast checks the mode, looks up the
 * name and invokes the delegate. Because all fronts share the table, a name stays bound to one
 * exact delegate type until its last listener is removed.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Signatures for listeners with zero to three arguments; the exact delegate type stored under a
/// name decides which front may broadcast it.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

/// <summary>
/// The table and checks shared by every Messenger. An event name maps to one delegate, and the
/// delegate's type is the name's signature.
/// </summary>
public static class MessengerInternal
{
    /// <summary>
    /// Every Messenger front refers to this one dictionary; outside AddListener, a key is present
    /// only while its delegate holds at least one listener.
    /// </summary>
    public static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
    /// <summary>
    /// In this mode a Broadcast on a name with no listeners does nothing instead of throwing.
    /// </summary>
    public const Messenger.MsgMode DEFAULT_MODE = Messenger.MsgMode.DONT_REQUIRE_LISTENER;

    // Creates the entry (null) for a new name; a name already used with another signature throws.
    public static void OnListenerAdding(string eventType, Delegate listenerBeingAdded)
    {
        Delegate d;
        // A first listener gets a null slot, which the caller's cast-and-add turns into the
        // handler itself, since adding a delegate to null yields that delegate.
        if (!eventTable.TryGetValue(eventType, out d))
        {
            eventTable.Add(eventType, null);
        }
        else if (d != null && d.GetType() != listenerBeingAdded.GetType())
        {
            // Types must match exactly: a name holding Callback<int> rejects a Callback<float> or
            // a plain Callback, even one added through another front.
            throw new InvalidOperationException(string.Format("Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}",
                eventType, d.GetType().Name, listenerBeingAdded.GetType().Name));
        }
    }

    /// <summary>
    /// Runs before the subtraction, so the indexer and cast in RemoveListener can rely on an
    /// existing, non-null entry of the handler's type.
    /// </summary>
    public static void OnListenerRemoving(string eventType, Delegate listenerBeingRemoved)
    {
        Delegate d;
        if (!eventTable.TryGetValue(eventType, out d) || d == null)
        {
            throw new InvalidOperationException(string.Format("Attempting to remove listener for type {0} but Messenger doesn't know about this event type.", eventType));
        }
        if (d.GetType() != listenerBeingRemoved.GetType())
        {
            throw new InvalidOperationException(string.Format("Attempting to remove listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being removed has type {2}",
                eventType, d.GetType().Name, listenerBeingRemoved.GetType().Name));
        }
    }

    // The last listener gone, the name goes too.
    public static void OnListenerRemoved(string eventType)
    {
        // Delegate subtraction yields null once the last handler is gone; removing a handler that
        // was never added leaves the delegate as it was, so the name stays.
        if (eventTable[eventType] == null)
        {
            eventTable.Remove(eventType);
        }
    }

    /// <summary>
    /// Only REQUIRE_LISTENER can fail here; a name that exists has its signature checked later,
    /// when Broadcast casts it.
    /// </summary>
    public static void OnBroadcasting(string eventType, Messenger.MsgMode mode)
    {
        if (mode == Messenger.MsgMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType))
        {
            throw new InvalidOperationException(string.Format("Broadcasting message {0} but no listener found.", eventType));
        }
    }

    public static Exception CreateBroadcastSignatureException(string eventType)
    {
        return new InvalidOperationException(string.Format("Broadcasting message {0} but listeners have a different signature than the broadcaster.", eventType));
    }
}

/// <summary>
/// Events without arguments, and the home of MsgMode.
/// </summary>
public static class Messenger
{
    /// <summary>
    /// Chooses whether a Broadcast to a name with no entry throws or is ignored.
    /// </summary>
    public enum MsgMode
    {
        DONT_REQUIRE_LISTENER,
        REQUIRE_LISTENER,
    }

    /// <summary>
    /// Same dictionary object as MessengerInternal.eventTable, not a copy.
    /// </summary>
    static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        // After OnListenerAdding the entry is null or already a Callback, so the cast succeeds; a
        // new handler runs after those added earlier.
        eventTable[eventType] = (Callback)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        // Subtraction removes the last matching registration, so a handler added twice needs two
        // removals.
        eventTable[eventType] = (Callback)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    public static void Broadcast(string eventType)
    {
        Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, MsgMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate del;
        // A missing name is skipped here in the default mode, because OnBroadcasting let it
        // through.
        if (eventTable.TryGetValue(eventType, out del))
        {
            var callback = del as Callback;
            // The as-cast gives null when the name was registered through another front, e.g.
            // Messenger<int>.AddListener("score", ...) followed by Messenger.Broadcast("score").
            if (callback == null)
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
            // Listeners run in the order they were added; an exception from one stops the rest.
            callback();
        }
    }
}

/// <summary>
/// Typed front for one-argument events, sharing the table with every other arity.
/// </summary>
public static class Messenger<T>
{
    /// <summary>
    /// Each closed generic type gets its own copy of this field, but every copy points at the
    /// shared table.
    /// </summary>
    static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    public static void Broadcast(string eventType, T arg1)
    {
        Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, Messenger.MsgMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate del;
        if (eventTable.TryGetValue(eventType, out del))
        {
            // Type arguments must match exactly; Callback<T> is not variant, so a Callback<object>
            // listener is not found by Messenger<string>.
            var callback = del as Callback<T>;
            if (callback == null)
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
            callback(arg1);
        }
    }
}

/// <summary>
/// Typed front for two-argument events, sharing the table with every other arity.
/// </summary>
public static class Messenger<T, U>
{
    static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback<T, U> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback<T, U> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    public static void Broadcast(string eventType, T arg1, U arg2)
    {
        Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, Messenger.MsgMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate del;
        if (eventTable.TryGetValue(eventType, out del))
        {
            var callback = del as Callback<T, U>;
            if (callback == null)
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
            callback(arg1, arg2);
        }
    }
}

/// <summary>
/// Typed front for three-argument events, following the same add, remove and broadcast steps as the
/// other fronts.
/// </summary>
public static class Messenger<T, U, V>
{
    static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback<T, U, V> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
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
