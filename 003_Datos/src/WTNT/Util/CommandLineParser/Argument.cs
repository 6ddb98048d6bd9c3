using System;

namespace CommandLineParser
{
    /// <summary>
    /// Marks a field of an arguments class as a command line argument, given as /name:value or
    /// -name:value, where name is the field name or ShortName.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class Argument : Attribute
    {
        public Argument(ArgumentType type)
        {
            Type = type;
        }

        public ArgumentType Type { get; private set; }
        public string ShortName { get; set; }
        public string HelpText { get; set; }
    }
}
