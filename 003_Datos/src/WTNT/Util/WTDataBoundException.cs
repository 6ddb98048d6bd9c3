/*
 * Exception for WTDataBound processing errors, with a default message plus message and
 * inner-exception constructors.
 */
using System;

namespace Datos.WTNT.Util
{
	public class WTDataBoundException : Exception
	{
		public WTDataBoundException() : base("WTDataBound processing error.") { }
		
		public WTDataBoundException(string msg) : base(msg) { }

		public WTDataBoundException(string msg, Exception innerException) : base(msg, innerException) { }
	}
}
