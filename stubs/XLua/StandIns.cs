// Stand-ins for the native pbc, lpeg and luasocket modules: each opens a plain, empty module table (no protobuf, lpeg or socket engine).
using System;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    static class StandIns
    {
        internal static int OpenPlain(IntPtr L)
        {
            LuaAPI.lua_createtable(L, 0, 0);
            return 1;
        }
    }

    public static class StaticLuaCallbacks
    {
        public static int LoadSocketCore(IntPtr L)
        {
            return StandIns.OpenPlain(L);
        }
    }
}
