// The game's event hub: listeners by event name, called with the event's arguments.
using System;
using System.Collections.Generic;

namespace Zero.TelnoLio.Base
{
    public static class EventDispatcher
    {
        private static readonly Dictionary<string, Delegate> _listeners = new Dictionary<string, Delegate>();

        public static void AddEventListener<T1, T2>(string eventType, Action<T1, T2> handler)
        {
            Delegate d;
            _listeners.TryGetValue(eventType, out d);
            _listeners[eventType] = Delegate.Combine(d, handler);
        }

        /// <summary>
        /// Calls the listeners added with the same argument types, in the order they were added.
        /// </summary>
        public static void TriggerEvent<T1, T2>(string eventType, T1 arg1, T2 arg2)
        {
            Delegate d;
            if (_listeners.TryGetValue(eventType, out d))
            {
                Action<T1, T2> action = d as Action<T1, T2>;
                if (action != null)
                    action(arg1, arg2);
            }
        }
    }
}
