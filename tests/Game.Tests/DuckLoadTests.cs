using UnityEngine;
using Xunit;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.Utils;

namespace Game.Tests
{
    // Job 24: Duck loading as Lua and the units call it, ticked by DuckModule, on prefab bundles the test writes.
    public class DuckLoadTests
    {
        [Fact]
        public void SimpleLoadHandsTheInstanceToTheCallback()
        {
            WorldData.Start();
            int id = WorldData.Asset("MMO/Role/m", ".prefab", "{\"name\":\"m\",\"children\":[{\"name\":\"body\"}]}");
            Object got = null;
            int calls = 0;
            SmallDuck duck = DuckLoadMgr.Instance.SimpleLoad(new GameObject("user").transform, o => { got = o; calls++; });
            duck.ReadyToWork(id);
            TestEnv.Until(() => calls > 0);
            GameObject go = Assert.IsType<GameObject>(got);
            Assert.NotNull(go.transform.Find("body"));
            Assert.Equal(DuckLoadMgr.Instance.cachePool, go.transform.parent);
        }
    }
}
