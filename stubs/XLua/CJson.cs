// Stands in for the native lua-cjson module: cjson.encode/decode, handing the JSON work to Newtonsoft.Json.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    static class CJson
    {
        /// <summary>Pushes the module table; the safe variant returns nil and the message instead of raising.</summary>
        internal static int Open(IntPtr L, bool safe)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            // The module table holds only encode, decode and null; lua-cjson's also has new,
            // _NAME, _VERSION and setters such as encode_sparse_array and encode_max_depth, so
            // scripts that call those get nil here.
            LuaAPI.lua_createtable(L, 0, 3);
            LuaAPI.lua_pushstring(L, "encode");
            translator.PushFunction(L, l => Run(l, safe, () =>
            {
                var text = new StringWriter(CultureInfo.InvariantCulture);
                using (var w = new JsonTextWriter(text))
                    Write(l, 1, w, 0);
                LuaAPI.lua_pushstring(l, text.ToString());
            }));
            LuaAPI.lua_rawset(L, -3);
            LuaAPI.lua_pushstring(L, "decode");
            translator.PushFunction(L, l => Run(l, safe, () =>
            {
                var reader = new JsonTextReader(new StringReader(LuaAPI.lua_tostring(l, 1) ?? ""))
                {
                    DateParseHandling = DateParseHandling.None,
                    FloatParseHandling = FloatParseHandling.Double,
                };
                Push(l, JToken.ReadFrom(reader));
            }));
            LuaAPI.lua_rawset(L, -3);
            LuaAPI.lua_pushstring(L, "null");
            LuaAPI.lua_pushlightuserdata(L, IntPtr.Zero);
            LuaAPI.lua_rawset(L, -3);
            return 1;
        }

        static int Run(IntPtr L, bool safe, Action body)
        {
            try
            {
                body();
                return 1;
            }
            catch (Exception e)
            {
                if (!safe)
                    return LuaAPI.luaL_error(L, e.Message);
                LuaAPI.lua_pushnil(L);
                LuaAPI.lua_pushstring(L, e.Message);
                return 2;
            }
        }

        static void CheckStack(IntPtr L, int depth)
        {
            if (depth > 1000 || LuaAPI.lua_checkstack(L, 4) == 0)
                throw new JsonException("Cannot serialise, excessive nesting");
        }

        /// <summary>A table whose keys are all positive integers is an array (holes as null); others are objects.</summary>
        static void Write(IntPtr L, int idx, JsonWriter w, int depth)
        {
            switch (LuaAPI.lua_type(L, idx))
            {
                case LuaTypes.LUA_TNIL:
                    w.WriteNull();
                    return;
                case LuaTypes.LUA_TBOOLEAN:
                    w.WriteValue(LuaAPI.lua_toboolean(L, idx));
                    return;
                case LuaTypes.LUA_TSTRING:
                    // Bytes that are not valid UTF-8 come out as replacement characters, and '/'
                    // is written unescaped; lua-cjson copies string bytes unchanged and writes '/'
                    // as \/.
                    w.WriteValue(LuaAPI.lua_tostring(L, idx));
                    return;
                case LuaTypes.LUA_TNUMBER:
                    WriteNumber(L, idx, w);
                    return;
                case LuaTypes.LUA_TLIGHTUSERDATA when LuaAPI.lua_touserdata(L, idx) == IntPtr.Zero:
                    w.WriteNull();
                    return;
                case LuaTypes.LUA_TTABLE:
                    break;
                default:
                    throw new JsonException("Cannot serialise " + LuaAPI.lua_type(L, idx));
            }
            CheckStack(L, depth);
            idx = LuaAPI.lua_absindex(L, idx);
            long count = 0, max = 0;
            LuaAPI.lua_pushnil(L);
            while (LuaAPI.lua_next(L, idx) != 0)
            {
                LuaAPI.lua_settop(L, -2);
                count++;
                bool positive = LuaAPI.lua_isinteger(L, -1) != 0 && LuaAPI.lua_tointegerx(L, -1, IntPtr.Zero) > 0;
                max = positive && max >= 0 ? Math.Max(max, LuaAPI.lua_tointegerx(L, -1, IntPtr.Zero)) : -1;
            }
            // A table keyed only by positive integers becomes an array however sparse it is:
            // {[1000]=1} gives 999 nulls and then 1. By default lua-cjson raises an excessively
            // sparse array error once the largest index is over 10 and over twice the count.
            if (count > 0 && max > 0)
            {
                w.WriteStartArray();
                for (long i = 1; i <= max; i++)
                {
                    LuaAPI.lua_rawgeti(L, idx, i);
                    Write(L, -1, w, depth + 1);
                    LuaAPI.lua_settop(L, -2);
                }
                w.WriteEndArray();
                return;
            }
            w.WriteStartObject();
            LuaAPI.lua_pushnil(L);
            while (LuaAPI.lua_next(L, idx) != 0)
            {
                LuaTypes keyType = LuaAPI.lua_type(L, -2);
                if (keyType == LuaTypes.LUA_TSTRING)
                    w.WritePropertyName(LuaAPI.lua_tostring(L, -2));
                else if (keyType == LuaTypes.LUA_TNUMBER)
                    w.WritePropertyName(LuaAPI.lua_isinteger(L, -2) != 0
                        ? LuaAPI.lua_tointegerx(L, -2, IntPtr.Zero).ToString(CultureInfo.InvariantCulture)
                        : LuaAPI.lua_tonumber(L, -2).ToString("R", CultureInfo.InvariantCulture));
                else
                    throw new JsonException("Cannot serialise table: table key must be a number or string");
                Write(L, -1, w, depth + 1);
                LuaAPI.lua_settop(L, -2);
            }
            w.WriteEndObject();
        }

        static void WriteNumber(IntPtr L, int idx, JsonWriter w)
        {
            if (LuaAPI.lua_isinteger(L, idx) != 0)
            {
                w.WriteValue(LuaAPI.lua_tointegerx(L, idx, IntPtr.Zero));
                return;
            }
            double d = LuaAPI.lua_tonumber(L, idx);
            if (double.IsNaN(d) || double.IsInfinity(d))
                throw new JsonException("Cannot serialise number: must not be NaN or Infinity");
            // Values that are not integral go through Json.NET with round-trip digits, while
            // lua-cjson prints 14 significant digits by default, so 1/3 comes out longer here.
            if (Math.Floor(d) == d && Math.Abs(d) < 1e15)
                w.WriteValue((long)d);
            else
                w.WriteValue(d);
        }

        /// <summary>JSON null becomes cjson.null (a NULL light userdata), as the native module gives.</summary>
        static void Push(IntPtr L, JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    if (LuaAPI.lua_checkstack(L, 4) == 0)
                        throw new JsonException("Found too many nested data structures");
                    LuaAPI.lua_createtable(L, 0, ((JObject)token).Count);
                    foreach (var p in (JObject)token)
                    {
                        LuaAPI.lua_pushstring(L, p.Key);
                        Push(L, p.Value);
                        LuaAPI.lua_rawset(L, -3);
                    }
                    return;
                case JTokenType.Array:
                    if (LuaAPI.lua_checkstack(L, 4) == 0)
                        throw new JsonException("Found too many nested data structures");
                    var array = (JArray)token;
                    LuaAPI.lua_createtable(L, array.Count, 0);
                    for (int i = 0; i < array.Count; i++)
                    {
                        Push(L, array[i]);
                        LuaAPI.lua_rawseti(L, -2, i + 1);
                    }
                    return;
                case JTokenType.Integer:
                    if (((JValue)token).Value is long l)
                        LuaAPI.lua_pushinteger(L, l);
                    else
                        LuaAPI.lua_pushnumber(L, (double)token);
                    return;
                case JTokenType.Float:
                    LuaAPI.lua_pushnumber(L, (double)token);
                    return;
                case JTokenType.String:
                    LuaAPI.lua_pushstring(L, (string)token);
                    return;
                case JTokenType.Boolean:
                    LuaAPI.lua_pushboolean(L, (bool)token);
                    return;
                default:
                    LuaAPI.lua_pushlightuserdata(L, IntPtr.Zero);
                    return;
            }
        }
    }
}
