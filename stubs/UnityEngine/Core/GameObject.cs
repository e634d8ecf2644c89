// Stand-in for Unity's UnityEngine.GameObject: components, active state, layer, tag, Find, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        // Scene handles: new scene roots get s_NewObjectScene; DontDestroyOnLoad moves a root to this one.
        internal const int DontDestroyOnLoadScene = -1;
        internal static int s_NewObjectScene = 1;
        // While above zero, new GameObjects are assets: outside every scene, they get no messages.
        internal static int s_CreatingAssets;
        // Roots of the loaded scenes (and of DontDestroyOnLoad), in creation order.
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal int m_SceneHandle;
        int m_Layer;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            m_Name = name;
            m_IsAsset = s_CreatingAssets > 0;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!m_IsAsset)
            {
                m_SceneHandle = s_NewObjectScene;
                s_Roots.Add(this);
            }
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        public int layer
        {
            get { return m_Layer; }
            // This stub stores any int as the layer, while Unity accepts only layers 0 to 31 and
            // logs an error for any other value.
            set { m_Layer = value; }
        }

        public string tag
        {
            get { return m_Tag; }
            // This stub stores any string, and null becomes "Untagged", while Unity throws for a
            // tag that is not defined in the project's tag list.
            set { m_Tag = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf)
                        return false;
                return true;
            }
        }

        // Stand-in: the scene handle of this object's root (see s_NewObjectScene).
        internal int SceneHandle { get { return m_Transform.root.m_GameObject.m_SceneHandle; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (!m_IsAsset && was != activeInHierarchy)
                EngineLoop.ActivationChanged(this, !was);
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + componentType + "' is not a component type that can be added.");
                return null;
            }
            if (componentType == typeof(Transform))
                return m_Transform;
            if (componentType == typeof(RectTransform))
                return m_Transform as RectTransform ?? ReplaceTransform();
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null)
                        AddComponent(t);
            return AddComponentRaw(componentType);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // Stand-in: adds without looking at RequireComponent (the prefab loader adds those at the end).
        internal Component AddComponentRaw(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (!m_IsAsset)
            {
                EngineLoop.Register(c);
                if (activeInHierarchy)
                    EngineLoop.Activate(c);
            }
            return c;
        }

        RectTransform ReplaceTransform()
        {
            Transform old = m_Transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_Parent = old.m_Parent;
            rt.m_Children = old.m_Children;
            foreach (Transform child in rt.m_Children)
                child.m_Parent = rt;
            if (old.m_Parent != null)
                old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.localPosition = old.m_LocalPosition;
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Children = new List<Transform>();
            old.m_Destroyed = true;
            return rt;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t)
                    return t;
            return default(T);
        }

        // By class name (short or full), the class's own or a base class's, as "Camera" or "MMO.UMain".
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == type || t.FullName == type)
                        return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
                if (c is T t)
                    list.Add(t);
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return m_Components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
        }

        // Depth first, this object first; only active objects unless includeInactive.
        internal void CollectInChildren<T>(Type type, bool includeInactive, List<T> found, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            Walk(this, type, includeInactive, found, firstOnly);
        }

        static bool Walk<T>(GameObject go, Type type, bool includeInactive, List<T> found, bool firstOnly)
        {
            foreach (Component c in go.m_Components)
                if (c is T t && (type == null || type.IsInstanceOfType(c)))
                {
                    found.Add(t);
                    if (firstOnly)
                        return true;
                }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if ((includeInactive || child.m_GameObject.m_ActiveSelf) && Walk(child.m_GameObject, type, includeInactive, found, firstOnly))
                    return true;
            return false;
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            CollectInChildren(type, includeInactive, found, true);
            return found.Count > 0 ? found[0] : null;
        }

        public T GetComponentInChildren<T>()
        {
            List<T> found = new List<T>();
            CollectInChildren(null, false, found, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(null, includeInactive, found, false);
            return found.ToArray();
        }

        // Calls the named method on every component that has it (none when the object is inactive).
        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy)
                return;
            object[] args = value == null ? new object[0] : new[] { value };
            if (EngineLoop.Send(this, methodName, args, false) == 0)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // A slash path ("URoot/Canvas/NickLayer") starts at a scene root; a plain name is searched everywhere.
        // Only active objects are found.
        public static GameObject Find(string name)
        {
            if (name == null)
                return null;
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            foreach (GameObject root in s_Roots.ToArray())
            {
                if (root.m_Destroyed)
                    continue;
                Transform t;
                if (slash >= 0)
                    t = root.m_Name == path.Substring(0, slash) ? root.m_Transform.Find(path.Substring(slash + 1)) : null;
                else
                    t = FindByName(root.m_Transform, name);
                if (t != null && t.m_GameObject.activeInHierarchy)
                    return t.m_GameObject;
            }
            return null;
        }

        static Transform FindByName(Transform t, string name)
        {
            if (!t.m_GameObject.m_ActiveSelf)
                return null;
            if (t.m_GameObject.m_Name == name)
                return t;
            foreach (Transform child in t.m_Children)
            {
                Transform r = FindByName(child, name);
                if (r != null)
                    return r;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed || m_Destroying)
                return;
            m_Destroying = true;
            if (!m_IsAsset && activeInHierarchy)
                EngineLoop.ActivationChanged(this, false);
            foreach (Component c in m_Components.ToArray())
                if (c != m_Transform)
                    c.DestroyNow();
            foreach (Transform child in m_Transform.m_Children.ToArray())
                child.m_GameObject.DestroyNow();
            Transform parent = m_Transform.m_Parent;
            if (parent != null)
                parent.m_Children.Remove(m_Transform);
            else
                s_Roots.Remove(this);
            m_Transform.m_Destroyed = true;
            m_Destroyed = true;
        }
    }
}
