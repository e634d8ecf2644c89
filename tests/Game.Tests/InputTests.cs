/*
 * Drives EasyDuck and DuckStick with fake touches and keys and checks the callbacks they fire. The
 * constructor starts the world, puts the canvas in camera space with the UI camera and registers
 * three finger callbacks that write to _log. Dispose steps once more, unregisters them and
 * disposes any stick. Frame sets one frame's touches and runs a step, so each call is one engine
 * tick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zero.TelnoLio.Utils;

namespace Game.Tests
{
    // DuckModule's tick turns the host's touches into finger callbacks; a touch on a stick goes to the stick.
    public class InputTests : IDisposable
    {
        private readonly List<string> _log = new List<string>();
        /// <summary>
        /// Kept as fields so the same delegate instances can be removed in Dispose.
        /// </summary>
        private readonly DuckEvent _start, _touch, _end;
        private DuckStick _stick;
        /// <summary>
        /// The finger from the most recent start callback, read by the UI test.
        /// </summary>
        private DuckFinger _last;

        public InputTests()
        {
            _start = f => _log.Add("start " + S((_last = f).startPosition));
            _touch = f => _log.Add("touch " + S(f.deltaPosition));
            _end = f => _log.Add("end " + S(f.nowPosition));
            WorldData.Start();
            Canvas canvas = GameObject.Find("URoot/Canvas").GetComponent<Canvas>(); // as the Player sets its own
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = GameObject.Find("URoot/UICamera").GetComponent<Camera>();
            EasyDuck.Instance.AddOnStart(_start);
            EasyDuck.Instance.AddOnTouch(_touch);
            EasyDuck.Instance.AddOnEnd(_end);
        }

        public void Dispose()
        {
            EngineLoop.Step();
            EasyDuck.Instance.RemoveOnStart(_start);
            EasyDuck.Instance.RemoveOnTouch(_touch);
            EasyDuck.Instance.RemoveOnEnd(_end);
            _stick?.Dispose();
        }

        /// <summary>
        /// Up to two decimals in invariant culture, so 0.7071 prints as 0.71.
        /// </summary>
        private static string S(Vector2 v)
        {
            return FormattableString.Invariant($"{v.x:0.##;-0.##;0} {v.y:0.##;-0.##;0}"); // a value that rounds to zero reads 0, not -0
        }

        private static void Frame(params (float x, float y, TouchPhase phase)[] touches)
        {
            Touch[] set = new Touch[touches.Length];
            // fingerId is the index in the call, so a touch in the same position across
            // consecutive Frame calls is the same finger; Frame() with no touches ends every live
            // finger.
            for (int i = 0; i < set.Length; i++)
                set[i] = new Touch { fingerId = i, position = new Vector2(touches[i].x, touches[i].y), phase = touches[i].phase };
            Input.SetTouches(set);
            EngineLoop.Step();
        }

        // The stick's root, a UI node at the centre of the screen (640, 360 on the default 1280x720).
        private DuckStick Stick(DuckStick.StickType type)
        {
            Transform hock = new GameObject("Hock", typeof(RectTransform)).transform;
            hock.SetParent(GameObject.Find("URoot/Canvas").transform, false);
            // The stick's callbacks log its normalized direction.
            _stick = DuckStick.AddDuckStick(type, hock,
                v => _log.Add("stick start " + S(v)), v => _log.Add("stick touch " + S(v)), () => _log.Add("stick end"));
            // One step lets the stick set itself up before the first touch.
            EngineLoop.Step();
            return _stick;
        }

        [Fact]
        public void TouchesBecomeFingerStartTouchAndEnd()
        {
            Frame((100, 100, TouchPhase.Began));
            Frame((120, 100, TouchPhase.Moved));
            Frame();
            // touch reports 120 - 100 = 20 as the delta; end reports the last position.
            Assert.Equal(new[] { "start 100 100", "touch 20 0", "end 120 100" }, _log);
        }

        [Fact]
        public void ABeganOnALiveFingerEndsItFirstAndUnknownEndsAreDropped()
        {
            Frame((100, 100, TouchPhase.Began));
            // A second Began on finger 0 ends the live finger at its old position before starting
            // the new one.
            Frame((300, 100, TouchPhase.Began));
            Frame((300, 100, TouchPhase.Ended));
            // An Ended for a finger that has already ended logs nothing.
            Frame((300, 100, TouchPhase.Ended));
            Assert.Equal(new[] { "start 100 100", "end 100 100", "start 300 100", "end 300 100" }, _log);
        }

        [Fact]
        public void ATouchOverBlockingUiIsMarkedAndNotGivenToTheStick()
        {
            Stick(DuckStick.StickType.Static);
            GameObject canvas = GameObject.Find("URoot/Canvas");
            canvas.AddComponent<GraphicRaycaster>();
            new GameObject("EventSystem", typeof(EventSystem));
            // The button's Image sits at the canvas centre, under the touch at (640, 360), and the
            // raycaster and event system let it be hit.
            GameObject button = new GameObject("Button", typeof(Image));
            button.transform.SetParent(canvas.transform, false);
            EngineLoop.Step();
            Frame((640, 360, TouchPhase.Began));
            Assert.True(_last.onGUI);
            Assert.Same(button, _last.uiGO);
            // The finger is marked as on the UI with the button as its object, and the stick does
            // not take the touch.
            Assert.False(_stick.onUse);
        }

        [Fact]
        public void StaticStickTakesItsTouchAndClampsTheThumb()
        {
            DuckStick stick = Stick(DuckStick.StickType.Static);
            // 20 px right of the stick centre at (640, 360) reads 0.25; 160 px is clamped to (1,
            // 0).
            Frame((660, 360, TouchPhase.Began));
            Frame((800, 360, TouchPhase.Moved));
            Assert.Equal(new Vector2(1, 0), stick.stick);
            // The held stick touch logs again on this frame, and the new touch at (100, 100) goes
            // to the finger callbacks.
            Frame((800, 360, TouchPhase.Stationary), (100, 100, TouchPhase.Began));
            // Ending both touches ends the stick before the finger and resets its vector to zero.
            Frame();
            Assert.Equal(new[] { "stick start 0.25 0", "stick touch 1 0", "stick touch 1 0", "start 100 100", "stick end", "end 100 100" }, _log);
            Assert.Equal(Vector2.zero, stick.stick);
        }

        [Fact]
        public void DynamicStickAppearsWhereTouchedAndHidesOnRelease()
        {
            Stick(DuckStick.StickType.Dynamic);
            GameObject go = GameObject.Find("URoot/Canvas/Hock/DuckStick");
            // The dynamic stick's object does not exist before a touch.
            Assert.Null(go);
            Frame((650, 370, TouchPhase.Began));
            go = GameObject.Find("URoot/Canvas/Hock/DuckStick");
            // The stick is placed where touched, 10, 10 from the centre, so its start reads 0 0
            // and a move 40 px up reads 0.5.
            Assert.Equal("10 10", S(((RectTransform)go.transform.Find("duckStick")).anchoredPosition));
            Frame((650, 410, TouchPhase.Moved));
            Frame();
            Assert.False(go.activeSelf);
            Assert.Equal(new[] { "stick start 0 0", "stick touch 0 0.5", "stick end" }, _log);
        }

        [Fact]
        public void KeysDriveTheStickWhenSimulated()
        {
            DuckStick stick = Stick(DuckStick.StickType.Static);
            stick.keySimc = true;
            Input.SetKey(KeyCode.W, true);
            EngineLoop.Step();
            Input.SetKey(KeyCode.D, true);
            EngineLoop.Step();
            Input.SetKey(KeyCode.W, false);
            Input.SetKey(KeyCode.D, false);
            EngineLoop.Step();
            stick.SetAxis("Horizontal", "Vertical");
            Input.SetAxis("Horizontal", -0.3f);
            EngineLoop.Step();
            // W alone gives (0, 1), W with D gives the normalized diagonal 0.71 0.71, and
            // releasing ends the stick; after SetAxis a Horizontal axis of -0.3 starts it at (-1,
            // 0).
            Assert.Equal(new[] { "stick start 0 1", "stick touch 0.71 0.71", "stick end", "stick start -1 0" }, _log);
        }
    }
}
