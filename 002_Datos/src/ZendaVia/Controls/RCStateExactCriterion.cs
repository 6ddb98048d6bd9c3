/*
 * Filters on one exact revision state, which defaults to Release, and fills in the column name
 * only when the SQL text is read.
 */
using System.Windows.Forms;

using Datos.WTNT.Util;
using Datos.WTNT.Controls;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia.Controls {
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class RCStateExactCriterion : BoolValueCriterion {
		
		private RevisionStates RCStateID { get; set; }
		
		public RCStateExactCriterion(string name, RevisionStates _RCStateID = RevisionStates.Release) : base(name) { RCStateID = _RCStateID; }

		public override void Set(object valueExpression) {
			// True clears the filter and false applies it.
			bool resetNeeded = (bool)valueExpression;
			if (resetNeeded) { Reset(); return; }

			// The first placeholder is kept as the literal "{0}", so for a state whose int value
			// is n this stores "{0}=n".
			FilterString = string.Format("{0}={1}", "{0}", (int)RCStateID);
		}

		/// <summary>
		/// Puts the criterion's Name into the stored placeholder, for example "Col=n".
		/// </summary>
		public override string SQLFilterString { get { return string.Format(FilterString, this.Name); } }
	}
}
