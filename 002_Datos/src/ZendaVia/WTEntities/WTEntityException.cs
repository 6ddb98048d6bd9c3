/*
 * Defines the exception type for entity processing failures; its four constructors forward a
 * message, format arguments or an inner exception unchanged to WTException.
 */
using System;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities;

/// <inheritdoc cref="Datos.WTNT.Util.WTException" />
[ComVisible(false)]
public class WTEntityException : WTException
{
    public WTEntityException()
        : base("WTEntity processing error.")
    {
    }

    public WTEntityException(string msg)
        : base(msg)
    {
    }

    public WTEntityException(string message, params object[] args)
        : base(message, args)
    {
    }

    /// <summary>
    /// Passes the causing exception on so the original failure stays attached to this one.
    /// </summary>
    public WTEntityException(string msg, Exception innerException)
        : base(msg, innerException)
    {
    }
}
