/*
 * Builds UI widgets on a fresh canvas and feeds them synthetic pointer input through PointerInput,
 * then checks which callbacks fire and in what order. Widget leaves the scene half a second in
 * before any input. Most tests then wait on the engine loop with Until, so that timed gestures
 * such as double clicks and long presses have time to resolve.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zero.TelnoLio.UI;

namespace Game.Tests
{
    // Buttons and pointer components driven by pointer events as the event system sends them.
    public class ButtonTests
    {
        /// <summary>
        /// Every press lands here and must fall on the widget; moving to Vector2.zero takes the
        /// pointer off it.
        /// </summary>
        private static readonly Vector2 At = new Vector2(400, 300);

        // On a fresh screen, half a second after the start.
        private static GameObject Widget(float w, float h, params System.Type[] types)
        {
            TestEnv.Fresh();
            GameObject go = RichTextTests.Widget(RichTextTests.Canvas(), w, h, types);
            EngineLoop.RunUntil(() => false, 15);
            return go;
        }

        [Fact]
        public void ButtonTellsClickDoubleClickAndLongPress()
        {
            UButton button = Widget(100, 100, typeof(Image), typeof(UButton)).GetComponent<UButton>();
            List<string> log = new List<string>();
            button.AddListener(go => log.Add("click"));
            button.onDoubleClick = go => log.Add("double");
            button.onLongClick = go => log.Add("long");
            PointerInput.Click(At);
            // A single click is only reported after a wait, which leaves room for a second click
            // to turn it into a double instead.
            TestEnv.Until(() => log.Count == 1);
            PointerInput.Click(At);
            // Two clicks one step apart are reported as one double, not as two clicks.
            EngineLoop.Step();
            PointerInput.Click(At);
            PointerInput.Down(At);
            TestEnv.Until(() => log.Count == 3);
            // Releasing after the long press adds no click, even with twenty more steps.
            PointerInput.Up(At);
            EngineLoop.RunUntil(() => false, 20);
            Assert.Equal(new[] { "click", "double", "long" }, log);
        }

        [Fact]
        public void ListenerUnderAnIgnoreClickCoverGetsEachPointerEvent()
        {
            GameObject go = Widget(100, 100, typeof(Image));
            // The 200 by 200 IgnoreClick cover is added after the widget under the same parent, so
            // it lies over it and covers the whole pressed area.
            RichTextTests.Widget(go.transform.parent, 200, 200, typeof(Image), typeof(IgnoreClick));
            UEventListener listener = UEventListener.Get(go);
            List<string> log = new List<string>();
            listener.onEnter = g => log.Add("enter");
            listener.onDown = g => log.Add("down");
            listener.onUp = g => log.Add("up");
            listener.onClick = g => log.Add("click");
            listener.onExit = g => log.Add("exit");
            PointerInput.Move(At);
            PointerInput.Click(At);
            PointerInput.Move(Vector2.zero);
            // Get on the same object returns the listener it added before rather than a second
            // one.
            Assert.Same(listener, UEventListener.Get(go));
            Assert.Equal(new[] { "enter", "down", "up", "click", "exit" }, log);
        }

        [Fact]
        public void GoodsButtonTellsClickFromDoubleClickAndReportsDrags()
        {
            UGoodsButton goods = Widget(100, 100, typeof(Image), typeof(UGoodsButton)).GetComponent<UGoodsButton>();
            List<string> log = new List<string>();
            goods.onClick = () => log.Add("click");
            goods.onDoubleClick = () => log.Add("double");
            goods.onBeginDrag = p => log.Add("begin " + p.x);
            goods.onEndDrag = p => log.Add("end " + p.x);
            PointerInput.Click(At);
            TestEnv.Until(() => log.Count == 1);
            PointerInput.Click(At);
            PointerInput.Click(At);
            TestEnv.Until(() => log.Count == 2);
            // Four steps of 10 pixels each: the drag begins reporting at x 410, after the first
            // step, and ends at 440.
            PointerInput.Drag(At, At + new Vector2(40, 0), 4);
            Assert.Equal(new[] { "click", "double", "begin 410", "end 440" }, log);
        }

        [Fact]
        public void TextSelectorOpensTheFieldOnLongPressAndForwardsTaps()
        {
            Text text = Widget(200, 40, typeof(Text), typeof(Button), typeof(TextSelector)).GetComponent<Text>();
            text.text = "copy me";
            TextSelector selector = text.GetComponent<TextSelector>();
            // The background button is not under the canvas, so any events it logs below can only
            // come from the selector.
            UButton bg = new GameObject("Bg").AddComponent<UButton>();
            selector.bgButton = bg;
            List<string> log = new List<string>();
            bg.onDown = go => log.Add("down");
            ((Button)bg).onClick.AddListener(() => log.Add("tap"));
            // ChangeText adds the InputField that the test then looks up; the field starts
            // disabled.
            selector.ChangeText();
            InputField field = text.GetComponent<InputField>();
            PointerInput.Click(At);
            // A plain tap leaves the field disabled and is forwarded to the background button as
            // down and tap.
            Assert.False(field.enabled);
            PointerInput.Down(At);
            TestEnv.Until(() => field.enabled);
            Assert.Null(text.GetComponent<Button>());
            Assert.Equal("copy me", field.text);
            // The long press forwards only its down; no tap is passed on once the field opens.
            Assert.Equal(new[] { "down", "tap", "down" }, log);
        }

        [Fact]
        public void InputCaretIsFoundAndNudgedEveryFifthOfASecond()
        {
            TestEnv.Fresh();
            GameObject input = Object.Instantiate(PrefabFormat.Load("{\"name\":\"Input\",\"components\":[{\"type\":\"RectTransform\"},{\"type\":\"Image\"},"
                + "{\"type\":\"InputField\",\"fields\":{\"textComponent\":\"@path:Text\"}},{\"type\":\"testFixInputCaret\"}],"
                + "\"children\":[{\"name\":\"Text\",\"components\":[{\"type\":\"Text\"}]}]}", null), RichTextTests.Canvas());
            testFixInputCaret fix = input.GetComponent<testFixInputCaret>();
            // The caret object is created by the InputField, and the fix finds it some frames
            // after start.
            TestEnv.Until(() => fix.caretgo != null);
            float x = fix.caretgo.localPosition.x;
            // The second argument of 60 gives the nudge time to move the caret to the right of
            // where it was found.
            TestEnv.Until(() => fix.caretgo.localPosition.x > x, 60);
            Assert.Equal(input.name + " Input Caret", fix.caretgo.name);
        }
    }
}
