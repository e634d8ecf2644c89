// Stands in for xLua's LuaBase, LuaTable, LuaFunction and DelegateBridgeBase: C# handles on Lua values.
using System;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public abstract class LuaBase : IDisposable
    {
        protected int luaReference;
        protected LuaEnv luaEnv;
        bool released;

        protected LuaBase(int reference, LuaEnv luaenv)
        {
            luaReference = reference;
            luaEnv = luaenv;
        }

        ~LuaBase()
        {
            Dispose();
        }

        /// <summary>The registry reference is dropped on the env's next Tick.</summary>
        public void Dispose()
        {
            if (!released)
            {
                released = true;
                // An explicit Dispose also waits for Tick here; in xLua only release from the
                // finalizer is queued, and Dispose called from code frees the reference at once.
                luaEnv.ReleaseRef(luaReference);
            }
            GC.SuppressFinalize(this);
        }

        internal void Push(IntPtr L)
        {
            LuaAPI.lua_getref(L, luaReference);
        }

        /// <summary>Calls the Lua helper helperRef with this and args under the error handler; returns the errFunc index.</summary>
        protected int PCall(int helperRef, int nResults, params object[] args)
        {
            IntPtr L = luaEnv.rawL;
            int oldTop = LuaAPI.lua_gettop(L);
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            if (helperRef != 0)
                LuaAPI.lua_getref(L, helperRef);
            Push(L);
            foreach (var a in args)
                luaEnv.translator.PushAny(L, a);
            if (LuaAPI.lua_pcall(L, args.Length + (helperRef != 0 ? 1 : 0), nResults, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(oldTop);
            return errFunc;
        }
    }

    public class LuaTable : LuaBase
    {
        public LuaTable(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        public TValue Get<TValue>(string key)
        {
            return Get<string, TValue>(key);
        }

        public TValue Get<TKey, TValue>(TKey key)
        {
            int errFunc = PCall(luaEnv.getRef, 1, key);
            luaEnv.translator.Get(luaEnv.rawL, -1, out TValue v);
            LuaAPI.lua_settop(luaEnv.rawL, errFunc - 1);
            return v;
        }

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            int errFunc = PCall(luaEnv.setRef, 0, key, value);
            LuaAPI.lua_settop(luaEnv.rawL, errFunc - 1);
        }

        /// <summary>Raw pairs whose key and value convert to TKey and TValue; the others are skipped.</summary>
        public void ForEach<TKey, TValue>(Action<TKey, TValue> action)
        {
            var pairs = new List<KeyValuePair<TKey, TValue>>();
            Pairs(typeof(TKey), typeof(TValue), (L, t) =>
            {
                t.Get(L, -2, out TKey k);
                t.Get(L, -1, out TValue v);
                pairs.Add(new KeyValuePair<TKey, TValue>(k, v));
            });
            foreach (var kv in pairs)
                action(kv.Key, kv.Value);
        }

        public IEnumerable<T> GetKeys<T>()
        {
            var keys = new List<T>();
            Pairs(typeof(T), null, (L, t) =>
            {
                t.Get(L, -2, out T k);
                keys.Add(k);
            });
            return keys;
        }

        void Pairs(Type keyType, Type valueType, Action<IntPtr, ObjectTranslator> take)
        {
            IntPtr L = luaEnv.rawL;
            var t = luaEnv.translator;
            int top = LuaAPI.lua_gettop(L);
            Push(L);
            LuaAPI.lua_pushnil(L);
            while (LuaAPI.lua_next(L, top + 1) != 0)
            {
                if (t.Assignable(L, -2, keyType) && (valueType == null || t.Assignable(L, -1, valueType)))
                    take(L, t);
                LuaAPI.lua_settop(L, -2);
            }
            LuaAPI.lua_settop(L, top);
        }
    }

    public class LuaFunction : LuaBase
    {
        public LuaFunction(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        public object[] Call(params object[] args)
        {
            int errFunc = PCall(0, LuaAPI.LUA_MULTRET, args);
            return luaEnv.translator.PopValues(luaEnv.rawL, errFunc, errFunc - 1);
        }

        /// <summary>Calls with args and gives the first result as type t (nothing for void), for a delegate made at run time.</summary>
        internal object Invoke(Type t, object[] args)
        {
            int errFunc = PCall(0, 1, args);
            object v = t == typeof(void) ? null : luaEnv.translator.GetObject(luaEnv.rawL, -1, t);
            LuaAPI.lua_settop(luaEnv.rawL, errFunc - 1);
            return v ?? (t.IsValueType && t != typeof(void) ? Activator.CreateInstance(t) : null);
        }
    }

    /// <summary>The game's DelegateBridge derives from this; its invokers call the referenced Lua function.</summary>
    public abstract class DelegateBridgeBase : LuaBase
    {
        protected int errorFuncRef;

        protected DelegateBridgeBase(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
            errorFuncRef = luaenv.errorFuncRef;
        }

        public virtual Delegate GetDelegateByType(Type type)
        {
            return null;
        }
    }
}
