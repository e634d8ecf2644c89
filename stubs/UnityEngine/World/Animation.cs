// Stand-in for Unity's Animator, RuntimeAnimatorController, AnimationClip, AnimatorStateInfo and legacy Animation.
// State machines as described in .controller files (AssetBundle.cs), run by time; no poses are computed.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2
    }

    public sealed class AnimationClip : Object
    {
        internal float m_Length;

        public float length { get { return m_Length; } }
    }

    // Stand-in only: one state of a controller description.
    internal sealed class AnimatorState
    {
        public string Name;
        public AnimationClip Clip;
        public bool Loop;
        public string Next;
        public readonly List<(string Param, object Value)> When = new List<(string, object)>();
    }

    public class RuntimeAnimatorController : Object
    {
        internal string m_Layer = "Base Layer";
        internal string m_Default;
        internal readonly List<AnimatorState> m_States = new List<AnimatorState>();
        internal AnimationClip[] m_Clips = new AnimationClip[0];

        public AnimationClip[] animationClips { get { return (AnimationClip[])m_Clips.Clone(); } }

        internal AnimatorState Find(int hash)
        {
            return m_States.Find(s => Animator.StringToHash(s.Name) == hash || Animator.StringToHash(m_Layer + "." + s.Name) == hash);
        }
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath;
        internal int m_ShortName;
        internal float m_NormalizedTime;
        internal float m_Length;

        public int fullPathHash { get { return m_FullPath; } }
        public int shortNameHash { get { return m_ShortName; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
    }

    public class Animator : Behaviour
    {
        static readonly uint[] s_Crc = new uint[256];

        RuntimeAnimatorController m_Controller;
        [NonSerialized] AnimatorState m_State;
        [NonSerialized] float m_Time;
        [NonSerialized] Dictionary<string, object> m_Params = new Dictionary<string, object>();
        [NonSerialized] HashSet<string> m_Triggers = new HashSet<string>();

        static Animator()
        {
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                s_Crc[i] = c;
            }
        }

        // Unity's: the CRC-32 of the UTF-8 string.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
                crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return (int)~crc;
        }

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool logWarnings { get; set; } = true;

        // A new controller starts at its default state, with its parameters cleared.
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                m_Params = new Dictionary<string, object>();
                m_Triggers = new HashSet<string>();
                Enter(value == null ? null : value.m_States.Find(s => s.Name == value.m_Default), 0f);
            }
        }

        AnimatorState Current
        {
            get
            {
                if (m_State == null && m_Controller != null)
                    Enter(m_Controller.m_States.Find(s => s.Name == m_Controller.m_Default), 0f);
                return m_State;
            }
        }

        void Enter(AnimatorState state, float normalizedTime)
        {
            m_State = state;
            m_Time = normalizedTime * (state != null ? state.Clip.length : 0f);
        }

        /// <summary>
        /// Any layerIndex but 0 gives false, because a controller here has only the one layer named
        /// in m_Layer; Unity checks whichever layer of the controller is asked for.
        /// </summary>
        public bool HasState(int layerIndex, int stateID)
        {
            return layerIndex == 0 && m_Controller != null && m_Controller.Find(stateID) != null;
        }

        // By full path hash ("Base Layer.Run") or short name hash ("Run"); an unknown state leaves things as they are.
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            // The layer argument is never read. Unity plays on the given layer, or, with -1, on
            // the first layer that has the state.
            AnimatorState state = m_Controller != null ? m_Controller.Find(stateNameHash) : null;
            if (state == null)
            {
                if (logWarnings)
                    Debug.LogWarning("Animator.Play: State could not be found");
                return;
            }
            Enter(state, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorState s = Current;
            if (s == null)
                return new AnimatorStateInfo();
            float length = s.Clip.length;
            return new AnimatorStateInfo
            {
                m_FullPath = StringToHash(m_Controller.m_Layer + "." + s.Name),
                m_ShortName = StringToHash(s.Name),
                m_Length = length,
                m_NormalizedTime = length > 0f ? m_Time / length : 1f
            };
        }

        // Switches are immediate: there are no transitions to be in.
        public bool IsInTransition(int layerIndex) { return false; }

        public void SetTrigger(string name) { m_Triggers.Add(name); }
        /// <summary>
        /// This and the other setters store any name, creating the parameter if needed; Unity
        /// instead warns about a parameter the controller does not define and sets nothing.
        /// </summary>
        public void SetFloat(string name, float value) { m_Params[name] = value; }
        public void SetInteger(string name, int value) { m_Params[name] = value; }
        public void SetBool(string name, bool value) { m_Params[name] = value; }
        public float GetFloat(string name) { return m_Params.TryGetValue(name, out object v) ? Convert.ToSingle(v) : 0f; }
        public int GetInteger(string name) { return m_Params.TryGetValue(name, out object v) ? Convert.ToInt32(v) : 0; }
        public bool GetBool(string name) { return m_Params.TryGetValue(name, out object v) && v is bool b && b; }

        bool Holds((string Param, object Value) c)
        {
            if (c.Value is bool want)
                return want ? m_Triggers.Contains(c.Param) || GetBool(c.Param) : !GetBool(c.Param);
            return m_Params.TryGetValue(c.Param, out object v) && !(v is bool) && Convert.ToSingle(v) == (float)c.Value;
        }

        // Once a frame: the first other state whose "when" holds is entered (its triggers consumed); otherwise time
        // runs on and an ended non-looping state goes to its "next".
        void Update()
        {
            AnimatorState cur = Current;
            if (cur == null)
                return;
            foreach (AnimatorState s in m_Controller.m_States)
                if (s != cur && s.When.Count > 0 && s.When.TrueForAll(Holds))
                {
                    foreach (var c in s.When)
                        m_Triggers.Remove(c.Param);
                    Enter(s, 0f);
                    return;
                }
            m_Time += Time.deltaTime * speed;
            float length = cur.Clip.length;
            if (!cur.Loop && m_Time >= length)
            {
                AnimatorState next = cur.Next != null ? m_Controller.m_States.Find(s => s.Name == cur.Next) : null;
                if (next != null)
                    Enter(next, 0f);
                else
                    m_Time = length;
            }
        }
    }

    public sealed class AnimationState
    {
        internal AnimationClip m_Clip;

        public string name { get { return m_Clip.name; } }
        public float length { get { return m_Clip.length; } }
        public float time { get; set; }
        public float speed { get; set; } = 1f;

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    // The legacy animation component: its clip and a state per clip name; nothing plays by itself.
    public sealed class Animation : Behaviour
    {
        AnimationClip m_Clip;
        [NonSerialized] Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public AnimationClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public AnimationState this[string name]
        {
            get
            {
                // Only the component's own clip gets a state here, so other names give null; Unity
                // keeps a state for every clip added to the component.
                if (m_Clip == null || m_Clip.name != name)
                    return null;
                if (!m_States.TryGetValue(name, out AnimationState s))
                    m_States[name] = s = new AnimationState { m_Clip = m_Clip };
                return s;
            }
        }
    }
}
