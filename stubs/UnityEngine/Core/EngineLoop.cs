// Stand-in only (no Unity counterpart): the frame loop a host or a test steps, and the lifecycle messages behind GameObject/Component.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        // Set by Application.Quit; the host ends its loop (and may call Shutdown) when it sees it.
        public static bool QuitRequested { get; set; }

        // Stand-in hook for the other engine parts: called after Reset has destroyed every object.
        internal static event Action Resetting;

        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<Component> s_Receivers = new List<Component>();
        static readonly List<Component> s_StartQueue = new List<Component>();
        static readonly List<Func<bool>> s_EachFrame = new List<Func<bool>>();
        static float s_FixedAccumulator;

        // One frame: Start calls, FixedUpdate, Update, Invoke and coroutine resumption, LateUpdate, OnGUI,
        // end-of-frame coroutines, deferred destroys; then time advances and one-frame input ends.
        public static void Step(float deltaTime = 1f / 30f)
        {
            Time.BeginFrame(deltaTime);
            s_Receivers.RemoveAll(c => c.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            RunEachFrame();
            RunStarts();
            s_FixedAccumulator = Math.Min(s_FixedAccumulator + Time.deltaTime, 1f / 3f + Time.fixedDeltaTime);
            while (Time.fixedDeltaTime > 0f && s_FixedAccumulator >= Time.fixedDeltaTime)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast(m => m.FixedUpdate);
                Time.deltaTime = dt;
                ResumeCoroutines(WaitKind.FixedUpdate);
            }
            Broadcast(m => m.Update);
            RunInvokes();
            ResumeCoroutines(WaitKind.Frame);
            Broadcast(m => m.LateUpdate);
            Broadcast(m => m.OnGUI);
            ResumeCoroutines(WaitKind.EndOfFrame);
            ProcessDestroys();
            Input.EndFrame();
            Time.EndFrame();
        }

        // Steps until done() holds (checked before each frame), at most maxFrames frames; each frame also
        // sleeps a millisecond so background work (downloads) can progress. Returns done().
        public static bool RunUntil(Func<bool> done, int maxFrames = 1000, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
            {
                Step(deltaTime);
                Thread.Sleep(1);
            }
            return done();
        }

        // Destroys every scene object (DontDestroyOnLoad ones too) and resets Time, Input, Screen,
        // Application and layer and navigation-area names, so that a test starts clean.
        public static void Reset()
        {
            DestroyAll();
            DropPendingDestroys();
            s_Receivers.Clear();
            s_StartQueue.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_EachFrame.Clear();
            s_FixedAccumulator = 0f;
            GameObject.s_Roots.Clear();
            GameObject.s_NewObjectScene = 1;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            LayerMask.Reset();
            Resetting?.Invoke();
        }

        // What the engine does when the application ends: OnApplicationQuit, then every scene object is destroyed.
        public static void Shutdown()
        {
            Broadcast(m => m.OnApplicationQuit, null, false);
            DestroyAll();
            DropPendingDestroys();
        }

        public static void SendApplicationFocus(bool hasFocus)
        {
            Broadcast(m => m.OnApplicationFocus, new object[] { hasFocus }, false);
        }

        public static void SendApplicationPause(bool pauseStatus)
        {
            Broadcast(m => m.OnApplicationPause, new object[] { pauseStatus }, false);
        }

        // Calls the named method, with these arguments, on every enabled component of an active GameObject
        // that declares it (any visibility), as the engine sends OnRenderImage(src, dst). Returns the count.
        public static int SendMessage(GameObject go, string methodName, params object[] args)
        {
            if (go == null || go.m_IsAsset || !go.activeInHierarchy)
                return 0;
            return Send(go, methodName, args ?? new object[0], true);
        }

        internal static int Send(GameObject go, string methodName, object[] args, bool enabledOnly)
        {
            int count = 0;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || (enabledOnly && c is Behaviour b && !b.m_Enabled))
                    continue;
                var m = MessageTable.Find(c.GetType(), methodName, args.Length);
                if (m == null && args.Length == 1)
                    m = MessageTable.Find(c.GetType(), methodName, 0);
                if (m == null)
                    continue;
                count++;
                MessageTable.Call(c, m, args);
            }
            return count;
        }

        // Stand-in hook: step() runs at the start of every frame until it returns true (async work, polling).
        internal static void RunEachFrame(Func<bool> step)
        {
            s_EachFrame.Add(step);
        }

        static void RunEachFrame()
        {
            foreach (Func<bool> step in s_EachFrame.ToArray())
            {
                bool finished;
                try
                {
                    finished = step();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    finished = true;
                }
                if (finished)
                    s_EachFrame.Remove(step);
            }
        }

        // Repeated: OnDestroy handlers may make new objects (a singleton getter, say).
        static void DestroyAll()
        {
            for (int i = 0; i < 3 && GameObject.s_Roots.Count > 0; i++)
                foreach (GameObject root in GameObject.s_Roots.ToArray())
                    root.DestroyNow();
        }

        static void DropPendingDestroys()
        {
            foreach (Object o in s_PendingDestroy)
                o.m_DestroyQueued = false;
            s_PendingDestroy.Clear();
        }

        static void ProcessDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    o.m_DestroyQueued = false;
                    if (!o.m_Destroyed)
                        o.DestroyNow();
                }
            }
        }

        static bool IsEnabled(Component c)
        {
            Behaviour b = c as Behaviour;
            return b == null || b.m_Enabled;
        }

        static bool ActiveAndEnabled(Component c)
        {
            return !c.m_Destroyed && !c.m_GameObject.m_IsAsset && IsEnabled(c) && c.m_GameObject.activeInHierarchy;
        }

        static void Broadcast(Func<MessageTable, System.Reflection.MethodInfo> pick, object[] args = null, bool startedOnly = true)
        {
            int n = s_Receivers.Count;
            for (int i = 0; i < n && i < s_Receivers.Count; i++)
            {
                Component c = s_Receivers[i];
                if ((startedOnly && !c.m_Started) || !ActiveAndEnabled(c))
                    continue;
                var m = pick(c.m_Messages);
                if (m != null)
                    MessageTable.Call(c, m, args);
            }
        }

        internal static void Register(Component c)
        {
            if (c.m_Messages != null)
                return;
            c.m_Messages = MessageTable.Get(c.GetType());
            if (c.m_Messages.Any)
                s_Receivers.Add(c);
        }

        // Awake once (when its object is first active in a scene), then OnEnable if enabled, then Start is queued.
        internal static void Activate(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c.m_Destroyed || c.m_Destroying || go.m_IsAsset || !go.activeInHierarchy)
                return;
            Register(c);
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c.m_Messages.Awake != null)
                    MessageTable.Call(c, c.m_Messages.Awake);
            }
            if (!c.m_OnEnableCalled && IsEnabled(c) && ActiveAndEnabled(c))
            {
                c.m_OnEnableCalled = true;
                if (c.m_Messages.OnEnable != null)
                    MessageTable.Call(c, c.m_Messages.OnEnable);
                if (!c.m_Started && !c.m_StartQueued)
                {
                    c.m_StartQueued = true;
                    s_StartQueue.Add(c);
                }
            }
        }

        static void Disable(Component c)
        {
            if (!c.m_OnEnableCalled)
                return;
            c.m_OnEnableCalled = false;
            if (c.m_Messages.OnDisable != null)
                MessageTable.Call(c, c.m_Messages.OnDisable);
        }

        // The object's activeInHierarchy turned to 'active': its components and its active descendants' follow.
        // Deactivation also stops the coroutines running on them.
        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (active)
                    Activate(c);
                else
                {
                    Disable(c);
                    if (c is MonoBehaviour mb)
                        mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf)
                    ActivationChanged(child.m_GameObject, active);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            GameObject go = b.m_GameObject;
            if ((object)go == null || go.m_IsAsset || b.m_Destroying || !go.activeInHierarchy)
                return;
            if (b.m_Enabled)
                Activate(b);
            else
                Disable(b);
        }

        internal static void Destroyed(Component c)
        {
            if (c.m_Messages != null)
            {
                Disable(c);
                if (c.m_Awoken && c.m_Messages.OnDestroy != null)
                    MessageTable.Call(c, c.m_Messages.OnDestroy);
            }
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
        }

        // An asset hierarchy (a fresh clone or a loaded description) joins the scene: Awake/OnEnable run.
        internal static void MoveToScene(GameObject go)
        {
            MarkInScene(go);
            if (go.m_Transform.m_Parent == null)
            {
                go.m_SceneHandle = GameObject.s_NewObjectScene;
                if (!GameObject.s_Roots.Contains(go))
                    GameObject.s_Roots.Add(go);
            }
            if (go.activeInHierarchy)
                ActivationChanged(go, true);
        }

        static void MarkInScene(GameObject go)
        {
            go.m_IsAsset = false;
            foreach (Component c in go.m_Components)
                Register(c);
            foreach (Transform child in go.m_Transform.m_Children)
                MarkInScene(child.m_GameObject);
        }

        static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                Component[] batch = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (Component c in batch)
                {
                    c.m_StartQueued = false;
                    if (c.m_Started || !ActiveAndEnabled(c))
                        continue;
                    c.m_Started = true;
                    if (c.m_Messages.Start == null)
                        continue;
                    object r = MessageTable.Call(c, c.m_Messages.Start);
                    if (r is System.Collections.IEnumerator e && c is MonoBehaviour mb)
                        mb.StartCoroutine(e);
                }
            }
        }
    }
}
