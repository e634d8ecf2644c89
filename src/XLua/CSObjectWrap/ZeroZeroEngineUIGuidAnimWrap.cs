/*
 * Exposes GuidAnim to xLua. __Register builds an object metatable with two instance methods, plus
 * a class table whose call runs __CreateInstance. Each callback finds the translator for the Lua
 * state, reads self from stack slot 1, converts the remaining slots, calls the C# member and
 * returns the number of values it pushed. Every callback catches C# exceptions and raises them as
 * Lua errors carrying the exception text, so the failure shows up in the calling script.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    /// <summary> 导引动画的 Lua 绑定 </summary>
    public class ZeroZeroEngineUIGuidAnimWrap
    {
        public static void __Register(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            var type = typeof(Zero.TelnoLio.UI.GuidAnim);
            // The trailing numbers are the metamethod, method, getter and setter counts, here 0,
            // 2, 0, 0, matching the two RegisterFunc calls that follow.
            Utils.BeginObjectRegister(type, L, translator, 0, 2, 0, 0, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "BeginDrag", new LuaCSFunction(_m_BeginDrag));
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Stop", new LuaCSFunction(_m_Stop));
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
                // Calling the class table from Lua passes the class itself as the first stack
                // value, so a count of 1 means the script gave no arguments; any other count falls
                // through to the error below.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    var instance = new Zero.TelnoLio.UI.GuidAnim();
                    translator.Push(L, instance);
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }

            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.UI.GuidAnim constructor!");
        }

        /// <summary> 开始一次拖拽，时长参数可省略（默认 5） </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_BeginDrag(RealStatePtr L)
        {
            try
            {
                var translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (Zero.TelnoLio.UI.GuidAnim)translator.FastGetCSObj(L, 1);
                var paramCount = LuaAPI.lua_gettop(L);
                Vector3 beginDragPosion, finallyPosition;

                // The four-value form is self, two Vector3s and a number. Example:
                // anim:BeginDrag(p1, p2, "x") has four values but fails the number test, and since
                // the count is not 3 it ends in the invalid-arguments error.
                if (paramCount == 4 && translator.Assignable<Vector3>(L, 2) && translator.Assignable<Vector3>(L, 3) &&
                    LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TNUMBER)
                {
                    translator.Get(L, 2, out beginDragPosion);
                    translator.Get(L, 3, out finallyPosition);
                    var durationMilliseconds = LuaAPI.xlua_tointeger(L, 4);
                    self.BeginDrag(beginDragPosion, finallyPosition, durationMilliseconds);
                    return 0;
                }

                if (paramCount == 3 && translator.Assignable<Vector3>(L, 2) && translator.Assignable<Vector3>(L, 3))
                {
                    translator.Get(L, 2, out beginDragPosion);
                    translator.Get(L, 3, out finallyPosition);
                    // Without the third argument the duration is fixed at 5, so anim:BeginDrag(p1,
                    // p2) behaves like anim:BeginDrag(p1, p2, 5).
                    self.BeginDrag(beginDragPosion, finallyPosition, 5);
                    return 0;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }

            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.UI.GuidAnim.BeginDrag!");
        }

        /// <summary> 停止动画 </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_Stop(RealStatePtr L)
        {
            try
            {
                var translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (Zero.TelnoLio.UI.GuidAnim)translator.FastGetCSObj(L, 1);
                // No argument count is checked, so any values after self are ignored.
                self.Stop();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
    }
}
