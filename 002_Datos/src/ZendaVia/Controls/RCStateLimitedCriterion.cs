/*
 * Filters on revision states up to a limit, which defaults to Release, and also lets rows with no
 * state pass.
 */
using System.Windows.Forms;

using Datos.WTNT.Util;
using Datos.WTNT.Controls;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia.Controls {
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class RCStateLimitedCriterion : BoolValueCriterion {
		
		private RevisionStates RCStateIDLimit { get; set; }
		
		public RCStateLimitedCriterion(string name, RevisionStates _RCStateIDLimit = RevisionStates.Release) : base(name) { RCStateIDLimit = _RCStateIDLimit; }

		public override void Set(object valueExpression) {
			bool resetNeeded = (bool)valueExpression;
			// True clears the filter and false applies it.
			if (resetNeeded) { Reset(); return; }

			// Keeps "{0}" as a placeholder, so a column named Col later yields "(Col<=n OR Col IS
			// NULL)".
			FilterString = string.Format("({0}<={1} OR {0} IS NULL)", "{0}", (int)RCStateIDLimit);
		}

		public override string SQLFilterString { get { return string.Format(FilterString, this.Name); } }
	}
}
