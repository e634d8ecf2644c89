/*
 * Binds HeadTexture to xLua with three methods and read/write access to its icon Image and
 * customHead RawImage fields. __Register wires each name to a static callback; each callback finds
 * the translator, takes self from stack slot 1 and converts the rest before calling into C#.
 * SetAtlas is the only callback that chooses among argument forms: it picks one by the exact stack
 * count and fills omitted trailing names with null. Getters push one value and return 1, setters
 * read the new value from slot 2 and return 0, and every C# exception is raised as a Lua error.
 */
using System;
using UnityEngine.UI;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    /// <summary> 头像的 Lua 绑定 </summary>
    public class ZeroZeroEngineUIHeadTextureWrap
    {
        public static void __Register(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            var type = typeof(Zero.TelnoLio.UI.HeadTexture);
            // The counts are 0 metamethods, 3 methods, 2 getters and 2 setters, matching the
            // registrations below; icon and customHead each appear once as a getter and once as a
            // setter.
            Utils.BeginObjectRegister(type, L, translator, 0, 3, 2, 2, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Init", new LuaCSFunction(_m_Init));
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetAtlas", new LuaCSFunction(_m_SetAtlas));
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetHead", new LuaCSFunction(_m_SetHead));
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "icon", new LuaCSFunction(_g_get_icon));
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "customHead", new LuaCSFunction(_g_get_customHead));
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "icon", new LuaCSFunction(_s_set_icon));
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "customHead", new LuaCSFunction(_s_set_customHead));
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            Utils.BeginClassRegister(type, L, new LuaCSFunction(__CreateInstance), 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int __CreateInstance(RealStatePtr L)
        {
            try
            {
                var translator = ObjectTranslatorPool.Instance.Find(L);
                // A count of 1 is the class table alone, so the constructor accepts no arguments.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    var instance = new Zero.TelnoLio.UI.HeadTexture();
                    translator.Push(L, instance);
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }

            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.UI.HeadTexture constructor!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_Init(RealStatePtr L)
        {
            try
            {
                var translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (Zero.TelnoLio.UI.HeadTexture)translator.FastGetCSObj(L, 1);
                // Init checks neither the count nor the types up front. An object of the wrong
                // type makes the cast throw, and the catch reports that as a Lua error.
                var icon = (Image)translator.GetObject(L, 2, typeof(Image));
                var rawImage = (RawImage)translator.GetObject(L, 3, typeof(RawImage));
                self.Init(icon, rawImage);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        /// <summary> 参数为字符串或 nil </summary>
        private static bool IsStringOrNil(RealStatePtr L, int index)
        {
            // The test is on the exact type, so a number is rejected here even though Lua could
            // convert it to a string.
            return LuaAPI.lua_isnil(L, index) || LuaAPI.lua_type(L, index) == LuaTypes.LUA_TSTRING;
        }

        /// <summary> 设置图集头像，后两个参数可省略 </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_SetAtlas(RealStatePtr L)
        {
            try
            {
                var translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (Zero.TelnoLio.UI.HeadTexture)translator.FastGetCSObj(L, 1);
                var paramCount = LuaAPI.lua_gettop(L);

                // Each form needs an exact stack count, self included, so the trailing arguments
                // select the form. Example: head:SetAtlas("a") has 2 values and calls
                // SetAtlas("a", null, null), while head:SetAtlas("a", 1) has 3 values, fails the
                // string test on slot 3 and ends in the invalid-arguments error.
                if (paramCount == 4 && IsStringOrNil(L, 2) && IsStringOrNil(L, 3) && IsStringOrNil(L, 4))
                {
                    var altasName = LuaAPI.lua_tostring(L, 2);
                    var atlas = LuaAPI.lua_tostring(L, 3);
                    var jpgName = LuaAPI.lua_tostring(L, 4);
                    self.SetAtlas(altasName, atlas, jpgName);
                    return 0;
                }

                if (paramCount == 3 && IsStringOrNil(L, 2) && IsStringOrNil(L, 3))
                {
                    var altasName = LuaAPI.lua_tostring(L, 2);
                    var atlas = LuaAPI.lua_tostring(L, 3);
                    self.SetAtlas(altasName, atlas, null);
                    return 0;
                }

                if (paramCount == 2 && IsStringOrNil(L, 2))
                {
                    var altasName = LuaAPI.lua_tostring(L, 2);
                    self.SetAtlas(altasName, null, null);
                    return 0;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }

            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.UI.HeadTexture.SetAtlas!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_SetHead(RealStatePtr L)
        {
            try
            {
                var translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (Zero.TelnoLio.UI.HeadTexture)translator.FastGetCSObj(L, 1);
                // Unlike SetAtlas, this reads slot 2 without a type check.
                var headIcon = LuaAPI.lua_tostring(L, 2);
                self.SetHead(headIcon);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _g_get_icon(RealStatePtr L)
        {
            try
            {
                var translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (Zero.TelnoLio.UI.HeadTexture)translator.FastGetCSObj(L, 1);
                // The push happens inside the try, and the return after the catch reports the
                // single result.
                translator.Push(L, self.icon);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }

            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _g_get_customHead(RealStatePtr L)
        {
            try
            {
                var translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (Zero.TelnoLio.UI.HeadTexture)translator.FastGetCSObj(L, 1);
                // Pushes the current customHead reference back to Lua as one result.
                translator.Push(L, self.customHead);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }

            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _s_set_icon(RealStatePtr L)
        {
            try
            {
                var translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (Zero.TelnoLio.UI.HeadTexture)translator.FastGetCSObj(L, 1);
                // The new value comes from slot 2, after self in slot 1; the setter pushes nothing
                // and returns 0.
                self.icon = (Image)translator.GetObject(L, 2, typeof(Image));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }

            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _s_set_customHead(RealStatePtr L)
        {
            try
            {
                var translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (Zero.TelnoLio.UI.HeadTexture)translator.FastGetCSObj(L, 1);
                // As with icon, a value that is not a RawImage makes the cast throw, and the catch
                // turns that into a Lua error.
                self.customHead = (RawImage)translator.GetObject(L, 2, typeof(RawImage));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }

            return 0;
        }
    }
}
