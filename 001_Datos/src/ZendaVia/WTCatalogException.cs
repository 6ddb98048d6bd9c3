using Datos.ZendaVia.WTEntities;
using Datos.WTNT.Util;
using System;

namespace Datos.ZendaVia
{
    /// <summary>
    /// An exception of the tool catalog provider
    /// </summary>
    public class WTCatalogException : Exception
    {
        /// <summary>
        /// If true the dialogue with the message should be suppressed. Entity should be postponed.
        /// </summary>
        public bool SuppressMsg { get; set; }
    
        /// <summary>
        /// The parameterless form supplies a generic message, so SuppressMsg keeps its default of
        /// false unless a caller sets it.
        /// </summary>
        public WTCatalogException() : base("Catalog operation failed") {}
        public WTCatalogException(String message) : base(message) { }
        public WTCatalogException(String message, Exception innerException) : base(message, innerException) { }
    }

}
