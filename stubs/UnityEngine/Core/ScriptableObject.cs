// Stand-in for Unity's UnityEngine.ScriptableObject: CreateInstance runs Awake and OnEnable; Destroy runs OnDisable and OnDestroy.
using System;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.Send(MessageTable.Get(type).Awake);
            so.Send(MessageTable.Get(type).OnEnable);
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        void Send(System.Reflection.MethodInfo message)
        {
            if (message != null)
                MessageTable.Call(this, message);
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed || m_Destroying)
                return;
            m_Destroying = true;
            Send(MessageTable.Get(GetType()).OnDisable);
            Send(MessageTable.Get(GetType()).OnDestroy);
            m_Destroyed = true;
        }

        // Instantiate: a new instance with a deep copy of the serialized fields, then Awake and OnEnable.
        internal override Object CloneAsset()
        {
            ScriptableObject so = CreateInstance(GetType());
            SerializedData.CopyFields(this, so, o => o);
            return so;
        }
    }
}
