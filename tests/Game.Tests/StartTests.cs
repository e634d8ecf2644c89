/*
 * Runs the Player's real startup through Player.Program.BuildScene on the built StreamingAssets,
 * stepping frames until Lua logs "[Lua] game started". Logs gathers every message, prefixing
 * errors with "ERROR " so that tests can assert none occurred. StartGame resets the engine, the
 * asset path, the version and static flags before each run. LuaGame reads fields of the Lua global
 * table game, which the Lua side fills in as frames, native calls, focus and pause arrive. The
 * last test runs LuaModule alone with no Lua files to check that its failures are logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MMO;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using Xunit;
using Zero.Plugins.Common;
using Zero.Plugins.Utils;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.UI;

namespace Game.Tests
{
    // The game's start as the Player runs it (its scene, the built StreamingAssets), stepped here.
    public class StartTests
    {
        /// <summary>
        /// Shared by every test and cleared at each start.
        /// </summary>
        private static readonly List<string> Logs = new List<string>();

        // A fresh engine on the built-in data, the Player's scene, frames until Lua StartGame has run.
        private static void StartGame(Action<float> eachFrame = null)
        {
            TestEnv.Fresh();
            Application.SetStreamingAssetsPath(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
            Application.SetVersion("2.3.4");
            DriverConfig.isCheckUpdate = false; // the settings file's value, whatever an earlier test set
            USpriteMgr.Instance.Destroy(); // PrepareAtlas runs once until USpriteMgr is released; nothing in C# releases it
            Logs.Clear();
            // Log and Warning messages are kept as they are; every other log type gets the ERROR
            // prefix.
            Application.logMessageReceived += (message, stack, type) => Logs.Add(type == LogType.Log || type == LogType.Warning ? message : "ERROR " + message);
            Player.Program.BuildScene();
            TestEnv.Until(() =>
            {
                // eachFrame receives the loading view's progress once per stepped frame.
                eachFrame?.Invoke(GameLoadingView.Instance.progress);
                return Logs.Contains("[Lua] game started");
            });
        }

        private static T LuaGame<T>(string key)
        {
            // Reads a field of the global Lua table game in the current environment.
            return LuaModule.CurEnvGlobal().Get<LuaTable>("game").Get<T>(key);
        }

        private static string ViewText(string path)
        {
            return GameLoadingView.Instance.viewTransform.Find(path).GetComponent<Text>().text;
        }

        [Fact]
        public void TheChainRunsEveryStageToLuaStartGame()
        {
            StartGame();
            Assert.Equal("Loading the game", GameTPHelper.I18NGetContent("GameNotice"));
            // Startup writes the local game version file under the resource root.
            Assert.Equal("#version,1,0,0\n", File.ReadAllText(FileUtils.resRoot + "/ZeroThemePark/mmo/GameVersion_local.txt"));
            Assert.NotNull(UIResLoadMgr.Instance.font);
            Assert.Same(GameObject.Find("URoot/Canvas/TopLayer").transform, GameLoadingView.Instance.viewTransform.parent);
            // Layer 10 is UIModel and navmesh area 4 is Flyable after startup.
            Assert.Equal((10, 4), (LayerMask.NameToLayer("UIModel"), UnityEngine.AI.NavMesh.GetAreaFromName("Flyable")));
            Canvas canvas = GameObject.Find("URoot/Canvas").GetComponent<Canvas>();
            Assert.Equal((RenderMode.ScreenSpaceCamera, GameObject.Find("URoot/UICamera").GetComponent<Camera>()), (canvas.renderMode, canvas.worldCamera));
            Assert.Equal(new[] { "Zero/Font/FZY4JW" }, ResManager.Instance.resDepender.GetResDepList("Zero/UI/Module/FirstLoad/UFirstLoadView"));
            Assert.Equal("X1/Diffuse", ShaderManager.Instance.FindShader("X1/Diffuse").name);
            Assert.NotNull(UIResLoadMgr.Instance.GetAtlasRes("Zero/UI/Atlas/Icon_PreSprite"));
            Assert.True(LuaGame<bool>("started"));
            Assert.False(GameLoadingView.Instance.gameObject.activeSelf);
            Assert.DoesNotContain(Logs, l => l.StartsWith("ERROR "));
            NativeSdk.PhoneSdk.SendMessage("HandleNativeCall", "{\"event\":1}");
            // The message sent to the native SDK object reaches Lua, which stores the JSON in
            // nativeCall.
            Assert.Equal("{\"event\":1}", LuaGame<string>("nativeCall"));
        }

        [Fact]
        public void TheLoadingViewAdvancesThroughTheStageWeightsAndShowsTheVersion()
        {
            List<float> seen = new List<float>();
            StartGame(seen.Add);
            seen.RemoveRange(0, seen.IndexOf(0f)); // the view is a singleton: an earlier start's value until the stages are set
            for (int i = 1; i < seen.Count; i++)
                Assert.True(seen[i] >= seen[i - 1]);
            Assert.Contains(seen, p => Math.Abs(p - 0.1f) < 1e-4f);
            Assert.Contains(seen, p => Math.Abs(p - 0.2f) < 1e-4f);
            // The stage weights 0.1, 0.1 and 0.6, plus 0.99 of the last stage's 0.2, give 0.998,
            // while the text still reads 100%.
            Assert.Equal(0.1f + 0.1f + 0.6f + 0.2f * 0.99f, GameLoadingView.Instance.progress, 4);
            Assert.Equal("Starting 100%", ViewText("SldLoading/Text"));
            Assert.Equal("Loading the game", ViewText("NoticePanel/Text"));
            Assert.Equal("2.3.4.0", ViewText("TextVersion"));
            GameLoadingView view = GameLoadingView.Instance;
            Text notice = view.viewTransform.Find("NoticePanel/Text").GetComponent<Text>();
            view.SetActive(true, true);
            view.DelayTimeChangeNotice(new[] { "tip" }, 1f); // the tip comes back after every delay
            // Each 1.1-second step passes the 1-second delay, and the text is cleared first, so
            // "tip" at the end proves it was set again.
            for (int i = 0; i < 3; i++) { notice.text = ""; EngineLoop.Step(1.1f); }
            Assert.Equal("tip", notice.text);
            // a delayed hide: the coroutine stops itself as it ends
            view.delayDisapperTime = 0.1f;
            view.SetActive(true);
            view.SetActive(false);
            view.SetActive(true); // a show cancels the waiting hide
            // RunUntil returns false when all 10 frames pass without the view hiding.
            Assert.False(EngineLoop.RunUntil(() => !view.gameObject.activeSelf, 10));
            view.SetActive(false);
            TestEnv.Until(() => !view.gameObject.activeSelf);
            // The view is a singleton, so the delay is set back to 0 after the test.
            view.delayDisapperTime = 0f;
            Assert.DoesNotContain(Logs, l => l.StartsWith("ERROR "));
        }

        [Fact]
        public void FramesDriveModulesAndLuaUntilEscapeEndsTheRun()
        {
            StartGame();
            int updates = LuaGame<int>("updates"), lateUpdates = LuaGame<int>("lateUpdates");
            EngineLoop.Step(0.05f);
            EngineLoop.Step(0.05f);
            // Each Step drives one Lua update and one late update.
            Assert.Equal(updates + 2, LuaGame<int>("updates"));
            Assert.Equal(lateUpdates + 2, LuaGame<int>("lateUpdates"));
            Assert.True(LuaGame<int>("fixedUpdates") > 0);
            // TimeHelper.curDeltaTime takes the delta passed to the last Step.
            Assert.Equal(0.05f, TimeHelper.curDeltaTime);
            EngineLoop.SendApplicationFocus(false);
            EngineLoop.SendApplicationPause(true);
            Assert.False(LuaGame<bool>("focus"));
            // Focus and pause events are forwarded to Lua, which records them.
            Assert.True(LuaGame<bool>("paused"));

            Input.SetKey(KeyCode.Escape, true);
            EngineLoop.Step();
            // One frame with Escape held asks the loop to quit.
            Assert.True(EngineLoop.QuitRequested);
            EngineLoop.Shutdown();
            // Shutdown makes Lua log exit, then game destroyed, in that order.
            Assert.Equal(new[] { "[Lua] exit", "[Lua] game destroyed" }, Logs.FindAll(l => l.StartsWith("[Lua] ") && l != "[Lua] game started"));
            Assert.Null(LuaModule.CurEnvGlobal());
        }

        [Fact]
        public void AMissingLuaEntryLogsAndTearsTheModuleDownInsteadOfCrashing()
        {
            TestEnv.Fresh();
            LuaFileManager.Instance.RemoveAllLuaBytes();
            Logs.Clear();
            Application.logMessageReceived += (message, stack, type) => Logs.Add(message);
            LuaModule lua = new LuaModule();
            lua.Init();
            // Update and LateUpdate are called on a module whose Init failed, and they must not
            // throw.
            lua.Update();
            lua.LateUpdate();
            lua.StartGame();
            // The failed start leaves no Lua environment in place.
            Assert.Null(LuaModule.CurEnvGlobal());
            Assert.Contains(Logs, l => l.Contains("Lua Init failed"));
            Assert.Contains(Logs, l => l.Contains("StartGame failed"));
        }
    }
}
