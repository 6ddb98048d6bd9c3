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
        /// <summary>
        /// "'a b'" or "\"a b\"" gives "a b"; text without matching quotes at both ends stays as is.
        /// </summary>
        public static string UnwrapQuotes(this string str)
        {
            if (str.Length >= 2 && (str[0] == '\'' || str[0] == '"') && str[str.Length - 1] == str[0])
                return str.Substring(1, str.Length - 2);
            return str;
        }

        /// <summary>
        /// A field name in square brackets: "Nr" gives "[Nr]"; "[Nr]" stays as is.
        /// </summary>
        public static string WrapSquareBrackets(this string str)
        {
            return (str.StartsWith("[") && str.EndsWith("]")) ? str : "[" + str + "]";
        }

        /// <summary>
        /// "[Nr]" gives "Nr"; a name without brackets stays as is.
        /// </summary>
        public static string UnwrapSquareBrackets(this string str)
        {
            return (str.StartsWith("[") && str.EndsWith("]")) ? str.Substring(1, str.Length - 2) : str;
        }

        /// <summary>
        /// The word after the first keyword (case-insensitive) up to a blank, "(" or ";":
        /// "INSERT INTO Tools (Nr) ..." with "INSERT INTO" gives "Tools"; "" when the keyword is missing.
        /// </summary>
        public static string GetTokenAfter(this string str, string keyword)
        {
            int start = str.IndexOf(keyword, StringComparison.OrdinalIgnoreCase);
            if (start < 0)
                return "";
            string rest = str.Substring(start + keyword.Length).TrimStart();
            int end = rest.IndexOfAny(new char[] { ' ', '\t', '\r', '\n', '(', ';' });
            return end < 0 ? rest : rest.Substring(0, end);
        }

        /// <summary>
        /// Whether the list holds value under the given comparison, e.g. {"Nr"} holds "NR" with
        /// InvariantCultureIgnoreCase.
        /// </summary>
        public static bool Contains(this System.Collections.Generic.IEnumerable<string> list, string value, StringComparison comparisonType)
        {
            foreach (string s in list)
                if (string.Equals(s, value, comparisonType)) return true;
            return false;
        }

        /// <summary>
        /// The trimmed text between the first startText and the next endText (case-insensitive):
        /// "SELECT a, b FROM T" with "SELECT", "FROM" gives "a, b"; "" when either is missing.
        /// </summary>
        public static string GetTextBetween(this string str, string startText, string endText)
        {
            int start = str.IndexOf(startText, StringComparison.OrdinalIgnoreCase);
            if (start < 0)
                return "";
            start += startText.Length;
            int end = str.IndexOf(endText, start, StringComparison.OrdinalIgnoreCase);
            return end < 0 ? "" : str.Substring(start, end - start).Trim();
        }
    }
}
