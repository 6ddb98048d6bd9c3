using System;
using System.Collections.Generic;
using System.Reflection;

namespace CommandLineParser
{
    /// <summary>
    /// Fills the [Argument] fields of an arguments object from the command line.
    /// </summary>
    public static class Parser
    {
        /// <summary>
        /// Arguments start with '/' or '-' and carry their value after the first ':' or '='
        /// (e.g. /w:c:\LanriNor 2007\LanriNor.mde). A token without such a start belongs to the
        /// value of the argument before it, joined with one space, so paths with spaces need no
        /// quotes. Returns false (and sets nothing further) for an unknown argument, a value before
        /// any argument, or an AtMostOnce argument given twice.
        /// </summary>
        public static bool ParseArguments_withSpaces(string[] args, object destination)
        {
            List<string> parts = new List<string>();
            foreach (string arg in args)
            {
                if (arg.StartsWith("/") || arg.StartsWith("-"))
                    parts.Add(arg.Substring(1));
                else if (parts.Count == 0)
                    return false;
                else
                    parts[parts.Count - 1] += " " + arg;
            }

            HashSet<FieldInfo> seen = new HashSet<FieldInfo>();
            foreach (string part in parts)
            {
                int sep = part.IndexOfAny(new char[] { ':', '=' });
                string name = sep < 0 ? part : part.Substring(0, sep);
                string value = sep < 0 ? "" : part.Substring(sep + 1);
                FieldInfo field = FindField(destination.GetType(), name);
                if (field == null || !seen.Add(field))
                    return false;
                field.SetValue(destination, Convert.ChangeType(value, field.FieldType));
            }
            return true;
        }

        private static FieldInfo FindField(Type type, string name)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Argument argument = (Argument)Attribute.GetCustomAttribute(field, typeof(Argument));
                if (argument != null && (string.Equals(field.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(argument.ShortName, name, StringComparison.OrdinalIgnoreCase)))
                    return field;
            }
            return null;
        }
    }
}
