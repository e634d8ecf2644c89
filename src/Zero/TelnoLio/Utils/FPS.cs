/*
 * Shows an on-screen debug overlay that measures frame rate and offers memory and
 * garbage-collection controls. Update counts frames and turns them into a frames-per-second figure
 * at each updateInterval of real time. OnGUI draws an "FPS" toggle; while it is on,
 * OnDrawSystemState draws the frame rate, a memory line and optional device details, and OnGUI
 * adds the More, C#GC, LuaGC and Unload toggles. A pressed action toggle runs its action on the
 * next OnGUI call and is then hidden for one second. Awake stores the instance in a static field
 * and builds the shared GUIStyle.
 */
using UnityEngine;

namespace Zero.TelnoLio.Utils
{
    public class FPS : MonoBehaviour
    {
        const int fontSize = 30;
        int frames = 0;


        /// <summary>
        /// Seconds of real time over which frames are averaged before fpsnum is refreshed.
        /// </summary>
        public float updateInterval = 0.5f;
        public float updateMemoryInterval = 5f;

        private bool isShowOutLog = false;
        private bool isShowMore = false;
		/// <summary>
		/// OnDrawSystemState draws nothing while this is 0, even with the FPS toggle on.
		/// </summary>
		private uint mShowSystemStateLevel = 1;
        public uint ShowSystemStateLevel { get { return mShowSystemStateLevel; } set { mShowSystemStateLevel = value; } }

        string usedMemSize = "0";
        double luaMem = 0;

        /// <summary>
        /// Set by Awake, so the last FPS component to wake is the one stored here.
        /// </summary>
        public static FPS instance;
        public int num;

        private float lastInterval;
        private float fpsnum;
        public string logMsg;
        public uint curMapID;
        public Vector3 pos;
        public static string memory = "query mem";
        void Awake()
        {
            instance = this;
            lastInterval = Time.realtimeSinceStartup;
            // The same style object is used by every label and toggle, and OnDrawSystemState
            // changes its text colour each call, so the toggles take on the memory colour too.
            style = new GUIStyle();
            style.normal.background = null;
            style.normal.textColor = Color.green;
            style.fontSize = fontSize;

            // Starting these timers now keeps the C#GC and LuaGC toggles hidden for the first
            // second. unloadTime stays 0, so Unload can appear sooner.
            csGcTime = Time.unscaledTime;
            luaGcTime = Time.unscaledTime;
        }
        void Start()
        {

        }

        GUIStyle style;
        /// <summary>
        /// Each flag holds a toggle's result from one OnGUI call so that its action runs on the
        /// next call.
        /// </summary>
        bool csGcPressed = false;
        bool luaGcPressed = false;
        bool unloadPressed = false;

        /// <summary>
        /// Unscaled times of the last action; a toggle is drawn again only once more than one
        /// second has passed.
        /// </summary>
        float csGcTime = 0;
        float luaGcTime = 0;
        float unloadTime = 0;
        /// <summary>
        /// Lays out from the bottom of the screen: with More off the memory line sits at y - 32 in
        /// a 32-pixel box; with More on it moves to y - 224, device details fill 160 pixels from y
        /// - 192, and the box grows to 224 pixels.
        /// </summary>
        void OnDrawSystemState()
        {
            if (mShowSystemStateLevel > 0)
            {
                uint usemem = 0;
                // uint.Parse throws if usedMemSize is not a non-negative whole number.
                usemem = uint.Parse(usedMemSize);

                // Argument 3, luaMem divided by 1024, appears in parentheses after UseMem with no
                // decimals.
                string tMsg = string.Format("GraMem:{0} UseMem:{1}({3:F0})/{2} (MB)\n",
                    SystemInfo.graphicsMemorySize, usedMemSize, SystemInfo.systemMemorySize,luaMem/1024.0f);

                GUI.contentColor = Color.green;
                GUI.Box(new Rect(5, 20, 100, 20), " FPS: " + fpsnum.ToString("f2"));
                int x = 5;
                int y = Screen.height - 10;
                int width = Screen.width;
                int step = 32;


                // Memory in MB picks the colour: below 300 green, 300 to 399 yellow, 400 to 499
                // red, 500 and above purple; for example 350 gives yellow.
                if (usemem < 200)
                    style.normal.textColor = Color.green;
                else if (usemem < 300)
                    style.normal.textColor = Color.green;
                else if (usemem < 400)
                    style.normal.textColor = Color.yellow;
                else if (usemem < 500)
                    style.normal.textColor = Color.red;
                else
                    style.normal.textColor = new Color32(0xA0, 0x41, 0xC8, 0xff);

                // Seven 32-pixel steps leave room above the bottom edge for the 160-pixel details
                // block and one extra 32-pixel line.
                int lineNum = 1;
                if (isShowMore)
                    lineNum = 7;

                GUI.Label(new Rect(x, y - step * lineNum, width, step), tMsg, style);

                if (isShowMore)
                {

                    GUI.contentColor = Color.white;

                    int heightConst = 160;
                    step += heightConst;
                    GUI.Label(new Rect(x, y - step, width, heightConst),
                       "OS:" + SystemInfo.operatingSystem
                     + "\nDN:" + SystemInfo.deviceName
                     + "\nDM:" + SystemInfo.deviceModel
                     + "\nGDN:" + SystemInfo.graphicsDeviceName
                     + "\nGDV:" + SystemInfo.graphicsDeviceVersion
                     + "\nPT:" + SystemInfo.processorType + "\n",
                       style);
                    step += 32;
                }
                // At this point step is 32 without More and 224 with it, so the box spans the same
                // area as the labels drawn above.
                GUI.Box(new Rect(x, y - step, width, step), "");
            }
        }
        /// <summary>
        /// The overlay is drawn before the toggles, so turning FPS on shows the overlay from the
        /// next OnGUI call.
        /// </summary>
        void OnGUI()
        {
            if (isShowOutLog)
                OnDrawSystemState();

            GUI.color = Color.white;

            float t = Time.unscaledTime;

            isShowOutLog = GUI.Toggle(new Rect(0, 0, 50, 40), isShowOutLog, "FPS", style);
            if (isShowOutLog)
            {
                isShowMore = GUI.Toggle(new Rect(0, 50, 50, 40), isShowMore, "More", style);
                // When a press is acted on, the toggle is not drawn in this call, and the timer
                // restart hides it for another second.
                if (csGcPressed)
                {
                    csGcPressed = false;
                    System.GC.Collect();
                    csGcTime = t;
                }
                else
                {
                    if (t - csGcTime > 1.0f)
                        csGcPressed = GUI.Toggle(new Rect(200, 0, 50, 40), csGcPressed, "C#GC", style);
                }
                // This branch only clears the flag and restarts the cooldown; no collection call
                // is made here.
                if (luaGcPressed)
                {
                    luaGcPressed = false;
                    luaGcTime = t;
                }
                else
                {
                    if (t - luaGcTime > 1.0f)
                        luaGcPressed = GUI.Toggle(new Rect(200, 50, 50, 40), luaGcPressed, "LuaGC", style);
                }
                // Unload has the same one-second cooldown through unloadTime.
                if (unloadPressed)
                {
                    unloadPressed = false;
                    Resources.UnloadUnusedAssets();
                    unloadTime = t;
                }
                else
                {
                    if (t - unloadTime > 1.0f)
                        unloadPressed = GUI.Toggle(new Rect(350, 50, 50, 40), unloadPressed, "Unload", style);
                }
            }
        }


        /// <summary>
        /// Real time since startup is used, so a changed Time.timeScale does not affect the rate.
        /// </summary>
        void Update()
        {
            ++frames;
            float timeNow = Time.realtimeSinceStartup;
            if (timeNow > lastInterval + updateInterval)
            {
                // For example, 30 frames over 0.5 seconds gives 60; the comparison above uses ">",
                // so the elapsed time here is always positive.
                fpsnum = frames / (timeNow - lastInterval);
                frames = 0;
                lastInterval = timeNow;
            }
        }
    };
}
