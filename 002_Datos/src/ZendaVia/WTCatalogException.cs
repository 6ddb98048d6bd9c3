namespace Datos.ZendaVia
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Error type for catalog failures. The parameterless constructor passes a fixed default
    /// message, so an exception thrown without arguments still carries readable text.
    /// </summary>
    [ComVisible(false)]
    public class WTCatalogException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WTCatalogException"/> class.
        /// </summary>
        public WTCatalogException() : base("Catalog operation failed") { }

        /// <summary>
        /// Initializes a new instance of the <see cref="WTCatalogException"/> class.
        /// </summary>
        /// <param name="message">The <see cref="Message"/>.</param>
        public WTCatalogException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="WTCatalogException"/> class.
        /// </summary>
        /// <param name="message">The <see cref="Message"/>.</param>
        /// <param name="innerException">The <see cref="Exception.InnerException"/>.</param>
        public WTCatalogException(string message, Exception innerException) : base(message, innerException) { }
    }
}
