/*
 * Exposes the shared BaseCoroutineHelper instance, which CoroutineFlow tasks use to start their
 * coroutines.
 */
using System;
using Zero.Plugins.Base;
using Object = UnityEngine.Object;
using Zero.Plugins.Singletons;

namespace Zero.TelnoLio.Base
{
	public class CoroutineHelper{
		
		public static BaseCoroutineHelper Instance{
			 
			 get{
                return BaseCoroutineHelper.Instance;
			 }
		}
		
	}
    
	

}
