/*
 * Builds pooled units, loads their described models, drives them frame by frame and checks the
 * transforms, materials, animator parameters and geometry results that come out. Every test first
 * calls WorldData.Start, and only then asks SCVMgr for units or registers assets. Unit places a
 * bare SCV on the ground, while Hero describes a full OB of registered assets. LoadedHero hands
 * that OB to a Zealot and blocks until the load callback has fired. Tests that check the stand or
 * ride states call States before loading, because the Lua it runs sets StateFlagUtil's ids.
 */
using System;
using System.Collections;
using MMO.SC;
using MMO.SC.Flag;
using UnityEngine;
using XLua;
using Xunit;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.Utils;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // Units from SCVMgr's pools as Lua makes and drives them, their models loaded by Duck loading;
    // SCVUtil's combat geometry and picking.
    public class UnitTests
    {
        /// <summary>
        /// Places a pooled SCV at ground height. A collider is bound only for a nonzero uid, so the
        /// default 0 leaves the unit unpickable. The unit goes on Layer_Role_L, which the picking
        /// tests depend on.
        /// </summary>
        private static SCV Unit(float x, float z, int uid = 0)
        {
            SCV scv = SCVMgr.Instance.GenSCV(SCDefine.SCVType);
            scv.pos = new Vector3(x, 0, z);
            if (uid != 0)
                scv.BindCollider(uid);
            scv.layer = LayerType.Layer_Role_L;
            return scv;
        }

        /// <summary>
        /// Any callback already on a passed-in OB is overwritten by the counter, so callers cannot
        /// observe the load through their own callback here. The call returns only after the load
        /// has called back at least once.
        /// </summary>
        private static Zealot LoadedHero(OB ob = null)
        {
            int calls = 0;
            Zealot hero = (Zealot)SCVMgr.Instance.GenSCV(SCDefine.ZealotType);
            ob = ob ?? Hero(null);
            ob.callback = () => calls++;
            hero.ReadyToWork(ob);
            TestEnv.Until(() => calls > 0);
            return hero;
        }

        private static Renderer BodyOf(SCV unit)
        {
            // Takes the unit's first child as the model. The body's parent is therefore the model
            // root, which carries the Animator and AvatarInfo used by the tests below.
            return unit.gameObject.transform.GetChild(0).Find("body").GetComponent<Renderer>();
        }

        [Fact]
        public void RidingPutsTheModelOnTheMountsBack()
        {
            WorldData.Start();
            using LuaEnv lua = new LuaEnv();
            LuaTable ids = States(lua);
            Zealot hero = LoadedHero();
            // The horse is instantiated with the hero but stays inactive until Ride(true).
            Transform model = BodyOf(hero).transform.parent, horse = hero.gameObject.transform.Find("horse" + WorldData.N + "(Clone)");
            Assert.False(horse.gameObject.activeSelf);
            // Riding moves the model under the horse's back_ point and raises the unit's height
            // from 2 to 2.7. Dismounting puts it back under the unit and restores the height to 2.
            hero.Ride(true);
            Assert.True(hero.inRide);
            Assert.Equal("back_", model.parent.name);
            Assert.Equal(2.7f, hero.height, 3);
            // The animator only reports the new state after an engine step. The expected hash
            // comes from the RideID that States set.
            EngineLoop.Step();
            Assert.Equal(ids.Get<int>("ride"), model.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash);
            int ticks = 0;
            // The coroutine runs to its first yield at once with ticks 0 and adds 1 on each
            // resume. A count of exactly 1 after one step shows the model's AvatarInfo kept
            // running through the dismount.
            IEnumerator Tick() { for (; ; ticks++) yield return null; }
            model.GetComponent<AvatarInfo>().StartCoroutine(Tick());
            hero.Ride(false);
            EngineLoop.Step();
            Assert.Equal(1, ticks);
            Assert.Same(hero.gameObject.transform, model.parent);
            Assert.False(horse.gameObject.activeSelf);
            Assert.Equal(2f, hero.height, 3);
        }

        [Fact]
        public void ZealotMovesShiftsAndStopsAsUpdated()
        {
            WorldData.Start();
            Zealot z = (Zealot)SCVMgr.Instance.GenSCV(SCDefine.ZealotType);
            int arrived = 0;
            z.SetMoveSpeed(2);
            z.MoveTo(new Vector3(0, 3, 4), () => arrived++);
            Assert.True(z.moving);
            // Facing stays flat even though the target is 3 higher.
            Assert.Equal(0f, z.dir.y);
            z.Update(1);
            // Speed 2 toward (0,3,4) is 5 away, so 1 s covers 2/5 of the path: (0,1.2,1.6). The
            // next Update(2) covers the remaining 3 and fires the callback once.
            Near(new Vector3(0, 1.2f, 1.6f), z.pos);
            z.Update(2);
            Assert.Equal(1, arrived);
            Assert.False(z.moving);
            z.MoveList(new[] { new Vector3(0, 3, 6), new Vector3(2, 3, 6), new Vector3(2, 3, 10) }, () => arrived++);
            z.Update(1.5f);
            // The first leg is 2 long, so 1.5 s at speed 2 leaves 1 unit along x: (1,3,6), facing
            // +x. Update(5) then covers the remaining 1+4 and fires the callback.
            Near(new Vector3(1, 3, 6), z.pos);
            Assert.Equal(1f, z.dir.x, 3);
            z.Update(5);
            Assert.Equal(2, arrived);
            z.MoveTo(Vector3.zero, () => arrived++);
            // Stop drops the pending callback, so even a long update adds no arrival.
            z.Stop();
            z.Update(10);
            Assert.Equal(2, arrived);
            z.Shift(new Vector3(2, 3, 12), 1, () => arrived++);
            z.Update(0.5f);
            // Shift covers the 2 units to (2,3,12) in the given 1 s, so it is halfway after 0.5 s
            // and arrives after the second 0.5 s.
            Near(new Vector3(2, 3, 11), z.pos);
            z.Update(0.5f);
            Assert.Equal(3, arrived);
        }

        [Fact]
        public void LarvaLoadsItsModelAndJumpsOntoTheTarget()
        {
            WorldData.Start();
            OB ob = Hero(null);
            ob.height = 3;
            int calls = 0;
            ob.callback = () => calls++;
            Larva larva = (Larva)SCVMgr.Instance.GenSCV(SCDefine.LarvaType);
            larva.ReadyToWork(ob);
            TestEnv.Until(() => calls > 0);
            // The height comes from the OB (3). The radius 0.5 matches the body bounds' x extent.
            Assert.Equal(3f, larva.height);
            Assert.Equal(0.5f, larva.radius, 3);
            Transform target = new GameObject("target").transform;
            target.position = new Vector3(4, 0, 0);
            larva.StartToJump(4, -4, 1, 4, target, () => calls++);
            for (int i = 0; i < 9; i++)
                larva.Update(0.1f);
            // After 0.9 s the larva is at height 1.98, mid-air. After 2.1 s in total it lands on
            // the target and fires the jump callback, the second call after the load callback.
            Assert.Equal(1.98f, larva.pos.y, 2);
            for (int i = 0; i < 12; i++)
                larva.Update(0.1f);
            Assert.Equal(2, calls);
            Near(target.position, larva.pos);
        }

        [Fact]
        public void ShadersFlashAndIntsSwapTheBodyMaterialAndComeBack()
        {
            WorldData.Start();
            WorldData.Bundle("Zero/Shader/ghost", ("ghost.shader", "X7/Ghost\n_Flag"));
            // Loading the ghost bundle first makes the shader findable by name for SetShader and
            // SetWingShader.
            AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/Zero/Shader/ghost.assetbundle").LoadAsset<Shader>("ghost");
            Zealot hero = LoadedHero();
            Renderer body = BodyOf(hero);
            Material shared = body.sharedMaterial;
            // Shader arguments are ids from StrForCS.AddStr; 0 is used to undo.
            hero.SetShader(StrForCS.AddStr("X7/Ghost"), false);
            Assert.Equal("X7/Ghost", body.sharedMaterial.shader.name);
            // With 0 and false the body ends up on its own X7/Role material, separate from the
            // shared one. The three-argument form with true then puts the shared material back.
            hero.SetShader(0, false);
            Material own = body.sharedMaterial;
            Assert.NotSame(shared, own);
            Assert.Equal("X7/Role", own.shader.name);
            hero.SetShader(0, true, true);
            Assert.Same(shared, body.sharedMaterial);
            // An unknown shader name leaves the shared material in place.
            hero.SetShader(StrForCS.AddStr("X7/None"), true);
            Assert.Same(shared, body.sharedMaterial);
            hero.SetShader(0);
            hero.SetWingInt("_Flag", 6);
            // The later value wins on the wing's material.
            hero.SetWingInt("_Flag", 7);
            Renderer wingBody = hero.GetMount("back").GetChild(0).Find("body").GetComponent<Renderer>();
            Material wing = wingBody.sharedMaterial;
            Assert.Equal(7, wing.GetInt("_Flag"));
            hero.SetWingShader(StrForCS.AddStr("X7/Ghost")); // the set ints go with the shader
            Assert.Equal((3, 7), (wing.GetInt("_Flag"), wingBody.sharedMaterial.GetInt("_Flag")));
            hero.SetWingShader(0);
            hero.Dispose();
            // The original wing material keeps _Flag 3 through the shader swap, the reset and
            // Dispose.
            Assert.Equal(3, wing.GetInt("_Flag"));
            Zealot other = LoadedHero();
            // Hero gives body, wing and horse one material asset, so the other hero's ride int
            // lands on the same material object as the first hero's wing. Del sets it back to 3.
            other.SetRideInt("_Flag", 5);
            Assert.Equal(5, wing.GetInt("_Flag"));
            other.Del();
            Assert.Equal(3, wing.GetInt("_Flag"));
            // a unit reused after the flash shows its plain material
            int flashMat = WorldData.Asset("MMO/Role/monster", ".mat", "{\"shader\":\"@asset:monster\",\"properties\":{\"_SpecIntensity\":0.5}}", ("monster.shader", DuckDefine.FlashShaderName));
            OB ob = Hero(null);
            ob.matPath = flashMat;
            Zealot flashed = LoadedHero(ob);
            flashed.SetShader(0, true, true);
            // On the flash shader material, restoring with true, true leaves the flash property at
            // 2.
            Assert.Equal(2f, BodyOf(flashed).sharedMaterial.GetFloat(DuckDefine.FlashName));
            flashed.Dispose();
            int calls = 0;
            ob = Hero(() => calls++);
            ob.matPath = flashMat;
            // The disposed unit is reused with a fresh OB for the same material, and its flash
            // property reads 0.5 again rather than 2.
            flashed.ReadyToWork(ob);
            TestEnv.Until(() => calls > 0);
            Assert.Equal(0.5f, BodyOf(flashed).sharedMaterial.GetFloat(DuckDefine.FlashName));
        }

        [Fact]
        public void BurnFadesTheBodyOutOnItsOwnMaterial()
        {
            WorldData.Start();
            Zealot hero = LoadedHero();
            Renderer body = BodyOf(hero);
            Material shared = body.sharedMaterial;
            // Burning clones the body material. Its colour alpha is 0.5 after 0.1 s and 0 once the
            // DisappearPro component has removed itself.
            hero.SetBurn(0, 1, 0);
            EngineLoop.Step(0.1f);
            Assert.NotSame(shared, body.sharedMaterial);
            Assert.Equal(0.5f, body.sharedMaterial.GetVector(DisappearPro.colorName).w);
            TestEnv.Until(() => body.transform.parent.GetComponent<DisappearPro>() == null);
            Assert.Equal(0f, body.sharedMaterial.GetVector(DisappearPro.colorName).w);
        }

        [Fact]
        public void AnimatorStatesFollowTriggerIdsAndReturnToStand()
        {
            WorldData.Start();
            using LuaEnv lua = new LuaEnv();
            LuaTable ids = States(lua);
            int run = ids.Get<int>("run");
            Assert.Equal(Animator.StringToHash("Base Layer.run"), run);
            // The table returned by States maps names to hashes and ids to hashes. StateFlagUtil
            // converts both ways and returns -1 for an unknown hash.
            Assert.Equal(run, ids.Get<int, int>(2));
            Assert.Equal(2, StateFlagUtil.Hash2ID(run));
            Assert.Equal(run, StateFlagUtil.ID2Hash(2));
            Assert.Equal(-1, StateFlagUtil.Hash2ID(12345));
            Zealot hero = LoadedHero();
            Animator anim = BodyOf(hero).transform.parent.GetComponent<Animator>();
            hero.Update(0.1f);
            Assert.True(hero.canChangeState);
            hero.SetAnim(run);
            // SetAnim writes the state id, not the hash, into the trigger parameter.
            Assert.Equal(2, anim.GetInteger(SCDefine.TriggerStr));
            EngineLoop.Step();
            hero.Update(0.1f);
            // After a step and an Update the run state is current, the trigger is reset to -1 and
            // the unit no longer accepts state changes.
            Assert.Equal(run, anim.GetCurrentAnimatorStateInfo(0).fullPathHash);
            Assert.Equal(-1, anim.GetInteger(SCDefine.TriggerStr));
            Assert.False(hero.canChangeState);
            hero.QuitAnim(run);
            hero.SetMixValue(1, 0.5f);
            hero.Update(0.25f);
            // SetMixValue ramps the speed parameter to 1 over 0.5 s, so it is at 0.5 after 0.25 s.
            Assert.Equal(0.5f, anim.GetFloat(SCDefine.SpeedStr), 3);
            hero.Update(0.25f);
            Assert.Equal(1f, anim.GetFloat(SCDefine.SpeedStr));
            Assert.False(hero.canPlayHit);
        }

        [Fact]
        public void AMissingMountCrashesTheUnitAfterItsCallback()
        {
            WorldData.Start();
            OB ob = Hero(null);
            // This model has only a body and neither the Bip001 Prop1 nor the back mount.
            ob.modelPath = WorldData.Asset("MMO/Role/bare", ".prefab", "{\"name\":\"bare\",\"children\":[" + Body + "]}");
            Zealot hero = LoadedHero(ob);
            // Once the callback has run the unit has no children. The height and radius read 2 and
            // 1, not the body-derived 0.5.
            Assert.Equal(0, hero.gameObject.transform.childCount);
            Assert.Equal(2f, hero.height);
            Assert.Equal(1f, hero.radius);
        }

        [Fact]
        public void WarningAreasGrowTheirIndicatorOverTime()
        {
            WorldData.Start();
            GameObject go = new GameObject("warn");
            // WarningPro expects an area child holding an edge and then the fill.
            Transform area = new GameObject("area").transform, fill = new GameObject("fill").transform;
            area.SetParent(go.transform);
            new GameObject("edge").transform.SetParent(area);
            fill.SetParent(area);
            WarningPro warn = go.AddComponent<WarningPro>();
            warn.CircleWarning(1, 6, 2);
            // CircleWarning(1, 6, 2) scales the area to 3. The fill grows linearly to 0.5 after
            // 0.5 s and stays at 1 once 1.1 s have passed.
            Assert.Equal(Vector3.one * 3, area.localScale);
            EngineLoop.Step(0.5f);
            Near(Vector3.one * 0.5f, fill.localScale);
            EngineLoop.Step(0.6f);
            Assert.Equal(Vector3.one, fill.localScale);
            warn.RectWarning(1, 8, 2, 4);
            // RectWarning(1, 8, 2, 4) scales the area to (0.5, 0, 2) and moves it 4 forward. After
            // 0.5 s the fill is half grown in z and sits at z -1.
            Assert.Equal(new Vector3(0.5f, 0, 2), area.localScale);
            Assert.Equal(new Vector3(0, 0, 4), area.localPosition);
            EngineLoop.Step(0.5f);
            Near(new Vector3(1, 1, 0.5f), fill.localScale);
            Near(new Vector3(0, 0, -1), fill.localPosition);
        }

        private static void Near(Vector3 expected, Vector3 actual)
        {
            // Passes when the points are closer than 1e-3 apart and prints both vectors otherwise.
            Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
        }

        /// <summary>
        /// The extents give the hero height 2 (twice y) and radius 0.5 (x) that the tests assert.
        /// </summary>
        private const string Body = "{\"name\":\"body\",\"components\":[{\"type\":\"SkinnedMeshRenderer\",\"fields\":{\"localBounds\":"
            + "{\"m_Extents\":{\"x\":0.5,\"y\":1,\"z\":0.3}}}}]}";

        // The state ids as Lua registers them (stand 1, run 2, ride 3), the hashes Lua keeps for stand and ride.
        private static LuaTable States(LuaEnv lua)
        {
            // Setting StandID and RideID here must happen before a unit relies on the stand or
            // ride states.
            LuaTable t = (LuaTable)lua.DoString("local t = CS.MMO.SC.Flag.StateFlagUtil.Init({stand = 1, run = 2, ride = 3}) "
                + "CS.MMO.SC.Flag.StateFlagUtil.StandID = t.stand CS.MMO.SC.Flag.StateFlagUtil.RideID = t.ride return t")[0];
            return t;
        }

        // A hero as Lua describes it in an OB: a model (body bounds 1 x 2 x 0.6, mounts for a weapon and a wing), a
        // material on the shader "X7/Role", an animator controller, a sword, a wing and a horse whose back point is 1.5 up.
        private static OB Hero(Action done)
        {
            // Each call registers the assets again and keeps the int ids WorldData.Asset returns
            // as OB paths.
            int mat = WorldData.Asset("MMO/Role/mat", ".mat", "{\"shader\":\"@asset:role\",\"properties\":{\"_Flag\":3}}", ("role.shader", "X7/Role\n_Flag"));
            int anim = WorldData.Asset("MMO/Role/anim", ".controller", "{\"default\":\"stand\",\"states\":[{\"name\":\"stand\",\"loop\":true},"
                + "{\"name\":\"run\",\"loop\":true,\"when\":{\"trigger\":2}},{\"name\":\"ride\",\"loop\":true}]}");
            OB ob = SCVMgr.Instance.GenOB();
            ob.modelPath = WorldData.Asset("MMO/Role/hero", ".prefab", "{\"name\":\"hero\",\"components\":[{\"type\":\"Animator\"}],\"children\":["
                + Body + ",{\"name\":\"Bip001 Prop1\"},{\"name\":\"back\"}]}");
            ob.oneWeaponPath = WorldData.Asset("MMO/Role/sword", ".prefab", "{\"name\":\"sword\",\"components\":[{\"type\":\"MeshRenderer\"}]}");
            ob.wingPath = WorldData.Asset("MMO/Role/wing", ".prefab", "{\"name\":\"wing\",\"components\":[{\"type\":\"Animator\"}],\"children\":[" + Body + "]}");
            ob.ridePath = WorldData.Asset("MMO/Role/horse", ".prefab", "{\"name\":\"horse\",\"components\":[{\"type\":\"Animator\"}],\"children\":["
                + Body + ",{\"name\":\"back_\",\"components\":[{\"type\":\"Transform\",\"fields\":{\"localPosition\":{\"x\":0,\"y\":1.5,\"z\":0}}}]}]}");
            // A single material id is shared by body, sword, wing and horse.
            ob.matPath = ob.oneWeaponMatPath = ob.wingMatPath = ob.rideMatPath = mat;
            ob.animPath = ob.wingAnimPath = ob.rideAnimPath = anim;
            ob.callback = done;
            return ob;
        }

        [Fact]
        public void ZealotAssemblesModelPartsMaterialAndAnimator()
        {
            WorldData.Start();
            int calls = 0;
            Zealot hero = (Zealot)SCVMgr.Instance.GenSCV(SCDefine.ZealotType);
            OB ob = Hero(() => calls++);
            hero.ReadyToWork(ob);
            // ReadyToWork returns the OB to its pool immediately, so the next GenOB yields the
            // same instance.
            Assert.Same(ob, SCVMgr.Instance.GenOB());
            TestEnv.Until(() => calls > 0);
            Transform model = hero.gameObject.transform.Find("hero" + WorldData.N + "(Clone)");
            Assert.Equal("X7/Role", model.Find("body").GetComponent<Renderer>().sharedMaterial.shader.name);
            Assert.NotNull(model.GetComponent<Animator>().runtimeAnimatorController);
            // Each mount holds exactly one attached part: the sword under Bip001 Prop1 and the
            // wing under back.
            Assert.Equal(1, hero.GetMount("Bip001 Prop1").childCount);
            Assert.Equal(1, hero.GetMount("back").childCount);
            Assert.NotNull(hero.gameObject.transform.Find("horse" + WorldData.N + "(Clone)"));
            Assert.Equal(2f, hero.height, 3);
            Assert.Equal(0.5f, hero.radius, 3);
            hero.Del();
            // Del parks the model in DuckLoadMgr's cache pool and returns the unit to SCVMgr's
            // pool. The next GenSCV of that type returns the same object.
            Assert.Equal(DuckLoadMgr.Instance.cachePool, model.parent);
            Assert.Same(hero, SCVMgr.Instance.GenSCV(SCDefine.ZealotType));
        }

        [Fact]
        public void PickingFindsUnitsByTheirColliderUids()
        {
            WorldData.Start();
            Unit(1, 1, 101);
            Unit(1, 1.5f, 102);
            Unit(5, 5, 103);
            // The world point falls within both colliders at z 1 and 1.5. The result order is not
            // fixed, so it is sorted before comparing.
            Assert.Equal(new[] { 101, 102 }, System.Linq.Enumerable.Order(SCVUtil.RayCastWorld(new Vector3(1, 0, 1.2f))));
            Camera.main.transform.position = new Vector3(5, 10, 5);
            // The camera sits 10 above unit 103 looking straight down, so the screen centre picks
            // only that unit.
            Camera.main.transform.eulerAngles = new Vector3(90, 0, 0);
            Assert.Equal(new[] { 103 }, SCVUtil.RayCast(new Vector2(Screen.width / 2f, Screen.height / 2f)));
        }

        [Fact]
        public void PickingSkipsOtherLayersAndUnnamedColliders()
        {
            WorldData.Start();
            // A unit off Layer_Role_L is skipped even under the point.
            Unit(0, 0, 7).layer = 0;
            SCV bare = Unit(3, 0);
            bare.BindCollider(8);
            // A role-layer collider renamed head is not reported, so picking reads the uid from
            // the collider's name.
            bare.headGo.GetComponent<CapsuleCollider>().name = "head";
            bare.layer = LayerType.Layer_Role_L;
            Assert.Empty(SCVUtil.RayCastWorld(Vector3.zero));
            Assert.Empty(SCVUtil.RayCastWorld(new Vector3(3, 0, 0)));
            Assert.Empty(SCVUtil.RayCastRay(new Ray(new Vector3(0, 1, -5), Vector3.back)));
            // Without a main camera, screen picking returns an empty result instead of failing.
            Object.DestroyImmediate(Camera.main.gameObject);
            Assert.Empty(SCVUtil.RayCast(Vector2.zero));
        }

        [Fact]
        public void HitTestsPadTheAreaByBodyAndRadiusOnTheGround()
        {
            WorldData.Start();
            SCV s = Unit(0, 6.5f);
            // The height 3 does not count. The ground distance from the origin is 6.5, which
            // equals 5 + 1 + 0.5, so a range of 5 just reaches it and 4.9 does not.
            s.pos = new Vector3(0, 3, 6.5f);
            Assert.True(SCVUtil.InRange(s, Vector3.zero, 5, 1, 0.5f));
            Assert.False(SCVUtil.InRange(s, Vector3.zero, 4.9f, 1, 0.5f));
            // At distance 6.5 the ring with 5 and 8 passes with both edges touched (5 + 1.5 and 8
            // − 1.5). Raising 8 to 8.1 moves one edge past the unit.
            Assert.True(SCVUtil.InRing(s, Vector3.zero, 5, 8, 1, 0.5f));
            Assert.False(SCVUtil.InRing(s, Vector3.zero, 5, 8.1f, 1, 0.5f));
            Assert.True(SCVUtil.InCross(s, Vector3.zero, Vector3.right, 5, 2, 1, 0.5f));
            // Moving the centre 3 to the side takes the unit outside the cross and the rect.
            Assert.False(SCVUtil.InCross(s, new Vector3(3, 0, 0), Vector3.right, 5, 2, 1, 0.5f));
            Assert.True(SCVUtil.InRect(s, Vector3.zero, Vector3.forward, 5.5f, 1, 1, 0.5f));
            Assert.False(SCVUtil.InRect(s, Vector3.zero, Vector3.back, 5, 1, 1, 0.5f));
            Assert.False(SCVUtil.InRect(s, new Vector3(3, 0, 0), Vector3.forward, 8, 1, 1, 0.5f));
            // A 5-long sector at the origin misses, while one starting at (0.8, 0, 1), 5.56 away,
            // reaches it.
            Assert.False(SCVUtil.InSector(s, Vector3.zero, Vector3.forward, 5, 10, 1, 0.5f));
            Assert.True(SCVUtil.InSector(s, new Vector3(0.8f, 0, 1), Vector3.forward, 5, 10, 1, 0.5f));
            Assert.False(SCVUtil.InSector(s, new Vector3(3, 0, 0), Vector3.forward, 8, 10, 1, 0.5f));
            // A unit standing at a zero-sized sector's apex counts as inside.
            Assert.True(SCVUtil.InSector(s, s.pos, Vector3.back, 0, 0, 0, 0));
        }

        [Fact]
        public void OffsetsTakeXAsLeftAndStepsSnapOnArrival()
        {
            WorldData.Start();
            SCV self = Unit(0, 0), target = Unit(0, 10);
            // A 2-step toward a target 10 away does not arrive. The following 8-step covers
            // exactly the rest, snaps onto the target and returns true.
            Assert.False(SCVUtil.TranslatePos(self, target.pos, 2));
            Assert.Equal(new Vector3(0, 0, 2), self.pos);
            Assert.True(SCVUtil.TranslateSCV(self, target, 8));
            Assert.Equal(target.pos, self.pos);
            target.dir = Vector3.forward;
            // Turning 90 from the target's forward gives +x.
            SCVUtil.RotateByAngle(self, target, 90);
            Assert.Equal(1f, self.dir.x, 4);
            SCVUtil.OffsetByRDir(self, target, new Vector3(1, 2, 3));
            // With the target facing forward at (0,0,10), the offset (1,2,3) is added as is.
            Assert.Equal(new Vector3(1, 2, 13), self.pos);
            SCVUtil.OffsetByTarget(self, target, new Vector3(10, 0, 10), new Vector3(0, 0, 2));
            // The unit ends 2 from the target along the line to (10,0,10).
            Near(new Vector3(2, 0, 10), self.pos);
            SCVUtil.OffsetByVec_SCVPos_SCVDir(target, new Vector3(1, 0, 0), 180, out Vector3 pos, out Vector3 dir);
            Assert.Equal(new Vector3(1, 0, 10), pos);
            // The offset point is target + (1,0,0), and the 180 turn flips the forward facing to
            // −z.
            Assert.Equal(-1f, dir.z, 4);
        }
    }
}
