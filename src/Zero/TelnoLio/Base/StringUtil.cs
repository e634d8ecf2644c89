/*
 * Classifies strings by character range and turns short # codes in text into rich-text color tags.
 * The single-index checks IsChinese(input, index) and IsEnglish(input, index) do the per-character
 * work. The whole-string variants loop over them and stop at the first character that decides the
 * answer. GetFormatString rewrites every code in a string through chained replacements.
 * GetFormatColorString maps one exact code to its tag, using the same code-to-tag table.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Pathfinding.Serialization.JsonFx;

namespace Zero.TelnoLio.Base
{
    public class StringUtil
    {
        /// <summary>
        /// 判断字符串是否为中文
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool IsChinese(string input)
        {
            // Returns true only if every UTF-16 index passes the single-index check. An empty
            // string returns true because the loop never runs, and a null input throws on Length.
            for (int i = 0, count = input.Length; i < count; i++)
            {
                if (!IsChinese(input, i))
                {
                    return false;
                }
            }

            return true; 
        }
        
    	/// <summary>
    	/// 判断字符串中是否包含汉字
    	/// </summary>
    	/// <param name="input"></param>
    	/// <returns></returns>
    	public static bool IsStringHasChinese(string input)
    	{
            // Low surrogates are skipped so that each supplementary character is tested once, from
            // its high surrogate, where ConvertToUtf32 can read the full pair. The first hit
            // returns true, and an empty string returns false.
            for(int i=0; i<input.Length; i++)
            {
                if (!Char.IsLowSurrogate(input[i]) && IsChinese(input, i))
                { 
                    return true;
                }
            }
    		return false;
    	}

        public static bool IsChinese(string input, int index)
        {
            int aIntChar = 0;
            // The accepted range is code points 0x4E00 to 0x9FA5 inclusive (19968 to 40869), the
            // main block of CJK Unified Ideographs. For example, U+4E2D (20013) lies inside the
            // range, while 'A' (65) does not.
            int chineseMin = Convert.ToInt32("4e00", 16);
            int chineseMax = Convert.ToInt32("9fa5", 16);
            if (input != "")
            {
                // ConvertToUtf32 combines a surrogate pair at index into one code point.
                // Characters outside the Basic Multilingual Plane are therefore compared by their
                // full value, which falls outside the range.
                aIntChar = Char.ConvertToUtf32(input, index);
                if ((aIntChar >= chineseMin && aIntChar <= chineseMax))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
                return false; 
         }
        /// <summary>
        /// 是否是纯英文
        /// </summary>
        /// <param name="input"></param>
        public static bool IsEnglish(string input)
        {
            for (int i = 0, count = input.Length; i < count; i++)
            {
                if (!IsEnglish(input, i))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool IsEnglish(string input, int index)
        {
            // Only ASCII letters a-z and A-Z count. Digits, spaces, punctuation and accented
            // letters all return false.
            char letter = input[index];
            if ((letter>='a' && letter <= 'z') || (letter >= 'A' && letter <= 'Z'))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 串替换
        /// </summary>
        /// <param name="srcString"></param>
        /// <returns></returns>
        public static string GetFormatString(string srcString)
        {
            // Text without any '#' is returned as is, without running the replacement chain.
            if (!srcString.Contains("#")) return srcString;
            // Order matters: the two-letter codes are replaced before the one-letter codes,
            // otherwise "#GB" would first match "#G" and leave a stray "B". For example, "#GBhi#n"
            // becomes "<color='#636E7F'>hi</color>". No inserted hex value starts with one of the
            // later code letters, so tags inserted earlier are not rewritten by later
            // replacements.
            string dstString = srcString.Replace("#GB", "<color='#636E7F'>")
                .Replace("#GR", "<color='#696969'>")
                .Replace("#GD", "<color='#6E8A7F'>")
                .Replace("#GG", "<color='#61ad9a'>")

                .Replace("#BR", "<color='#8B4513'>")
                .Replace("#BL", "<color='#000000'>")
                .Replace("#BC", "<color='#8CE3BE'>")

                .Replace("#GS", "<color='#52ff8b'>")
                .Replace("#RS", "<color='#ff9d93'>")

                .Replace("#W", "<color='#FFFFFF'>")
                .Replace("#Y", "<color='#FFFF00'>")
                .Replace("#R", "<color='#FF0000'>")
                .Replace("#B", "<color='#1E90FF'>")
                .Replace("#G", "<color='#00CC1D'>")
                .Replace("#P", "<color='#FF83FA'>");

            // #n closes a color span. No pairing is checked, so an unmatched opening code or
            // closing tag passes through as written.
            dstString = dstString.Replace("#n", "</color>");
            return dstString;
        }

        /// <summary>
        /// 获取类型flag
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public static string GetFormatColorString(string flag)
        {
            string colorstr = flag;
            // Matches the whole flag exactly, using the same table as GetFormatString. Any other
            // value, including a longer string that merely starts with a code, is returned
            // unchanged.
            switch(flag)
            {
                case "#GB":
                    colorstr = "<color='#636E7F'>";
                    break;
                case "#GR":
                    colorstr = "<color='#696969'>";
                    break;
                case "#GD":
                    colorstr = "<color='#6E8A7F'>";
                    break;
                case "#GG":
                    colorstr = "<color='#61ad9a'>";
                    break;

                case "#BR":
                    colorstr = "<color='#8B4513'>";
                    break;
                case "#BL":
                    colorstr = "<color='#000000'>";
                    break;
                case "#BC":
                    colorstr = "<color='#8CE3BE'>";
                    break;

                case "#GS":
                    colorstr = "<color='#52ff8b'>";
                    break;
                case "#RS":
                    colorstr = "<color='#ff9d93'>";
                    break;

                case "#W":
                    colorstr = "<color='#FFFFFF'>";
                    break;
                case "#Y":
                    colorstr = "<color='#FFFF00'>";
                    break;
                case "#R":
                    colorstr = "<color='#FF0000'>";
                    break;
                case "#B":
                    colorstr = "<color='#1E90FF'>";
                    break;
                case "#G":
                    colorstr = "<color='#00CC1D'>";
                    break;
                case "#P":
                    colorstr = "<color='#FF83FA'>";
                    break;
                case "#n":
                    colorstr = "</color>";
                    break;
            }
            return colorstr;
        }
    }
}
