/*
 * Supplies the shared temporary settings' active tool number as the value that the setting-based
 * criterion filters on.
 */
using System.Windows.Forms;

using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia.Controls {
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class ActiveToolNrCriterion : WTSettingCriterion {
		public ActiveToolNrCriterion(string name) : base(name) { }
		
		public override int? WTSettingValue { get { return TS.ActiveToolNr; } }
	}
}
