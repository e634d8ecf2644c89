/*
 * Returns the MD5 hash of a string, computed over its UTF-8 bytes by MD5Hash.Get.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Zero.TelnoLio.Utils
{
    public class LuaMD5
    {
        public static string GetMD5(string key)
        {
            return Plugins.Utils.MD5Hash.Get(key, Encoding.UTF8);
        }
    }
}
