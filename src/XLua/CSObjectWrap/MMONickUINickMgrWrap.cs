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
    public class MMONickUINickMgrWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(MMO.NickUI.NickMgr);
            Utils.BeginObjectRegister(type, L, translator, 0, 13, 2, 2);
			
			
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitSprite", _m_InitSprite);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetImage", _m_GetImage);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RecycleImage", _m_RecycleImage);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetRect", _m_GetRect);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RecycleRect", _m_RecycleRect);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "FlyNum", _m_FlyNum);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "BindHeadPad", _m_BindHeadPad);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RecycleNickOne", _m_RecycleNickOne);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RecycleNickPad", _m_RecycleNickPad);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Update", _m_Update);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ClearOne", _m_ClearOne);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Clear", _m_Clear);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Destroy", _m_Destroy);
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "main", _g_get_main);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ui", _g_get_ui);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "main", _s_set_main);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ui", _s_set_ui);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 2, 1, 0);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Init", _m_Init_xlua_st_);
            
			
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "Instance", _g_get_Instance);
            
			Utils.EndClassRegister(type, L, translator);
        }
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            return LuaAPI.luaL_error(L, "MMO.NickUI.NickMgr does not have a constructor!");
        }
		
		
        
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_Init_xlua_st_(RealStatePtr L)
        {
		    try {
            
                
                {
                    
                    MMO.NickUI.NickMgr.Init(  );
                    

                    return 0;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_InitSprite(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
                    int pool = LuaAPI.xlua_tointeger(L, 2);
                    string bg = LuaAPI.lua_tostring(L, 3);
                    
                    string fill = LuaAPI.lua_tostring(L, 4);
                    
                    __cs_this.InitSprite( pool, bg, fill );
                    

                    return 0;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetImage(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
                    int pool = LuaAPI.xlua_tointeger(L, 2);
                    
                    UnityEngine.GameObject __cs_ret = __cs_this.GetImage( pool );
                    translator.Push(L, __cs_ret);
                    return 1;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_RecycleImage(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
                    int pool = LuaAPI.xlua_tointeger(L, 2);
                    UnityEngine.GameObject image = (UnityEngine.GameObject)translator.GetObject(L, 3, typeof(UnityEngine.GameObject));
                    
                    __cs_this.RecycleImage( pool, image );
                    

                    return 0;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetRect(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
                    
                    UnityEngine.GameObject __cs_ret = __cs_this.GetRect(  );
                    translator.Push(L, __cs_ret);
                    return 1;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_RecycleRect(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
                    UnityEngine.GameObject rect = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
                    
                    __cs_this.RecycleRect( rect );
                    

                    return 0;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_FlyNum(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
                    int pool = LuaAPI.xlua_tointeger(L, 2);
                    int fontStyleIndex = LuaAPI.xlua_tointeger(L, 3);
                    int[] num = (int[])translator.GetObject(L, 4, typeof(int[]));
                    bool isAlways = LuaAPI.lua_toboolean(L, 5);
                    UnityEngine.Vector3 target;translator.Get(L, 6, out target);
                    UnityEngine.Vector3 source;translator.Get(L, 7, out source);
                    float speed = (float)LuaAPI.lua_tonumber(L, 8);
                    float delayTime = (float)LuaAPI.lua_tonumber(L, 9);
                    int distance = LuaAPI.xlua_tointeger(L, 10);
                    float scale = (float)LuaAPI.lua_tonumber(L, 11);
                    
                    __cs_this.FlyNum( pool, fontStyleIndex, num, isAlways, target, source, speed, delayTime, distance, scale );
                    

                    return 0;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_BindHeadPad(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
                    MMO.SC.SCV scv = (MMO.SC.SCV)translator.GetObject(L, 2, typeof(MMO.SC.SCV));
                    int pool = LuaAPI.xlua_tointeger(L, 3);
                    
                    MMO.NickUI.BaseNickPad __cs_ret = __cs_this.BindHeadPad( scv, pool );
                    translator.PushAny(L, __cs_ret);
                    return 1;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_RecycleNickOne(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
                    MMO.NickUI.NickOne one = (MMO.NickUI.NickOne)translator.GetObject(L, 2, typeof(MMO.NickUI.NickOne));
                    
                    __cs_this.RecycleNickOne( one );
                    

                    return 0;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_RecycleNickPad(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
                    MMO.NickUI.BaseNickPad pad = (MMO.NickUI.BaseNickPad)translator.GetObject(L, 2, typeof(MMO.NickUI.BaseNickPad));
                    UnityEngine.GameObject ins = (UnityEngine.GameObject)translator.GetObject(L, 3, typeof(UnityEngine.GameObject));
                    int pool = LuaAPI.xlua_tointeger(L, 4);
                    
                    __cs_this.RecycleNickPad( pad, ins, pool );
                    

                    return 0;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_Update(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
                    float deltaTime = (float)LuaAPI.lua_tonumber(L, 2);
                    
                    __cs_this.Update( deltaTime );
                    

                    return 0;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_ClearOne(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
                    
                    __cs_this.ClearOne(  );
                    

                    return 0;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_Clear(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
                    
                    __cs_this.Clear(  );
                    

                    return 0;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_Destroy(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
                    
                    __cs_this.Destroy(  );
                    

                    return 0;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_Instance(RealStatePtr L)
        {
            try {
		        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    
                translator.Push(L, MMO.NickUI.NickMgr.Instance);
			    
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_main(RealStatePtr L)
        {
            try {
		        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
                translator.Push(L, __cs_this.main);
            
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_ui(RealStatePtr L)
        {
            try {
		        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
                translator.Push(L, __cs_this.ui);
            
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _s_set_main(RealStatePtr L)
        {
            try {
		        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
				UnityEngine.Camera __cs_assign_main = (UnityEngine.Camera)translator.GetObject(L, 2, typeof(UnityEngine.Camera));
                __cs_this.main = __cs_assign_main;
            
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _s_set_ui(RealStatePtr L)
        {
            try {
		        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    MMO.NickUI.NickMgr __cs_this = (MMO.NickUI.NickMgr)translator.FastGetCSObj(L, 1);
				UnityEngine.Camera __cs_assign_ui = (UnityEngine.Camera)translator.GetObject(L, 2, typeof(UnityEngine.Camera));
                __cs_this.ui = __cs_assign_ui;
            
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
            return 0;
        }
        
		
		
		
		
    }
}
