// Stands in for xLua's LuaEnv: one native Lua 5.4 state with the CS table, custom loaders and builtins.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        public delegate byte[] CustomLoader(ref string filepath);

        // Runs once per state with the error mark and the raw C# helpers; returns the Lua-side helpers.
        const string Bootstrap = @"
local S, f = ...
local error, select, rawset, setmetatable = error, select, rawset, setmetatable
local function chk(...)
    if ... == S then error((select(2, ...)), 0) end
    return ...
end
local function wrap(c) return function(...) return chk(c(...)) end end
local h = {}
for k, c in pairs(f) do h[k] = wrap(c) end
table.insert(package.searchers, 2, h.search)
local function ns(path)
    return setmetatable({}, {__index = function(t, k)
        local name = path and (path .. '.' .. k) or k
        local v = h.type(name) or ns(name)
        rawset(t, k, v)
        return v
    end})
end
CS = ns(nil)
local types = {}
function typeof(cls) return types[cls] end
return {
    wrap = wrap,
    cache = setmetatable({}, {__mode = 'v'}),
    err = function(e) return debug.traceback(tostring(e), 2) end,
    get = function(t, k) return t[k] end,
    set = function(t, k, v) t[k] = v end,
    obj = function(meta, methods, getters, setters)
        meta.__index = function(o, k)
            local m = methods[k]
            if m ~= nil then return m end
            local g = getters[k]
            if g ~= nil then return g(o) end
            local v, keep = h.get(o, k)
            if keep then methods[k] = v end
            return v
        end
        meta.__newindex = function(o, k, v)
            local s = setters[k]
            if s ~= nil then s(o, v) else h.set(o, k, v) end
        end
        meta.__gc, meta.__eq, meta.__tostring = f.gc, h.eq, h.tostring
    end,
    cls = function(cls, meta, getters, setters, T, new)
        types[cls] = T
        meta.__index = function(t, k)
            local g = getters[k]
            if g ~= nil then return g() end
            local v, keep = h.sget(T, k)
            if keep then rawset(t, k, v) end
            return v
        end
        meta.__newindex = function(t, k, v)
            local s = setters[k]
            if s ~= nil then s(v) else h.sset(T, k, v) end
        end
        meta.__call = new or function(t, ...) return h.new(T, ...) end
        setmetatable(cls, meta)
    end,
}";

        public IntPtr rawL;
        public ObjectTranslator translator;
        internal int errorFuncRef, wrapRef, cacheRef, getRef, setRef, objMetaRef, clsMetaRef;
        readonly List<CustomLoader> loaders = new List<CustomLoader>();
        readonly ConcurrentQueue<int> releasedRefs = new ConcurrentQueue<int>();
        bool disposed;

        public LuaTable Global { get; private set; }

        public LuaEnv()
        {
            rawL = LuaAPI.luaL_newstate();
            LuaAPI.luaL_openlibs(rawL);
            translator = ObjectTranslatorPool.Instance.Add(rawL, this);
            IntPtr L = rawL;
            if (LuaAPI.loadbuffer(L, Encoding.UTF8.GetBytes(Bootstrap), "=xlua") != 0)
                ThrowExceptionFromError(0);
            LuaAPI.lua_pushlightuserdata(L, LuaAPI.ErrorMark);
            LuaAPI.lua_createtable(L, 0, 12);
            foreach (var kv in translator.Helpers())
            {
                LuaAPI.lua_pushstring(L, kv.Key);
                LuaAPI.pushcsfunction(L, kv.Value);
                LuaAPI.lua_rawset(L, -3);
            }
            if (LuaAPI.lua_pcall(L, 2, 1, 0) != 0)
                ThrowExceptionFromError(0);
            wrapRef = Field("wrap");
            cacheRef = Field("cache");
            errorFuncRef = Field("err");
            getRef = Field("get");
            setRef = Field("set");
            objMetaRef = Field("obj");
            clsMetaRef = Field("cls");
            LuaAPI.lua_settop(L, 0);
            LuaAPI.lua_rawgeti(L, LuaAPI.LUA_REGISTRYINDEX, LuaAPI.LUA_RIDX_GLOBALS);
            Global = new LuaTable(LuaAPI.luaL_ref(L, LuaAPI.LUA_REGISTRYINDEX), this);
        }

        int Field(string name)
        {
            LuaAPI.lua_pushstring(rawL, name);
            LuaAPI.lua_rawget(rawL, -2);
            return LuaAPI.luaL_ref(rawL, LuaAPI.LUA_REGISTRYINDEX);
        }

        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            IntPtr L = rawL;
            int oldTop = LuaAPI.lua_gettop(L);
            int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
            if (LuaAPI.loadbuffer(L, Encoding.UTF8.GetBytes(chunk), chunkName) != 0)
                ThrowExceptionFromError(oldTop);
            if (env != null)
            {
                env.Push(L);
                LuaAPI.lua_setupvalue(L, -2, 1);
            }
            if (LuaAPI.lua_pcall(L, 0, LuaAPI.LUA_MULTRET, errFunc) != 0)
                ThrowExceptionFromError(oldTop);
            return translator.PopValues(L, errFunc, oldTop);
        }

        public void AddLoader(CustomLoader loader)
        {
            loaders.Add(loader);
        }

        /// <summary>The builtin goes to package.preload, so require(name) opens it.</summary>
        public void AddBuildin(string name, LuaDLL.lua_CSFunction initer)
        {
            // Any delegate is accepted, and a repeated name overwrites the earlier one; xLua's
            // AddBuildin throws unless initer is static with MonoPInvokeCallback, and its
            // Dictionary.Add throws on a duplicate name.
            IntPtr L = rawL;
            int top = LuaAPI.lua_gettop(L);
            LuaAPI.lua_rawgeti(L, LuaAPI.LUA_REGISTRYINDEX, LuaAPI.LUA_RIDX_GLOBALS);
            LuaAPI.lua_pushstring(L, "package");
            LuaAPI.lua_rawget(L, -2);
            LuaAPI.lua_pushstring(L, "preload");
            LuaAPI.lua_rawget(L, -2);
            LuaAPI.lua_pushstring(L, name);
            translator.PushFunction(L, initer);
            LuaAPI.lua_rawset(L, -3);
            LuaAPI.lua_settop(L, top);
        }

        /// <summary>The package.searchers entry that asks the custom loaders.</summary>
        internal int Search(IntPtr L)
        {
            string name = LuaAPI.lua_tostring(L, 1);
            foreach (var loader in loaders)
            {
                string path = name;
                byte[] bytes = loader(ref path);
                if (bytes == null)
                    continue;
                if (LuaAPI.loadbuffer(L, bytes, "@" + path) != 0)
                    return LuaAPI.luaL_error(L, "error loading module '" + name + "' from custom loader: " + LuaAPI.lua_tostring(L, -1));
                LuaAPI.lua_pushstring(L, path);
                return 2;
            }
            LuaAPI.lua_pushstring(L, "\n\tno custom loader for '" + name + "'");
            return 1;
        }

        /// <summary>Called from finalizers too: the reference is released on the next Tick.</summary>
        internal void ReleaseRef(int reference)
        {
            if (!disposed)
                releasedRefs.Enqueue(reference);
        }

        public void Tick()
        {
            while (!disposed && releasedRefs.TryDequeue(out int r))
                LuaAPI.luaL_unref(rawL, LuaAPI.LUA_REGISTRYINDEX, r);
        }

        public void Dispose()
        {
            // Disposing never refuses here; xLua's Dispose throws InvalidOperationException while
            // C# delegates bound to Lua functions are still alive.
            if (disposed)
                return;
            Tick();
            disposed = true;
            LuaAPI.lua_close(rawL);
            ObjectTranslatorPool.Instance.Remove(rawL);
            rawL = IntPtr.Zero;
        }

        /// <summary>Takes the error value at the top, restores the stack to oldTop and throws.</summary>
        public void ThrowExceptionFromError(int oldTop)
        {
            string msg = LuaAPI.lua_tostring(rawL, -1) ?? "error object is a " + LuaAPI.lua_type(rawL, -1) + " value";
            LuaAPI.lua_settop(rawL, oldTop);
            // This throws a plain Exception; xLua throws LuaException, or rethrows the error value
            // itself when that value is a C# exception.
            throw new Exception(msg);
        }
    }
}
