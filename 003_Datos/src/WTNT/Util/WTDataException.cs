/*
 * Exception for WTData processing failures; the parameterless form supplies a fixed default
 * message.
 */
using System;

namespace Datos.WTNT.Util
{
    public class WTDataException : Exception
    {
        public WTDataException() : base("WTData processing error."){}

        public WTDataException(string msg) : base(msg) { }

        public WTDataException(string msg, Exception innerException) : base(msg, innerException) { }
    }
}
