/*
 * Exposes the DuckLoadMgr game class to Lua through xLua. __Register fills the type's Lua tables
 * with ten instance methods, a read-only cachePool getter, a static Init and a static Instance
 * getter. Each callback reads C# arguments from the Lua stack, calls the matching C# member and
 * pushes any result back. Instance callbacks take their receiver from stack slot 1, so Lua calls
 * them with colon syntax on an object it was handed, such as the one from Instance. A C# exception
 * inside a callback is turned into a Lua error carrying the exception text.
 */
using System;
using UnityEngine;
using XLua;
using RealStatePtr = System.IntPtr;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap {
    public class ZeroZeroEngineGameDuckLoadMgrWrap {
        public static void __Register(RealStatePtr L) {
			// Takes the translator tied to state L, so that every entry below is registered for
			// that Lua state.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(Zero.TelnoLio.Game.DuckLoadMgr);
			// Object registration must be opened before instance entries are added and closed
			// before class registration starts. The 10 and 1 passed here match the ten methods and
			// one getter registered below, so these counts should change together with the
			// entries.
			Utils.BeginObjectRegister(type, L, translator, 0, 10, 1, 0, -1);
			
			
            // Each name is the key Lua looks up on an instance; for example, mgr:Update(dt) lands
            // in _m_Update.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GenDuckResult", _m_GenDuckResult);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SimpleLoad", _m_SimpleLoad);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReadyToWork", _m_ReadyToWork);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Update", _m_Update);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Destroy", _m_Destroy);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetEmptyGo", _m_GetEmptyGo);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RecycleEmptyGo", _m_RecycleEmptyGo);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RecycleDuckItem", _m_RecycleDuckItem);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RecycleDuckResult", _m_RecycleDuckResult);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RecycleSmallDuck", _m_RecycleSmallDuck);
			
			
			
            // Only a getter is registered for cachePool, so Lua can read the field through this
            // binding but has no setter to assign it.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "cachePool", _g_get_cachePool);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // Passes __CreateInstance as the constructor hook, so calling the type itself from Lua
		    // ends up in that method.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 2, 1, 0);
			// Init is registered on the class table rather than on instances, so Lua reaches it
			// through the type, not through an object.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "Init", _m_Init_xlua_st_);
            
			
            // Instance is a static getter read from the class table; it is the usual way Lua gets
            // hold of a manager object.
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "Instance", _g_get_Instance);
			
			
			Utils.EndClassRegister(type, L, translator);
        }
		
		
		/// <summary>
		/// This attribute lets native Lua call the static method in AOT builds such as IL2CPP.
		/// Every callback in this class carries it.
		/// </summary>
		[MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
			
			// Lua is never allowed to construct the manager; this call always fails with a Lua
			// error.
			return LuaAPI.luaL_error(L, "Zero.ZeroEngine.Game.DuckLoadMgr does not have a constructor!");
        }
		
		
        
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Init_xlua_st_(RealStatePtr L)
        {
            // Init reads no Lua arguments, so any extra ones are ignored. Returning 0 tells Lua
            // there are no results.
            try {
            
			    
                Zero.TelnoLio.Game.DuckLoadMgr.Init(  );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                // The C# exception is caught here, so it surfaces as a Lua error instead of
                // unwinding through native code.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        
        
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GenDuckResult(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 holds the receiver passed by a colon call; FastGetCSObj maps that Lua
                // value back to the C# object.
                Zero.TelnoLio.Game.DuckLoadMgr gen_to_be_invoked = (Zero.TelnoLio.Game.DuckLoadMgr)translator.FastGetCSObj(L, 1);
            
            
            
                // lua_gettop also counts the receiver, so a count of 5 means four real arguments.
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Overloads are tried from the most arguments to the fewest. For example,
                // mgr:GenDuckResult(len, load, 2, p) gives a count of 5 and takes this branch,
                // while mgr:GenDuckResult(len, load, 2) gives 4 and takes the next one.
                if(gen_param_count == 5&& translator.Assignable<Zero.TelnoLio.Game.ILen>(L, 2)&& translator.Assignable<Zero.TelnoLio.Game.ILoad>(L, 3)&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 4)&& translator.Assignable<object>(L, 5)) 
                {
                    Zero.TelnoLio.Game.ILen _iLen = (Zero.TelnoLio.Game.ILen)translator.GetObject(L, 2, typeof(Zero.TelnoLio.Game.ILen));
                    Zero.TelnoLio.Game.ILoad _iLoad = (Zero.TelnoLio.Game.ILoad)translator.GetObject(L, 3, typeof(Zero.TelnoLio.Game.ILoad));
                    // The check above only requires a Lua number in slot 4; xlua_tointeger turns
                    // it into the int _resType.
                    int _resType = LuaAPI.xlua_tointeger(L, 4);
                    object _param = translator.GetObject(L, 5, typeof(object));
                    
                    Zero.TelnoLio.Game.DuckResult gen_ret = gen_to_be_invoked.GenDuckResult( _iLen, _iLoad, _resType, _param );
                    // The DuckResult is pushed for Lua, and returning 1 reports exactly one
                    // result.
                    translator.Push(L, gen_ret);
                        
                    return 1;
                }
                if(gen_param_count == 4&& translator.Assignable<Zero.TelnoLio.Game.ILen>(L, 2)&& translator.Assignable<Zero.TelnoLio.Game.ILoad>(L, 3)&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 4)) 
                {
                    Zero.TelnoLio.Game.ILen _iLen = (Zero.TelnoLio.Game.ILen)translator.GetObject(L, 2, typeof(Zero.TelnoLio.Game.ILen));
                    Zero.TelnoLio.Game.ILoad _iLoad = (Zero.TelnoLio.Game.ILoad)translator.GetObject(L, 3, typeof(Zero.TelnoLio.Game.ILoad));
                    int _resType = LuaAPI.xlua_tointeger(L, 4);
                    
                    Zero.TelnoLio.Game.DuckResult gen_ret = gen_to_be_invoked.GenDuckResult( _iLen, _iLoad, _resType );
                    translator.Push(L, gen_ret);
                        
                    return 1;
                }
                // With only the two interface arguments, the call uses the two-argument form, so
                // _resType and _param are not passed from Lua.
                if(gen_param_count == 3&& translator.Assignable<Zero.TelnoLio.Game.ILen>(L, 2)&& translator.Assignable<Zero.TelnoLio.Game.ILoad>(L, 3)) 
                {
                    Zero.TelnoLio.Game.ILen _iLen = (Zero.TelnoLio.Game.ILen)translator.GetObject(L, 2, typeof(Zero.TelnoLio.Game.ILen));
                    Zero.TelnoLio.Game.ILoad _iLoad = (Zero.TelnoLio.Game.ILoad)translator.GetObject(L, 3, typeof(Zero.TelnoLio.Game.ILoad));
                    
                    Zero.TelnoLio.Game.DuckResult gen_ret = gen_to_be_invoked.GenDuckResult( _iLen, _iLoad );
                    translator.Push(L, gen_ret);
                        
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached when no branch matched, such as a wrong count or a non-number in slot 4; the
            // call then fails as a Lua error.
            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.Game.DuckLoadMgr.GenDuckResult!");
            
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SimpleLoad(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.DuckLoadMgr gen_to_be_invoked = (Zero.TelnoLio.Game.DuckLoadMgr)translator.FastGetCSObj(L, 1);
            
            
            
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Slot 3 must be something xLua can turn into Action<UnityEngine.Object>,
                // typically a Lua function. GetDelegate wraps it so the C# side can call back into
                // Lua.
                if(gen_param_count == 4&& translator.Assignable<UnityEngine.Transform>(L, 2)&& translator.Assignable<System.Action<UnityEngine.Object>>(L, 3)&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 4)) 
                {
                    UnityEngine.Transform transform = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
                    System.Action<UnityEngine.Object> _cb = translator.GetDelegate<System.Action<UnityEngine.Object>>(L, 3);
                    int _resType = LuaAPI.xlua_tointeger(L, 4);
                    
                    // The SmallDuck returned here is what Lua later hands back to
                    // RecycleSmallDuck.
                    Zero.TelnoLio.Game.SmallDuck gen_ret = gen_to_be_invoked.SimpleLoad( transform, _cb, _resType );
                    translator.Push(L, gen_ret);
                        
                    return 1;
                }
                // This is the shorter form without a numeric resource type; SimpleLoad is called
                // with only the transform and the callback.
                if(gen_param_count == 3&& translator.Assignable<UnityEngine.Transform>(L, 2)&& translator.Assignable<System.Action<UnityEngine.Object>>(L, 3)) 
                {
                    UnityEngine.Transform transform = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
                    System.Action<UnityEngine.Object> _cb = translator.GetDelegate<System.Action<UnityEngine.Object>>(L, 3);
                    
                    Zero.TelnoLio.Game.SmallDuck gen_ret = gen_to_be_invoked.SimpleLoad( transform, _cb );
                    translator.Push(L, gen_ret);
                        
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // A wrong count or a wrong type in slot 2 or 3 falls through to this Lua error.
            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.Game.DuckLoadMgr.SimpleLoad!");
            
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ReadyToWork(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.DuckLoadMgr gen_to_be_invoked = (Zero.TelnoLio.Game.DuckLoadMgr)translator.FastGetCSObj(L, 1);
                // Unlike GenDuckResult, the arguments are read by position without count or type
                // checks. A mismatch shows up only during conversion or in the C# call, and either
                // case is reported through the catch below.
                int _index = LuaAPI.xlua_tointeger(L, 2);
                Zero.TelnoLio.Game.DuckResult _duckResult = (Zero.TelnoLio.Game.DuckResult)translator.GetObject(L, 3, typeof(Zero.TelnoLio.Game.DuckResult));
                
                    Zero.TelnoLio.Game.DuckItem gen_ret = gen_to_be_invoked.ReadyToWork( _index, _duckResult );
                    translator.Push(L, gen_ret);
                        
                
                
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Update(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.DuckLoadMgr gen_to_be_invoked = (Zero.TelnoLio.Game.DuckLoadMgr)translator.FastGetCSObj(L, 1);
                // lua_tonumber yields a double, which is narrowed to float to match the parameter
                // of Update.
                float _deltaTime = (float)LuaAPI.lua_tonumber(L, 2);
                
                gen_to_be_invoked.Update( _deltaTime );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Destroy(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.DuckLoadMgr gen_to_be_invoked = (Zero.TelnoLio.Game.DuckLoadMgr)translator.FastGetCSObj(L, 1);
            
            
                // Destroy is forwarded as is. Nothing is pushed and 0 results are reported, so Lua
                // gets no value back.
                gen_to_be_invoked.Destroy(  );

                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetEmptyGo(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.DuckLoadMgr gen_to_be_invoked = (Zero.TelnoLio.Game.DuckLoadMgr)translator.FastGetCSObj(L, 1);
            
            
                
                    // The GameObject from the manager is pushed as a Unity object reference, which
                    // Lua can later return through RecycleEmptyGo.
                    UnityEngine.GameObject gen_ret = gen_to_be_invoked.GetEmptyGo(  );
                    translator.Push(L, gen_ret);
                        
                
                
                
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_RecycleEmptyGo(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.DuckLoadMgr gen_to_be_invoked = (Zero.TelnoLio.Game.DuckLoadMgr)translator.FastGetCSObj(L, 1);
                // GetObject converts the Lua value in slot 2 into the GameObject that is handed
                // back to the manager.
                UnityEngine.GameObject _instGo = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
                
                gen_to_be_invoked.RecycleEmptyGo( _instGo );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_RecycleDuckItem(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.DuckLoadMgr gen_to_be_invoked = (Zero.TelnoLio.Game.DuckLoadMgr)translator.FastGetCSObj(L, 1);
                Zero.TelnoLio.Game.DuckItem _item = (Zero.TelnoLio.Game.DuckItem)translator.GetObject(L, 2, typeof(Zero.TelnoLio.Game.DuckItem));
                
                // The DuckItem is handed back by Lua, usually one obtained earlier from
                // ReadyToWork.
                gen_to_be_invoked.RecycleDuckItem( _item );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_RecycleDuckResult(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.DuckLoadMgr gen_to_be_invoked = (Zero.TelnoLio.Game.DuckLoadMgr)translator.FastGetCSObj(L, 1);
                Zero.TelnoLio.Game.DuckResult _duckResult = (Zero.TelnoLio.Game.DuckResult)translator.GetObject(L, 2, typeof(Zero.TelnoLio.Game.DuckResult));
                
                // The DuckResult is handed back by Lua, usually one obtained earlier from
                // GenDuckResult.
                gen_to_be_invoked.RecycleDuckResult( _duckResult );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_RecycleSmallDuck(RealStatePtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.DuckLoadMgr gen_to_be_invoked = (Zero.TelnoLio.Game.DuckLoadMgr)translator.FastGetCSObj(L, 1);
                Zero.TelnoLio.Game.SmallDuck _s = (Zero.TelnoLio.Game.SmallDuck)translator.GetObject(L, 2, typeof(Zero.TelnoLio.Game.SmallDuck));
                
                // The SmallDuck is handed back by Lua, usually one obtained earlier from
                // SimpleLoad.
                gen_to_be_invoked.RecycleSmallDuck( _s );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Instance(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // The static property is read on every access, so Lua sees whatever object
                // Instance returns at the moment of the call.
                translator.Push(L, Zero.TelnoLio.Game.DuckLoadMgr.Instance);
			    
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // This return sits outside the try block and is reached only when the push succeeded,
            // reporting one result.
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_cachePool(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.DuckLoadMgr gen_to_be_invoked = (Zero.TelnoLio.Game.DuckLoadMgr)translator.FastGetCSObj(L, 1);
                // Reads cachePool from the receiver in slot 1, so Lua must use an instance
                // (mgr.cachePool) rather than the class table.
                translator.Push(L, gen_to_be_invoked.cachePool);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
		
		
		
		
    }
}
