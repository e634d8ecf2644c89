/*
 * Resolves serialized type names for BinaryFormatter by looking them up only in the assembly that
 * contains this binder, whatever assembly the data names.
 */
using System;
namespace Zero.TelnoLio.Game
{
    /// <summary>
    /// 重定向类型
    /// </summary>
    public class UBinder : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// 默认以文件所在 Assembly和typeName重定向类型
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            System.Reflection.Assembly ass = System.Reflection.Assembly.GetExecutingAssembly();
            // Assembly.GetType returns null when no type of that full name exists there.
            return ass.GetType(typeName);
        }
    }

}
