// The maker's screen-size watcher: tells its callbacks when the screen size changes, and whether UI fits the width.
using UnityEngine;

namespace Zero.Plugins.Utils
{
    public static class ScreenResizeHelper
    {
        public delegate void OnScreenResize();

        // The UI's design aspect (16:9): a narrower screen fits the width, a wider one the height.
        private const float DESIGN_ASPECT = 16f / 9f;

        private static OnScreenResize _callbacks;
        private static int _width = -1;
        private static int _height = -1;

        public static bool isFitWidth
        {
            get { return Screen.height > 0 && (float)Screen.width / Screen.height < DESIGN_ASPECT; }
        }

        public static void AddCallback(OnScreenResize cb)
        {
            _callbacks += cb;
        }

        public static void RemoveCallback(OnScreenResize cb)
        {
            _callbacks -= cb;
        }

        /// <summary>
        /// Called every frame; runs the callbacks when the size differs from the last call's.
        /// </summary>
        public static void Update()
        {
            if (Screen.width == _width && Screen.height == _height)
                return;
            _width = Screen.width;
            _height = Screen.height;
            if (_callbacks != null)
                _callbacks();
        }
    }
}
