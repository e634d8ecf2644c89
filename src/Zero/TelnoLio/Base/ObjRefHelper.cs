/*
 * Wraps .NET reflection to read, write and invoke public members by name. The target can be an
 * object's runtime type, a given Type, or a type found by full name among the loaded assemblies.
 * The Try methods report a missing member with false and a null out value.
 */
using System;
using System.Reflection;
using UnityEngine;
using Zero.Plugins.Base;
using Zero.TelnoLio.UI;
using Zero.Plugins.Singletons;


namespace Zero.TelnoLio.Base
{
	public class ObjRefHelper
	{
		public static FieldInfo[] GetFieldInfos(object obj)
		{
			// Uses the runtime type, so public fields of a derived class are found even when obj
			// is passed as a base type.
			Type t = obj.GetType();
			return t.GetFields();
		}

		public static object GetFieldValue(object obj,string name)
		{
			Type t = obj.GetType();
			FieldInfo fi = t.GetField(name);
			return fi.GetValue(obj);
		}

		public static bool SetFieldValue(object obj,string name,object value)
		{
			Type t = obj.GetType();
			FieldInfo fi = t.GetField(name);
			fi.SetValue(obj,value);
			// Always returns true; a missing field or a value of the wrong type surfaces as an
			// exception instead.
			return true;
		}

		
		
		#region 用字段获取值，此方法只查公有成员
		public static bool TryGetFieldValue(object obj,string name,out object value)
		{
			Type t = obj.GetType();
			FieldInfo fi = t.GetField(name);
			if(fi != null)
			{
				value = fi.GetValue(obj);
				return true;
			}
			else
			{
				value = null;
				return false;
			}
		}
		#endregion
		
		#region 获取公有静态字段的值
		public static bool TryGetStaticFieldValue(Type type,string name,out object value)
		{
			value = null;
			FieldInfo tempField;
			// Matching is by exact, case-sensitive name, and GetValue receives null because a
			// static field needs no instance.
			FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField);
			for(int i = 0; i < fields.Length; ++i)
			{
				tempField = fields[i];
				if(tempField.Name.Equals(name))
				{
					value = tempField.GetValue(null);
					return true;
				}         
			}
			return false;
		}
		
		// 全局查找指定类型的字段静态值
		public static bool TryGetStaticFieldValue(string type,string name,out object value)
		{
			value = null;
			Assembly[] asses = AppDomain.CurrentDomain.GetAssemblies();
			foreach(Assembly ass in asses)
			{
				Type[] types = ass.GetTypes();
				foreach(Type typei in types)
				{
					// The first type with that full name decides the result, even when it lacks
					// the field and a type of the same name in a later assembly has it.
					if(typei.FullName == type)
						return TryGetStaticFieldValue(typei,name,out value);
				}
			}
			return false;
		}
		#endregion
		
		#region 调用公有实例方法
		public static bool TryInvoke(object obj,string name,out object value,params object[] param)
		{
			Type t = obj.GetType();
			MethodInfo mi = t.GetMethod(name);
			if(mi != null)
			{
				value = mi.Invoke(obj,param);
				return true;
			}
			else
			{
				value = null;
				return false;
			}
		}
		
		#endregion
		
		#region 调用公有静态方法
		public static bool TryInvokeStatic(Type type,string name,out object value,params object[] param)
		{
			value = null;
			MethodInfo tempMethod;
			MethodInfo[] methods = type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod);
			for(int i = 0; i < methods.Length; ++i)
			{
				tempMethod = methods[i];
				// The first public static method with this name is invoked without checking its
				// parameters, so with overloads the choice depends on the order GetMethods
				// returns.
				if(tempMethod.Name.Equals(name))
				{
					value = tempMethod.Invoke(null,param);
					return true;
				}
			}
			return false;
		}
		
		public static bool TryInvokeStatic(string type,string name,out object value,params object[] param)
		{
			value = null;
			Assembly[] asses = AppDomain.CurrentDomain.GetAssemblies();
			foreach(Assembly ass in asses)
			{
				Type[] types = ass.GetTypes();
				foreach(Type typei in types)
				{
					if(typei.FullName == type)
						return TryInvokeStatic(typei,name,out value,param);
				}
			}
			return false;
		}
		
		#endregion
	}
}
