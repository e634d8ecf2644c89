/*
 * Makes the UnityEngine.ShadowProjection enum reachable from Lua as a table of its two named
 * members and a __CastFrom function, which accepts either an integer or one of those names.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class UnityEngineShadowProjectionWrap
    {
        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(typeof(UnityEngine.ShadowProjection), L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(typeof(UnityEngine.ShadowProjection), L, translator, null, null, null, null, null);
            // 3 counts the class entries registered below: CloseFit, StableFit and __CastFrom.
            Utils.BeginClassRegister(typeof(UnityEngine.ShadowProjection), L, null, 3, 0, 0);
            Utils.RegisterObject(L, translator, -4, "CloseFit", UnityEngine.ShadowProjection.CloseFit);
            Utils.RegisterObject(L, translator, -4, "StableFit", UnityEngine.ShadowProjection.StableFit);
            
            Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(typeof(UnityEngine.ShadowProjection), L, translator);
        }

        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            // A number is read as an integer and cast straight to the enum, without matching it
            // against the names.
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                translator.PushUnityEngineShadowProjection(L, (UnityEngine.ShadowProjection)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                // Strings must match a member name exactly; any other string raises a Lua error
                // instead of producing a value.
                if(LuaAPI.xlua_is_eq_str(L, 1, "CloseFit"))
                {
                    translator.PushUnityEngineShadowProjection(L, UnityEngine.ShadowProjection.CloseFit);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "StableFit"))
                {
                    translator.PushUnityEngineShadowProjection(L, UnityEngine.ShadowProjection.StableFit);
                }
                else 
                {
                    return LuaAPI.luaL_error(L, "invalid string for UnityEngine.ShadowProjection!");
                }
            }
            else
            {
                // nil, booleans, tables and userdata all end here, and the message includes the
                // Lua type that was received.
                return LuaAPI.luaL_error(L, "invalid lua type for UnityEngine.ShadowProjection! Expect number or string, got + " + lua_type);
            }

            return 1;
        }
    }
}
