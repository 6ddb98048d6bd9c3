using System;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public static class StringExtensions
    {
       /// <summary>
       /// Only spaces, periods and question marks separate words, and runs of them count once: "Hi.
       /// You?" gives 2, while tabs and commas do not split.
       /// </summary>
       public static int WordCount(string str)
        {
            return str.Split(new char[] { ' ', '.', '?' }, 
                             StringSplitOptions.RemoveEmptyEntries).Length;
        }

        public static string Reverse(string str)
        {
           char[] arr = str.ToCharArray();
           for (int i = 0; i < str.Length; ++i)
              arr[i] = str[str.Length-1-i];
           return new string(arr);
        }

        /// <summary>
        /// Reverses the order of two-character pairs but keeps each pair intact: "abcd" gives
        /// "cdab".
        /// </summary>
        public static string ReverseByBytes(string str)
        {
           char[] arr = str.ToCharArray();
           for (int i = 0; i < str.Length - 1; i += 2)
           {
              arr[i]   = str[str.Length-2-i];
              arr[i+1] = str[str.Length - 1 - i];
           }
           return new string(arr);
        }

        public static string[] PrefixNames(string prefix, string[] names)
        {
            string[] prefixed = new string[names.Length];
            for (int i = 0; i < names.Length; i++)
                prefixed[i] = prefix + names[i];
            return prefixed;
        }

        /// <summary>
        /// Index of the first differing character, or s1.Length when s1 is equal to or a prefix of
        /// s2: "abc" against "abd" gives 2.
        /// </summary>
        public static int FindFirstDiff(string s1, string s2)
        {
            for (int i = 0; i < s1.Length; i++)
            {
                if (i == s2.Length || s1[i] != s2[i])
                {
                    return i;
                }
            }
            return s1.Length;
        }
        public static string HumanReadableQuery(string query)
        {
           // The query must contain upper-case "FROM"; at most 30 characters from there are
           // returned.
           int start = query.IndexOf("FROM");
           if(start + 30 <= query.Length)
          return query.Substring(start, 30);
           return query.Substring(start);
        }
    }
}
