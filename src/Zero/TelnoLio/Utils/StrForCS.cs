/*
 * Stores strings in one shared list and hands back each string's index for later lookup. Indices
 * start at 0 and grow by one per AddStr.
 */
using System.Collections.Generic;

namespace Zero.TelnoLio.Utils
{
    public class StrForCS
    {
        private static List<string> _strList = new List<string>();
        private static int _index = 0;

        public static int AddStr(string str)
        {
            _strList.Add(str);

            // _index rises together with the list, so the returned value is the new string's
            // position.
            return _index++;
        }

        public static string GetStr(int index)
        {
            // An index outside the list throws ArgumentOutOfRangeException.
            return _strList[index];
        }

        public static string[] GetAllStr()
        {
            return _strList.ToArray();
        }
    }
}
