// The game's UI helpers: child components by path, components and types by name, vibration.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zero.TelnoLio.UI
{
    public static class UGUITools
    {
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        /// <summary>
        /// The component on the child at a slash path (e.g. "SldLoading/Text"); null when either is missing.
        /// </summary>
        public static T GetChildComponent<T>(GameObject go, string childPath) where T : Component
        {
            Transform child = go.transform.Find(childPath);
            return child != null ? child.GetComponent<T>() : null;
        }

        /// <summary>
        /// The component of the named type, added when the object has none.
        /// </summary>
        public static Component AddMissingComponent(GameObject go, string typeName)
        {
            Type type = GetTypeFromAssembly(typeName);
            if (type == null)
                return null;
            Component c = go.GetComponent(type);
            return c != null ? c : go.AddComponent(type);
        }

        /// <summary>
        /// A type of the loaded assemblies by full or simple name (e.g. "Camera"); null when none has it.
        /// </summary>
        public static Type GetTypeFromAssembly(string typeName)
        {
            Type found;
            if (_types.TryGetValue(typeName, out found))
                return found;
            foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(typeName);
                if (t != null)
                {
                    found = t;
                    break;
                }
                if (found == null)
                    found = Array.Find(GetTypes(asm), x => x.Name == typeName && typeof(Component).IsAssignableFrom(x));
            }
            if (found != null)
                _types[typeName] = found;
            return found;
        }

        public static void VibrateTheMobile()
        {
            Handheld.Vibrate();
        }

        private static Type[] GetTypes(System.Reflection.Assembly asm)
        {
            try
            {
                return asm.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                return Array.FindAll(e.Types, t => t != null);
            }
        }
    }
}
