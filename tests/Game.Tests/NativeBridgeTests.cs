/*
 * Drives the game start and the native bridge through PhoneSdk, a scripted phone SDK. The first
 * test flags an APK download, builds the scene and checks that Lua has not started. A
 * "callback_CheckUpdateDownload" message of "0" then lets the start finish. After that it checks
 * the values copied into DeviceInfo and GameDefine, the SDK messages forwarded to Lua, the head
 * cache folder and a restart request. The second test checks how the screen orientation follows
 * the auto-rotate switch or an installed hook, along with resolution and dynamic bones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MMO;
using NativeSdk;
using UnityEngine;
using XLua;
using Xunit;
using Zero.Plugins.Base;
using Zero.Plugins.Common;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.UI;

namespace Game.Tests
{
    // The phone SDK stand-in and the NativeProxy on the UMain object, as the start sets them up.
    public class NativeBridgeTests
    {
        /// <summary>
        /// Reads DeviceInfo's private static _netWorkType by reflection, so the tests can compare
        /// it with what the SDK reports.
        /// </summary>
        private static int NetworkType()
        {
            return (int)typeof(DeviceInfo).GetField("_netWorkType", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        [Fact]
        public void StartWaitsOnTheApkGateThenSdkMessagesReachLuaAndDeviceInfo()
        {
            TestEnv.Fresh();
            Application.SetStreamingAssetsPath(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
            Application.SetVersion("5.6.7");
            DriverConfig.isCheckUpdate = false;
            USpriteMgr.Instance.Destroy();
            List<string> logs = new List<string>();
            Application.LogCallback onLog = (message, stack, type) => logs.Add(message);
            // Every log message is collected, so the test can wait for the "[Lua] game started"
            // line that Lua writes.
            Application.logMessageReceived += onLog;
            // While this flag is up, DevBaseConfig reports an APK download in progress and the
            // start stops before Lua runs.
            PhoneSdk.isDownloadingApk = true;
            try
            {
                Player.Program.BuildScene();
                // Gives the start 100 engine steps with no exit condition, to show that it really
                // stays blocked.
                EngineLoop.RunUntil(() => false, 100);
                Assert.True(DevBaseConfig.GetIsDowningApk());
                Assert.DoesNotContain("[Lua] game started", logs);
                PhoneSdk.isDownloadingApk = false;
                // SendMessage answers true when the named handler took the message; "0" ends the
                // download.
                Assert.True(PhoneSdk.SendMessage("callback_CheckUpdateDownload", "0"));
                TestEnv.Until(() => logs.Contains("[Lua] game started"));
            }
            finally
            {
                // Static flags and the log hook outlive this test, so they are reset even when an
                // assert fails.
                PhoneSdk.isDownloadingApk = false;
                Application.logMessageReceived -= onLog;
            }
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
            Assert.Equal("5.6.7.0", GameDefine.GAME_VERSION);
            // The SDK's network status string, parsed as an int, must equal DeviceInfo's stored
            // type.
            Assert.Equal(int.Parse(PhoneSdk.Call("UtilsManager.getNetworkStatus", "")), NetworkType());
            // The SDK's wifi string is expected to be the name, speed and strength joined with
            // colons.
            Assert.Equal(PhoneSdk.Call("UtilsManager.getWifiInfo", ""), DeviceInfo.WifiName + ":" + DeviceInfo.WifiSpeed + ":" + DeviceInfo.WifiStrength);

            // The JSON text passes unchanged into the Lua global table game, under nativeCall.
            PhoneSdk.SendMessage("HandleNativeCall", "{\"cmd\":\"pay\"}");
            Assert.Equal("{\"cmd\":\"pay\"}", LuaModule.CurEnvGlobal().Get<LuaTable>("game").Get<string>("nativeCall"));
            PhoneSdk.SendMessage("callback_NetworkChange", "2");
            Assert.Equal(2, NetworkType());
            // "1" raises the download flag again; the "0" after it lowers it, so no later code
            // sees a download.
            PhoneSdk.SendMessage("callback_CheckUpdateDownload", "1");
            Assert.True(DevBaseConfig.GetIsDowningApk());
            PhoneSdk.SendMessage("callback_CheckUpdateDownload", "0");

            Assert.Equal(Application.temporaryCachePath + "/touxiang/", LoadHeadMgr.GetHeadCacheDir());
            Assert.True(Directory.Exists(LoadHeadMgr.GetHeadCacheDir()));
            // RestartGame(3) answers 0 and asks the engine loop to quit.
            Assert.Equal(0, DevProperty.RestartGame(3));
            Assert.True(EngineLoop.QuitRequested);
        }

        [Fact]
        public void ScreenSettingsFollowTheRotationSwitchUnlessTheHookTakesOver()
        {
            TestEnv.Fresh();
            NativeProxy.Init(new GameObject("proxy"));
            // With auto-rotate off, the screen locks to the device's current orientation
            // (LandscapeRight) and turns off rotation to the other landscape side.
            Input.SetDeviceOrientation(DeviceOrientation.LandscapeRight);
            PhoneSdk.autoRotate = false;
            DevBaseConfig.ApplyScreenRotationSetting();
            Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
            Assert.False(Screen.autorotateToLandscapeLeft);
            // With auto-rotate on, both landscape sides are allowed and portrait is not.
            PhoneSdk.autoRotate = true;
            DevBaseConfig.ApplyScreenRotationSetting();
            Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
            Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight && !Screen.autorotateToPortrait);

            List<bool> asked = new List<bool>();
            // The hook records each value it is asked with and returns true. Across the set and
            // the apply it records true, then false. Because it answers true, the orientation
            // keeps AutoRotation even though the switch is now off.
            DevBaseConfig.SetScreenRotationFunc(canRotate => { asked.Add(canRotate); return true; });
            PhoneSdk.autoRotate = false;
            DevBaseConfig.ApplyScreenRotationSetting();
            // The hook is cleared before the asserts so it cannot affect other tests.
            DevBaseConfig.SetScreenRotationFunc(null);
            Assert.Equal(new[] { true, false }, asked);
            Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);

            DevBaseConfig.SetResolution(1280, 720, true);
            Assert.Equal((1280, 720, true), (Screen.width, Screen.height, DevBaseConfig.fullScreen));
            DevBaseConfig.SetDynamicBoneState(false);
            Assert.False(DynamicBone.dynamicBoneEnable);
            // Dynamic bones are switched back on because the flag is static.
            DevBaseConfig.SetDynamicBoneState(true);
        }
    }
}
