/*
 * Keeps one multicast delegate per marker type in a static dictionary shared across scenes.
 * AddListener combines handlers, RemoveListener subtracts them, and Raise calls every handler in
 * the order added, with the sender and untyped args.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Game-wide events keyed by a marker type; handlers take the sender and the event's args.
/// </summary>
public static class EventsManager
{
    private static readonly Dictionary<Type, Action<object, object>> _listeners = new Dictionary<Type, Action<object, object>>();

    public static void AddListener<T>(Action<object, object> handler)
    {
        // A missing key leaves handlers null, and null plus a handler is just that handler.
        _listeners.TryGetValue(typeof(T), out var handlers);
        _listeners[typeof(T)] = handlers + handler;
    }

    public static void RemoveListener<T>(Action<object, object> handler)
    {
        if (_listeners.TryGetValue(typeof(T), out var handlers))
        {
            _listeners[typeof(T)] = handlers - handler;
        }
    }

    public static void Raise<T>(object sender, object args)
    {
        // Removing the last handler stores null under the key, so the null check guards that case
        // as well as a missing key.
        if (_listeners.TryGetValue(typeof(T), out var handlers) && handlers != null)
        {
            handlers(sender, args);
        }
    }
}
