/*
 * Runs Lua against C# through a LuaModule started from a freshly written Lua bundle. Start writes
 * x.LuaStart, with the Globals hooks in front, and any extra modules into the bundle. It loads
 * them with LuaFileManager, then creates and inits the module. Tests then call StartGame or
 * Update, read results from LuaModule.CurEnvGlobal and end with Destroy.
 */
using System.Collections.Generic;
using MMO;
using MMO.Game.PathFinder;
using MMO.NickUI;
using MMO.SC.Flag;
using UnityEngine;
using XLua;
using Xunit;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.UI;

namespace Game.Tests
{
    // The Lua bridge, through LuaModule's own LuaEnv started from a Lua bundle (Zero/Lua/lua) as LuaFileManager loads it.
    public class LuaBridgeTests
    {
        // A fresh StreamingAssets holding the Lua bundle with x.LuaStart and the modules given; LuaModule started on it.
        internal static LuaModule Start(string luaStart, params (string name, string code)[] modules)
        {
            TestEnv.Fresh();
            // The version manager is replaced and initialised before the Lua files load.
            GameVersionMgr.Release();
            GameVersionMgr.Instance.Init();
            var entries = new System.Collections.Generic.List<(string, string)> { ("x.LuaStart.lua", Globals + luaStart) };
            string list = "\"@asset:x.LuaStart\"";
            foreach (var (name, code) in modules)
            {
                entries.Add((name + ".lua", code));
                // Each module is listed as an "@asset:" reference next to x.LuaStart, which is how
                // require 'util' finds it in the first test.
                list += ",\"@asset:" + name + "\"";
            }
            entries.Add(("lua.prefab", "{\"name\":\"lua\",\"components\":[{\"type\":\"AssetList\",\"fields\":{\"list\":[" + list + "]}}]}"));
            TestEnv.Bundle(Application.streamingAssetsPath + "/" + GameCommPaths.LuaListFileResPath + ".assetbundle", entries.ToArray());
            bool loaded = false;
            // Clears bytes left by an earlier test so Init loads this bundle's scripts.
            LuaFileManager.Instance.RemoveAllLuaBytes();
            LuaFileManager.Instance.Init((ok, p) => loaded = ok);
            TestEnv.Until(() => loaded);
            LuaModule module = new LuaModule();
            module.Init();
            return module;
        }

        /// <summary>
        /// Hooks defined as Lua globals; Update counts its calls in ticks, which the first test
        /// checks after two module updates.
        /// </summary>
        const string Globals = @"
            function Update(t, u, d, ud) ticks = (ticks or 0) + 1 end
            function FixedUpdate(d) end
            function LateUpdate() end
            function OnApplicationFocusProc(f) end
            function OnApplicationPauseProc(p) end
            function DestroyGame() end
            ";

        [Fact]
        public void LuaReachesWrappedAndReflectedClassesAndComesBackAsDelegates()
        {
            // StartGame sets a static C# field from a required module, calls a C# static method,
            // runs a string through CS_luaHelper:DoString and catches a failing C# call with
            // pcall.
            LuaModule module = Start(@"
                local util = require 'util'
                function StartGame()
                    CS.MMO.SC.Flag.StateFlagUtil.StandID = util.five
                    md5 = CS.Zero.TelnoLio.Utils.LuaMD5.GetMD5('abc')
                    console = CS_luaHelper:DoString('return 1+1, 3')
                    ok, err = pcall(CS.MMO.SC.Flag.StateFlagUtil.Init, nil)
                    after = CS.MMO.SC.Flag.StateFlagUtil.StandID
                end", ("util", "return { five = 5 }"));
            module.StartGame();
            module.Update();
            module.Update();
            LuaTable g = LuaModule.CurEnvGlobal();
            Assert.Equal(5, StateFlagUtil.StandID);
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", g.Get<string>("md5"));
            Assert.Equal(2, g.Get<int>("ticks"));
            // The console text ends with both return values of "return 1+1, 3".
            Assert.EndsWith("( 2  3 )", g.Get<string>("console"));
            Assert.False(g.Get<bool>("ok"));
            // The failing call surfaces in Lua as an error containing "c# exception" and leaves
            // StandID at 5.
            Assert.Contains("c# exception", g.Get<string>("err"));
            Assert.Equal(5, g.Get<int>("after"));
            module.Destroy();
            // After Destroy no Lua global table is left.
            Assert.Null(LuaModule.CurEnvGlobal());
        }

        // Out values after the result, params, List<T> from a table, element assignment, typeof,
        // a Lua function as a delegate the bridge has no invoker for, one delegate per function (so removal works),
        // and a member of the object's own type (UButton.onClick) before the inherited one (Button.onClick).
        [Fact]
        public void LuaCallsPassOutParamsListsAndHandlersAsInXLua()
        {
            LuaModule module = Start(@"
                function StartGame()
                    local UE, UI = CS.UnityEngine, CS.Zero.TelnoLio.UI
                    found, near = CS.MMO.Game.PathFinder.PathFinder.Instance:GetNearestPos(UE.Vector3(-1, 0, 3))
                    CS.Zero.TelnoLio.Base.ZLogger.Error('no args')
                    CS.Zero.TelnoLio.Base.ZLogger.Error('{0}+{1}', 'a', 2)
                    CS.Zero.TelnoLio.Base.ResManager.Instance:LoadRes('r17/text', function(r) loaded = r.item.res.text end)
                    local walls = UE.GameObject('Obstacles')
                    for _, name in ipairs({ 'gate', 'pillar', 'door' }) do
                        UE.GameObject(name, typeof(UE.AI.NavMeshObstacle)).transform:SetParent(walls.transform)
                    end
                    CS.Zero.TelnoLio.Game.MapUtil.SetWalls({ 'gate', 'pillar' })
                    CS.MMO.NickUI.NickDefine.resPath[1] = 17
                    button = UE.GameObject('b', typeof(UI.UButton)):GetComponent(typeof(UI.UButton))
                    local f = function(go) end
                    button.onClick = f
                    had = button.onClick ~= nil
                    button:RemoveListener(f)
                end");
            // The nav graph and the r17/text bundle are set up before StartGame, which is when
            // this Lua code runs.
            PathFinder.Instance.SetGraphData(WorldData.NavData());
            TestEnv.Modules();
            TestEnv.Bundle(Application.streamingAssetsPath + "/r17/text.assetbundle", ("text.txt", "hp"));
            var logs = new List<string>();
            Application.logMessageReceived += (m, s, t) => logs.Add(m);
            module.StartGame();
            LuaTable g = LuaModule.CurEnvGlobal();
            Assert.True(g.Get<bool>("found"));
            // GetNearestPos returns its result first and the out position after it; (-1, 0, 3)
            // maps to (-2, 0, 3) on this graph.
            Assert.Equal(new Vector3(-2, 0, 3), g.Get<Vector3>("near"));
            // Without arguments the text is logged as is; with arguments it is formatted, giving
            // "a+2".
            Assert.Equal(new[] { "no args", "a+2" }, logs);
            TestEnv.Until(() => g.Get<string>("loaded") == "hp");
            Assert.True(MapUtil.GetGoActiveState("Obstacles/pillar"));
            // Only objects named in SetWalls stay active: pillar is active, door is not.
            Assert.False(MapUtil.GetGoActiveState("Obstacles/door"));
            Assert.Equal(17, NickDefine.resPath[1]);
            // The array is static, so the value written from Lua is set back to 0 after the check.
            NickDefine.resPath[1] = 0;
            UButton button = g.Get<UButton>("button");
            Assert.True(g.Get<bool>("had"));
            // Removing f empties UButton.onClick, while the inherited Button.onClick stays
            // non-null.
            Assert.Null(button.onClick);
            Assert.NotNull(((UnityEngine.UI.Button)button).onClick);
            module.Destroy();
        }

        [Fact]
        public void BuiltinsOpenAndCjsonRoundTrips()
        {
            // This script runs as soon as the module starts, not in StartGame.
            LuaModule module = Start(@"
                CS_luaHelper:RegisterLPEG()
                CS_luaHelper:RegisterSocket()
                local cjson = require 'cjson'
                text = cjson.encode({ name = 'a', list = { 1, 2, 3 } })
                back = cjson.decode(text)
                second, name = back.list[2], back.name
                opened = type(require 'pbc') .. type(require 'lpeg') .. type(require 'socket')");
            LuaTable g = LuaModule.CurEnvGlobal();
            // The decoded list is a Lua array, so list[2] is 2.
            Assert.Equal(2, g.Get<int>("second"));
            Assert.Equal("a", g.Get<string>("name"));
            // require returns a table for pbc and, after the two Register calls, for lpeg and
            // socket.
            Assert.Equal("tabletabletable", g.Get<string>("opened"));
            module.Destroy();
        }
    }
}
