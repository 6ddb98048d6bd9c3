namespace CommandLineParser
{
    /// <summary>
    /// How often a command line argument may be given.
    /// </summary>
    public enum ArgumentType
    {
        AtMostOnce
    }
}
