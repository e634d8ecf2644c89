/*
 * Tests UI widgets by building them on a canvas and driving them with simulated pointer input and
 * stepped frames. Widget places a sized child through RichTextTests.Widget and returns one of its
 * components; CameraCanvas makes a camera-rendered canvas for widgets that need a UI camera; Pager
 * builds a three-slot horizontal pager whose page callbacks are written to a log. Tick advances
 * the game's clock with each frame, so widgets timed by TimeHelper move on; EngineLoop.RunUntil
 * with a false condition instead runs a fixed number of frames. The asserted logs and positions
 * are the widgets' observed behaviour for these inputs.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.UI;

namespace Game.Tests
{
    // Scroll and paging views, small UI animations, custom graphics and sorting, one test per family.
    public class WidgetTests
    {
        /// <summary>
        /// Widgets are made at the screen centre, so pointer input at this point lands on the
        /// topmost one there.
        /// </summary>
        private static readonly Vector2 At = new Vector2(400, 300);

        // Steps frames with the game's clock (TimeHelper, ticked by the app module each frame) until done holds.
        private static void Tick(System.Func<bool> done)
        {
            // The clock is updated before done is checked, so each checked frame has already
            // advanced the time.
            TestEnv.Until(() => { TimeHelper.Update(); return done(); });
        }

        // A widget at the centre of the screen, over what was made before.
        private static T Widget<T>(Transform parent, float w, float h, params System.Type[] more) where T : Component
        {
            return RichTextTests.Widget(parent, w, h, more).GetComponent<T>();
        }

        // A canvas seen by a UI camera (UPhotoShow asks for it), the screen centre at its centre.
        private static Transform CameraCanvas()
        {
            TestEnv.Fresh();
            Canvas canvas = RichTextTests.Canvas().GetComponent<Canvas>();
            // The camera is given to the canvas before switching it to ScreenSpaceCamera, so the
            // canvas is not left in that mode without a camera.
            canvas.worldCamera = new GameObject("UICamera").AddComponent<Camera>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            return canvas.transform;
        }

        // A 200x100 pager over a content of three pages side by side, its page events written to log.
        private static UHorizontalPageScroll Pager(Transform canvas, List<string> log)
        {
            ScrollRect scroll = Widget<ScrollRect>(canvas, 200, 100, typeof(Image), typeof(ScrollRect));
            GridLayoutGroup grid = Widget<GridLayoutGroup>(scroll.transform, 200, 100, typeof(GridLayoutGroup));
            grid.cellSize = new Vector2(200, 100);
            // Disabling the grid keeps it from laying out the children, so the positions set by
            // hand (x 0, 200, 400) stay.
            grid.enabled = false;
            for (int i = 0; i < 3; i++)
                Widget<Image>(grid.transform, 200, 100, typeof(Image)).transform.localPosition = new Vector3(200 * i, 0, 0);
            scroll.content = (RectTransform)grid.transform;
            // Without inertia, a released drag does not keep the content moving, so the pager's
            // own snapping decides where it stops.
            scroll.inertia = false;
            UHorizontalPageScroll pager = scroll.gameObject.AddComponent<UHorizontalPageScroll>();
            // Page callbacks write "page cur/total" and "fill next in slot index", which the tests
            // match exactly.
            pager.SetCurrentPage = (cur, total) => log.Add("page " + cur + "/" + total);
            pager.SetNextPage = (next, page) => log.Add("fill " + next + " in " + page.GetSiblingIndex());
            return pager;
        }

        [Fact]
        public void ScrollViewsPageSnapAndPan()
        {
            Transform canvas = CameraCanvas();
            List<string> log = new List<string>();
            UHorizontalPageScroll pager = Pager(canvas, log);
            Transform grid = pager.GetComponent<ScrollRect>().content;
            pager.InitProperties(true, 0);
            // Starting at page 1 of 5 logs "page 1/5" and fills the slots next to it.
            pager.ResetPage(1, 5);
            pager.NextScreen();
            // Four entries: the first page, two fills and "page 2/5" after the move.
            Tick(() => log.Count == 4);
            Assert.Same(grid.GetChild(2), pager.GetCurPageTrans());
            // A 200-pixel drag to the right, one page width, brings the pager back to page 1.
            PointerInput.Drag(At, At + new Vector2(200, 0), 4);
            Tick(() => log.Count == 5);
            Assert.Equal(new[] { "page 1/5", "fill 1 in 1", "fill 2 in 2", "page 2/5", "page 1/5" }, log);
            log.Clear();
            // With only two pages, looping has to reuse a slot for the page that comes round
            // again.
            pager.ResetPage(1, 2);
            pager.NextScreen();
            Tick(() => log.Count == 4);
            pager.NextScreen(); // looping over two pages: page 1 comes round again into the spare slot
            Tick(() => log.Count == 6);
            // The fill entry names the slot that is now current, so page 1 was written into it
            // before it came into view.
            Assert.Equal("fill 1 in " + pager.GetCurPageTrans().GetSiblingIndex(), log[4]);

            USmoothScrollView list = Widget<USmoothScrollView>(canvas, 100, 300, typeof(Image), typeof(USmoothScrollView));
            RectTransform items = Widget<RectTransform>(list.transform, 100, 2000);
            Widget<LayoutElement>(items, 100, 100, typeof(LayoutElement)).preferredHeight = 100;
            list.SetContent(items);
            float top = items.localPosition.y;
            PointerInput.Down(At);
            // Each move comes after a frame step, so the view sees a motion spread over five
            // frames rather than one jump.
            for (int i = 1; i <= 5; i++)
            {
                EngineLoop.Step();
                PointerInput.Move(At + new Vector2(0, 30 * i));
            }
            PointerInput.Up(At + new Vector2(0, 150));
            // With a false condition RunUntil runs a fixed 120 frames, letting the scroll come to
            // rest.
            EngineLoop.RunUntil(() => false, 120);
            // A 150-pixel drag leaves the content 1300 above where it started, and the index then
            // reads 14.
            Assert.Equal(top + 1300, items.localPosition.y);
            Assert.Equal(14, list.GetIndex());
            list.SetIndex(3);
            // SetIndex places the content at once, with no frames stepped, at 200 above its start.
            Assert.Equal(top + 200, items.localPosition.y);

            UPhotoShow photo = Widget<UPhotoShow>(canvas, 300, 200, typeof(Image), typeof(ScrollRect), typeof(UPhotoShow));
            photo.vertical = false;
            photo.SetCamera(canvas.GetComponent<Canvas>().worldCamera);
            Transform content = Widget<Transform>(Widget<Transform>(photo.transform, 300, 200), 300, 200);
            content.parent.name = "ViewPoint";
            content.name = "Content";
            Widget<LayoutElement>(content, 900, 200, typeof(LayoutElement)).minWidth = 900;
            // No input is given: the first ten frames let the view settle, and the next ten must
            // move the content left on its own.
            EngineLoop.RunUntil(() => false, 10);
            float x = content.localPosition.x;
            EngineLoop.RunUntil(() => false, 10);
            Assert.True(content.localPosition.x < x);
            x = content.localPosition.x;
            PointerInput.Drag(At, At - new Vector2(50, 0), 5);
            // A 50-pixel drag moves the content by 40, checked to three decimals.
            Assert.Equal(x - 40, content.localPosition.x, 3);
            // After the drag, the content returns at least to where the drag began.
            Tick(() => content.localPosition.x >= x);
        }

        [Fact]
        public void PagerWithoutLoopStopsAtItsEndsWithButtonsAndDotsFollowing()
        {
            Transform canvas = CameraCanvas();
            UHorizontalPageScroll pager = Pager(canvas, new List<string>());
            pager.NextButton = Widget<Button>(canvas, 40, 40, typeof(Image), typeof(Button)).gameObject;
            pager.PrevButton = Widget<Button>(canvas, 40, 40, typeof(Image), typeof(Button)).gameObject;
            ((RectTransform)pager.NextButton.transform).anchoredPosition = new Vector2(300, 0);
            pager.Pagination = new GameObject("Dots");
            for (int i = 0; i < 3; i++)
                new GameObject("Dot", typeof(Toggle)).transform.SetParent(pager.Pagination.transform);
            pager.InitProperties(false, 0);
            // Two pages, without looping (InitProperties false), so the pager stops at each end.
            pager.ResetPage(2, 2);
            System.Func<int, Toggle> dot = i => pager.Pagination.transform.GetChild(i).GetComponent<Toggle>();
            pager.NextScreen();
            EngineLoop.RunUntil(() => false, 30);
            // On the last page, the second dot is on and the previous button shows.
            Assert.True(dot(1).isOn && pager.PrevButton.activeSelf);
            Assert.False(pager.NextButton.activeSelf || dot(2).gameObject.activeSelf);
            // The previous button was made after the next button and sits at the centre, so a
            // click there hits it.
            PointerInput.Click(At);
            Tick(() => pager.NextButton.activeSelf);
            Assert.True(dot(0).isOn && !pager.PrevButton.activeSelf);
            // The next button was moved 300 to the right, so the click has to go to that point.
            PointerInput.Click(At + new Vector2(300, 0));
            Tick(() => dot(1).isOn);
        }

        [Fact]
        public void SmallAnimationsPlayOverTime()
        {
            SpriteTests.Start();
            SpriteTests.Atlas("Zero/UI/Atlas/", "Bag", "sword", "shield");
            USpriteMgr.Instance.Destroy();
            // Only the "Bag" atlas is prepared, and InitAtlas runs when it is ready.
            USpriteMgr.Instance.PrepareAtlas(new[] { "Bag" }, new string[0], USpriteMgr.Instance.InitAtlas);
            Transform canvas = RichTextTests.Canvas();

            GuidAnim hand = new GameObject("Hand").AddComponent<GuidAnim>();
            hand.BeginDrag(Vector3.zero, new Vector3(100, 0, 0), 10);
            EngineLoop.RunUntil(() => false, 3);
            // After three frames of a move from 0 to 100 with 10, the hand is at x 20.
            Assert.Equal(20f, hand.transform.localPosition.x);

            Text num = RichTextTests.Widget(canvas, 100, 30, typeof(Text)).GetComponent<Text>();
            num.fontSize = 20;
            NumberChangeAnimation count = num.gameObject.AddComponent<NumberChangeAnimation>();
            count.SetTimeAndBigFont(0.5f, 30);
            // Passing false sets 10 at once, so the animated change starts from 10.
            count.SetNum(10, false);
            count.SetNum(60);
            // During the change to 60 the font grows past 20 and the text shows neither end value.
            Tick(() => num.fontSize > 20 && num.text != "10");
            // At the end the text is 60 and the font is back to 20.
            Tick(() => num.text == "60" && num.fontSize == 20);

            ShakeImage shake = new GameObject("Shake").AddComponent<ShakeImage>();
            shake.Play();
            Tick(() => shake.transform.localEulerAngles.z != 0f);
            // The shake ends with the image's rotation back at zero.
            Tick(() => shake.transform.localEulerAngles.z == 0f);

            UIImageAnimation frames = new GameObject("Frames").AddComponent<UIImageAnimation>();
            Image frame = frames.GetComponent<Image>();
            // Sprites load asynchronously; the frames are set only once the atlas gives "sword".
            Tick(() => USpriteMgr.Instance.GetSprite("Bag", "sword") != null);
            frames.SetSpritesInfo("Bag", new[] { "sword", "shield" }, 0.1f, false);
            new GameObject("Slow").AddComponent<UIImageAnimation>().SetSpritesInfo("Bag", new[] { "sword" }, 1000f, true); // its own interval only
            // The 0.1 s interval moves the image on to "shield" while the slow animation on
            // another object does not hold it back.
            Tick(() => frame.enabled && frame.sprite.name == "shield");

            GameObject fx = new GameObject("Fx");
            new GameObject("Spark", typeof(ParticleSystem)).transform.SetParent(fx.transform);
            fx.AddComponent<SkillParticleScale>().SetScale(2f);
            // The scale is set on the child holding the ParticleSystem.
            Assert.Equal(Vector3.one * 2f, fx.transform.GetChild(0).localScale);

            USpinModel spin = RichTextTests.Widget(canvas, 200, 200, typeof(Image), typeof(USpinModel)).GetComponent<USpinModel>();
            Transform model = new GameObject("Model").transform;
            spin.SetTarget(model, null);
            int clicks = 0;
            spin.onClick.AddListener(() => clicks++);
            // One frame step first, so the spin view is ready before input arrives.
            EngineLoop.Step();
            PointerInput.Click(At);
            PointerInput.Drag(At, At - new Vector2(5, 0), 1); // a small move left: no drag, no click
            PointerInput.Drag(At, At + new Vector2(40, 0), 4);
            Assert.Equal(1, clicks);
            // A 40-pixel drag to the right leaves the model turned to 340 degrees, that is, 20
            // degrees the other way.
            Assert.Equal(340f, model.localEulerAngles.y, 3);

            int shaken = 0;
            ShakeComponent phone = new GameObject("Phone").AddComponent<ShakeComponent>();
            phone.Init(() => shaken++);
            EngineLoop.Step();
            // An upward acceleration over three frames counts as a shake, so the callback runs
            // once.
            Input.SetAcceleration(new Vector3(0, 1, 0));
            EngineLoop.RunUntil(() => false, 3);
            phone.Vibrate();
            Assert.Equal(1, shaken);
        }
        [Fact]
        public void GraphicsBuildTheirMeshMaskSortingAndSpriteTags()
        {
            TestEnv.Fresh();
            Transform canvas = RichTextTests.Canvas();

            GridImage grid = RichTextTests.Widget(canvas, 200, 100, typeof(GridImage)).GetComponent<GridImage>();
            // Eight vertices, two quads, come out of this grid; the checks cover corner positions,
            // UVs and the zero alpha of the last quad.
            grid.UpdateMesh(new[] { 0, 0, 1, 1, 1, 1, 0, 2, 2, 0 }, 2, 1, 2, 2, 0f);
            IList<UIVertex> verts = grid.GetComponent<CanvasRenderer>().vertices;
            Assert.Equal(8, verts.Count);
            Assert.Equal(new Vector3(-100, -50, 0), verts[0].position);
            Assert.Equal(new Vector2(0.5f, 0.5f), verts[2].uv0);
            Assert.Equal(new Vector3(100, 50, 0), verts[6].position);
            Assert.Equal(new Vector2(1f, 1f), verts[6].uv0);
            Assert.Equal(0, verts[6].color.a);

            Image card = RichTextTests.Widget(canvas, 100, 100, typeof(Image)).GetComponent<Image>();
            card.material = new Material(Shader.Find("UI/Default"));
            UIEraserTexture eraser = card.gameObject.AddComponent<UIEraserTexture>();
            eraser.Reset(10, 10);
            // Erasing at the centre clears the middle mask pixel to 0 and leaves the corner at 1.
            eraser.Erase(0.5f, 0.5f, 100, 100, 16, 16);
            Color[] mask = eraser.GetTexturePixels();
            // Reset(10, 10) gives a 64 x 64 mask, which is also the width of the texture set on
            // the material as _RendTex.
            Assert.Equal(64 * 64, mask.Length);
            Assert.Equal(new[] { 0f, 1f }, new[] { mask[32 + 32 * 64].r, mask[0].r });
            Assert.Equal(64, card.material.GetTexture("_RendTex").width);
            eraser.Reset(60, 10);
            // Reset(60, 10) gives a 128 x 128 mask instead.
            Assert.Equal(128 * 128, eraser.GetTexturePixels().Length);

            GameObject below = RichTextTests.Widget(canvas, 100, 100, typeof(Image));
            RichTextTests.Widget(canvas, 100, 100, typeof(Image));
            // Sorting order 5 puts the first widget above the one made after it, so the click at
            // the centre reaches it alone.
            below.AddComponent<CanvasDepth>().SetLayerAndOrder("Default", 5, true);
            List<GameObject> hit = new List<GameObject>();
            UEventListener.Get(below).onClick = go => hit.Add(go);
            PointerInput.Click(At);
            Assert.Equal(new[] { below }, hit);
            CanvasDepth world = new GameObject("World").AddComponent<CanvasDepth>();
            new GameObject("Mesh", typeof(MeshRenderer)).transform.SetParent(world.transform);
            world.isUI = false;
            world.order = 3;
            // A frame step lets CanvasDepth apply its order to the renderers under it, since isUI
            // is false.
            EngineLoop.Step();
            Assert.Equal(3, world.GetComponentInChildren<MeshRenderer>().sortingOrder);

            TextMeshProUGUI tmp = new GameObject("Tmp").AddComponent<TextMeshProUGUI>();
            tmp.SetSprites(new[] { 3, 7 });
            // Each sprite index becomes one sprite tag, in the given order, with nothing between
            // them.
            Assert.Equal("<sprite=3><sprite=7>", tmp.text);
        }
    }
}
