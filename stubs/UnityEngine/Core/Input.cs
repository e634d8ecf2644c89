// Stand-in for Unity's UnityEngine.Input, KeyCode, Touch and TouchPhase: state set through the Set* methods; presses and touches last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static readonly bool[] s_Mouse = new bool[3], s_MouseDown = new bool[3], s_MouseUp = new bool[3];
        static Touch[] s_Touches = new Touch[0];

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        public static float GetAxis(string axisName)
        {
            float v;
            // An axis that was never set with SetAxis gives 0 in this stub, while Unity throws an
            // ArgumentException for an axis name that is not set up in the Input Manager.
            return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static bool GetMouseButton(int button) { return s_Mouse[button]; }
        public static bool GetMouseButtonDown(int button) { return s_MouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return s_MouseUp[button]; }
        public static Vector3 mousePosition { get; private set; }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }

        public static Vector3 acceleration { get; private set; }
        public static DeviceOrientation deviceOrientation { get; private set; }

        // Stand-in setters for the host or a test.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? s_Held.Add(key) : s_Held.Remove(key))
                (pressed ? s_Down : s_Up).Add(key);
        }

        public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

        public static void SetMouseButton(int button, bool pressed)
        {
            if (s_Mouse[button] == pressed)
                return;
            s_Mouse[button] = pressed;
            (pressed ? s_MouseDown : s_MouseUp)[button] = true;
        }

        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }
        public static void SetAcceleration(Vector3 value) { acceleration = value; }
        public static void SetDeviceOrientation(DeviceOrientation value) { deviceOrientation = value; }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            for (int i = 0; i < 3; i++)
                s_MouseDown[i] = s_MouseUp[i] = false;
            s_Touches = new Touch[0];
        }

        internal static void Reset()
        {
            EndFrame();
            s_Held.Clear();
            s_Axes.Clear();
            for (int i = 0; i < 3; i++)
                s_Mouse[i] = false;
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
            deviceOrientation = DeviceOrientation.Unknown;
        }
    }
}
