/*
 * Registers TextMeshProUGUIEx with xLua with no instance methods, fields or metamethods of its
 * own. It registers only the type and a class table whose constructor callback refuses every call.
 */
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    /// <summary> 扩展文本组件的 Lua 绑定 </summary>
    public class ZeroZeroEngineUITextMeshProUGUIExWrap
    {
        public static void __Register(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            var type = typeof(Zero.TelnoLio.UI.TextMeshProUGUIEx);
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            Utils.BeginClassRegister(type, L, new LuaCSFunction(__CreateInstance), 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int __CreateInstance(RealStatePtr L)
        {
            // Any call of the class table from Lua ends here in a Lua error, whatever the
            // arguments.
            return LuaAPI.luaL_error(L, "Zero.ZeroEngine.UI.TextMeshProUGUIEx does not have a constructor!");
        }
    }
}
