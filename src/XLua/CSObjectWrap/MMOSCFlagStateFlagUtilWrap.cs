/*
 * Exposes the static MMO.SC.Flag.StateFlagUtil to Lua. The object tables are registered empty, and
 * the class table gets Init, Hash2ID and ID2Hash plus read and write access to StandID,
 * CityStandID and RideID. Because every member is static, no callback has a receiver: arguments
 * start at slot 1, and an assignment from Lua also puts its new value in slot 1. Exceptions are
 * caught and raised in Lua as errors carrying the exception text.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    public class MMOSCFlagStateFlagUtilWrap
    {
        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);

            System.Type type = typeof(MMO.SC.Flag.StateFlagUtil);
            // All counts are zero and nothing is registered before the end call, so Lua gets no
            // instance members for this type.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);


            Utils.EndObjectRegister(type, L, translator, null, null,
                null, null, null);

            // Three functions, three static getters and three static setters follow; calling the
            // type from Lua goes to __CreateInstance and raises its error.
            Utils.BeginClassRegister(type, L, __CreateInstance, 4, 3, 3);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Init", _m_Init_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Hash2ID", _m_Hash2ID_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ID2Hash", _m_ID2Hash_xlua_st_);
            
			
			
			Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "StandID", _g_get_StandID);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "CityStandID", _g_get_CityStandID);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "RideID", _g_get_RideID);
            
			
			Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "StandID", _s_set_StandID);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "CityStandID", _s_set_CityStandID);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "RideID", _s_set_RideID);
            
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            return LuaAPI.luaL_error(L, "MMO.SC.Flag.StateFlagUtil does not have a constructor!");
        }
		
		
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Init_xlua_st_(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            try {
                
			    // Slot 1 is converted by the translator to a LuaTable, and the LuaTable that Init
			    // returns is pushed back with Push as the single result.
			    LuaTable loadasset = (LuaTable)translator.GetObject(L, 1, typeof(LuaTable));
				
                    
					LuaTable gen_ret = MMO.SC.Flag.StateFlagUtil.Init( loadasset );
                    translator.Push(L, gen_ret);
                    
			    
			    
                return 1;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Hash2ID_xlua_st_(RealStatePtr L)
        {
            // There is no translator lookup here because only integers move, and those go straight
            // through the Lua API.
            try {
                
			    // The initial 0 is overwritten by the call; if Hash2ID throws, the catch raises a
			    // Lua error and nothing is pushed.
			    int __cl_gen_ret = 0;
			    int hash = LuaAPI.xlua_tointeger(L, 1);
				
                    
					__cl_gen_ret = MMO.SC.Flag.StateFlagUtil.Hash2ID( hash );
                    LuaAPI.xlua_pushinteger(L, __cl_gen_ret);
			    
			    
                
                return 1;
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ID2Hash_xlua_st_(RealStatePtr L)
        {
            try {
                
			    int __cl_gen_ret = 0;
			    // Same read as Hash2ID: slot 1 as an integer, with one integer pushed back.
			    int hash = LuaAPI.xlua_tointeger(L, 1);
				
                    
					__cl_gen_ret = MMO.SC.Flag.StateFlagUtil.ID2Hash( hash );
                    LuaAPI.xlua_pushinteger(L, __cl_gen_ret);
			    
			    
                
                return 1;
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
		
        
		
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_StandID(RealStatePtr L)
        {
            try {
                
			    // Reads the static field at call time, so Lua sees any value set from C# or
			    // through the setters below.
			    LuaAPI.xlua_pushinteger(L, MMO.SC.Flag.StateFlagUtil.StandID);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_CityStandID(RealStatePtr L)
        {
            try {
                
			    LuaAPI.xlua_pushinteger(L, MMO.SC.Flag.StateFlagUtil.CityStandID);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_RideID(RealStatePtr L)
        {
            try {
                
			    LuaAPI.xlua_pushinteger(L, MMO.SC.Flag.StateFlagUtil.RideID);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
		
        
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_StandID(RealStatePtr L)
        {
            try {
                
			    // With no instance, the new value sits in slot 1; a value that is not an integer
			    // is converted by xlua_tointeger rather than refused.
			    MMO.SC.Flag.StateFlagUtil.StandID = LuaAPI.xlua_tointeger(L, 1);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_CityStandID(RealStatePtr L)
        {
            try {
                
			    // Works like the StandID setter, but writes CityStandID.
			    MMO.SC.Flag.StateFlagUtil.CityStandID = LuaAPI.xlua_tointeger(L, 1);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_RideID(RealStatePtr L)
        {
            try {
                
			    // Works like the StandID setter, but writes RideID.
			    MMO.SC.Flag.StateFlagUtil.RideID = LuaAPI.xlua_tointeger(L, 1);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }
}
