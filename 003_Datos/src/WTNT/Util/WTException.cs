/*
 * Base exception for the application, with constructors for a default message, a plain message, a
 * format string with arguments, an inner exception and serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Datos.WTNT.Util {
    public class WTException : Exception {
        public WTException() : base("An error has occured") { 
        }
        public WTException(string message) : base(message) { 
        }
        /// <summary>
        /// The message is built with string.Format, e.g. ("Row {0} missing", 5) gives "Row 5
        /// missing".
        /// </summary>
        public WTException(string message, params Object[] args) : base(string.Format(message, args)) { 
        }
        public WTException(string message, Exception innerException) : base(message, innerException) { 
        }
        public WTException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }
}
