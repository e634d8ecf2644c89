// Stands in for xLua's reflection access: members of types without a wrapper, reached by name from Lua.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public partial class ObjectTranslator
    {
        const BindingFlags Instance = BindingFlags.Public | BindingFlags.Instance;
        const BindingFlags Static = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

        /// <summary>The raw C# helpers the bootstrap chunk of LuaEnv wraps.</summary>
        internal Dictionary<string, LuaDLL.lua_CSFunction> Helpers()
        {
            return new Dictionary<string, LuaDLL.lua_CSFunction>
            {
                ["gc"] = Release,
                ["eq"] = L => { LuaAPI.lua_pushboolean(L, Equals(FastGetCSObj(L, 1), FastGetCSObj(L, 2))); return 1; },
                ["tostring"] = L => { LuaAPI.lua_pushstring(L, FastGetCSObj(L, 1)?.ToString() ?? "null"); return 1; },
                ["get"] = L => Member(L, FastGetCSObj(L, 1), Instance),
                ["set"] = L => SetMember(L, FastGetCSObj(L, 1), Instance),
                ["sget"] = L => Member(L, null, Static),
                ["sset"] = L => SetMember(L, null, Static),
                ["new"] = L => { var t = (Type)FastGetCSObj(L, 1); return Call(L, t.GetConstructors(), 2, null, t.FullName); },
                ["type"] = FindType,
                ["search"] = L => env.Search(L),
            };
        }

        int FindType(IntPtr L)
        {
            string name = LuaAPI.lua_tostring(L, 1);
            Type t;
            lock (typesByName)
            {
                if (!typesByName.TryGetValue(name, out t))
                {
                    t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
                    if (t != null)
                        typesByName[name] = t;
                }
            }
            if (t == null)
                return 0;
            PushClass(L, t);
            return 1;
        }

        /// <summary>
        /// o[k] (or a class's static k when o is null; the class table passes its Type at slot 1):
        /// a method gives a function and true (to be cached), a property or field its value, a
        /// nested type its class table, an integer key on a list its element.
        /// </summary>
        int Member(IntPtr L, object o, BindingFlags flags)
        {
            Type t = o == null ? (Type)FastGetCSObj(L, 1) : o.GetType();
            if (o is IList list && LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER)
            {
                Push(L, list[LuaAPI.xlua_tointeger(L, 2)]);
                return 1;
            }
            string name = LuaAPI.lua_tostring(L, 2);
            MethodBase[] methods = t.GetMethods(flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
            if (methods.Length > 0)
            {
                bool isStatic = o == null;
                PushFunction(L, L2 => Call(L2, methods, isStatic ? 1 : 2, isStatic ? null : FastGetCSObj(L2, 1), t.FullName + "." + name));
                LuaAPI.lua_pushboolean(L, true);
                return 2;
            }
            MemberInfo v = Own(t, name, flags, x => x is FieldInfo || ((PropertyInfo)x).GetIndexParameters().Length == 0);
            Type nested = o == null ? t.GetNestedType(name) : null;
            if (v is PropertyInfo p)
                Push(L, p.GetValue(o));
            else if (v is FieldInfo f)
                Push(L, f.GetValue(o));
            else if (nested != null)
                PushClass(L, nested);
            else
                return 0;
            return 1;
        }

        int SetMember(IntPtr L, object o, BindingFlags flags)
        {
            Type t = o == null ? (Type)FastGetCSObj(L, 1) : o.GetType();
            if (o is IList list && LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER)
            {
                list[LuaAPI.xlua_tointeger(L, 2)] = Arg(L, 3, ElementOf(t));
                return 0;
            }
            string name = LuaAPI.lua_tostring(L, 2);
            MemberInfo v = Own(t, name, flags, x => x is PropertyInfo p ? p.CanWrite : !((FieldInfo)x).IsLiteral && !((FieldInfo)x).IsInitOnly);
            if (v is PropertyInfo p)
                p.SetValue(o, Arg(L, 3, p.PropertyType));
            else if (v is FieldInfo f)
                f.SetValue(o, Arg(L, 3, f.FieldType));
            else
                return LuaAPI.luaL_error(L, t.FullName + " has no writable member " + name);
            return 0;
        }

        /// <summary>The property or field named name that fits, declared nearest to t: t's own hides an inherited one.</summary>
        static MemberInfo Own(Type t, string name, BindingFlags flags, Func<MemberInfo, bool> fits)
        {
            for (; t != null; t = t.BaseType)
            {
                var m = t.GetMember(name, MemberTypes.Property | MemberTypes.Field, flags | BindingFlags.DeclaredOnly).FirstOrDefault(fits);
                if (m != null)
                    return m;
            }
            return null;
        }

        object Arg(IntPtr L, int idx, Type t)
        {
            if (!Assignable(L, idx, t))
                throw new ArgumentException("a Lua " + LuaAPI.lua_type(L, idx) + " does not convert to " + t);
            return GetObject(L, idx, t);
        }

        /// <summary>
        /// Calls the first candidate whose parameters take the Lua arguments from slot first on
        /// (out parameters take none, a params array takes the rest, trailing optional parameters
        /// may be left out); pushes its result, then each out and ref value.
        /// </summary>
        int Call(IntPtr L, MethodBase[] candidates, int first, object target, string name)
        {
            int n = LuaAPI.lua_gettop(L) - first + 1;
            foreach (var m in candidates)
            {
                var ps = m.GetParameters();
                var args = Args(L, ps, first, first + n);
                if (args == null)
                    continue;
                object ret;
                try
                {
                    ret = m is ConstructorInfo c ? c.Invoke(args) : m.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    return LuaAPI.luaL_error(L, "c# exception:" + e.InnerException);
                }
                int pushed = 0;
                if (!(m is MethodInfo mi && mi.ReturnType == typeof(void)))
                {
                    Push(L, ret);
                    pushed++;
                }
                for (int i = 0; i < ps.Length; i++)
                {
                    if (ps[i].ParameterType.IsByRef)
                    {
                        Push(L, args[i]);
                        pushed++;
                    }
                }
                return pushed;
            }
            var type = first == 2 && target == null ? (Type)FastGetCSObj(L, 1) : null;
            if (n == 0 && type != null && type.IsValueType)
            {
                Push(L, Activator.CreateInstance(type));
                return 1;
            }
            return LuaAPI.luaL_error(L, "invalid arguments to " + name);
        }

        /// <summary>The arguments for ps from the Lua values in slots first to end - 1, or null when they do not fit.</summary>
        object[] Args(IntPtr L, ParameterInfo[] ps, int first, int end)
        {
            var args = new object[ps.Length];
            int k = first;
            for (int i = 0; i < ps.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                if (pt.IsByRef && ps[i].IsOut)
                    continue;
                if (pt.IsByRef)
                    pt = pt.GetElementType();
                if (i == ps.Length - 1 && pt.IsArray && ps[i].IsDefined(typeof(ParamArrayAttribute)))
                {
                    Type e = pt.GetElementType();
                    var rest = Array.CreateInstance(e, end - k);
                    for (int j = 0; j < rest.Length; j++, k++)
                    {
                        if (!Assignable(L, k, e))
                            return null;
                        rest.SetValue(GetObject(L, k, e), j);
                    }
                    args[i] = rest;
                }
                else if (k < end && Assignable(L, k, pt))
                    args[i] = GetObject(L, k++, pt);
                else if (k >= end && ps[i].IsOptional)
                    args[i] = ps[i].DefaultValue;
                else
                    return null;
            }
            return k == end ? args : null;
        }
    }
}
