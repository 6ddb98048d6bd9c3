/*
 * Filters on an int value taken from the shared temporary settings instance, re-reading it each
 * time the SQL filter text is requested.
 */
using System.Windows.Forms;

using Datos.WTNT.Util;
using Datos.WTNT.Controls;

using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia.Controls {
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class WTSettingCriterion : NullableIntValueCriterion {
		protected static TempSettings TS = TempSettings.GetInstance();
		public WTSettingCriterion(string name) : base(name) {}

		/// <summary>
		/// The base returns null, so a subclass that does not override this filters on 0.
		/// </summary>
		public virtual int? WTSettingValue { get { return null; } }

		/// <summary>
		/// Ignores its argument and uses the current setting, or 0 when the setting is null.
		/// </summary>
		public override void Set(object valueExpression) { Set(WTSettingValue ?? 0); }

		public override string SQLFilterString { 
			get { 
				// Refreshes the value first, so the text reflects the setting at read time.
				Set(null);
				return base.SQLFilterString;
			}
		}
	}
}
