/*
 * Bridges native platform code and the game. It is added as a component so native code can call
 * its public methods by GameObject name. It forwards generic native messages to a Lua handler and
 * applies specific callbacks to DeviceInfo and DevBaseConfig. Init creates the instance and
 * registers the GameObject name with the native side. PrepareLuaCall must run before messages
 * arrive, or HandleNativeCall only logs them.
 */
using System;
using UnityEngine;
using XLua;
using Zero.TelnoLio.Game;
using Zero.Plugins.Utils;
using Zero.Plugins.Base;

namespace Zero.TelnoLio.Game
{
    public class NativeProxy : BaseNativeProxy
    {
        // 消息回调函数
        [CSharpCallLua]
        public delegate void HandleNativeCallDelegate(string jsonStr);
        /// <summary>
        /// Set by PrepareLuaCall from the Lua global NativeInterface.HandleNativeCall; null until
        /// then.
        /// </summary>
        private static HandleNativeCallDelegate _luaFunc = null;

        // 实例
        private static NativeProxy _instance;
        public static NativeProxy Instance { get { return _instance; } }

        public static NativeProxy Init(GameObject gameObj)
        {
            _instance = gameObj.AddComponent<NativeProxy>();
            // The native side is given this GameObject's name as its default callback target.
            _instance.CsCallNative("setDefaultCallbackGameObj", gameObj.name);

            return _instance;
        }

        /// <summary>
        /// 先于所有模块加载  为了本地消息回调的捕获
        /// </summary>
        public static void PrepareLuaCall(LuaTable luaG)
        {
            if (luaG != null)
            {
                LuaTable tagNativeItfTable = luaG.Get<LuaTable>("NativeInterface");
                // If the NativeInterface table is missing, the previously stored handler is left
                // unchanged.
                if (tagNativeItfTable != null)
                {
                    _luaFunc = tagNativeItfTable.Get<string, HandleNativeCallDelegate>("HandleNativeCall");
                }
            }
            else
            {
                // Passing null clears the handler, after which native messages are only logged.
                _luaFunc = null;
            }
        }

        /// <summary>
        /// 原始日志
        /// </summary>
        public void ZLoggerInfo(string str)
        {
            BaseLogger.Info(str);
        }

        /// <summary>
        /// 警告信息
        /// </summary>
        public void ZLoggerWarning(string str)
        {
            BaseLogger.Warning(str);
        }
        /// <summary>
        /// 错误信息
        /// </summary>
        public void ZLoggerError(string str)
        {
            BaseLogger.Error(str);
        }

        /// <summary>
        /// 本地消息回调统一入口
        /// </summary>
        public void HandleNativeCall(string jsonStr)
        {
            if (_luaFunc != null)
            {
                // Lua errors are logged with the payload and message and are not rethrown into the
                // native callback.
                try
                {
                    _luaFunc(jsonStr);
                }
                catch (Exception e)
                {
                    BaseLogger.Error("调用 HandleNativeCall 异常, jsonStr={0} ({1})", jsonStr, e.Message);
                }
            }
            else
            {
                BaseLogger.Error("无法调用lua函数HandleNativeCall(==null) argv={0}", jsonStr);
            }
        }

        //横竖屏切换
        public void callback_RotateSetChange(string data)
        {
        }

        //设备网络状态改变
        public void callback_NetworkChange(string data)
        {
            // The payload must be a plain integer string; anything else makes int.Parse throw.
            DeviceInfo.SetNetWorkType(int.Parse(data));
        }

        //更新包下载状态回调
        public void callback_CheckUpdateDownload(string isDownloading)
        {
            // Only "1" means downloading; any other value clears the flag.
            bool onCheck = isDownloading == "1";
            DevBaseConfig.SetIsDowningApk(onCheck);
        }
    }
}
