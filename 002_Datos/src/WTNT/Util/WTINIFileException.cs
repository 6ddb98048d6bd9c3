using System;

namespace Datos.WTNT.Util
{
    /**
     * Excepción para los archivos INI
     */
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTINIFileException : Exception
    {
        /**
         * Para casos muy específicos
         */
        public WTINIFileException() : base("WTINIFileException error.") { }

        /**
         * @param msg : mensaje a mostrar
         */
        public WTINIFileException(string msg) : base(msg) { }

        /**
         * @param msg : Constructor para conservar la excepción origen
         * @param innerException : la excepción origen
         */
        public WTINIFileException(string msg, Exception innerException) : base(msg, innerException) { }
    }
}
