#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CSharpFunctionDelegate;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif

using XLua;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class ZeroZeroEngineUtilsDuckStickWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(Zero.TelnoLio.Utils.DuckStick);
			Utils.BeginObjectRegister(type, L, translator, 0, 10, 15, 13);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Contains", _m_Contains);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetAxis", _m_SetAxis);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ClearAxis", _m_ClearAxis);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetSimcDir", _m_SetSimcDir);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "CanDuck", _m_CanDuck);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnStart", _m_OnStart);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnTouch", _m_OnTouch);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnEnd", _m_OnEnd);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Update", _m_Update);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Dispose", _m_Dispose);
			
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "bgSize", _g_get_bgSize);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "thumbSize", _g_get_thumbSize);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "stickRadius", _g_get_stickRadius);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Actived", _g_get_Actived);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "stick", _g_get_stick);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "onUse", _g_get_onUse);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "keySimc", _g_get_keySimc);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "hockPosition", _g_get_hockPosition);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "stickImage", _g_get_stickImage);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "thumbImage", _g_get_thumbImage);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "upKey", _g_get_upKey);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "leftKey", _g_get_leftKey);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "downKey", _g_get_downKey);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "rightKey", _g_get_rightKey);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "simcDir", _g_get_simcDir);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "bgSize", _s_set_bgSize);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "thumbSize", _s_set_thumbSize);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "stickRadius", _s_set_stickRadius);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Actived", _s_set_Actived);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "keySimc", _s_set_keySimc);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "hockPosition", _s_set_hockPosition);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "stickImage", _s_set_stickImage);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "thumbImage", _s_set_thumbImage);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "upKey", _s_set_upKey);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "leftKey", _s_set_leftKey);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "downKey", _s_set_downKey);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "rightKey", _s_set_rightKey);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "simcDir", _s_set_simcDir);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "AddDuckStick", _m_AddDuckStick_xlua_st_);
			
            
			Utils.EndClassRegister(type, L, translator);
        }
        
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            return LuaAPI.luaL_error(L, "Zero.ZeroEngine.Utils.DuckStick does not have a constructor!");
        }
        
		
        
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Contains(RealStatePtr L)
        {
		    try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
            
                UnityEngine.Vector2 _cp;translator.Get(L, 2, out _cp);
                    
                    var gen_ret = gen_to_be_invoked.Contains( _cp );
                    LuaAPI.lua_pushboolean(L, gen_ret);
            
            
            
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetAxis(RealStatePtr L)
        {
		    try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
            
                string _horizontal = LuaAPI.lua_tostring(L, 2);
                string _vertical = LuaAPI.lua_tostring(L, 3);
                gen_to_be_invoked.SetAxis( _horizontal, _vertical );
            
            
            
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ClearAxis(RealStatePtr L)
        {
		    try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
                
                gen_to_be_invoked.ClearAxis(  );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetSimcDir(RealStatePtr L)
        {
		    try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
            
                float _x = (float)LuaAPI.lua_tonumber(L, 2);
                float _y = (float)LuaAPI.lua_tonumber(L, 3);
                gen_to_be_invoked.SetSimcDir( _x, _y );
            
            
            
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_CanDuck(RealStatePtr L)
        {
		    try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
            
                Zero.TelnoLio.Utils.DuckFinger _finger = (Zero.TelnoLio.Utils.DuckFinger)translator.GetObject(L, 2, typeof(Zero.TelnoLio.Utils.DuckFinger));
                    
                    var gen_ret = gen_to_be_invoked.CanDuck( _finger );
                    LuaAPI.lua_pushboolean(L, gen_ret);
            
            
            
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_OnStart(RealStatePtr L)
        {
		    try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
            
                Zero.TelnoLio.Utils.DuckFinger _finger = (Zero.TelnoLio.Utils.DuckFinger)translator.GetObject(L, 2, typeof(Zero.TelnoLio.Utils.DuckFinger));
                gen_to_be_invoked.OnStart( _finger );
            
            
            
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_OnTouch(RealStatePtr L)
        {
		    try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
            
                Zero.TelnoLio.Utils.DuckFinger _finger = (Zero.TelnoLio.Utils.DuckFinger)translator.GetObject(L, 2, typeof(Zero.TelnoLio.Utils.DuckFinger));
                gen_to_be_invoked.OnTouch( _finger );
            
            
            
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_OnEnd(RealStatePtr L)
        {
		    try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
            
                Zero.TelnoLio.Utils.DuckFinger _finger = (Zero.TelnoLio.Utils.DuckFinger)translator.GetObject(L, 2, typeof(Zero.TelnoLio.Utils.DuckFinger));
                gen_to_be_invoked.OnEnd( _finger );
            
            
            
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Update(RealStatePtr L)
        {
		    try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
                
                gen_to_be_invoked.Update(  );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Dispose(RealStatePtr L)
        {
		    try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
                
                gen_to_be_invoked.Dispose(  );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_AddDuckStick_xlua_st_(RealStatePtr L)
        {
		    try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 5&& translator.Assignable<Zero.TelnoLio.Utils.DuckStick.StickType>(L, 1)&& translator.Assignable<UnityEngine.Transform>(L, 2)&& translator.Assignable<System.Action<UnityEngine.Vector2>>(L, 3)&& translator.Assignable<System.Action<UnityEngine.Vector2>>(L, 4)&& translator.Assignable<System.Action>(L, 5)) 
                {
                    Zero.TelnoLio.Utils.DuckStick.StickType _type;translator.Get(L, 1, out _type);
                    UnityEngine.Transform _middle = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
                    System.Action<UnityEngine.Vector2> _onUse = translator.GetDelegate<System.Action<UnityEngine.Vector2>>(L, 3);
                    System.Action<UnityEngine.Vector2> _onCancel = translator.GetDelegate<System.Action<UnityEngine.Vector2>>(L, 4);
                    System.Action _onEnd = translator.GetDelegate<System.Action>(L, 5);
                    
                        var gen_ret = Zero.TelnoLio.Utils.DuckStick.AddDuckStick( _type, _middle, _onUse, _onCancel, _onEnd );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                if(gen_param_count == 4&& translator.Assignable<Zero.TelnoLio.Utils.DuckStick.StickType>(L, 1)&& translator.Assignable<UnityEngine.Transform>(L, 2)&& translator.Assignable<System.Action<UnityEngine.Vector2>>(L, 3)&& translator.Assignable<System.Action<UnityEngine.Vector2>>(L, 4)) 
                {
                    Zero.TelnoLio.Utils.DuckStick.StickType _type;translator.Get(L, 1, out _type);
                    UnityEngine.Transform _middle = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
                    System.Action<UnityEngine.Vector2> _onUse = translator.GetDelegate<System.Action<UnityEngine.Vector2>>(L, 3);
                    System.Action<UnityEngine.Vector2> _onCancel = translator.GetDelegate<System.Action<UnityEngine.Vector2>>(L, 4);
                    
                        var gen_ret = Zero.TelnoLio.Utils.DuckStick.AddDuckStick( _type, _middle, _onUse, _onCancel );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                if(gen_param_count == 3&& translator.Assignable<Zero.TelnoLio.Utils.DuckStick.StickType>(L, 1)&& translator.Assignable<UnityEngine.Transform>(L, 2)&& translator.Assignable<System.Action<UnityEngine.Vector2>>(L, 3)) 
                {
                    Zero.TelnoLio.Utils.DuckStick.StickType _type;translator.Get(L, 1, out _type);
                    UnityEngine.Transform _middle = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
                    System.Action<UnityEngine.Vector2> _onUse = translator.GetDelegate<System.Action<UnityEngine.Vector2>>(L, 3);
                    
                        var gen_ret = Zero.TelnoLio.Utils.DuckStick.AddDuckStick( _type, _middle, _onUse );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                if(gen_param_count == 2&& translator.Assignable<Zero.TelnoLio.Utils.DuckStick.StickType>(L, 1)&& translator.Assignable<UnityEngine.Transform>(L, 2)) 
                {
                    Zero.TelnoLio.Utils.DuckStick.StickType _type;translator.Get(L, 1, out _type);
                    UnityEngine.Transform _middle = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
                    
                        var gen_ret = Zero.TelnoLio.Utils.DuckStick.AddDuckStick( _type, _middle );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.Utils.DuckStick.AddDuckStick!");
            
        }
        
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_bgSize(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.bgSize);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_thumbSize(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.thumbSize);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_stickRadius(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                translator.PushUnityEngineVector2(L, gen_to_be_invoked.stickRadius);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Actived(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.Actived);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_stick(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                translator.PushUnityEngineVector2(L, gen_to_be_invoked.stick);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_onUse(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.onUse);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_keySimc(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.keySimc);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_hockPosition(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                translator.PushUnityEngineVector2(L, gen_to_be_invoked.hockPosition);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_stickImage(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                translator.Push(L, gen_to_be_invoked.stickImage);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_thumbImage(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                translator.Push(L, gen_to_be_invoked.thumbImage);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_upKey(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                translator.PushUnityEngineKeyCode(L, gen_to_be_invoked.upKey);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_leftKey(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                translator.PushUnityEngineKeyCode(L, gen_to_be_invoked.leftKey);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_downKey(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                translator.PushUnityEngineKeyCode(L, gen_to_be_invoked.downKey);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_rightKey(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                translator.PushUnityEngineKeyCode(L, gen_to_be_invoked.rightKey);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_simcDir(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                translator.PushUnityEngineVector2(L, gen_to_be_invoked.simcDir);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_bgSize(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                gen_to_be_invoked.bgSize = (float)LuaAPI.lua_tonumber(L, 2);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_thumbSize(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                gen_to_be_invoked.thumbSize = (float)LuaAPI.lua_tonumber(L, 2);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_stickRadius(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
                UnityEngine.Vector2 gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.stickRadius = gen_value;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Actived(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                gen_to_be_invoked.Actived = LuaAPI.lua_toboolean(L, 2);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_keySimc(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
            
                gen_to_be_invoked.keySimc = LuaAPI.lua_toboolean(L, 2);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_hockPosition(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
                UnityEngine.Vector2 gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.hockPosition = gen_value;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_stickImage(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.stickImage = (UnityEngine.UI.Image)translator.GetObject(L, 2, typeof(UnityEngine.UI.Image));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_thumbImage(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.thumbImage = (UnityEngine.UI.Image)translator.GetObject(L, 2, typeof(UnityEngine.UI.Image));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_upKey(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
                UnityEngine.KeyCode gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.upKey = gen_value;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_leftKey(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
                UnityEngine.KeyCode gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.leftKey = gen_value;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_downKey(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
                UnityEngine.KeyCode gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.downKey = gen_value;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_rightKey(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
                UnityEngine.KeyCode gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.rightKey = gen_value;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_simcDir(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Utils.DuckStick gen_to_be_invoked = (Zero.TelnoLio.Utils.DuckStick)translator.FastGetCSObj(L, 1);
                UnityEngine.Vector2 gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.simcDir = gen_value;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
