/*
 * Exposes GridImage to Lua through xLua. __Register gives the instance table one method,
 * UpdateMesh, and one read-only getter, mainTexture, and gives the class table a constructor
 * callback. Each callback finds the translator, reads its arguments from the Lua stack and turns
 * C# exceptions into Lua errors.
 */
using System;
using XLua;
using RealStatePtr = System.IntPtr;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class ZeroZeroEngineUIGridImageWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(Zero.TelnoLio.UI.GridImage);
			// The counts 0, 1, 1 and 0 match the single method and single getter registered below;
			// no setters are registered.
			Utils.BeginObjectRegister(type, L, translator, 0, 1, 1, 0, -1);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "UpdateMesh", _m_UpdateMesh);
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "mainTexture", _g_get_mainTexture);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
			
			Utils.EndClassRegister(type, L, translator);
        }
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
		
		    try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
        		// A call to the class with no arguments leaves one value on the stack, so it
        		// builds a GridImage. Passing any argument skips this branch and ends in the
        		// invalid-arguments error.
        		if(LuaAPI.lua_gettop(L) == 1)
                {
				    
                    Zero.TelnoLio.UI.GridImage gen_ret = new Zero.TelnoLio.UI.GridImage();
					translator.Push(L, gen_ret);
                    return 1;
                }
				
			} catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
			return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.UI.GridImage constructor!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_UpdateMesh(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                Zero.TelnoLio.UI.GridImage gen_to_be_invoked = (Zero.TelnoLio.UI.GridImage)translator.FastGetCSObj(L, 1);
                // An int[] comes from slot 2, four ints from slots 3 to 6 and a float from slot 7.
                // The count is not checked, so missing numbers read as 0.
                int[] gen_param_0 = (int[])translator.GetObject(L, 2, typeof(int[]));
                int gen_param_1 = LuaAPI.xlua_tointeger(L, 3);
                int gen_param_2 = LuaAPI.xlua_tointeger(L, 4);
                int gen_param_3 = LuaAPI.xlua_tointeger(L, 5);
                int gen_param_4 = LuaAPI.xlua_tointeger(L, 6);
                float gen_param_5 = (float)LuaAPI.lua_tonumber(L, 7);
                
                gen_to_be_invoked.UpdateMesh( gen_param_0, gen_param_1, gen_param_2, gen_param_3, gen_param_4, gen_param_5 );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_mainTexture(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.UI.GridImage gen_to_be_invoked = (Zero.TelnoLio.UI.GridImage)translator.FastGetCSObj(L, 1);
                // The texture is pushed through the translator. No setter is registered, so from
                // Lua it can only be read.
                translator.Push(L, gen_to_be_invoked.mainTexture);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
		
    }
}
