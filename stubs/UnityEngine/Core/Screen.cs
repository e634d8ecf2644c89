// Stand-in for Unity's UnityEngine.Screen, SleepTimeout, ScreenOrientation and DeviceOrientation (plain state; SetDpi is stand-in only).
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public enum DeviceOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        FaceUp = 5,
        FaceDown = 6
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static partial class Screen
    {
        static Screen() { Reset(); }

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }
        public static float dpi { get; private set; }
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static int sleepTimeout { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size takes effect at once here; Unity applies a resolution change only when
            // the current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        public static void SetDpi(float value) { dpi = value; }

        internal static void Reset()
        {
            // These are fixed values here, whereas Unity reports the real display's size and dpi.
            SetResolution(1280, 720, false);
            dpi = 96f;
            orientation = ScreenOrientation.LandscapeLeft;
            autorotateToPortrait = autorotateToPortraitUpsideDown = false;
            autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }
}
