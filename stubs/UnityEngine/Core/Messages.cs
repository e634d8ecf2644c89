// Stand-in for Unity's message dispatch: finds MonoBehaviour messages (Awake, Update...) by name, private ones too.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class MessageTable
    {
        static readonly ConcurrentDictionary<Type, MessageTable> s_Tables = new ConcurrentDictionary<Type, MessageTable>();
        static readonly ConcurrentDictionary<(Type, string, int), MethodInfo> s_Methods = new ConcurrentDictionary<(Type, string, int), MethodInfo>();

        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnGUI;
        public MethodInfo OnApplicationFocus, OnApplicationPause, OnApplicationQuit;
        public bool Any;

        public static MessageTable Get(Type type)
        {
            return s_Tables.GetOrAdd(type, t =>
            {
                MessageTable m = new MessageTable
                {
                    Awake = Find(t, "Awake", 0), OnEnable = Find(t, "OnEnable", 0), Start = Find(t, "Start", 0),
                    Update = Find(t, "Update", 0), LateUpdate = Find(t, "LateUpdate", 0), FixedUpdate = Find(t, "FixedUpdate", 0),
                    OnDisable = Find(t, "OnDisable", 0), OnDestroy = Find(t, "OnDestroy", 0), OnGUI = Find(t, "OnGUI", 0),
                    OnApplicationFocus = Find(t, "OnApplicationFocus", 1), OnApplicationPause = Find(t, "OnApplicationPause", 1),
                    OnApplicationQuit = Find(t, "OnApplicationQuit", 0)
                };
                m.Any = m.Awake != null || m.OnEnable != null || m.Start != null || m.Update != null || m.LateUpdate != null
                    || m.FixedUpdate != null || m.OnDisable != null || m.OnDestroy != null || m.OnGUI != null
                    || m.OnApplicationFocus != null || m.OnApplicationPause != null || m.OnApplicationQuit != null;
                return m;
            });
        }

        // The most derived instance method of that name and parameter count, of any visibility; -1 = any count.
        public static MethodInfo Find(Type type, string name, int parameterCount)
        {
            return s_Methods.GetOrAdd((type, name, parameterCount), key =>
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = key.Item1; t != null && t != typeof(Object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(flags))
                        if (m.Name == key.Item2 && !m.IsGenericMethodDefinition && (key.Item3 < 0 || m.GetParameters().Length == key.Item3))
                            return m;
                return null;
            });
        }

        // Calls and logs what the call throws, as the engine does.
        public static object Call(object target, MethodInfo method, params object[] args)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }
    }
}
