/*
 * Drives GameCameraManager with fixed 0.05 s engine steps and checks where its rig ends up. Start
 * gives each test the same base: a hero transform as caster, a pose 10 units along normalized (0,
 * 1, -1) with a 40 degree field of view, and the 上帝模式 state. Tests then switch states, set a
 * target, or start timed moves, shakes and blends, stepping time with Steps and comparing
 * positions within 0.01 with Near.
 */
using UnityEngine;
using Xunit;
using Zero.TelnoLio.Game;

namespace Game.Tests
{
    // The camera rig, added by CameraModule and ticked each frame.
    public class CameraTests
    {
        private const float Frame = 0.05f;
        private Transform _hero;

        private GameCameraManager Start()
        {
            WorldData.Start();
            _hero = new GameObject("Hero").transform;
            GameCameraManager gcm = GameCameraManager.Instance;
            gcm.SetParam(new Vector3(0, 1, -1), 10f, 45f, 0f, 0f, 40f);
            gcm.SetCaster(_hero, true);
            gcm.SetCameraState(CameraState.上帝模式);
            return gcm;
        }

        private static void Steps(float seconds)
        {
            // Rounds rather than truncates the step count, since a float quotient such as 0.3f /
            // 0.05f can land just under 6. For example, 0.25 + 0.05 gives 6 steps.
            for (int i = 0; i < Mathf.RoundToInt(seconds / Frame); i++)
                EngineLoop.Step(Frame);
        }

        private static void Near(Vector3 expected, Vector3 actual)
        {
            // Compares within 0.01 units and prints both vectors on failure.
            Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
        }

        [Fact]
        public void ModuleTickFollowsTheCasterWithItsDelay()
        {
            GameCameraManager gcm = Start();
            Assert.Same(gcm.GetUICamera(), GameObject.Find("URoot/UICamera").GetComponent<Camera>());
            Steps(Frame);
            // 10 units along normalized (0, 1, -1), about (0, 7.07, -7.07), is the rest offset
            // from a hero at the origin.
            Vector3 offset = new Vector3(0, 1, -1).normalized * 10f;
            Near(offset, gcm.transform.position);
            Assert.Equal(40f, gcm.GetMainCamera().fieldOfView);
            _hero.position = new Vector3(4, 0, 0);
            // Six steps after the hero jumps 4 units, the camera has covered half the way, 2
            // units; 0.5 s later it has caught up.
            Steps(0.25f + Frame);
            Near(new Vector3(2, 0, 0) + offset, gcm.transform.position);
            Steps(0.5f);
            Near(_hero.position + offset, gcm.transform.position);
        }

        [Fact]
        public void StatesPlaceTheCameraFromCasterAndTarget()
        {
            GameCameraManager gcm = Start();
            Transform foe = new GameObject("Foe").transform;
            foe.position = new Vector3(0, 0, 10);
            // The foe stands 10 units ahead on z, so 聚焦模式 keeps the rest offset while turning the
            // view toward the foe.
            gcm.SetTarget(foe, true);
            gcm.SetCameraState(CameraState.聚焦模式);
            Steps(Frame);
            Near(new Vector3(0, 1, -1).normalized * 10f, gcm.transform.position);
            Near((foe.position - gcm.transform.position).normalized, gcm.transform.forward);
            // Turned 90 degrees about y, the hero faces +x, so 肩扛模式 puts the camera at normalized
            // (-1, 1, 0) times 10 and looks along +x.
            _hero.rotation = Quaternion.Euler(0, 90, 0);
            gcm.SetCameraState(CameraState.肩扛模式);
            Steps(Frame);
            Near(new Vector3(-1, 1, 0).normalized * 10f, gcm.transform.position);
            Near(Vector3.right, gcm.transform.forward);
            gcm.SetCameraState(CameraState.锁定模式);
            Steps(Frame);
            Near((foe.position - gcm.transform.position).normalized, gcm.transform.forward);
            // LookAt on the origin, where the hero stands, turns the view back toward it from
            // wherever 锁定模式 left the camera.
            gcm.LookAt(Vector3.zero);
            Steps(Frame);
            Near(-gcm.transform.position.normalized, gcm.transform.forward);
        }

        [Fact]
        public void TimedMovesEaseAndCallBackOnceAtTheirEnd()
        {
            GameCameraManager gcm = Start();
            gcm.SetCameraState(CameraState.默认);
            Steps(Frame);
            Vector3 from = gcm.transform.position;
            int calls = 0;
            // An 8-unit move with a callback. Just over half a second in, only 2 units are
            // covered, so the motion eases rather than running at a constant rate.
            gcm.Translate(from + new Vector3(8, 0, 0), 1f, 2f, () => calls++);
            Steps(0.5f + Frame);
            Near(from + new Vector3(2, 0, 0), gcm.transform.position);
            Steps(1f);
            Near(from + new Vector3(8, 0, 0), gcm.transform.position);
            Assert.Equal(1, calls);
            gcm.SetCameraState(CameraState.上帝模式);
            // The fov moves from 40 toward 60 and reads 50 a little after a quarter second. By 0.8
            // s the angles, the fov and a position 5 units up are all reached, and this callback
            // has run once.
            gcm.RotateSelf(Vector3.up, 30f, 90f, 0f, 60f, 5f, 0.5f, 1f, () => calls++);
            Steps(0.25f + Frame);
            Assert.Equal(50f, gcm.fov, 2);
            Steps(0.5f);
            Near(new Vector3(30f, 90f, 0f), new Vector3(gcm.ver, gcm.hor, gcm.rot));
            Assert.Equal(60f, gcm.GetMainCamera().fieldOfView);
            Near(Vector3.up * 5f, gcm.transform.position);
            Assert.Equal(2, calls);
            // Reaches (0, 0, 6) within 0.6 s and makes the third callback.
            gcm.GlobalRotateByVector3(new Vector3(0, 0, 6), new Vector3(0, 0, 0), 0.5f, 1f, () => calls++);
            Steps(0.6f);
            Near(new Vector3(0, 0, 6), gcm.transform.position);
            Assert.Equal(3, calls);
        }

        [Fact]
        public void ShakeWaitsItsDelayAndEndShakeRestoresThePose()
        {
            GameCameraManager gcm = Start();
            Steps(Frame);
            Vector3 rest = gcm.transform.position;
            // With these arguments nothing moves for the first 0.1 s, while 0.3 s in the camera is
            // more than 0.05 off its rest.
            gcm.StartShake(GameCameraManager.VShake * 10f, 0f, 1f, 15f, 0.2f);
            Steps(0.1f);
            Near(rest, gcm.transform.position);
            Steps(0.2f);
            Assert.True(Vector3.Distance(rest, gcm.transform.position) > 0.05f);
            gcm.EndShake();
            Steps(Frame);
            Near(rest, gcm.transform.position);
            // The default state keeps its pose, so a finished shake leaves it where it was.
            gcm.SetCameraState(CameraState.默认);
            Steps(Frame);
            rest = gcm.transform.position;
            gcm.StartShake(GameCameraManager.VShake * 10f, 0f, 0.5f);
            Steps(0.6f);
            Near(rest, gcm.transform.position);
        }

        [Fact]
        public void MoveCameraBlendsInHoldsAndReturnsToTheGameCamera()
        {
            GameCameraManager gcm = Start();
            gcm.SetDefault(new Vector3(0, 1, -1), 10f, 45f, 0f, 0f, 40f);
            Steps(Frame);
            // A field of view 20 above the 40 set by SetDefault reads 60 by 0.3 s without leaving
            // 上帝模式, and by 0.9 s it is back at the default 40.
            gcm.MoveCamera(0, Vector3.zero, 0f, 0f, 0f, 20f, 0f, 0.2f, 0.3f, 0.2f);
            Steps(0.3f);
            Assert.Equal(60f, gcm.GetMainCamera().fieldOfView, 1);
            Assert.Equal(CameraState.上帝模式, gcm.State);
            Steps(0.6f);
            Assert.Equal(40f, gcm.GetMainCamera().fieldOfView, 1);
            bool done = false;
            // By 0.3 s the callback has run and the fov reads 30.
            gcm.MoveSlow(new Vector3(0, 1, -1), 45f, 0f, 0f, 30f, 10f, 0.2f, 1f, () => done = true);
            Steps(0.3f);
            Assert.True(done);
            Assert.Equal(30f, gcm.GetMainCamera().fieldOfView, 1);
        }
    }
}
