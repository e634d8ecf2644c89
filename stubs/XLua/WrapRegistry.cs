// The hook through which the game's generated glue (src/XLua/Gen) hands over its wrappers and DelegateBridge.
using System;
using System.Collections.Generic;

namespace XLua
{
    public static class WrapRegistry
    {
        /// <summary>Type to its wrapper's __Register, called when Lua first reaches the type or one of its objects.</summary>
        public static readonly Dictionary<Type, Action<IntPtr>> Wrappers = new Dictionary<Type, Action<IntPtr>>();

        /// <summary>Makes the bridge (the game's DelegateBridge) for a registry reference to a Lua function.</summary>
        public static Func<int, LuaEnv, DelegateBridgeBase> BridgeFactory;
    }
}
