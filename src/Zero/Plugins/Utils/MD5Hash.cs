// The maker's MD5 helper: lower-case hex digests.
using System.Security.Cryptography;
using System.Text;

namespace Zero.Plugins.Utils
{
    public static class MD5Hash
    {
        public static string Get(byte[] content)
        {
            // Convert.ToHexString writes upper-case hex, so it is lowered; a 16-byte digest gives
            // 32 characters.
            return System.Convert.ToHexString(MD5.HashData(content)).ToLowerInvariant();
        }

        /// <summary>
        /// The encoding decides the bytes, so the same text hashed with different encodings gives
        /// different digests.
        /// </summary>
        public static string Get(string s, Encoding enc)
        {
            return Get(enc.GetBytes(s));
        }
    }
}
