/*
 * Exception raised when a calculation fails; the parameterless constructor supplies a fixed
 * default message, and the other two pass their message and inner exception straight to Exception.
 */
using System;
using Microsoft.VisualBasic;

namespace Datos.ZendaVia.WTEntities
{
	[System.Runtime.InteropServices.ComVisible(false)]public class CalculationException : Exception
	{
#region " Constructors"
		public CalculationException() 
            : base("Calculation failed")
		{ }

        public CalculationException(string message)
			: base(message) 
		{ }

		public CalculationException(string message, Exception innerException) : base(message, innerException)
		{ }
#endregion
	}
}
