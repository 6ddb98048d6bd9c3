using System;

namespace Datos.WTNT.Util
{
    /**
     * Excepción de aplicación : todos los errores que aparezcan propios de la aplicación se tratarán con esta clase
     */
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTApplicationException : Exception
    {
        /**
         * Para casos muy específicos
         */
        public WTApplicationException() : base("WTApplication error.") { }

        /**
         * @param msg : mensaje a mostrar
         */
        public WTApplicationException(string msg) : base(msg) { }

        /**
         * @param msg : mensaje a mostrar, multiparámetros
         */
        public WTApplicationException(string msg, params object[] parameters) : this(string.Format(msg, parameters)) { }

        /*
         * @param msg : Constructor para conservar la excepción origen
         * @param innerException : la excepción origen
         */
        public WTApplicationException(string msg, Exception innerException) : base(msg, innerException) { }
    }
}
