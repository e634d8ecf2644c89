/*
 * A base class gives a set of empty lifecycle hooks (Init, Destroy, Update, FixedUpdate,
 * LateUpdate), and each module overrides only the hooks it needs. BaseModule advances the shared
 * resource, time and screen-resize helpers each frame. It also keeps a CanvasScaler matched to the
 * screen's fit mode. CameraModule and DuckModule create their managers in Init and then drive them
 * from Update. LuaModule builds an xLua environment, runs a start script, and binds the Lua global
 * functions Update, FixedUpdate, LateUpdate and the focus/pause handlers as delegates. It then
 * forwards Unity's frame callbacks to those delegates for as long as the environment exists.
 * LuaModuleHelper is published to Lua as the global CS_luaHelper, so scripts can evaluate code
 * strings and register extra native libraries.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Utils;

namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// Every hook is empty here, so a subclass that skips a phase simply does nothing in it.
    /// </summary>
    public class CAppModule
    {
        public virtual void Init()
        {
        }

        public virtual void Destroy()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void FixedUpdate()
        {
        }

        public virtual void LateUpdate()
        {
        }
    }
}

namespace MMO
{
    /// <summary>
    /// Each frame this advances the resource manager, the time helper and the screen-resize helper,
    /// in that order. It also keeps an optional CanvasScaler in line with the screen's width or
    /// height fit.
    /// </summary>
    public class BaseModule : CAppModule
    {
        private CanvasScaler _canvasScaler = null;

        public override void Init()
        {
        }

        public override void Destroy()
        {
            // The resize callback is removed even if SetCanvasScale was never called.
            Zero.Plugins.Utils.ScreenResizeHelper.RemoveCallback(this.UpdateCanvasScale);
        }

        public override void Update()
        {
            // ResManager
            ResManager.Instance.Update();

            // TimeHelper
            TimeHelper.Update();

            // ScreenResizeHelper
            Zero.Plugins.Utils.ScreenResizeHelper.Update();
        }

        /// <summary>
        /// Passing null clears the scaler and removes a callback registered by an earlier call.
        /// </summary>
        public void SetCanvasScale(CanvasScaler cs)
        {
            _canvasScaler = cs;

            if (_canvasScaler != null)
            {
                // The scale is applied at once so the canvas is correct before the first resize
                // event arrives.
                UpdateCanvasScale();
                Zero.Plugins.Utils.ScreenResizeHelper.AddCallback(this.UpdateCanvasScale);
            }
            else
            {
                Zero.Plugins.Utils.ScreenResizeHelper.RemoveCallback(this.UpdateCanvasScale);
            }
        }

        /// <summary>
        /// In CanvasScaler, a matchWidthOrHeight of 0 scales by width and 1 scales by height. So
        /// when the screen is not in fit-width mode, the canvas matches height (1.0), and otherwise
        /// it matches width (0.0). This method is called only after a non-null scaler has been
        /// stored.
        /// </summary>
        private void UpdateCanvasScale()
        {
            if (!Zero.Plugins.Utils.ScreenResizeHelper.isFitWidth)
            {
                _canvasScaler.matchWidthOrHeight = 1.0f;
            }
            else
            {
                _canvasScaler.matchWidthOrHeight = 0.0f;
            }
        }
    }

    public class CameraModule : CAppModule
    {
        private GameCameraManager instance = null;

        /// <summary>
        /// This needs a main camera in the scene. The manager is attached to that camera's
        /// GameObject and started through AwakeProc, not through Unity's own Awake.
        /// </summary>
        public override void Init()
        {
            GameObject go = Camera.main.gameObject;
            instance = go.AddComponent<GameCameraManager>();
            instance.AwakeProc();
        }

        public override void Update()
        {
            // Update depends on Init having run, because instance stays null until then.
            instance.GCMUpdate();
        }
    }

    public class DuckModule : CAppModule
    {
        private EasyDuck   easy_instance = null;
        private DuckLoadMgr load_instance = null;
        private NickUI.NickMgr nick_instance = null;

        /// <summary>
        /// Each manager's static Init runs before its Instance is read, so the stored references
        /// point at the initialized singletons.
        /// </summary>
        public override void Init()
        {
            easy_instance = EasyDuck.Instance;
            DuckLoadMgr.Init();
            SC.SCVMgr.Init();
            load_instance = DuckLoadMgr.Instance;
            NickUI.NickMgr.Init();
            nick_instance = NickUI.NickMgr.Instance;
        }
        public override void Update()
        {
            easy_instance.Update();
            // Both managers take TimeHelper.curDeltaTime, the value that BaseModule.Update
            // advances.
            load_instance.Update(TimeHelper.curDeltaTime); 
            nick_instance.Update(TimeHelper.curDeltaTime);   
        }
        /// <summary>
        /// Teardown runs in reverse order of initialization: nick, then SC, then the load manager.
        /// </summary>
        public override void Destroy()
        {
            NickUI.NickMgr.Instance.Destroy();   
            SC.SCVMgr.Instance.Destroy();
            DuckLoadMgr.Instance.Destroy();
        }
    }

    public class RenderModule : CAppModule
    {
        public override void Update()
        {
        }
    }

    public class LuaModule : CAppModule
    {
        /// <summary>
        /// Update calls LuaEnv.Tick once every this many frames rather than on every frame.
        /// </summary>
        const int TICK_COUNT = 100;

        private UpdateD _updateD = null;
        private FixedUpdateD _fixedUpdateD = null;
        private LateUpdateD _lateUpdateD = null;
        /// <summary>
        /// Both application-event delegates share one signature. The bool is the focus or pause
        /// flag that Unity passes in.
        /// </summary>
        private OnApplicationEventProcD _onApplicationFocusProcD = null;
        private OnApplicationEventProcD _onApplicationPauseProcD = null;

        private LuaEnv _luaEnv = null;
        private LuaModuleHelper _luaHelper = null;

        /// <summary>
        /// Counts frames since the last Tick. It goes from 0 up to TICK_COUNT and is then reset.
        /// </summary>
        private int _stepCount = 0;

        /// <summary>
        /// CSharpCallLua lets xLua bind these delegate types to Lua functions fetched from the
        /// global table.
        /// </summary>
        [CSharpCallLua]
        public delegate void UpdateD(float time, float unscaledTime, float deltaTime, float unscaledDeltaTime);
        [CSharpCallLua]
        public delegate void FixedUpdateD(float fixedDeltaTime);
        [CSharpCallLua]
        public delegate void LateUpdateD();
        [CSharpCallLua]
        public delegate void OnApplicationEventProcD(bool focus);

        /// <summary>
        /// This static copy lets CurEnvGlobal reach the live environment without a LuaModule
        /// instance. Init sets it and Destroy clears it.
        /// </summary>
        private static LuaEnv _curLuaEnv = null;

        /// <summary>
        /// This custom loader serves Lua `require` calls from the bytes cached in LuaFileManager,
        /// keyed by module name.
        /// </summary>
        private byte[] LuaLoader(ref string luaModule)
        {
            return LuaFileManager.Instance.GetLuaBytes(luaModule);
        }
        
        /// <summary>
        /// MonoPInvokeCallback lets these static methods be called back from native Lua code under
        /// ahead-of-time compilation. Each one only opens its native library on the given Lua
        /// state.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int Loadpbc(System.IntPtr L)
        {
            return LuaDLL.Lua.luaopen_protobuf_c(L);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        public static int LoadCjson(System.IntPtr L)
        {
            return LuaDLL.Lua.luaopen_cjson(L);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        public static int LoadCjsonSafe(System.IntPtr L)
        {
            return LuaDLL.Lua.luaopen_cjson_safe(L);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        public static int LoadLPEG(System.IntPtr L)
        {
            return LuaDLL.Lua.luaopen_lpeg(L);
        }

        /// <summary>
        /// This maps the require names "pbc" and "cjson" to native openers; "cjson" opens the safe
        /// cjson variant. LPEG and socket are not registered here, since Lua registers them on
        /// demand through LuaModuleHelper.
        /// </summary>
        private void RegisterLuaDll(LuaEnv _env)
        {
            // add buildin lib
            // Loadpbc 需要手动注册
            _env.AddBuildin("pbc", Loadpbc);
            // Loadjson 需要手动注册
            _env.AddBuildin("cjson", LoadCjsonSafe);

        }

        /// <summary>
        /// Returns null before Init or after Destroy.
        /// </summary>
        public static LuaTable CurEnvGlobal()
        {
            if (_curLuaEnv!=null)
                return _curLuaEnv.Global;
            else return null;
        }

        /// <summary>
        /// The loader, the native builtins and the CS_luaHelper global are all installed before the
        /// start script runs, so that script can already require modules and use the helper.
        /// </summary>
        public override void Init()
        {
            _luaEnv = new LuaEnv();
            _curLuaEnv = _luaEnv;

            _luaEnv.AddLoader(LuaLoader);

            RegisterLuaDll(_luaEnv);
            _luaHelper = new LuaModuleHelper(_luaEnv);
            _luaEnv.Global.Set<string, LuaModuleHelper>("CS_luaHelper", _luaHelper);

            try
            {
                // If the start script throws, Destroy tears everything down and leaves _luaEnv
                // null. From then on the frame hooks and focus/pause calls do nothing.
                _luaEnv.DoString("require 'x.LuaStart'");
            }
            catch (Exception e)
            {
                ZLogger.Error(e.Message);

                Destroy();
                ZLogger.Error("Lua Init failed");
                return;
            }

            // These globals are read only after the start script has run, because the script is
            // what defines them.
            _updateD = _luaEnv.Global.Get<UpdateD>("Update");
            _fixedUpdateD = _luaEnv.Global.Get<FixedUpdateD>("FixedUpdate");
            _lateUpdateD = _luaEnv.Global.Get<LateUpdateD>("LateUpdate");
            _onApplicationFocusProcD = _luaEnv.Global.Get<OnApplicationEventProcD>("OnApplicationFocusProc");
            _onApplicationPauseProcD = _luaEnv.Global.Get<OnApplicationEventProcD>("OnApplicationPauseProc");

            ZLogger.Assert(_luaEnv != null && _updateD != null && _fixedUpdateD != null && _lateUpdateD != null && _onApplicationFocusProcD != null && _onApplicationPauseProcD != null);

            // prepare lua call
            NativeProxy.PrepareLuaCall(_luaEnv.Global);
            // Startup has loaded what it needs, so the cached Lua and PB bytes that were consumed
            // are released.
            LuaFileManager.Instance.RemoveUsedLuaBytes();
            PBFileManager.Instance.RemoveUsedPBBytes();
        }

        /// <summary>
        /// The Lua-bound delegates are dropped first, and then the Lua DestroyGame function runs
        /// while the environment is still alive. After that the native proxy is detached, a final
        /// Tick runs, and the environment is disposed. Cached Lua and PB bytes are cleared even
        /// when no environment exists.
        /// </summary>
        public override void Destroy()
        {
            _luaHelper = null;

            if (_luaEnv != null)
            {
                _updateD = null;
                _fixedUpdateD = null;
                _lateUpdateD = null;
                _onApplicationFocusProcD = null;
                _onApplicationPauseProcD = null;

                DestroyGame();

                NativeProxy.PrepareLuaCall(null);

                _luaEnv.Tick();
                _luaEnv.Dispose();
                _luaEnv = null;
                _curLuaEnv = null;
            }

            LuaFileManager.Instance.RemoveAllLuaBytes();
            PBFileManager.Instance.RemoveAllPBBytes();
        }

        public override void Update()
        {
            if (_luaEnv != null)
            {
                // Time values come straight from Unity. On the 100th call _stepCount reaches
                // TICK_COUNT, Tick runs, and the counter goes back to 0.
                _updateD(Time.time, Time.unscaledTime, Time.deltaTime, Time.unscaledDeltaTime);
                _stepCount++;
                if (_stepCount >= TICK_COUNT)
                {
                    _luaEnv.Tick();
                    _stepCount = 0;
                }
            }
        }

        public override void FixedUpdate()
        {
            if (_luaEnv != null)
            {
                _fixedUpdateD(Time.fixedDeltaTime);
            }
        }

        public override void LateUpdate()
        {
            if (_luaEnv != null)
            {
                _lateUpdateD();

                // Pressing Escape calls the Lua ExitGame function after the Lua LateUpdate for
                // that frame.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    ExitGame();
                }
            }
        }

        public void OnApplicationFocusProc(bool focus)
        {
            if (_luaEnv != null)
            {
                _onApplicationFocusProcD(focus);
            }
        }

        public void OnApplicationPauseProc(bool pause)
        {
            if (_luaEnv != null)
            {
                _onApplicationPauseProcD(pause);
            }
        }

        /// <summary>
        /// The Lua StartGame global is looked up on every call. Any exception, including a missing
        /// function or a null environment, is logged and swallowed rather than rethrown.
        /// </summary>
        public void StartGame()
        {
            try
            {
                LuaFunction _luaStartGameFunc = _luaEnv.Global.Get<LuaFunction>("StartGame");
                _luaStartGameFunc.Call();
            }
            catch (Exception ex)
            {
                ZLogger.Error("StartGame failed {0}", ex.Message);
            }
        }

        public void ExitGame()
        {
            try
            {
                LuaFunction exitGameFunc = _luaEnv.Global.Get<LuaFunction>("ExitGame");
                exitGameFunc.Call();
            }
            catch (Exception ex)
            {
                ZLogger.Error("DestroyGame failed {0}", ex.Message);
            }
        }

        public void DestroyGame()
        {
            try
            {
                LuaFunction _luaDestroyGameGunc = _luaEnv.Global.Get<LuaFunction>("DestroyGame");
                _luaDestroyGameGunc.Call();
            }
            catch (Exception ex)
            {
                ZLogger.Error("DestroyGame failed {0}", ex.Message);
            }
        }

        /// <summary>
        /// This coroutine tears down the Lua game, waits a frame, and reloads the PB and Lua file
        /// caches that Destroy emptied. Only then does it rebuild the environment and start the
        /// game, because Init's start script needs those cached bytes.
        /// </summary>
        private IEnumerator RestartGame()
        {
            yield return null;

            // destroy lua game instance
            Destroy();

            yield return null;

            yield return PBFileManager.Instance.Init(null);

            yield return LuaFileManager.Instance.Init(null);

            Init();

            // start lua game instance
            StartGame();

            yield break;
        }
    }

    [LuaCallCSharp(GenFlag.No)]
    public class LuaModuleHelper
    {
        private LuaEnv _luaEnv = null;

        public LuaModuleHelper(LuaEnv l)
        {
            _luaEnv = l;
        }
        /// <summary>
        /// Holds only the most recent log message received while DoString runs. Earlier messages in
        /// the same call are overwritten.
        /// </summary>
        private string _recordStr = string.Empty;
        private void RecordLogMessage(string message, string stackTrace, LogType type)
        {
            _recordStr = " [" + type + "]: " + message;
        }
        /// <summary>
        /// The log listener is attached only for the duration of the call. The result is the last
        /// log line, a newline, and then either the returned values or the exception text. For
        /// example, values {1, "a"} with no log give "\n( 1  a )". ZLogger writing is switched off
        /// while the code runs and switched back on afterwards, on both the success and the
        /// exception path.
        /// </summary>
        public string DoString(string luaCode)
        {
            Application.logMessageReceived += RecordLogMessage;

            string retStr = string.Empty;

            ZLogger.SetWriteState(false);
            try
            {
                string valueStr = string.Empty;
                object[] values = _luaEnv.DoString(luaCode);
                if (values != null)
                {
                    foreach (var v in values)
                    {
                        valueStr = valueStr + " " + v + " ";
                    }
                }
                retStr = retStr + "(" + valueStr + ")";
            }
            catch (Exception e)
            {
                retStr = e.ToString();
            }
            ZLogger.SetWriteState(true);

            Application.logMessageReceived -= RecordLogMessage;

            retStr = _recordStr + "\n" + retStr;
            _recordStr = string.Empty;

            return retStr;
        }

        /// <summary>
        /// Lua calls this to make "lpeg" available to require. A failure is logged, not thrown.
        /// </summary>
        public void RegisterLPEG()
        {
            try
            {
                _luaEnv.AddBuildin("lpeg", LuaModule.LoadLPEG);
            }
            catch (Exception ex)
            {
                ZLogger.Error("RegisterLPEG failed {0}", ex.Message);
            }        
        }

		public void RegisterSocket()
		{
			try
			{
				// Both "socket.core" and "socket" resolve to the same native loader.
				_luaEnv.AddBuildin("socket.core", StaticLuaCallbacks.LoadSocketCore);
                _luaEnv.AddBuildin("socket", StaticLuaCallbacks.LoadSocketCore);
			}
			catch (Exception ex)
			{
				ZLogger.Error("RegisterSocket failed {0}", ex.Message);
			}
		}
    }
}
