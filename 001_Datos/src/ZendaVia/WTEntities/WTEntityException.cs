/*
 * Exception type for entity processing errors, with a default message, formatted-message and
 * inner-exception constructors.
 */
using System;
using System.Data.SqlClient;
using System.Data.Common;
using Datos.WTNT.Util;


namespace Datos.ZendaVia.WTEntities
{
	public class WTEntityException : WTException
	{
		public WTEntityException() : base("WTEntity processing error.") { }
		public WTEntityException(string msg) : base(msg){ }
	    public WTEntityException(string message, params object[] args) : base(message, args) { }
		public WTEntityException(string msg, Exception innerException) : base(msg, innerException) {}
	}
}
