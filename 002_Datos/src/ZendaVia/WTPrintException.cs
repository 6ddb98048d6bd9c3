/*
 * Exception type raised by WTPrint, which wraps the underlying cast, IDList or launch error as the
 * inner exception.
 */
using System;
using System.Runtime.InteropServices;

namespace Datos.ZendaVia
{
    [ComVisible(false)]
    public class WTPrintException : Exception
    {
        /// <summary>
        /// Provides standard message
        /// </summary>
        public WTPrintException() : base("WTPrint operation failed.")
        {
            
        }

        public WTPrintException(string message)
            : base(message)
        {
        }

        public WTPrintException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

    }
}
