// Stand-in for Unity's UnityEngine.Transform: hierarchy, sibling order, slash-path Find and TRS math.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public partial class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        // RectTransform derives the local position from its anchors.
        internal virtual Vector3 LocalPositionCore
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localPosition
        {
            get { return LocalPositionCore; }
            set { LocalPositionCore = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(LocalPositionCore, m_LocalRotation, m_LocalScale);
                return m_Parent != null ? m_Parent.localToWorldMatrix * m : m;
            }
        }

        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 position
        {
            get { return m_Parent != null ? m_Parent.localToWorldMatrix.MultiplyPoint3x4(LocalPositionCore) : LocalPositionCore; }
            set { LocalPositionCore = m_Parent != null ? m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value) : value; }
        }

        public Quaternion rotation
        {
            get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
            set { m_LocalRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_LocalScale;
                for (Transform p = m_Parent; p != null; p = p.m_Parent)
                    s = Vector3.Scale(s, p.m_LocalScale);
                return s;
            }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 TransformPoint(Vector3 position) { return localToWorldMatrix.MultiplyPoint3x4(position); }
        public Vector3 InverseTransformPoint(Vector3 position) { return worldToLocalMatrix.MultiplyPoint3x4(position); }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

        public void Translate(Vector3 translation) { position += TransformDirection(translation); }
        public void Rotate(Vector3 eulers) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers); }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f)
                rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null)
                    t = t.m_Parent;
                return t;
            }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == m_Parent)
                return;
            for (Transform t = p; t != null; t = t.m_Parent)
                if (t == this)
                {
                    Debug.LogError("SetParent: '" + name + "' can't be parented to itself or to its own child.");
                    return;
                }
            GameObject go = m_GameObject;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = go.activeInHierarchy;
            int scene = go.SceneHandle;
            if (m_Parent != null)
                m_Parent.m_Children.Remove(this);
            else
                GameObject.s_Roots.Remove(go);
            m_Parent = p;
            if (p != null)
                p.m_Children.Add(this);
            else
            {
                go.m_SceneHandle = scene;
                if (!go.m_IsAsset)
                    GameObject.s_Roots.Add(go);
            }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (go.m_IsAsset && p != null && !p.m_GameObject.m_IsAsset)
                EngineLoop.MoveToScene(go);
            else if (!go.m_IsAsset && wasActive != go.activeInHierarchy)
                EngineLoop.ActivationChanged(go, !wasActive);
        }

        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
                throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        public int GetSiblingIndex()
        {
            if (m_Parent != null)
                return m_Parent.m_Children.IndexOf(this);
            int scene = m_GameObject.m_SceneHandle;
            return Math.Max(0, GameObject.s_Roots.FindAll(g => g.m_SceneHandle == scene).IndexOf(m_GameObject));
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null)
            {
                List<GameObject> roots = GameObject.s_Roots;
                if (!roots.Remove(m_GameObject))
                    return;
                roots.Insert(Math.Max(0, Math.Min(index, roots.Count)), m_GameObject);
                return;
            }
            List<Transform> s = m_Parent.m_Children;
            s.Remove(this);
            s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        // Relative slash path ("ViewPoint/Content"); inactive children count; null when nothing matches.
        public Transform Find(string n)
        {
            if (n == null)
                return null;
            return FindPath(this, n.Split('/'), 0);
        }

        static Transform FindPath(Transform t, string[] parts, int i)
        {
            if (i == parts.Length)
                return t;
            if (parts[i].Length == 0)
                return FindPath(t, parts, i + 1);
            foreach (Transform child in t.m_Children)
            {
                if (child.m_GameObject.m_Name != parts[i])
                    continue;
                Transform r = FindPath(child, parts, i + 1);
                if (r != null)
                    return r;
            }
            return null;
        }
    }
}
