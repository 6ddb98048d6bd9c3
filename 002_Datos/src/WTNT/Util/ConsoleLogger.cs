/*
 * Writes each log line to standard output, after the inherited GetLine has formatted it from the
 * message and its level name.
 */
using System;
using System.Runtime.InteropServices; 

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class ConsoleLogger : Logger
    {
        public ConsoleLogger(string loggerClassName, string format)
            : base(loggerClassName, format)
        {
        }

        protected override void WriteLine(string msg, string levelName)
        {
            Console.WriteLine(GetLine(msg, levelName));
        }
    }
}
