/*
 * Holds one shared list of regular expression patterns, loaded from a Lua table. Content is
 * checked against each pattern in turn; an invalid pattern or null input is logged and counts as
 * no match instead of throwing.
 */
using System;
using System.Collections.Generic;
using XLua;
using System.Text.RegularExpressions;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Utils
{
    public class RegexUtils
    {
        private static List<string> patternList = new List<string>();

        public static void InitPatternList(LuaTable patternTable)
        {
            patternList.Clear();
            // Replaces the whole list; only values in integer-keyed entries are taken from the
            // table.
            patternTable.ForEach<int, string>((key, value) =>
            {
                patternList.Add(value);
            });
        }

        /// <summary>
        /// Returns true at the first pattern that matches, and false when none match or the list is
        /// empty.
        /// </summary>
        public static bool CheckMatch(string content)
        {
            try
            {
                for (int i = 0, size = patternList.Count; i < size; i++)
                {
                    bool res = CheckMatch(content, patternList[i]);
                    if (res)
                    {
                        return res;
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                ZLogger.Warning("Exception content {0} e.Message {1}", content, e.Message);
                return false;
            }
        }

        public static bool CheckMatch(string content, string pattern)
        {
            try
            {
                // Regex.Match throws on a null argument or an invalid pattern; either case is
                // logged here and returns false, so the loop goes on to the next pattern.
                Match match = Regex.Match(content, pattern);
                return match.Success;
            }
            catch (Exception e)
            {
                ZLogger.Warning("Exception content {0} pattern {1} e.Message {2}",
                    content, pattern, e.Message);
                return false;
            }
        }
    }
}
