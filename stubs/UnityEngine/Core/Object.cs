// Stand-in for Unity's UnityEngine.Object: identity, names, fake null after destruction, Destroy/Instantiate.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_NextInstanceID;

        /// <summary>
        /// Instance IDs here count up from 1 for every object, whereas Unity gives objects created
        /// at runtime negative IDs.
        /// </summary>
        int m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
        internal string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_Destroying;
        internal bool m_DestroyQueued;

        public string name
        {
            get
            {
                Component c = this as Component;
                return c != null && (object)c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name;
            }
            set
            {
                Component c = this as Component;
                if (c != null && (object)c.m_GameObject != null)
                    c.m_GameObject.m_Name = value;
                else
                    m_Name = value;
            }
        }

        public int GetInstanceID() { return m_InstanceID; }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn)
                return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
                return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return m_InstanceID; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Destroy waits for the end of the frame (EngineLoop.Step); DestroyImmediate acts at once.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !obj.m_DestroyQueued)
            {
                obj.m_DestroyQueued = true;
                EngineLoop.s_PendingDestroy.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            // allowDestroyingAssets is ignored here, so assets are destroyed either way; Unity
            // logs an error and keeps the asset when the flag is false.
            if (!IsNull(obj))
                obj.DestroyNow();
        }

        // Stand-in hook: what destruction does for this kind of object (components and GameObjects override).
        internal virtual void DestroyNow()
        {
            m_Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component c)
                go = c.m_GameObject;
            if (!IsNull(go))
                go.transform.root.gameObject.m_SceneHandle = GameObject.DontDestroyOnLoadScene;
        }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false); }

        public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false); }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Instantiate(original, parent, instantiateInWorldSpace);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, false); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false);
        }

        // Stand-in hook: the copy Instantiate makes of a non-GameObject object (a shallow copy, new identity).
        // Kinds holding mutable tables (e.g. Material) override it to copy them.
        internal virtual Object CloneAsset()
        {
            Object o = (Object)MemberwiseClone();
            o.m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
            return o;
        }

        // Live components of type T on active GameObjects of the loaded scenes.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are collected, so FindObjectsOfType<GameObject>() gives an empty
            // array here, whereas Unity returns the active GameObjects.
            List<T> found = new List<T>();
            foreach (GameObject root in GameObject.s_Roots.ToArray())
                foreach (Component c in root.GetComponentsInChildren<Component>())
                    if (c is T t)
                        found.Add(t);
            return found.ToArray();
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
