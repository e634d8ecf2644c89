/*
 * Each test starts from Start, which writes two atlas bundles into fresh folders, loads them and
 * waits for a face sprite to resolve. Start then feeds the face and colour tables from a Lua state
 * and puts a 200x40 Text with a 20-point font on a new canvas. Each test then passes markup to
 * setMsg and checks the Text string it writes, the image and link children it creates, line limits
 * and face frames. The last test calls the StringUtil and ColorConst helpers directly, without
 * Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using XLua;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.UI;

namespace Game.Tests
{
    // Rich text with emoji, colour codes and links laid out by UMultiImageBehavior; the colour helpers.
    public class RichTextTests
    {
        // An 800x600 screen with an overlay canvas and an event system, as the Player builds them; returns the canvas.
        internal static Transform Canvas()
        {
            // The resolution is set before the canvas is built, so click positions are read in a
            // known 800x600 screen.
            Screen.SetResolution(800, 600, false);
            // The EventSystem is not kept in a variable: Unity registers it as the current one,
            // and UI pointer events are routed through it.
            new GameObject("EventSystem", typeof(EventSystem));
            // The GraphicRaycaster is what lets a click find the link graphics under this canvas.
            return new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster)).transform;
        }

        // A w x h object with those components (a Graphic among them) at the centre of parent, thus of the screen.
        internal static GameObject Widget(Transform parent, float w, float h, params System.Type[] types)
        {
            GameObject go = new GameObject("W", typeof(RectTransform));
            // Passing false keeps the local layout instead of preserving world position, so the
            // default centre anchors place the object at the parent's centre.
            go.transform.SetParent(parent, false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
            foreach (System.Type t in types)
                go.AddComponent(t);
            return go;
        }

        // The face and common atlases prepared, the tables given from Lua, a 200-wide rich text on the canvas.
        private static UMultiImageBehavior Start()
        {
            // This has to run before the Atlas calls, because it points StreamingAssets at a new
            // folder and the bundles are written there.
            SpriteTests.Start();
            // face_5 is the sprite that the #5 code shows. 1230001 and 1230002 are the two frames
            // of the animated #123 face.
            SpriteTests.Atlas("Zero/UI/Atlas/", "Global_Common", "face_5");
            SpriteTests.Atlas("Zero/UI/Atlas/", "Icon_FaceIcon", "1230001", "1230002");
            USpriteMgr.Instance.Destroy();
            USpriteMgr.Instance.PrepareAtlas(new[] { "Global_Common", "Icon_FaceIcon" }, new string[0], USpriteMgr.Instance.InitAtlas);
            // This waits, for at most 1000 frames, until a face frame resolves, so layout in every
            // test sees loaded sprites.
            TestEnv.Until(() => USpriteMgr.Instance.GetSprite("Icon_FaceIcon", "1230001") != null);
            using (LuaEnv lua = new LuaEnv())
            {
                // The key "5" maps to face_5, so "#5" in a message becomes an img_5_ child showing
                // that sprite.
                UMultiImageText.InitFaceValue((LuaTable)lua.DoString("return {['5'] = 'face_5'}")[0]);
                // C_S_P, C_S_E and #n are the pieces of a tag, and #R and #L are quoted values. So
                // "#RRed#n" becomes <color='#FF0000'>Red</color>.
                UMultiImageText.InitColorValue((LuaTable)lua.DoString(
                    "return {C_S_P = '<color=', C_S_E = '>', ['#n'] = '</color>', ['#R'] = \"'#FF0000'\", ['#L'] = \"'#00FF00'\"}")[0]);
            }
            GameObject go = new GameObject("Msg", typeof(RectTransform), typeof(Text));
            go.transform.SetParent(Canvas(), false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(200, 40);
            UMultiImageBehavior msg = go.AddComponent<UMultiImageBehavior>();
            msg.Init();
            msg.fontSize = 20;
            return msg;
        }

        /// <summary>
        /// Returns the first active direct child whose name starts with prefix, or null. Inactive
        /// children never match.
        /// </summary>
        private static Transform Child(UMultiImageBehavior msg, string prefix)
        {
            foreach (Transform t in msg.transform)
                if (t.name.StartsWith(prefix) && t.gameObject.activeSelf)
                    return t;
            return null;
        }

        [Fact]
        public void MessageShowsColoursFacesAndAClickableLink()
        {
            UMultiImageBehavior msg = Start();
            List<string> clicked = new List<string>();
            UMultiImageText.VoidStringDelegate cb = (info, go) => clicked.Add(info + " " + go.name);
            msg.AddLinkCallback(cb);
            // #R…#n is red text and #L=item1#nSword#n is a green link labelled [Sword]. #5#n is a
            // face and #123 an animated face.
            msg.setMsg("Hi #RRed#n #L=item1#nSword#n #5#n#123");
            string text = msg.GetComponent<Text>().text;
            // Only the start of the string is checked, up to the first character of the
            // transparent span.
            Assert.StartsWith("Hi <color='#FF0000'>Red</color> <color='#00FF00'>[Sword]</color> <color='#ffffff00'>|", text);
            Assert.Equal("face_5", Child(msg, "img_5_").GetComponent<Image>().sprite.name);
            // The animated face starts on its first frame.
            Assert.Equal("1230001", Child(msg, "ani_123_").GetComponent<Image>().sprite.name);
            EngineLoop.Step();
            // The link child is named link_<id>_<index>.
            Vector2 link = msg.transform.Find("link_item1_0").position;
            // The first click is recorded. The second comes after the callback is removed, so the
            // list ends with exactly one entry.
            PointerInput.Click(link);
            msg.RemoveLinkCallback(cb);
            PointerInput.Click(link);
            Assert.Equal(new[] { "item1 link_item1_0" }, clicked);
        }

        [Fact]
        public void LongTextWrapsAndIsCutWithDotsAtTheLineLimit()
        {
            UMultiImageBehavior msg = Start();
            Text text = msg.GetComponent<Text>();
            string words = "one two three four five six seven eight nine ten eleven twelve";
            msg.setMsg(words);
            // With no limit the text takes 4 lines of up to 20 characters, broken mid-word, and a
            // space is kept at the start of a line, as in "\n nine".
            Assert.Equal("one two three four f\nive six seven eight\n nine ten eleven twe\nlve", text.text);
            Assert.Equal(4, msg.lineCount);
            msg.setDefindLineCount(2);
            msg.setMsg(words);
            // With a 2-line limit the first line stays as it was. The second ends as "ive six
            // seven eig..." (17 characters plus the dots, 20 in all).
            Assert.Equal("one two three four f\nive six seven eig...", text.text);
            Assert.Equal(2, msg.lineCount);
            msg.setDefindLineCount(1);
            msg.setMsg("Hello brave world!#5#n"); // the image does not fit: the text is cut, not dropped
            // "Hello brave wor" is 15 characters; with the dots it makes 18.
            Assert.Equal("Hello brave wor...", text.text);
            msg.resetDefindLineCount();
            msg.setMsg("a##b#rc #Qd \\<a=t>go</a>");
            // "##" gives "#" and "#r" gives a line break. The unknown "#Q" stays as it is.
            // "\<a=t>go</a>" becomes a green [go] link without the backslash.
            Assert.Equal("a#b\nc #Qd <color='#00FF00'>[go]</color>", text.text);
        }

        [Fact]
        public void FaceFramesFollowEachOtherOverTime()
        {
            UMultiImageBehavior msg = Start();
            msg.setMsg("#123");
            Image face = Child(msg, "ani_123_").GetComponent<Image>();
            // Each check calls TimeHelper.Update because Start adds no module object to tick it.
            // Reaching 1230002 and then 1230001 again shows the frames cycle.
            TestEnv.Until(() => { TimeHelper.Update(); return face.sprite.name == "1230002"; });
            TestEnv.Until(() => { TimeHelper.Update(); return face.sprite.name == "1230001"; });
        }

        [Fact]
        public void ColourCodesBecomeColourTags()
        {
            // "#GB" is matched before "#G", so "#GBhi" colours "hi" with #636E7F.
            Assert.Equal("<color='#636E7F'>hi</color> <color='#00CC1D'>x</color>", StringUtil.GetFormatString("#GBhi#n #Gx#n"));
            // "#RS" gives only the opening tag, and the unknown "#Q" comes back unchanged.
            Assert.Equal(new[] { "<color='#ff9d93'>", "#Q" }, new[] { StringUtil.GetFormatColorString("#RS"), StringUtil.GetFormatColorString("#Q") });
            Assert.Equal("<color='#FF0000'>a</color>", ColorConst.FormateColor("a", ColorConst.COLOR_START_PRE + ColorConst.RED + ColorConst.COLOR_START_END + "{0}" + ColorConst.COLOR_END));
            Assert.Equal("\n", ColorConst.FaceKeyValue["#r"]);
            // IsChinese needs every character to be Chinese; IsStringHasChinese needs only one.
            Assert.True(StringUtil.IsChinese("中文") && StringUtil.IsStringHasChinese("a中") && !StringUtil.IsChinese("a中"));
            // A surrogate-pair emoji on its own does not count as Chinese.
            Assert.True(StringUtil.IsStringHasChinese("\U0001F600中") && !StringUtil.IsStringHasChinese("\U0001F600"));
            // IsEnglish accepts letters only, so a digit fails it.
            Assert.True(StringUtil.IsEnglish("abC") && !StringUtil.IsEnglish("ab1"));
        }
    }
}
