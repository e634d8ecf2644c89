// Stands in for xLua's ObjectTranslator(Pool): C# objects as Lua userdata, and values converted both ways.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public class ObjectTranslatorPool
    {
        public static ObjectTranslatorPool Instance { get; } = new ObjectTranslatorPool();

        // A state's id sits in its extra space, which Lua copies to every coroutine of the state.
        readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();
        int lastId;

        internal ObjectTranslator Add(IntPtr L, LuaEnv env)
        {
            lock (translators)
            {
                IntPtr id = ++lastId;
                Marshal.WriteIntPtr(L - IntPtr.Size, id);
                return translators[id] = new ObjectTranslator(env);
            }
        }

        public ObjectTranslator Find(IntPtr L)
        {
            lock (translators)
                return translators.TryGetValue(Marshal.ReadIntPtr(L - IntPtr.Size), out var t) ? t : null;
        }

        internal void Remove(IntPtr L)
        {
            lock (translators)
                translators.Remove(Marshal.ReadIntPtr(L - IntPtr.Size));
        }
    }

    public partial class ObjectTranslator
    {
        // A pushed object is a userdata of two ints: its slot in objects, and this mark.
        const int Mark = 0x58554C41;
        internal readonly LuaEnv env;
        readonly List<object> objects = new List<object>();
        readonly Stack<int> freeSlots = new Stack<int>();
        readonly Dictionary<object, int> slotOf = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<Type, int> metaRefs = new Dictionary<Type, int>();
        readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
        readonly HashSet<Type> wrapperTried = new HashSet<Type>();
        // One delegate per Lua function (by its address, fixed while the delegate keeps it alive) and type.
        readonly Dictionary<(IntPtr, Type), WeakReference<Delegate>> delegates = new Dictionary<(IntPtr, Type), WeakReference<Delegate>>();
        int pruneAt = 64;
        internal readonly Stack<LuaDLL.lua_CSFunction> creators = new Stack<LuaDLL.lua_CSFunction>();

        internal ObjectTranslator(LuaEnv env)
        {
            this.env = env;
        }

        /// <summary>Pushes f wrapped by the Lua function that raises its error marks.</summary>
        internal void PushFunction(IntPtr L, LuaDLL.lua_CSFunction f)
        {
            LuaAPI.lua_getref(L, env.wrapRef);
            LuaAPI.pushcsfunction(L, f);
            PCall(L, 1, 1);
        }

        void PCall(IntPtr L, int nArgs, int nResults)
        {
            if (LuaAPI.lua_pcall(L, nArgs, nResults, 0) != 0)
                env.ThrowExceptionFromError(LuaAPI.lua_gettop(L) - 1);
        }

        public void PushAny(IntPtr L, object o)
        {
            Push(L, o);
        }

        public void Push(IntPtr L, object o)
        {
            switch (o)
            {
                case null:
                    LuaAPI.lua_pushnil(L);
                    return;
                case string s:
                    LuaAPI.lua_pushstring(L, s);
                    return;
                case bool b:
                    LuaAPI.lua_pushboolean(L, b);
                    return;
                case LuaBase lb:
                    lb.Push(L);
                    return;
                case byte[] bytes:
                    LuaAPI.pushbytes(L, bytes);
                    return;
                // A decimal is pushed here as a Lua number, so any digits beyond a double's
                // precision are lost; xLua instead pushes a decimal as a userdata that holds its
                // exact value.
                case float or double or decimal:
                    LuaAPI.lua_pushnumber(L, Convert.ToDouble(o));
                    return;
            }
            if (o.GetType().IsPrimitive && o is IConvertible)
                LuaAPI.lua_pushinteger(L, Convert.ToInt64(o));
            else
                PushObject(L, o);
        }

        /// <summary>The same reference object pushed again gives the same userdata while Lua holds it.</summary>
        void PushObject(IntPtr L, object o)
        {
            bool byRef = !o.GetType().IsValueType;
            int slot;
            if (byRef && slotOf.TryGetValue(o, out slot))
            {
                LuaAPI.lua_getref(L, env.cacheRef);
                if (LuaAPI.lua_rawgeti(L, -1, slot) == (int)LuaTypes.LUA_TUSERDATA)
                {
                    LuaAPI.lua_remove(L, -2);
                    return;
                }
                LuaAPI.lua_settop(L, -3);
            }
            int meta = MetaRef(L, o.GetType());
            if (freeSlots.Count > 0)
            {
                slot = freeSlots.Pop();
                objects[slot] = o;
            }
            else
            {
                slot = objects.Count;
                objects.Add(o);
            }
            IntPtr p = LuaAPI.lua_newuserdatauv(L, 8, 0);
            Marshal.WriteInt32(p, slot);
            Marshal.WriteInt32(p, 4, Mark);
            LuaAPI.lua_getref(L, meta);
            LuaAPI.lua_setmetatable(L, -2);
            if (byRef)
            {
                slotOf[o] = slot;
                LuaAPI.lua_getref(L, env.cacheRef);
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_rawseti(L, -2, slot);
                LuaAPI.lua_settop(L, -2);
            }
        }

        int SlotAt(IntPtr L, int idx)
        {
            if (LuaAPI.lua_type(L, idx) != LuaTypes.LUA_TUSERDATA || LuaAPI.lua_rawlen(L, idx) != 8)
                return -1;
            IntPtr p = LuaAPI.lua_touserdata(L, idx);
            return Marshal.ReadInt32(p, 4) == Mark ? Marshal.ReadInt32(p) : -1;
        }

        /// <summary>The __gc of a pushed object.</summary>
        int Release(IntPtr L)
        {
            int slot = SlotAt(L, 1);
            if (slot < 0 || objects[slot] == null)
                return 0;
            object o = objects[slot];
            objects[slot] = null;
            freeSlots.Push(slot);
            if (!o.GetType().IsValueType && slotOf.TryGetValue(o, out int s) && s == slot)
                slotOf.Remove(o);
            return 0;
        }

        public object FastGetCSObj(IntPtr L, int idx)
        {
            int slot = SlotAt(L, idx);
            return slot < 0 ? null : objects[slot];
        }

        /// <summary>Calls the wrapper's __Register the first time its type is reached.</summary>
        void TryWrapper(IntPtr L, Type t)
        {
            if (wrapperTried.Add(t) && WrapRegistry.Wrappers.TryGetValue(t, out var register))
            {
                int top = LuaAPI.lua_gettop(L);
                register(L);
                LuaAPI.lua_settop(L, top);
            }
        }

        /// <summary>The metatable of t's objects: the wrapper's, or one dispatching to reflection.</summary>
        int MetaRef(IntPtr L, Type t)
        {
            if (!metaRefs.ContainsKey(t))
                TryWrapper(L, t);
            if (!metaRefs.ContainsKey(t))
            {
                Utils.BeginObjectRegister(t, L, this, 0, 0, 0, 0);
                Utils.EndObjectRegister(t, L, this, null, null, null, null, null);
            }
            return metaRefs[t];
        }

        /// <summary>Pushes t's class table (CS.namespace.Type): the wrapper's, or one reaching statics by reflection.</summary>
        internal void PushClass(IntPtr L, Type t)
        {
            if (!classRefs.ContainsKey(t))
                TryWrapper(L, t);
            if (!classRefs.ContainsKey(t))
            {
                Utils.BeginClassRegister(t, L, null, 0, 0, 0);
                Utils.EndClassRegister(t, L, this);
            }
            LuaAPI.lua_getref(L, classRefs[t]);
        }

        /// <summary>Ends an object registration: meta, methods, getters and setters are the top four.</summary>
        internal void EndObject(IntPtr L, Type t)
        {
            int b = LuaAPI.lua_gettop(L) - 3;
            LuaAPI.lua_getref(L, env.objMetaRef);
            for (int i = 0; i < 4; i++)
                LuaAPI.lua_pushvalue(L, b + i);
            PCall(L, 4, 0);
            LuaAPI.lua_pushvalue(L, b);
            metaRefs[t] = LuaAPI.luaL_ref(L, LuaAPI.LUA_REGISTRYINDEX);
            LuaAPI.lua_settop(L, b - 1);
        }

        /// <summary>Ends a class registration: class, meta, getters and setters are the top four.</summary>
        internal void EndClass(IntPtr L, Type t)
        {
            int b = LuaAPI.lua_gettop(L) - 3;
            var creator = creators.Pop();
            LuaAPI.lua_getref(L, env.clsMetaRef);
            for (int i = 0; i < 4; i++)
                LuaAPI.lua_pushvalue(L, b + i);
            PushObject(L, t);
            if (creator != null)
                PushFunction(L, creator);
            else
                LuaAPI.lua_pushnil(L);
            PCall(L, 6, 0);
            LuaAPI.lua_pushvalue(L, b);
            classRefs[t] = LuaAPI.luaL_ref(L, LuaAPI.LUA_REGISTRYINDEX);
            LuaAPI.lua_settop(L, b - 1);
        }

        internal object[] PopValues(IntPtr L, int errFunc, int oldTop)
        {
            var values = new object[LuaAPI.lua_gettop(L) - errFunc];
            for (int i = 0; i < values.Length; i++)
                values[i] = GetObject(L, errFunc + 1 + i, typeof(object));
            LuaAPI.lua_settop(L, oldTop);
            return values;
        }

        public void Get<T>(IntPtr L, int idx, out T v)
        {
            object o = GetObject(L, idx, typeof(T));
            v = o == null ? default(T) : (T)o;
        }

        public T GetDelegate<T>(IntPtr L, int idx) where T : class
        {
            return GetObject(L, idx, typeof(T)) as T;
        }

        public bool Assignable<T>(IntPtr L, int idx)
        {
            return Assignable(L, idx, typeof(T));
        }

        internal bool Assignable(IntPtr L, int idx, Type type)
        {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            bool any = t == typeof(object);
            switch (LuaAPI.lua_type(L, idx))
            {
                case LuaTypes.LUA_TNONE:
                case LuaTypes.LUA_TNIL:
                    return !type.IsValueType || t != type;
                case LuaTypes.LUA_TNUMBER:
                    return any || t.IsEnum || t == typeof(decimal) || (t.IsPrimitive && t != typeof(bool) && t != typeof(IntPtr) && t != typeof(UIntPtr));
                case LuaTypes.LUA_TSTRING:
                    return any || t == typeof(string) || t == typeof(byte[]);
                case LuaTypes.LUA_TBOOLEAN:
                    return any || t == typeof(bool);
                case LuaTypes.LUA_TTABLE:
                    return any || t == typeof(LuaTable) || t.IsArray || IsList(t) || (t.IsValueType && !t.IsPrimitive && !t.IsEnum);
                case LuaTypes.LUA_TFUNCTION:
                    return any || t == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(t);
                case LuaTypes.LUA_TUSERDATA:
                    return t.IsInstanceOfType(FastGetCSObj(L, idx));
            }
            return false;
        }

        /// <summary>
        /// The value at idx as type: numbers (truncated for integer types), enums from numbers or
        /// names, tables as LuaTable, arrays, lists or structs filled by field name, functions as LuaFunction
        /// or delegates through DelegateBridge, pushed objects as themselves; nil gives null.
        /// </summary>
        public object GetObject(IntPtr L, int idx, Type type)
        {
            idx = LuaAPI.lua_absindex(L, idx);
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            switch (LuaAPI.lua_type(L, idx))
            {
                case LuaTypes.LUA_TNUMBER:
                    return FromNumber(L, idx, t);
                case LuaTypes.LUA_TSTRING:
                    if (t == typeof(byte[]))
                        return LuaAPI.tobytes(L, idx);
                    return t.IsEnum ? Enum.Parse(t, LuaAPI.lua_tostring(L, idx)) : LuaAPI.lua_tostring(L, idx);
                case LuaTypes.LUA_TBOOLEAN:
                    return LuaAPI.lua_toboolean(L, idx);
                case LuaTypes.LUA_TTABLE:
                    return FromTable(L, idx, t);
                case LuaTypes.LUA_TFUNCTION:
                    if (typeof(Delegate).IsAssignableFrom(t))
                        return ToDelegate(L, idx, t);
                    return new LuaFunction(Ref(L, idx), env);
                case LuaTypes.LUA_TUSERDATA:
                    return FastGetCSObj(L, idx);
            }
            return null;
        }

        int Ref(IntPtr L, int idx)
        {
            LuaAPI.lua_pushvalue(L, idx);
            return LuaAPI.luaL_ref(L, LuaAPI.LUA_REGISTRYINDEX);
        }

        static object FromNumber(IntPtr L, int idx, Type t)
        {
            bool isInt = LuaAPI.lua_isinteger(L, idx) != 0;
            double d = LuaAPI.lua_tonumber(L, idx);
            long l = isInt ? LuaAPI.lua_tointegerx(L, idx, IntPtr.Zero) : (long)d;
            if (t.IsEnum)
                return Enum.ToObject(t, l);
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Single: return (float)d;
                case TypeCode.Double: return d;
                case TypeCode.Decimal: return (decimal)d;
                case TypeCode.String: return LuaAPI.lua_tostring(L, idx);
                case TypeCode.Object: return isInt ? l : (object)d;
                case TypeCode.Boolean: return null;
            }
            return Convert.ChangeType(l, t);
        }

        object FromTable(IntPtr L, int idx, Type t)
        {
            if (t.IsArray || IsList(t))
            {
                Type e = ElementOf(t);
                var array = Array.CreateInstance(e, (int)LuaAPI.lua_rawlen(L, idx));
                for (int i = 0; i < array.Length; i++)
                {
                    LuaAPI.lua_rawgeti(L, idx, i + 1);
                    object v = GetObject(L, -1, e);
                    if (v != null)
                        array.SetValue(v, i);
                    LuaAPI.lua_settop(L, -2);
                }
                return t.IsArray ? array : Activator.CreateInstance(t, array);
            }
            if (t.IsValueType && !t.IsPrimitive && !t.IsEnum)
            {
                object o = Activator.CreateInstance(t);
                foreach (var f in t.GetFields())
                {
                    if (f.IsStatic)
                        continue;
                    LuaAPI.lua_pushstring(L, f.Name);
                    LuaAPI.lua_rawget(L, idx);
                    object v = GetObject(L, -1, f.FieldType);
                    if (v != null)
                        f.SetValue(o, v);
                    LuaAPI.lua_settop(L, -2);
                }
                return o;
            }
            return new LuaTable(Ref(L, idx), env);
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>The element type of an array or generic list; object for other lists.</summary>
        static Type ElementOf(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
        }

        /// <summary>
        /// A Lua function as a delegate of type t: the one made before for the same function and type
        /// while it lives, else one by the game's DelegateBridge, else one made here that calls the
        /// function and converts its first result to t's return type.
        /// </summary>
        Delegate ToDelegate(IntPtr L, int idx, Type t)
        {
            var key = (LuaAPI.lua_topointer(L, idx), t);
            if (delegates.TryGetValue(key, out var weak) && weak.TryGetTarget(out Delegate d))
                return d;
            if (WrapRegistry.BridgeFactory == null)
                throw new InvalidOperationException("no DelegateBridge was handed to WrapRegistry");
            var bridge = WrapRegistry.BridgeFactory(Ref(L, idx), env);
            d = bridge.GetDelegateByType(t);
            if (d == null)
            {
                bridge.Dispose();
                var invoke = t.GetMethod("Invoke");
                var ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
                var args = Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object))));
                Expression call = Expression.Call(Expression.Constant(new LuaFunction(Ref(L, idx), env)),
                    typeof(LuaFunction).GetMethod(nameof(LuaFunction.Invoke), BindingFlags.NonPublic | BindingFlags.Instance),
                    Expression.Constant(invoke.ReturnType), args);
                if (invoke.ReturnType != typeof(void))
                    call = Expression.Convert(call, invoke.ReturnType);
                d = Expression.Lambda(t, call, ps).Compile();
            }
            if (delegates.Count >= pruneAt)
            {
                foreach (var dead in delegates.Where(e => !e.Value.TryGetTarget(out _)).Select(e => e.Key).ToList())
                    delegates.Remove(dead);
                pruneAt = Math.Max(64, delegates.Count * 2);
            }
            delegates[key] = new WeakReference<Delegate>(d);
            return d;
        }
    }
}
