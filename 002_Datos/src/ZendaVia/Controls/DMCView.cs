/*
 * Holds a numbered DMC entry and a display text that joins the DMC, description and quality with "
 * | ", leaving out empty parts.
 */
using System.Windows.Forms;
using System.Data.Common;

using Datos.WTNT.Util;
using Datos.WTNT.Controls;



namespace Datos.ZendaVia.Controls
{
	class DMCView
	{
		int _Nr;
		string _DMC;
		string _Text;
		
		public int Nr { get { return _Nr; } }
		public string DMC { get { return _DMC; } }
		public string Text { get { return _Text; } }
		
		public void SetText(string dmc, string description, string quality) {
			// Only the quality is always included, so dmc "A", description "" and quality "ok"
			// give "A | ok".
			_Text = (dmc == "" ? "" : dmc + " | ") + (description == "" ? "" : description + " | ") + quality;
		}
		
		public DMCView(int nr, string dmc, string description, string quality) {
			_Nr = nr;
			_DMC = dmc;
			SetText(dmc, description, quality);
		}
	}
}
