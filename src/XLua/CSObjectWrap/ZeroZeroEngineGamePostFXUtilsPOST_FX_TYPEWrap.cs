/*
 * Exposes the POST_FX_TYPE enum to Lua: __Register puts its five named values and a __CastFrom
 * converter into a class table, with no instance members. __CastFrom maps a Lua number or an exact
 * name string to an enum value, and raises a Lua error for anything else.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class ZeroZeroEngineGamePostFXUtilsPOST_FX_TYPEWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Zero.TelnoLio.Game.PostFXUtils.POST_FX_TYPE);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);

			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            // The count 6 is the five values registered below plus __CastFrom.
            Utils.BeginClassRegister(type, L, null, 6, 0, 0);
			Utils.RegisterObject(L, translator, -4, "PFT_OFF", Zero.TelnoLio.Game.PostFXUtils.POST_FX_TYPE.PFT_OFF);
			Utils.RegisterObject(L, translator, -4, "PFT_GRAY", Zero.TelnoLio.Game.PostFXUtils.POST_FX_TYPE.PFT_GRAY);
			Utils.RegisterObject(L, translator, -4, "PFT_RADIAL_BLUR", Zero.TelnoLio.Game.PostFXUtils.POST_FX_TYPE.PFT_RADIAL_BLUR);
			Utils.RegisterObject(L, translator, -4, "PFT_BLOOM", Zero.TelnoLio.Game.PostFXUtils.POST_FX_TYPE.PFT_BLOOM);
			Utils.RegisterObject(L, translator, -4, "PFT_TWIST", Zero.TelnoLio.Game.PostFXUtils.POST_FX_TYPE.PFT_TWIST);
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
                // A number is cast unchecked, so integers outside the named members still produce
                // an enum value.
                translator.PushZeroZeroEngineGamePostFXUtilsPOST_FX_TYPE(L, (Zero.TelnoLio.Game.PostFXUtils.POST_FX_TYPE)LuaAPI.xlua_tointeger(L, 1));
            }
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
                // Names are tried in order through nested negated tests. A match drops into the
                // else paired with that test, and the else branches are listed in reverse test
                // order.
                if (!LuaAPI.xlua_is_eq_str(L, 1, "PFT_OFF")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "PFT_GRAY")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "PFT_RADIAL_BLUR")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "PFT_BLOOM")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "PFT_TWIST")) {
                // An unmatched string raises a Lua error. Note that the type name in the message
                // is spelled differently from the type registered above.
                return LuaAPI.luaL_error(L, "invalid string for Zero.ZeroEngine.Game.PostFXUtils.POST_FX_TYPE!");
                } else {
                    translator.PushZeroZeroEngineGamePostFXUtilsPOST_FX_TYPE(L, Zero.TelnoLio.Game.PostFXUtils.POST_FX_TYPE.PFT_TWIST);
                }} else {
                    translator.PushZeroZeroEngineGamePostFXUtilsPOST_FX_TYPE(L, Zero.TelnoLio.Game.PostFXUtils.POST_FX_TYPE.PFT_BLOOM);
                }} else {
                    translator.PushZeroZeroEngineGamePostFXUtilsPOST_FX_TYPE(L, Zero.TelnoLio.Game.PostFXUtils.POST_FX_TYPE.PFT_RADIAL_BLUR);
                }} else {
                    translator.PushZeroZeroEngineGamePostFXUtilsPOST_FX_TYPE(L, Zero.TelnoLio.Game.PostFXUtils.POST_FX_TYPE.PFT_GRAY);
                }} else {
                    translator.PushZeroZeroEngineGamePostFXUtilsPOST_FX_TYPE(L, Zero.TelnoLio.Game.PostFXUtils.POST_FX_TYPE.PFT_OFF);
                }
			} else {
			    return LuaAPI.luaL_error(L, "invalid lua type for Zero.ZeroEngine.Game.PostFXUtils.POST_FX_TYPE! Expect number or string, got + " + lua_type);
			}

            
            // On success one value, the converted enum, is left for Lua.
            return 1;
        }
		
		
	}
	
}
