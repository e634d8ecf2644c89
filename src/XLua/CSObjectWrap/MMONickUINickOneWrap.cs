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
    public class MMONickUINickOneWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(MMO.NickUI.NickOne);
            Utils.BeginObjectRegister(type, L, translator, 0, 5, 0, 1);
			
			
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetInfo", _m_SetInfo);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetNum", _m_GetNum);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Fly", _m_Fly);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Update", _m_Update);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Del", _m_Del);
            
			
			
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "pos", _s_set_pos);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            
			
			Utils.EndClassRegister(type, L, translator);
        }
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
		    
			try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					MMO.NickUI.NickOne gen_ret = new MMO.NickUI.NickOne();
					translator.Push(L, gen_ret);
					
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to MMO.NickUI.NickOne constructor!");
            
        }
		
		
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_SetInfo(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickOne __cs_this = (MMO.NickUI.NickOne)translator.FastGetCSObj(L, 1);
                    UnityEngine.Transform target = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
                    
                    MMO.NickUI.NickOne __cs_ret = __cs_this.SetInfo( target );
                    translator.Push(L, __cs_ret);
                    return 1;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetNum(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickOne __cs_this = (MMO.NickUI.NickOne)translator.FastGetCSObj(L, 1);
                    int fontStyleIndex = LuaAPI.xlua_tointeger(L, 2);
                    int distance = LuaAPI.xlua_tointeger(L, 3);
                    int[] num = (int[])translator.GetObject(L, 4, typeof(int[]));
                    bool isAlways = LuaAPI.lua_toboolean(L, 5);
                    
                    MMO.NickUI.NickOne __cs_ret = __cs_this.GetNum( fontStyleIndex, distance, num, isAlways );
                    translator.Push(L, __cs_ret);
                    return 1;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_Fly(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickOne __cs_this = (MMO.NickUI.NickOne)translator.FastGetCSObj(L, 1);
                    UnityEngine.Vector3 target;translator.Get(L, 2, out target);
                    UnityEngine.Vector3 source;translator.Get(L, 3, out source);
                    int distance = LuaAPI.xlua_tointeger(L, 4);
                    float delay = (float)LuaAPI.lua_tonumber(L, 5);
                    
                    __cs_this.Fly( target, source, distance, delay );
                    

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
                    MMO.NickUI.NickOne __cs_this = (MMO.NickUI.NickOne)translator.FastGetCSObj(L, 1);
                    float deltaTime = (float)LuaAPI.lua_tonumber(L, 2);
                    UnityEngine.Camera main = (UnityEngine.Camera)translator.GetObject(L, 3, typeof(UnityEngine.Camera));
                    UnityEngine.Camera ui = (UnityEngine.Camera)translator.GetObject(L, 4, typeof(UnityEngine.Camera));
                    
                    bool __cs_ret = __cs_this.Update( deltaTime, main, ui );
                    LuaAPI.lua_pushboolean(L, __cs_ret);
                        
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_Del(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    MMO.NickUI.NickOne __cs_this = (MMO.NickUI.NickOne)translator.FastGetCSObj(L, 1);
                    
                    __cs_this.Del(  );
                    

                    return 0;
                }
                
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
        }
        
        
        
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _s_set_pos(RealStatePtr L)
        {
            try {
		        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    MMO.NickUI.NickOne __cs_this = (MMO.NickUI.NickOne)translator.FastGetCSObj(L, 1);
				UnityEngine.Vector3 __cs_assign_pos;
				translator.Get(L, 2, out __cs_assign_pos);
                __cs_this.pos = __cs_assign_pos;
            
            } catch(System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
            return 0;
        }
        
		
		
		
		
    }
}
