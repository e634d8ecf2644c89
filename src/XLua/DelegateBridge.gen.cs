/*
 * Lets C# delegate types be backed by a Lua function. Each DelegateBridge holds a reference to one
 * Lua function, and GetDelegateByType returns a delegate of the requested type bound to one of the
 * __Gen_Delegate_Imp methods, or null. When the delegate is invoked, that method calls the Lua
 * function. Every Imp method follows the same stack protocol: push the error handler, push the
 * function, push the arguments in declaration order, call asking for no results, then trim the
 * stack back to its starting height. Delegate types whose parameters match share one Imp method,
 * and the static constructor sets Gen_Flag to true.
 */
using System;
using XLua;


namespace XLua
{
    /// <summary>
    /// luaEnv, luaReference and errorFuncRef, used by every method below, are inherited from
    /// DelegateBridgeBase; the constructor passes the function reference and the environment to
    /// that base.
    /// </summary>
    public class DelegateBridge : DelegateBridgeBase
    {
        
        /// <summary>
        /// Backs every parameterless void delegate. The Lua function gets no arguments, and any
        /// values it returns are dropped because pcall is asked for zero results.
        /// </summary>
        public void __Gen_Delegate_Imp0()
        {
            
            
            
            IntPtr L = luaEnv.rawL;
            // The handler is pushed first so it sits below the function. errFunc is its stack
            // index, and because settop later restores errFunc - 1, that index is one above the
            // starting height. For example, a stack of height 5 puts the handler at 6.
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            // Pushes the Lua function this bridge was created for, directly above the handler.
            LuaDLL.Lua.lua_getref(L, luaReference);
            
            // 0 arguments and 0 results. If the Lua function raises an error, the handler at
            // errFunc processes it and pcall returns a nonzero status instead of unwinding through
            // this method.
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 0, 0, errFunc);
            // On failure the error is handed to the environment together with the pre-call height
            // errFunc - 1.
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // Removes the handler: pcall has already consumed the function and its arguments, and
            // no results were requested. In the example, the stack goes from 6 back to 5.
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            
            
            
            
            
        }
        
        /// <summary>
        /// Same protocol with one int argument. The count passed to lua_pcall must equal the number
        /// of values pushed after the function.
        /// </summary>
        public void __Gen_Delegate_Imp1(int p0)
        {
            
            
            
            IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
            // The int is pushed as a Lua integer, not as a floating-point number.
            LuaDLL.Lua.xlua_pushinteger(L, p0);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            
            
            
            
            
        }
        
        /// <summary>
        /// Serves Action&lt;bool&gt;, UnityAction&lt;bool&gt; and OnApplicationEventProcD, which
        /// all share this single bool parameter.
        /// </summary>
        public void __Gen_Delegate_Imp2(bool p0)
        {
            
            
            
            IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.lua_pushboolean(L, p0);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            
            
            
            
            
        }
        
        public void __Gen_Delegate_Imp3(UnityEngine.Object p0)
        {
            
            
            
            IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            // Only the methods with a non-primitive argument fetch the translator, which converts
            // C# objects into Lua values.
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			translator.Push(L, p0);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            
            
            
            
            
        }
        
        public void __Gen_Delegate_Imp4(UnityEngine.Vector3 p0)
        {
            
            
            
            IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			// Vector3 uses a dedicated push method rather than the general Push used for objects.
			translator.PushUnityEngineVector3(L, p0);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            
            
            
            
            
        }
        
        public void __Gen_Delegate_Imp5(UnityEngine.Vector2 p0)
        {
            
            
            
            IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			translator.PushUnityEngineVector2(L, p0);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            
            
            
            
            
        }
        
        public void __Gen_Delegate_Imp6(string p0)
        {
            
            
            
            IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.lua_pushstring(L, p0);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            
            
            
            
            
        }
        
        /// <summary>
        /// Two arguments: the string is pushed first, then the float, which matches the Lua
        /// parameter order.
        /// </summary>
        public void __Gen_Delegate_Imp7(string p0, float p1)
        {
            
            
            
            IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.lua_pushstring(L, p0);
            // The float is widened and pushed as a Lua number.
            LuaDLL.Lua.lua_pushnumber(L, p1);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            
            
            
            
            
        }
        
        /// <summary>
        /// Backs UnityAction&lt;float&gt; and FixedUpdateD; the lookup below has no
        /// Action&lt;float&gt; entry.
        /// </summary>
        public void __Gen_Delegate_Imp8(float p0)
        {
            
            
            
            IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.lua_pushnumber(L, p0);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            
            
            
            
            
        }
        
        /// <summary>
        /// Backs both VoidDelegate types; the GameObject is pushed through the general
        /// translator.Push.
        /// </summary>
        public void __Gen_Delegate_Imp9(UnityEngine.GameObject p0)
        {
            
            
            
            IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			translator.Push(L, p0);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            
            
            
            
            
        }
        
        public void __Gen_Delegate_Imp10(string p0, UnityEngine.GameObject p1)
        {
            
            
            
            IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.lua_pushstring(L, p0);
			translator.Push(L, p1);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            
            
            
            
            
        }
        
        /// <summary>
        /// Backs DuckEvent, with its single argument pushed through translator.Push.
        /// </summary>
        public void __Gen_Delegate_Imp11(Zero.TelnoLio.Utils.DuckFinger p0)
        {
            
            
            
            IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			translator.Push(L, p0);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            
            
            
            
            
        }
        
        public void __Gen_Delegate_Imp12(Zero.TelnoLio.Utils.LuaFile.LuaReader p0)
        {
            
            
            
            IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			translator.Push(L, p0);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            
            
            
            
            
        }
        
        /// <summary>
        /// Backs OnPathVectorDelegate. The array goes through translator.Push as one value, then
        /// the bool and the int follow, giving 3 arguments.
        /// </summary>
        public void __Gen_Delegate_Imp13(UnityEngine.Vector3[] p0, bool p1, int p2)
        {
            
            
            
            IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            LuaDLL.Lua.lua_getref(L, luaReference);
			translator.Push(L, p0);
            LuaDLL.Lua.lua_pushboolean(L, p1);
            LuaDLL.Lua.xlua_pushinteger(L, p2);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            
            
            
            
            
        }
        
        /// <summary>
        /// Used only for UpdateD. Each of the four floats is pushed as a Lua number, so lua_pcall
        /// gets an argument count of 4.
        /// </summary>
        public void __Gen_Delegate_Imp14(float p0, float p1, float p2, float p3)
        {
            
            
            
            IntPtr L = luaEnv.rawL;
            int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
            LuaDLL.Lua.lua_getref(L, luaReference);
            LuaDLL.Lua.lua_pushnumber(L, p0);
            LuaDLL.Lua.lua_pushnumber(L, p1);
            LuaDLL.Lua.lua_pushnumber(L, p2);
            LuaDLL.Lua.lua_pushnumber(L, p3);
            
            int __gen_error = LuaDLL.Lua.lua_pcall(L, 4, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaDLL.Lua.lua_settop(L, errFunc - 1);
            
            
            
            
            
        }
        
        
        /// <summary>
        /// Static field initializers run before this body, so Gen_Flag starts as false from its
        /// initializer and is true once the type has been initialized.
        /// </summary>
        static DelegateBridge()
        {
            Gen_Flag = true;
        }
        
        internal static DelegateBridge[] DelegateBridgeList = new DelegateBridge[0];
        
        
        /// <summary>
        /// Compares the requested type for exact equality, one check after another, and returns a
        /// new delegate bound to this bridge's matching Imp method. Any type not listed, including
        /// a subclass or a different generic argument, gets null. For example, Action&lt;int&gt;
        /// maps to Imp1, while Action&lt;long&gt; falls through to null.
        /// </summary>
        public override Delegate GetDelegateByType(System.Type type)
		{
			// Action, UnityAction, OnScreenResize and LateUpdateD all take no parameters, so each
			// of these four checks wraps __Gen_Delegate_Imp0.
			if (type == typeof(System.Action))
			{
				return new System.Action(__Gen_Delegate_Imp0);
			}
			
			
			if (type == typeof(UnityEngine.Events.UnityAction))
			{
				return new UnityEngine.Events.UnityAction(__Gen_Delegate_Imp0);
			}
			
			
			if (type == typeof(Zero.Plugins.Utils.ScreenResizeHelper.OnScreenResize))
			{
				return new Zero.Plugins.Utils.ScreenResizeHelper.OnScreenResize(__Gen_Delegate_Imp0);
			}
			
			
			if (type == typeof(MMO.LuaModule.LateUpdateD))
			{
				return new MMO.LuaModule.LateUpdateD(__Gen_Delegate_Imp0);
			}
			
			
			if (type == typeof(System.Action<int>))
			{
				return new System.Action<int>(__Gen_Delegate_Imp1);
			}
			
			
			if (type == typeof(System.Action<bool>))
			{
				return new System.Action<bool>(__Gen_Delegate_Imp2);
			}
			
			
			if (type == typeof(UnityEngine.Events.UnityAction<bool>))
			{
				return new UnityEngine.Events.UnityAction<bool>(__Gen_Delegate_Imp2);
			}
			
			
			if (type == typeof(MMO.LuaModule.OnApplicationEventProcD))
			{
				return new MMO.LuaModule.OnApplicationEventProcD(__Gen_Delegate_Imp2);
			}
			
			
			if (type == typeof(System.Action<UnityEngine.Object>))
			{
				return new System.Action<UnityEngine.Object>(__Gen_Delegate_Imp3);
			}
			
			
			if (type == typeof(System.Action<UnityEngine.Vector3>))
			{
				return new System.Action<UnityEngine.Vector3>(__Gen_Delegate_Imp4);
			}
			
			
			if (type == typeof(UnityEngine.Events.UnityAction<UnityEngine.Vector3>))
			{
				return new UnityEngine.Events.UnityAction<UnityEngine.Vector3>(__Gen_Delegate_Imp4);
			}
			
			
			if (type == typeof(System.Action<UnityEngine.Vector2>))
			{
				return new System.Action<UnityEngine.Vector2>(__Gen_Delegate_Imp5);
			}
			
			
			if (type == typeof(UnityEngine.Events.UnityAction<UnityEngine.Vector2>))
			{
				return new UnityEngine.Events.UnityAction<UnityEngine.Vector2>(__Gen_Delegate_Imp5);
			}
			
			
			if (type == typeof(System.Action<string>))
			{
				return new System.Action<string>(__Gen_Delegate_Imp6);
			}
			
			
			if (type == typeof(UnityEngine.Events.UnityAction<string>))
			{
				return new UnityEngine.Events.UnityAction<string>(__Gen_Delegate_Imp6);
			}
			
			
			// HandleNativeCallDelegate is bound to the same single-string implementation as
			// Action<string>.
			if (type == typeof(Zero.TelnoLio.Game.NativeProxy.HandleNativeCallDelegate))
			{
				return new Zero.TelnoLio.Game.NativeProxy.HandleNativeCallDelegate(__Gen_Delegate_Imp6);
			}
			
			
			if (type == typeof(System.Action<string, float>))
			{
				return new System.Action<string, float>(__Gen_Delegate_Imp7);
			}
			
			
			if (type == typeof(UnityEngine.Events.UnityAction<float>))
			{
				return new UnityEngine.Events.UnityAction<float>(__Gen_Delegate_Imp8);
			}
			
			
			if (type == typeof(MMO.LuaModule.FixedUpdateD))
			{
				return new MMO.LuaModule.FixedUpdateD(__Gen_Delegate_Imp8);
			}
			
			
			if (type == typeof(Zero.TelnoLio.UI.UButton.VoidDelegate))
			{
				return new Zero.TelnoLio.UI.UButton.VoidDelegate(__Gen_Delegate_Imp9);
			}
			
			
			if (type == typeof(Zero.TelnoLio.UI.UEventListener.VoidDelegate))
			{
				return new Zero.TelnoLio.UI.UEventListener.VoidDelegate(__Gen_Delegate_Imp9);
			}
			
			
			if (type == typeof(Zero.TelnoLio.UI.UMultiImageText.VoidStringDelegate))
			{
				return new Zero.TelnoLio.UI.UMultiImageText.VoidStringDelegate(__Gen_Delegate_Imp10);
			}
			
			
			// Each of the remaining types has a parameter list of its own, so each one gets a
			// separate Imp method.
			if (type == typeof(Zero.TelnoLio.Utils.DuckEvent))
			{
				return new Zero.TelnoLio.Utils.DuckEvent(__Gen_Delegate_Imp11);
			}
			
			
			if (type == typeof(Zero.TelnoLio.Utils.LuaFile.LuaFileCallBack))
			{
				return new Zero.TelnoLio.Utils.LuaFile.LuaFileCallBack(__Gen_Delegate_Imp12);
			}
			
			
			if (type == typeof(MMO.Game.PathFinder.PathFinder.OnPathVectorDelegate))
			{
				return new MMO.Game.PathFinder.PathFinder.OnPathVectorDelegate(__Gen_Delegate_Imp13);
			}
			
			
			if (type == typeof(MMO.LuaModule.UpdateD))
			{
				return new MMO.LuaModule.UpdateD(__Gen_Delegate_Imp14);
			}
			
			// null is returned for every type not listed above.
			return null;
		}

		public static bool Gen_Flag = false;

		/// <summary>
		/// reference identifies the Lua function to call and luaenv the environment that owns it;
		/// both are passed unchanged to DelegateBridgeBase.
		/// </summary>
		public DelegateBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
		{
		}
	}

}
