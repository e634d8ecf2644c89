/*
 * Exposes IgnoreClick to Lua with a no-argument constructor, reached by calling the class table,
 * and one method. The method callback converts a Vector2 and a Camera from the stack, forwards
 * them to IsRaycastLocationValid and pushes the bool it returns. Exceptions from either callback
 * are raised as Lua errors.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    /// <summary> 忽略点击图形的 Lua 绑定 </summary>
    public class ZeroZeroEngineUIIgnoreClickWrap
    {
        public static void __Register(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            var type = typeof(Zero.TelnoLio.UI.IgnoreClick);
            // The counts are 0 metamethods, 1 method, and no getters or setters.
            Utils.BeginObjectRegister(type, L, translator, 0, 1, 0, 0, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "IsRaycastLocationValid",
                new LuaCSFunction(_m_IsRaycastLocationValid));
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            Utils.BeginClassRegister(type, L, new LuaCSFunction(__CreateInstance), 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int __CreateInstance(RealStatePtr L)
        {
            try
            {
                var translator = ObjectTranslatorPool.Instance.Find(L);
                // One stack value means only the class table, so no constructor arguments were
                // given.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    var instance = new Zero.TelnoLio.UI.IgnoreClick();
                    translator.Push(L, instance);
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }

            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.UI.IgnoreClick constructor!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_IsRaycastLocationValid(RealStatePtr L)
        {
            try
            {
                var translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (Zero.TelnoLio.UI.IgnoreClick)translator.FastGetCSObj(L, 1);
                Vector2 screenPoint;
                // Slot 2 is converted to a Vector2 without an Assignable check, unlike the Vector3
                // checks in the GuidAnim binding.
                translator.Get(L, 2, out screenPoint);
                var eventCamera = (Camera)translator.GetObject(L, 3, typeof(Camera));
                var isValid = self.IsRaycastLocationValid(screenPoint, eventCamera);
                // The C# bool becomes a Lua boolean, and returning 1 tells Lua that one result was
                // pushed.
                LuaAPI.lua_pushboolean(L, isValid);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
    }
}
