using System;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Hands out the Logger of a class (named by the class's full name).
    /// </summary>
    public static class LogManager
    {
        public static Logger GetLogger(Type type)
        {
            return new Logger(type.FullName, "{0:yyyy-MM-dd HH:mm:ss} {1} {2}: {3}");
        }
    }
}
