/*
 * Exposes the UnityEngine.BlendWeights enum to Lua. __Register builds a class table that holds
 * each named member and a __CastFrom converter. __CastFrom turns a Lua number or a member-name
 * string into the enum value and pushes it back onto the Lua stack. No instance members are
 * registered, so the zero counts and null tables in the object registration each stand for an
 * empty set.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class UnityEngineBlendWeightsWrap
    {
        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(typeof(UnityEngine.BlendWeights), L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(typeof(UnityEngine.BlendWeights), L, translator, null, null, null, null, null);
            // The 4 is the number of class entries stored next: three named members plus
            // __CastFrom. It has to change whenever an entry is added or removed.
            Utils.BeginClassRegister(typeof(UnityEngine.BlendWeights), L, null, 4, 0, 0);
            // Every entry is stored through slot -4, counted from the stack top, so nothing may be
            // pushed between BeginClassRegister and EndClassRegister.
            Utils.RegisterObject(L, translator, -4, "OneBone", UnityEngine.BlendWeights.OneBone);
            Utils.RegisterObject(L, translator, -4, "TwoBones", UnityEngine.BlendWeights.TwoBones);
            Utils.RegisterObject(L, translator, -4, "FourBones", UnityEngine.BlendWeights.FourBones);
            
            Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(typeof(UnityEngine.BlendWeights), L, translator);
        }

        
        /// <summary>
        /// The attribute lets this static method be passed to native Lua as a callback in AOT
        /// builds such as IL2CPP.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                translator.PushUnityEngineBlendWeights(L, (UnityEngine.BlendWeights)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if(LuaAPI.xlua_is_eq_str(L, 1, "OneBone"))
                {
                    translator.PushUnityEngineBlendWeights(L, UnityEngine.BlendWeights.OneBone);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "TwoBones"))
                {
                    translator.PushUnityEngineBlendWeights(L, UnityEngine.BlendWeights.TwoBones);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "FourBones"))
                {
                    translator.PushUnityEngineBlendWeights(L, UnityEngine.BlendWeights.FourBones);
                }
                else 
                {
                    return LuaAPI.luaL_error(L, "invalid string for UnityEngine.BlendWeights!");
                }
            }
            else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for UnityEngine.BlendWeights! Expect number or string, got + " + lua_type);
            }

            // Exactly one value, the converted enum, is left on the stack as the result.
            return 1;
        }
    }
}
