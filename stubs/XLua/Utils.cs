// Stands in for xLua's Utils: the register helpers the wrappers' __Register methods call.
using System;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public static class Utils
    {
        // Between Begin and End four tables are open: the object metatable (-4) or class table (CLS_IDX),
        // then the methods (or class metatable), the getters and the setters.
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;
        public const int CLS_IDX = -4;
        public const int CLS_GETTER_IDX = -2;
        public const int CLS_SETTER_IDX = -1;

        static void OpenTables(IntPtr L, int first, int second, int getters, int setters)
        {
            LuaAPI.lua_createtable(L, 0, first);
            LuaAPI.lua_createtable(L, 0, second);
            LuaAPI.lua_createtable(L, 0, getters);
            LuaAPI.lua_createtable(L, 0, setters);
        }

        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count, int getter_count,
            int setter_count, int type_id = -1)
        {
            OpenTables(L, meta_count, method_count, getter_count, setter_count);
        }

        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, LuaDLL.lua_CSFunction csIndexer,
            LuaDLL.lua_CSFunction csNewIndexer, Type base_type, LuaDLL.lua_CSFunction arrayIndexer, LuaDLL.lua_CSFunction arrayNewIndexer)
        {
            translator.EndObject(L, type);
        }

        /// <summary>Calling the class table calls creator with the class table at slot 1.</summary>
        public static void BeginClassRegister(Type type, IntPtr L, LuaDLL.lua_CSFunction creator, int class_field_count, int static_getter_count,
            int static_setter_count)
        {
            ObjectTranslatorPool.Instance.Find(L).creators.Push(creator);
            OpenTables(L, class_field_count, 0, static_getter_count, static_setter_count);
        }

        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            translator.EndClass(L, type);
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, LuaDLL.lua_CSFunction func)
        {
            LuaAPI.lua_pushstring(L, name);
            ObjectTranslatorPool.Instance.Find(L).PushFunction(L, func);
            LuaAPI.lua_rawset(L, idx - 2);
        }

        public static void RegisterObject(IntPtr L, ObjectTranslator translator, int idx, string name, object obj)
        {
            LuaAPI.lua_pushstring(L, name);
            translator.PushAny(L, obj);
            LuaAPI.lua_rawset(L, idx - 2);
        }
    }
}
