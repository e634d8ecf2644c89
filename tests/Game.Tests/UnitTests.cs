using MMO.SC;
using UnityEngine;
using Xunit;
using Zero.TelnoLio.Game;

namespace Game.Tests
{
    // Jobs 21 and 22: units from SCVMgr's pools as Lua makes and drives them, their models loaded by Duck loading;
    // SCVUtil's combat geometry and picking.
    public class UnitTests
    {
        private static SCV Unit(float x, float z, int uid = 0)
        {
            SCV scv = SCVMgr.Instance.GenSCV(SCDefine.SCVType);
            scv.pos = new Vector3(x, 0, z);
            if (uid != 0)
                scv.BindCollider(uid);
            scv.layer = LayerType.Layer_Role_L;
            return scv;
        }

        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
        }

        [Fact]
        public void PickingFindsUnitsByTheirColliderUids()
        {
            WorldData.Start();
            Unit(1, 1, 101);
            Unit(1, 1.5f, 102);
            Unit(5, 5, 103);
            Assert.Equal(new[] { 101, 102 }, System.Linq.Enumerable.Order(SCVUtil.RayCastWorld(new Vector3(1, 0, 1.2f))));
            Camera.main.transform.position = new Vector3(5, 10, 5);
            Camera.main.transform.eulerAngles = new Vector3(90, 0, 0);
            Assert.Equal(new[] { 103 }, SCVUtil.RayCast(new Vector2(Screen.width / 2f, Screen.height / 2f)));
        }

        [Fact]
        public void PickingSkipsOtherLayersAndUnnamedColliders()
        {
            WorldData.Start();
            Unit(0, 0, 7).layer = 0;
            SCV bare = Unit(3, 0);
            bare.BindCollider(8);
            bare.headGo.GetComponent<CapsuleCollider>().name = "head";
            bare.layer = LayerType.Layer_Role_L;
            Assert.Empty(SCVUtil.RayCastWorld(Vector3.zero));
            Assert.Empty(SCVUtil.RayCastWorld(new Vector3(3, 0, 0)));
            Assert.Empty(SCVUtil.RayCastRay(new Ray(new Vector3(0, 1, -5), Vector3.back)));
            Object.DestroyImmediate(Camera.main.gameObject);
            Assert.Empty(SCVUtil.RayCast(Vector2.zero));
        }

        [Fact]
        public void HitTestsPadTheAreaByBodyAndRadiusOnTheGround()
        {
            WorldData.Start();
            SCV s = Unit(0, 6.5f);
            s.pos = new Vector3(0, 3, 6.5f);
            Assert.True(SCVUtil.InRange(s, Vector3.zero, 5, 1, 0.5f));
            Assert.False(SCVUtil.InRange(s, Vector3.zero, 4.9f, 1, 0.5f));
            Assert.True(SCVUtil.InRing(s, Vector3.zero, 5, 8, 1, 0.5f));
            Assert.False(SCVUtil.InRing(s, Vector3.zero, 5, 8.1f, 1, 0.5f));
            Assert.True(SCVUtil.InCross(s, Vector3.zero, Vector3.right, 5, 2, 1, 0.5f));
            Assert.False(SCVUtil.InCross(s, new Vector3(3, 0, 0), Vector3.right, 5, 2, 1, 0.5f));
            Assert.True(SCVUtil.InRect(s, Vector3.zero, Vector3.forward, 5.5f, 1, 1, 0.5f));
            Assert.False(SCVUtil.InRect(s, Vector3.zero, Vector3.back, 5, 1, 1, 0.5f));
            Assert.False(SCVUtil.InRect(s, new Vector3(3, 0, 0), Vector3.forward, 8, 1, 1, 0.5f));
            Assert.True(SCVUtil.InSector(s, Vector3.zero, Vector3.forward, 5, 10, 1, 0.5f));
            Assert.True(SCVUtil.InSector(s, new Vector3(0.8f, 0, 1), Vector3.forward, 5, 10, 1, 0.5f));
            Assert.False(SCVUtil.InSector(s, new Vector3(3, 0, 0), Vector3.forward, 8, 10, 1, 0.5f));
            Assert.True(SCVUtil.InSector(s, s.pos, Vector3.back, 0, 0, 0, 0));
        }

        [Fact]
        public void OffsetsTakeXAsLeftAndStepsSnapOnArrival()
        {
            WorldData.Start();
            SCV self = Unit(0, 0), target = Unit(0, 10);
            Assert.False(SCVUtil.TranslatePos(self, target.pos, 2));
            Assert.Equal(new Vector3(0, 0, 2), self.pos);
            Assert.True(SCVUtil.TranslateSCV(self, target, 8));
            Assert.Equal(target.pos, self.pos);
            target.dir = Vector3.forward;
            SCVUtil.RotateByAngle(self, target, 90);
            Assert.Equal(1f, self.dir.x, 4);
            SCVUtil.OffsetByRDir(self, target, new Vector3(1, 2, 3));
            Assert.Equal(new Vector3(1, 2, 13), self.pos);
            SCVUtil.OffsetByTarget(self, target, new Vector3(10, 0, 10), new Vector3(0, 0, 2));
            Near(new Vector3(2, 0, 10), self.pos);
            SCVUtil.OffsetByVec_SCVPos_SCVDir(target, new Vector3(1, 0, 0), 180, out Vector3 pos, out Vector3 dir);
            Assert.Equal(new Vector3(1, 0, 10), pos);
            Assert.Equal(-1f, dir.z, 4);
        }
    }
}
