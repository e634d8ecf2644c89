/*
 * Wraps Unity screen, resolution and plugin switches behind static calls, and decides screen
 * rotation from the device's native rotation setting. ApplyScreenRotationSetting reads that
 * setting through DevProperty and offers it first to an optional hook installed by
 * SetScreenRotationFunc. It falls back to ApplyScreenRotationSettingState only when no hook is set
 * or the hook returns false. The download flag is process-wide state written by the native
 * callback in NativeProxy.
 */
using UnityEngine;

namespace Zero.TelnoLio.Game
{
    /// <summary>
    /// 基础配置
    /// </summary>
    public static class DevBaseConfig
    {
        /// <summary>
        /// 锁定屏幕休眠;
        /// </summary>
        public static void SetScreenNeverSleep()
        {
            // 永不休眠
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        /// <summary>
        /// The hook gets whether the native rotation setting is on. It returns true when it has
        /// handled rotation itself, which skips the default landscape handling.
        /// </summary>
        public delegate bool ScreenRotationFunc(bool canRotate);
        /// <summary>
        /// 屏幕旋转逻辑修改
        /// </summary>
        public static void SetScreenRotationFunc(ScreenRotationFunc func)
        {
            _extrasScreenRotationFunc = func;
            if(_extrasScreenRotationFunc != null)
            {
                // The hook is run once at install time with the current setting; its return value
                // is ignored here.
                bool rotEnable = DevProperty.IsOpenRotationSetting();
                _extrasScreenRotationFunc(rotEnable);
            } 
        }

        /// <summary>
        /// Null means no hook, so ApplyScreenRotationSetting always uses the default behaviour;
        /// passing null to SetScreenRotationFunc removes a hook.
        /// </summary>
        private static ScreenRotationFunc _extrasScreenRotationFunc = null;
        /// <summary>
        /// 屏幕旋转逻辑应用
        /// </summary>
        public static void ApplyScreenRotationSetting()
        {
            bool rotEnable = DevProperty.IsOpenRotationSetting();
            if(_extrasScreenRotationFunc != null)
            {
                if (_extrasScreenRotationFunc(rotEnable))
                    return;
            }
            // Reached when there is no hook or the hook returned false.
            ApplyScreenRotationSettingState(rotEnable);
        }
        /// <summary>
        /// 根据设置应用屏幕旋转设置
        /// </summary>
        public static void ApplyScreenRotationSettingState(bool canRotate)
        {
            if (canRotate)
            {
                // Auto rotation is limited to the two landscape orientations; portrait stays off
                // both ways up.
                Screen.orientation = ScreenOrientation.AutoRotation;
                Screen.autorotateToLandscapeLeft = true;
                Screen.autorotateToLandscapeRight = true;
                Screen.autorotateToPortrait = false;
                Screen.autorotateToPortraitUpsideDown = false;
            }
            else
            {
                // Locks to the landscape side the device is held in. LandscapeRight is chosen only
                // when the device reports exactly that; every other reading, including portrait,
                // face up or unknown, gives LandscapeLeft.
                if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
                    Screen.orientation = ScreenOrientation.LandscapeRight;
                else
                    Screen.orientation = ScreenOrientation.LandscapeLeft;

                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = false;
                Screen.autorotateToPortrait = false;
                Screen.autorotateToPortraitUpsideDown = false;
            }
        }

        /// <summary>
        /// 强制DynamicBone 插件运行状态
        /// </summary>
        public static void SetDynamicBoneState(bool state)
        {
            // Sets a static flag on the DynamicBone class, so it switches every DynamicBone at
            // once.
            DynamicBone.dynamicBoneEnable = state;
        }

        /// <summary>
        /// 是否正在下载新apk
        /// </summary>
        private static bool _isDownloadingApk = false;
        /// <summary>
        /// Set by NativeProxy.callback_CheckUpdateDownload when the native side reports the update
        /// package download state.
        /// </summary>
        public static bool GetIsDowningApk()
        {
            return _isDownloadingApk;
        }
        public static void SetIsDowningApk(bool value)
        {
            _isDownloadingApk = value;
        }

        /// <summary>
        /// 分辨率设置
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.SetResolution(width, height, fullscreen);
        }
        
        /// <summary>
        /// 是否全屏
        /// </summary>
        public static bool fullScreen
        {
            // Reads Unity's current value on each access; nothing is cached.
            get { return Screen.fullScreen; }
        }
    }
}
