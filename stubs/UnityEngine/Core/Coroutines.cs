// Stand-in for Unity's coroutines: YieldInstruction, Coroutine, WaitFor*, CustomYieldInstruction, AsyncOperation and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction
    {
        // Stand-in hook: a coroutine that yielded this resumes at the first frame where it is true.
        internal virtual bool StandInDone { get { return true; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // Yielded, it is run like a nested IEnumerator: the coroutine waits while keepWaiting holds.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        // Stand-in state: the owner sets these (or calls Complete), or a subclass overrides Poll.
        internal bool m_IsDone;
        internal float m_Progress;

        // Stand-in hook: advances or checks the work; called whenever isDone or progress is read.
        internal virtual void Poll() { }

        internal void Complete()
        {
            m_Progress = 1f;
            m_IsDone = true;
        }

        public bool isDone
        {
            get
            {
                if (!m_IsDone)
                    Poll();
                return m_IsDone;
            }
        }

        public float progress
        {
            get
            {
                if (!m_IsDone)
                    Poll();
                return m_IsDone ? 1f : m_Progress;
            }
        }

        /// <summary>
        /// Only stored here and not read by isDone or progress, whereas in Unity setting it to
        /// false holds a scene load at 0.9 progress, with isDone false until it is set back to
        /// true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        internal override bool StandInDone { get { return isDone; } }
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        internal bool m_Done;
        internal EngineLoop.WaitKind m_Kind;
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_YieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }

        internal override bool StandInDone { get { return m_Done; } }
    }

    public static partial class EngineLoop
    {
        internal enum WaitKind
        {
            Frame,
            Seconds,
            EndOfFrame,
            FixedUpdate,
            Coroutine,
            Instruction
        }

        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

        // Runs the first step at once, as Unity does.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine(owner, routine, methodName);
            s_Coroutines.Add(c);
            owner.m_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0)
                {
                    Finish(c);
                    return;
                }
                IEnumerator e = c.m_Stack.Peek();
                object y;
                try
                {
                    if (!e.MoveNext())
                    {
                        c.m_Stack.TryPop(out _); // empty when the coroutine stopped itself in this step
                        continue;
                    }
                    y = e.Current;
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Finish(c);
                    return;
                }
                if (c.m_Done)
                    return;
                if (y is IEnumerator nested)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                Wait(c, y);
                return;
            }
        }

        static void Wait(Coroutine c, object y)
        {
            c.m_YieldFrame = Time.frameCount;
            c.m_Wait = y;
            c.m_Kind = WaitKind.Frame;
            if (y is WaitForSeconds s)
            {
                c.m_Kind = WaitKind.Seconds;
                c.m_ResumeAt = Time.time + s.m_Seconds;
            }
            else if (y is WaitForEndOfFrame)
                c.m_Kind = WaitKind.EndOfFrame;
            else if (y is WaitForFixedUpdate)
                c.m_Kind = WaitKind.FixedUpdate;
            else if (y is Coroutine other && !other.m_Done)
            {
                c.m_Kind = WaitKind.Coroutine;
                other.m_Waiters.Add(c);
            }
            else if (y is YieldInstruction && !(y is Coroutine))
                c.m_Kind = WaitKind.Instruction;
        }

        // Waiters of a finished coroutine resume at once; those of a stopped one in the next frame.
        static void Finish(Coroutine c)
        {
            End(c);
            foreach (Coroutine w in c.m_Waiters.ToArray())
                if (!w.m_Done && w.m_Wait == c)
                    Advance(w);
            c.m_Waiters.Clear();
        }

        static void End(Coroutine c)
        {
            c.m_Done = true;
            c.m_Stack.Clear();
            c.m_Owner.m_Coroutines.Remove(c);
        }

        internal static void Stop(Coroutine c)
        {
            if (c.m_Done)
                return;
            End(c);
            foreach (Coroutine w in c.m_Waiters)
                if (!w.m_Done && w.m_Wait == c)
                {
                    w.m_Kind = WaitKind.Frame;
                    w.m_YieldFrame = Time.frameCount;
                }
            c.m_Waiters.Clear();
        }

        static void ResumeCoroutines(WaitKind phase)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done)
                    continue;
                bool ready;
                switch (c.m_Kind)
                {
                    case WaitKind.Frame:
                        ready = phase == WaitKind.Frame && c.m_YieldFrame < Time.frameCount;
                        break;
                    case WaitKind.Seconds:
                        ready = phase == WaitKind.Frame && c.m_YieldFrame < Time.frameCount && Time.time >= c.m_ResumeAt;
                        break;
                    case WaitKind.Instruction:
                        ready = phase == WaitKind.Frame && c.m_YieldFrame < Time.frameCount && ((YieldInstruction)c.m_Wait).StandInDone;
                        break;
                    default:
                        ready = c.m_Kind == phase;
                        break;
                }
                if (ready)
                    Advance(c);
            }
        }

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Name;
            public float Time;
            public float Rate;
        }

        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Name = name, Time = Time.time + delay, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            s_Invokes.RemoveAll(e => e.Owner == (object)owner && (name == null || e.Name == name));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            return s_Invokes.Exists(e => e.Owner == (object)owner && (name == null || e.Name == name));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Owner.m_Destroyed || !s_Invokes.Contains(e) || Time.time < e.Time)
                    continue;
                if (e.Rate > 0f)
                    e.Time += e.Rate;
                else
                    s_Invokes.Remove(e);
                var m = MessageTable.Find(e.Owner.GetType(), e.Name, 0);
                if (m != null)
                    MessageTable.Call(e.Owner, m);
                else
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
            }
        }
    }
}
