// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUIStyleState) as the FPS overlay calls it: draws nothing.
// A toggle flips when the left mouse button goes down inside it that frame (GUI rects count y from the top).
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;

        public static void Box(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            Vector3 mouse = Input.mousePosition;
            return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(mouse.x, Screen.height - mouse.y)) ? !value : value;
        }
    }
}
