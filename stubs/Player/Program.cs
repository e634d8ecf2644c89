// Stands in for the Unity player: builds the scene objects the game's start looks up, points the engine at the built
// StreamingAssets and a writable data folder, and steps the frame loop until Application.Quit or Escape.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        public const float FrameTime = 1f / 30f;

        public static int Main()
        {
            string dir = AppContext.BaseDirectory;
            Application.SetStreamingAssetsPath(Path.Combine(dir, "StreamingAssets"));
            Application.SetPersistentDataPath(Path.Combine(dir, "PersistentData"));
            Application.SetTemporaryCachePath(Path.Combine(dir, "TemporaryCache"));
            BuildScene();
            Console.WriteLine("[Player] running; Escape ends the game");
            while (!EngineLoop.QuitRequested)
            {
                long begin = Environment.TickCount64;
                Input.SetKey(KeyCode.Escape, EscapePressed());
                EngineLoop.Step(FrameTime);
                Thread.Sleep(Math.Max(0, (int)(FrameTime * 1000f - (Environment.TickCount64 - begin))));
            }
            EngineLoop.Shutdown();
            Console.WriteLine("[Player] quit");
            return 0;
        }

        // The Unity project's settings: its layers 8-18 (tag manager) and navigation areas 3-4, named before the game reads them.
        static readonly string[] Layers = { "Map", "AdditiveScene", "UIModel", "Role", "Walkable", "Not Walkable", "Flyable", "Ex1", "Ex2", "NoCamera", "T4M" };

        public static void NameLayersAndAreas()
        {
            for (int i = 0; i < Layers.Length; i++)
                LayerMask.SetLayerName(8 + i, Layers[i]);
            NavMesh.SetAreaName(3, "Safe");
            NavMesh.SetAreaName(4, "Flyable");
        }

        // The scene UMain and its modules find by name and tag; the UMain object comes last (its Awake runs here).
        public static MMO.UMain BuildScene()
        {
            NameLayersAndAreas();
            Transform root = new GameObject("URoot").transform;
            GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
            canvas.transform.SetParent(root, false);
            new GameObject("TopLayer", typeof(RectTransform)).transform.SetParent(canvas.transform, false);
            new GameObject("NickLayer", typeof(RectTransform)).transform.SetParent(canvas.transform, false);
            GameObject uiCamera = new GameObject("UICamera", typeof(Camera));
            uiCamera.transform.SetParent(root, false);
            canvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
            canvas.GetComponent<Canvas>().worldCamera = uiCamera.GetComponent<Camera>();
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            new GameObject("EventSystem", typeof(EventSystem));
            return new GameObject("UMain").AddComponent<MMO.UMain>();
        }

        static Task<int> s_Read;

        // A key read that never blocks: Console keys on a terminal, else the characters of the redirected input.
        static bool EscapePressed()
        {
            if (!Console.IsInputRedirected)
                return Console.KeyAvailable && Console.ReadKey(true).Key == ConsoleKey.Escape;
            s_Read = s_Read ?? Task.Run(() => Console.In.Read());
            if (!s_Read.IsCompleted || s_Read.Result < 0)
                return false;
            bool escape = s_Read.Result == 27;
            s_Read = null;
            return escape;
        }
    }
}
