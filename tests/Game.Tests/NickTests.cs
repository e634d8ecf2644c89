/*
 * Builds a plate prefab and a numbers atlas as WorldData assets, then drives NickMgr the way Lua
 * does. FlyNum lays out sprite digits under the FightFlyPad and removes them once their flight
 * ends. NickPad and NickPad1, bound to an SCV, load their plate asynchronously, apply values given
 * before or after the load, follow the unit's head on screen and hide with it. Numbers() or
 * Plates() must run first in each test, because they register the sprite ids, the background
 * sprite and NickDefine.resPath that the later calls depend on.
 */
using MMO.NickUI;
using MMO.SC;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zero.TelnoLio.UI;

namespace Game.Tests
{
    // Combat numbers and head plates as Lua calls NickMgr, NickPad and NickPad1, ticked by DuckModule; the
    // plate prefab loads through Duck loading from NickDefine.resPath, which Lua fills with StrForCS ids.
    public class NickTests
    {
        /// <summary>
        /// Builds one node of the prefab JSON: a RectTransform, an optional second component, and
        /// children that the caller has already joined with commas. Node("a", null) gives
        /// {"name":"a","components":[{"type":"RectTransform"}],"children":[]}.
        /// </summary>
        private static string Node(string name, string type, string children = "")
        {
            return "{\"name\":\"" + name + "\",\"components\":[{\"type\":\"RectTransform\"}" + (type == null ? "" : ",{\"type\":\"" + type + "\"}")
                + "],\"children\":[" + children + "]}";
        }

        // The plate as its rows are read (NickDefine.idx*): blood slider with background and fill, name text and realm
        // icon, title text, title icon, effect, team icon, cloud text under its background.
        private static int Plate(string text)
        {
            // The asset name carries the text component type, so the Text and TextMeshProUGUI
            // plates are separate assets. The returned id is the value stored in resPath. The
            // order of the children fixes the row indexes, and PlateOf finds the blood background
            // at row idxName, child 0, child 0.
            string img = "UnityEngine.UI.Image";
            return WorldData.Asset("MMO/UI/Plate" + text, ".prefab", Node("plate", null,
                Node("name", null, Node("blood", "UnityEngine.UI.Slider", Node("bg", img) + "," + Node("fill", null, Node("bar", img)))) + ","
                + Node("realm", null, Node("text", text) + "," + Node("icon", img)) + "," + Node("title", null, Node("text", text)) + ","
                + Node("titleIcon", null, Node("icon", img)) + "," + Node("effect", null) + "," + Node("team", null, Node("icon", img)) + ","
                + Node("cloud", null, Node("bg", null, Node("say", "TMPro.TextMeshProUGUI")))));
        }

        // The numbers atlas Lua names: sprites n0..n9 (20 wide) and crit (40 wide), all 30 high.
        private static string Atlas()
        {
            string name = "Nums" + WorldData.N, list = "\"@asset:crit\"", sprites = "{\"name\":\"crit\",\"x\":0,\"y\":0,\"width\":40,\"height\":30}";
            // Ten digit sprites n0..n9 follow crit in both the asset list and the atlas sprite
            // table.
            for (int i = 0; i < 10; i++)
            {
                list += ",\"@asset:n" + i + "\"";
                sprites += ",{\"name\":\"n" + i + "\",\"x\":0,\"y\":0,\"width\":20,\"height\":30}";
            }
            // The bundle holds a prefab whose AssetList names each sprite with "@asset:", an atlas
            // file placing every sprite on the "sprites" texture, and that texture's png.
            WorldData.Bundle("Zero/UI/Atlas/" + name, (name + ".prefab", "{\"name\":\"" + name + "\",\"components\":[{\"type\":\"Zero.Plugins.Components.AssetList\","
                + "\"fields\":{\"list\":[" + list + "]}}]}"), ("sprites.atlas", "{\"texture\":\"sprites\",\"sprites\":[" + sprites + "]}"), ("sprites.png", "blank"));
            return name;
        }

        private static NickMgr Numbers()
        {
            WorldData.Start();
            string atlas = Atlas();
            NickMgr nick = NickMgr.Instance;
            // Sprite ids 0-9 are the digits and id 10 is crit; FlyNum prefixes such as new[] { 10
            // } refer to these ids.
            for (int i = 0; i < 10; i++)
                nick.InitSprite(i, atlas, "n" + i);
            nick.InitSprite(10, atlas, "crit");
            // Waits until the atlas has loaded, then takes one more engine step before any number
            // is flown.
            TestEnv.Until(() => USpriteMgr.Instance.GetSprite(atlas, "n1") != null);
            EngineLoop.Step();
            return nick;
        }

        private static Transform FlyPad { get { return GameObject.Find("URoot/Canvas/NickLayer/FightFlyPad").transform; } }

        [Fact]
        public void FlyNumLaysOutPrefixAndDigitsThenFliesAway()
        {
            NickMgr nick = Numbers();
            // 125 is split into the digit sprites n1, n2, n5 behind the crit prefix. Each 20-wide
            // digit advances x by 20 (0, 20, 40). The 40-wide crit sits at 0 − 20/2 − 40/2 = −30.
            nick.FlyNum(125, 0, new[] { 10 }, false, new Vector3(0, 2, 10), Vector3.up, 0, 0, 0, 1);
            Transform one = FlyPad.GetChild(0);
            string[] sprites = new string[4];
            float[] xs = new float[4];
            for (int i = 0; i < 4; i++)
            {
                sprites[i] = one.GetChild(i).GetComponent<Image>().sprite.name;
                xs[i] = one.GetChild(i).localPosition.x;
            }
            Assert.Equal(new[] { "crit", "n1", "n2", "n5" }, sprites);
            Assert.Equal(new[] { -30f, 0f, 20f, 40f }, xs);
            // The flight ends by removing the number's object from the pad.
            TestEnv.Until(() => FlyPad.childCount == 0);
        }

        [Fact]
        public void FlightScalesThroughItsStepsAtTheProjectedPoint()
        {
            NickMgr nick = Numbers();
            Vector3 from = new Vector3(1, 2, 10);
            // With the flag true, the value 0 still shows one digit; the last argument, 2, scales
            // the flight.
            nick.FlyNum(0, 0, new int[0], true, from, Vector3.up, 0, 0, 0, 2);
            Transform one = FlyPad.GetChild(0);
            Assert.Equal(1, one.childCount);
            nick.Update(0.1f);
            // After 0.1 s the test expects the quadratic −11.19t² + 3.488t + 1 at t = 0.25, times
            // the scale 2: 2 × (−0.699 + 0.872 + 1) ≈ 2.345.
            Assert.Equal(2 * (-11.190476f * 0.0625f + 3.4880953f * 0.25f + 1f), one.localScale.x, 3);
            // The expected spot is the world start point projected through the main camera to the
            // screen, then back through the UI camera.
            Vector3 at = nick.ui.ScreenToWorldPoint(nick.main.WorldToScreenPoint(from));
            Assert.Equal(at.x, one.position.x, 3);
            Assert.Equal(at.y, one.position.y, 3);
            // With the flag false, the value 0 shows no digit at all.
            nick.FlyNum(0, 0, new int[0], false, from, Vector3.up, 0, 0, 0, 1);
            Assert.Equal(0, FlyPad.GetChild(1).childCount);
            // With the main camera disabled, FlyNum adds nothing, so the pad keeps its two
            // numbers.
            nick.main.enabled = false;
            nick.FlyNum(7, 0, new int[0], false, from, Vector3.up, 0, 0, 0, 1);
            Assert.Equal(2, FlyPad.childCount);
            nick.ClearOne();
            Assert.Equal(0, FlyPad.childCount);
        }

        private static SCV Hero()
        {
            SCV scv = SCVMgr.Instance.GenSCV(SCDefine.SCVType);
            scv.BindCollider(1);
            // The unit stands 10 units along z, the same depth used for the flying numbers.
            scv.pos = new Vector3(0, 0, 10);
            return scv;
        }

        // Lua's plate settings: the plate prefab of a type, its background from the numbers atlas.
        private static void Plates(int type, string textType)
        {
            WorldData.Start();
            // The plate background is the crit sprite of the numbers atlas; the plate of this type
            // is the prefab built by Plate.
            NickDefine.bgAtlas = Atlas();
            NickDefine.bgName = "crit";
            NickDefine.resPath[type] = Plate(textType);
        }

        // The loaded plate of the first pad, once its background sprite is set (no load left running).
        private static Transform PlateOf(SCV scv)
        {
            Transform layer = GameObject.Find("URoot/Canvas/NickLayer/HeadPadLayer").transform;
            // The pad holder is the layer's first child and the loaded plate is its first child,
            // so later asserts use plate.parent for the holder.
            TestEnv.Until(() => layer.childCount > 0 && layer.GetChild(0).childCount > 0);
            Image bg = layer.GetChild(0).GetChild(0).GetChild(NickDefine.idxName).GetChild(0).GetChild(0).GetComponent<Image>();
            TestEnv.Until(() => bg.sprite != null);
            return layer.GetChild(0).GetChild(0);
        }

        [Fact]
        public void NickPadTakesValuesSetBeforeAndAfterItsPlateLoads()
        {
            Plates(0, "UnityEngine.UI.Text");
            SCV scv = Hero();
            // The pad is bound and filled before its plate exists. The text, blood, row flags and
            // cloud set below must be kept and applied once the plate loads.
            NickPad pad = (NickPad)NickMgr.Instance.BindHeadPad(scv, 0);
            pad.SetText("Hero");
            pad.SetBlood(0.5f, 0);
            // One flag per plate row in idx order; the name, realm, title and cloud rows are
            // shown.
            pad.SetShow(new[] { true, true, true, false, false, false, true });
            pad.SetCloud("hi", 1);
            Transform plate = PlateOf(scv);
            Assert.Equal("Hero", plate.GetChild(NickDefine.idxRealm).GetChild(0).GetComponent<Text>().text);
            Slider blood = plate.GetChild(NickDefine.idxName).GetChild(0).GetComponent<Slider>();
            Assert.Equal(0.5f, blood.value);
            Assert.Equal("hi", plate.GetChild(NickDefine.idxCloud).GetComponentInChildren<TextMeshProUGUI>().text);
            // A taller bubble on the shown cloud row moves the row's centre up by half the growth.
            RectTransform bubble = (RectTransform)plate.GetChild(NickDefine.idxCloud).GetChild(0);
            float cloudY = plate.GetChild(NickDefine.idxCloud).localPosition.y, cloudH = bubble.sizeDelta.y;
            pad.SetCloud("hi\nthere", 1);
            Assert.True(bubble.sizeDelta.y > cloudH);
            Assert.Equal(cloudY + (bubble.sizeDelta.y - cloudH) / 2, plate.GetChild(NickDefine.idxCloud).localPosition.y, 3);
            Assert.Equal(7.5f, plate.GetChild(NickDefine.idxName).localPosition.y);
            Assert.True(plate.GetChild(NickDefine.idxTitle).gameObject.activeSelf);
            pad.SetText2("Lord");
            Assert.Equal("Lord", plate.GetChild(NickDefine.idxTitle).GetChild(0).GetComponent<Text>().text);
            pad.SetShow(NickDefine.idxTitle, false);
            Assert.False(plate.GetChild(NickDefine.idxTitle).gameObject.activeSelf);
            // Blood goes from 0.5 to 0.1 over 0.5 s. After 0.25 s it is halfway: 0.5 − 0.4 × 0.5 =
            // 0.3. After a further second it has stopped at 0.1.
            pad.SetBlood(0.1f, 0.5f);
            scv.Update(0.25f);
            Assert.Equal(0.3f, blood.value, 3);
            scv.Update(1f);
            Assert.Equal(0.1f, blood.value, 3);
            // 1.25 s have now passed in all, beyond the 1 s cloud time given to SetCloud, so the
            // bubble is hidden.
            Assert.False(plate.GetChild(NickDefine.idxCloud).GetChild(0).gameObject.activeSelf);
        }

        [Fact]
        public void PlatesFollowTheUnitsHeadAndItsVisibility()
        {
            Plates(1, "TMPro.TextMeshProUGUI");
            SCV scv = Hero();
            NickPad1 pad = (NickPad1)NickMgr.Instance.BindHeadPad(scv, 1);
            Transform plate = PlateOf(scv);
            // On this pad the text is set after the plate has loaded and goes straight into the
            // TextMeshProUGUI.
            pad.SetText("Hero");
            Assert.Equal("Hero", plate.GetChild(NickDefine.idxRealm).GetChild(0).GetComponent<TextMeshProUGUI>().text);
            scv.pos = new Vector3(2, 0, 10);
            // One unit update moves the holder to the head's projected point, found the same way
            // as for the flying numbers.
            scv.Update(0.1f);
            NickMgr nick = NickMgr.Instance;
            Vector3 at = nick.ui.ScreenToWorldPoint(nick.main.WorldToScreenPoint(scv.headGo.transform.position));
            Assert.Equal(at.x, plate.parent.position.x, 3);
            Assert.Equal(at.y, plate.parent.position.y, 3);
            // Hiding the unit deactivates the pad holder.
            scv.visible = false;
            Assert.False(plate.parent.gameObject.activeSelf);
            // Del makes the holder active again. Assert.Same then shows this pad object is handed
            // out again for the next type-1 binding.
            pad.Del();
            Assert.True(plate.parent.gameObject.activeSelf);
            Assert.Same(pad, nick.BindHeadPad(Hero(), 1));
        }
    }
}
