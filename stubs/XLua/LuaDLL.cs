// Stands in for xLua's LuaDLL: the Lua C API the wrappers call, on KeraLua's native Lua 5.4 (lua54).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace XLua
{
    public class LuaDLL
    {
        public delegate int lua_CSFunction(IntPtr L);

        public static unsafe class Lua
        {
            /// <summary>
            /// All imports come from stock Lua 5.4; xLua imports from its own native xlua library,
            /// where the xlua_ helpers below are native exports rather than C#.
            /// </summary>
            const string DLL = "lua54";
            internal const int LUA_REGISTRYINDEX = -1000000 - 1000;
            internal const int LUA_RIDX_GLOBALS = 2;
            internal const int LUA_MULTRET = -1;

            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr luaL_newstate();
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void luaL_openlibs(IntPtr L);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_close(IntPtr L);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_gettop(IntPtr L);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_settop(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_absindex(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_rotate(IntPtr L, int idx, int n);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushvalue(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_checkstack(IntPtr L, int n);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_type")] static extern int lua_type_(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] static extern double lua_tonumberx(IntPtr L, int idx, IntPtr isnum);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern long lua_tointegerx(IntPtr L, int idx, IntPtr isnum);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_isinteger(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_toboolean")] static extern int lua_toboolean_(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] static extern byte* lua_tolstring(IntPtr L, int idx, out UIntPtr len);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_touserdata(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_topointer(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern ulong lua_rawlen(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushnil(IntPtr L);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushnumber(IntPtr L, double n);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushinteger(IntPtr L, long n);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] static extern IntPtr lua_pushlstring(IntPtr L, byte* s, UIntPtr len);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_pushboolean")] static extern void lua_pushboolean_(IntPtr L, int b);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushlightuserdata(IntPtr L, IntPtr p);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_createtable(IntPtr L, int narr, int nrec);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_rawget(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_rawset(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_rawgeti(IntPtr L, int idx, long n);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_rawseti(IntPtr L, int idx, long n);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_next(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_setmetatable(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_newuserdatauv(IntPtr L, UIntPtr size, int nuv);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int luaL_ref(IntPtr L, int t);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void luaL_unref(IntPtr L, int t, int r);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] static extern int luaL_loadbufferx(IntPtr L, byte* buf, UIntPtr size, byte[] name, IntPtr mode);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int errfunc, IntPtr ctx, IntPtr k);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_setupvalue(IntPtr L, int funcindex, int n);

            /// <summary>
            /// Marks a C# function's error: luaL_error pushes it and the message, and the Lua-side
            /// wrapper of every C# function raises the message (a longjmp across managed frames hangs).
            /// </summary>
            internal static readonly IntPtr ErrorMark = Marshal.AllocHGlobal(1);

            public static int luaL_error(IntPtr L, string msg)
            {
                lua_pushlightuserdata(L, ErrorMark);
                lua_pushstring(L, msg);
                return 2;
            }

            public static LuaTypes lua_type(IntPtr L, int idx) { return (LuaTypes)lua_type_(L, idx); }
            public static bool lua_isnil(IntPtr L, int idx) { return lua_type_(L, idx) == 0; }
            public static double lua_tonumber(IntPtr L, int idx) { return lua_tonumberx(L, idx, IntPtr.Zero); }
            public static bool lua_toboolean(IntPtr L, int idx) { return lua_toboolean_(L, idx) != 0; }
            public static void lua_pushboolean(IntPtr L, bool b) { lua_pushboolean_(L, b ? 1 : 0); }
            public static void xlua_pushinteger(IntPtr L, int n) { lua_pushinteger(L, n); }

            /// <summary>Non-integral numbers are truncated (2.7 gives 2).</summary>
            public static int xlua_tointeger(IntPtr L, int idx)
            {
                return lua_isinteger(L, idx) != 0 ? unchecked((int)lua_tointegerx(L, idx, IntPtr.Zero)) : (int)lua_tonumberx(L, idx, IntPtr.Zero);
            }

            internal static byte[] tobytes(IntPtr L, int idx)
            {
                byte* p = lua_tolstring(L, idx, out UIntPtr len);
                return p == null ? null : new ReadOnlySpan<byte>(p, (int)len).ToArray();
            }

            public static string lua_tostring(IntPtr L, int idx)
            {
                byte* p = lua_tolstring(L, idx, out UIntPtr len);
                return p == null ? null : Encoding.UTF8.GetString(p, (int)len);
            }

            public static bool xlua_is_eq_str(IntPtr L, int idx, string s)
            {
                return lua_type_(L, idx) == (int)LuaTypes.LUA_TSTRING && lua_tostring(L, idx) == s;
            }

            public static void lua_pushstring(IntPtr L, string s)
            {
                if (s == null)
                    lua_pushnil(L);
                else
                    pushbytes(L, Encoding.UTF8.GetBytes(s));
            }

            internal static void pushbytes(IntPtr L, byte[] b)
            {
                fixed (byte* p = b)
                    lua_pushlstring(L, p, (UIntPtr)b.Length);
            }

            internal static int loadbuffer(IntPtr L, byte[] chunk, string name)
            {
                fixed (byte* p = chunk)
                    return luaL_loadbufferx(L, p, (UIntPtr)chunk.Length, Encoding.UTF8.GetBytes(name + "\0"), IntPtr.Zero);
            }

            public static int lua_pcall(IntPtr L, int nArgs, int nResults, int errfunc)
            {
                return lua_pcallk(L, nArgs, nResults, errfunc, IntPtr.Zero, IntPtr.Zero);
            }

            public static void lua_getref(IntPtr L, int reference) { lua_rawgeti(L, LUA_REGISTRYINDEX, reference); }

            public static int load_error_func(IntPtr L, int errorFuncRef)
            {
                lua_getref(L, errorFuncRef);
                return lua_gettop(L);
            }

            internal static void lua_remove(IntPtr L, int idx)
            {
                lua_rotate(L, idx, -1);
                lua_settop(L, -2);
            }

            public static int luaopen_cjson(IntPtr L) { return CJson.Open(L, false); }
            public static int luaopen_cjson_safe(IntPtr L) { return CJson.Open(L, true); }
            public static int luaopen_protobuf_c(IntPtr L) { return StandIns.OpenPlain(L); }
            public static int luaopen_lpeg(IntPtr L) { return StandIns.OpenPlain(L); }

            // Every C# function reaches Lua as a closure of Dispatch whose upvalue indexes this list.
            static readonly List<lua_CSFunction> functions = new List<lua_CSFunction>();
            static readonly Dictionary<lua_CSFunction, int> functionIds = new Dictionary<lua_CSFunction, int>();

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvCdecl) })]
            static int Dispatch(IntPtr L)
            {
                try
                {
                    return functions[(int)lua_tointegerx(L, LUA_REGISTRYINDEX - 1, IntPtr.Zero)](L);
                }
                catch (Exception e)
                {
                    return luaL_error(L, "c# exception:" + e);
                }
            }

            /// <summary>Pushes f as a raw C function (a C# error comes back as the error mark).</summary>
            internal static void pushcsfunction(IntPtr L, lua_CSFunction f)
            {
                int id;
                lock (functions)
                {
                    if (!functionIds.TryGetValue(f, out id))
                    {
                        id = functions.Count;
                        functions.Add(f);
                        functionIds[f] = id;
                    }
                }
                lua_pushinteger(L, id);
                lua_pushcclosure(L, (IntPtr)(delegate* unmanaged[Cdecl]<IntPtr, int>)&Dispatch, 1);
            }
        }
    }
}
