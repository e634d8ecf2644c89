/*
 * Exposes the three-member StickType enum to Lua. __Register fills a class table with the named
 * values and a __CastFrom function, and __CastFrom turns a Lua number or an exact name string into
 * an enum value.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class ZeroZeroEngineUtilsDuckStickStickTypeWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Zero.TelnoLio.Utils.DuckStick.StickType);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);

			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            // The count 4 is the three values plus __CastFrom.
            Utils.BeginClassRegister(type, L, null, 4, 0, 0);
			Utils.RegisterObject(L, translator, -4, "Static", Zero.TelnoLio.Utils.DuckStick.StickType.Static);
			Utils.RegisterObject(L, translator, -4, "Dynamic", Zero.TelnoLio.Utils.DuckStick.StickType.Dynamic);
			Utils.RegisterObject(L, translator, -4, "Magic", Zero.TelnoLio.Utils.DuckStick.StickType.Magic);
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
            
			
			Utils.EndClassRegister(type, L, translator);
        }
        
		
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
		{
			var translator = ObjectTranslatorPool.Instance.Find(L);
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // The cast is unchecked, so any integer, including one matching no name, becomes a
                // StickType.
                translator.PushZeroZeroEngineUtilsDuckStickStickType(L, (Zero.TelnoLio.Utils.DuckStick.StickType)LuaAPI.xlua_tointeger(L, 1));
            }
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
                // The names are tested in order. The else branches below pair with the tests from
                // the innermost outward, so "Magic" is handled first and "Static" last.
                if (!LuaAPI.xlua_is_eq_str(L, 1, "Static")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "Dynamic")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "Magic")) {
                // A string other than the three names raises a Lua error instead of returning a
                // value.
                return LuaAPI.luaL_error(L, "invalid string for Zero.ZeroEngine.Utils.DuckStick.StickType!");
                } else {
                    translator.PushZeroZeroEngineUtilsDuckStickStickType(L, Zero.TelnoLio.Utils.DuckStick.StickType.Magic);
                }} else {
                    translator.PushZeroZeroEngineUtilsDuckStickStickType(L, Zero.TelnoLio.Utils.DuckStick.StickType.Dynamic);
                }} else {
                    translator.PushZeroZeroEngineUtilsDuckStickStickType(L, Zero.TelnoLio.Utils.DuckStick.StickType.Static);
                }
			} else {
			    return LuaAPI.luaL_error(L, "invalid lua type for Zero.ZeroEngine.Utils.DuckStick.StickType! Expect number or string, got + " + lua_type);
			}

            
            // The single pushed enum value is the only result returned to Lua.
            return 1;
        }
		
		
	}
	
}
