// Stands in for xLua's attributes and enums named by the game code and the wrappers.
using System;

namespace XLua
{
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    public enum GenFlag
    {
        No = 0,
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    public class LuaCallCSharpAttribute : Attribute
    {
        /// <summary>
        /// The flag is dropped; xLua's attribute stores it and exposes it as Flag.
        /// </summary>
        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
        }
    }

    public class CSharpCallLuaAttribute : Attribute
    {
    }

    public class ReflectionUseAttribute : Attribute
    {
    }
}
