/*
 * Filters on an account number and also requires a DSum of at least one and a State of 2.
 */
using System;
using System.Windows.Forms;

using Datos.WTNT.Util;
using Datos.WTNT.Controls;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia.Controls {
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class PartAvailabilityCriterion : LimitedIntCriterion {
		public int AccountNr { 
			get {return Value; }
			set {Value = value; }
		}
		
		public PartAvailabilityCriterion(string name) : base(name) { }

		public override void Set(object valueExpression) {
			AccountNr = Convert.ToInt32(valueExpression);
			// An account number of zero means no filter, so the criterion is reset instead.
			if (AccountNr == 0) { Reset(); return; }

			// For account 7 this gives "=7 AND DSum>=1 AND State=2".
			FilterString = string.Format("={0} AND DSum>=1 AND State={1}", AccountNr, 2);
		}
	}
}
