/*
 * Scrambles and unscrambles byte arrays in three reversible steps. Encode rotates the bytes by
 * half the length, XORs them with the key table starting at an offset, and then writes every
 * codenum-th byte as codenum stacked strides. Decode reads those strides back in order, applies
 * the same XOR, and rotates by the other half. Decode gives back the input only when it is given
 * the same key and codenum that Encode used.
 */
using System.IO;
using UnityEngine;

namespace Zero.TelnoLio.Utils
{
    public static class XorCode
    {
        // 256 key bytes, supplied at build time
        private static byte[] _passArr = new byte[_len];
        const int _len = 256;
        /// <summary>
        /// Default key for every method; only key % 256 is used as the starting index into the
        /// table.
        /// </summary>
        public const int Key = 8932479;//异或计算key
        const int codeNum = 5;
        /// <summary>
        /// Changes bodyData in place and returns the same array. The table index starts at key %
        /// 256 and wraps after 255; for example, key 300 starts at 44. XOR is its own inverse, so
        /// running this twice with one key restores the data.
        /// </summary>
        public static byte[] XorCodeFunc(byte[] bodyData, int key = Key)
        {
            key = key % _len;
            for (int i = 0, max = bodyData.Length; i < max; i++, key = ((key + 1) % _len))
                bodyData[i] = (byte)(bodyData[i] ^ _passArr[key]);
            return bodyData;
        }
        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="bytes">要解码的数据</param>
        /// <returns></returns>
        public static MemoryStream Decode(byte[] bytes, int key = Key, int codenum = codeNum)
        {
            MemoryStream src = new MemoryStream();
            // Slice i holds Encode's stride i, which has length / codenum bytes plus one extra for
            // each i below length % codenum. For example, 7 bytes with codenum 5 give strides of
            // 2, 2, 1, 1, 1 bytes, and the boundaries become 0, 2, 4, 5, 6, 7.
            int[] slice = new int[codenum + 1];
            int[] pos = new int[codenum];
            slice[0] = 0;
            slice[codenum] = bytes.Length;
            pos[0] = 0;
            for (int i = 1; i < codenum; i++)
            {
                slice[i] = slice[i - 1] + bytes.Length / codenum;
                if (i <= bytes.Length % codenum)
                    slice[i]++;
                pos[i] = slice[i];
            }
            bool endflag = true;
            // Takes one byte from each stride in turn, which rebuilds the original order j = i, i
            // + codenum and so on.
            while (endflag)
            {
                endflag = false;
                for (int i = 0; i < codenum; i++)
                {
                    if (pos[i] < slice[i + 1])
                    {
                        src.WriteByte(bytes[pos[i]]);
                        pos[i]++;
                        endflag = true;
                    }
                }
            }
            pos = null;
            slice = null;
            byte[] xorByteArr = XorCodeFunc(src.ToArray(), key);
            src.Close();
            src = new MemoryStream();
            for (int i = 0, imax = xorByteArr.Length; i < imax; i++)
                src.WriteByte(xorByteArr[(i + Mathf.FloorToInt(xorByteArr.Length / 2f)) % xorByteArr.Length]);
            src.Position = 0;
            return src;
        }
        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="bytes">要编码的数据</param>
        /// <returns></returns>
        public static byte[] Encode(byte[] bytes, int key = Key, int codenum = codeNum)
        {
            MemoryStream src = new MemoryStream();
            // An empty array skips this loop, so the modulo by zero length is never evaluated.
            for (int i = 0, imax = bytes.Length; i < imax; i++)
                src.WriteByte(bytes[(i + Mathf.CeilToInt(bytes.Length / 2f)) % bytes.Length]);
            bytes = XorCodeFunc(src.ToArray(), key);
            src.Close();
            src = new MemoryStream();
            // Stride i holds bytes i, i + codenum, i + 2 * codenum and so on, and the strides are
            // written one after another.
            for (int i = 0; i < codenum; i++)
            {
                for (int j = i; j < bytes.Length; j += codenum)
                    src.WriteByte(bytes[j]);
            }
            var result = src.ToArray();
            src.Close();
            return result;
        }
    }
}
