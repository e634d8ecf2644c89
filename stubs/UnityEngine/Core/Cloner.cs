// Stand-in for Unity's Object.Instantiate: deep clone of a GameObject hierarchy, references inside it remapped to the clones.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Instantiate(Object original, Transform parent, bool worldSpace)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.m_GameObject;
            if ((object)go == null)
            {
                Object copy = original.CloneAsset();
                copy.m_Destroyed = copy.m_Destroying = copy.m_DestroyQueued = false;
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone;
            GameObject.s_CreatingAssets++;
            try
            {
                clone = CloneTree(go, null, map);
            }
            finally
            {
                GameObject.s_CreatingAssets--;
            }
            Func<Object, Object> remap = o => map.TryGetValue(o, out Object c) ? c : o;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component)
                    SerializedData.CopyFields(pair.Key, pair.Value, remap);
            clone.m_Name = go.m_Name + "(Clone)";
            Transform ct = clone.m_Transform;
            if (parent == null || worldSpace)
            {
                ct.position = go.m_Transform.position;
                ct.rotation = go.m_Transform.rotation;
            }
            if (parent != null)
                ct.SetParent(parent, worldSpace);
            if (clone.m_IsAsset && (parent == null || !parent.m_GameObject.m_IsAsset))
                EngineLoop.MoveToScene(clone);
            return map[original];
        }

        // Builds the copy as an asset (no messages yet): objects, transforms and components, fields come after.
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.m_Name);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            map[src] = dst;
            if (src.m_Transform is RectTransform)
                dst.AddComponent(typeof(RectTransform));
            map[src.m_Transform] = dst.m_Transform;
            if (parent != null)
            {
                dst.m_Transform.m_Parent = parent;
                parent.m_Children.Add(dst.m_Transform);
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                    continue;
                Component copy = dst.AddComponentRaw(c.GetType());
                if (c is Behaviour b)
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
            }
            foreach (Transform child in src.m_Transform.m_Children)
                CloneTree(child.m_GameObject, dst.m_Transform, map);
            return dst;
        }
    }
}
