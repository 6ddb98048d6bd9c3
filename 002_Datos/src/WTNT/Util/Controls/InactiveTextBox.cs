/*
 * A read-only, single-bordered TextBox with a light control-coloured background, for showing
 * values without editing.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util.Controls 
{
	[ComVisible(false)]
	public class InactiveTextBox : TextBox
	{
		public InactiveTextBox()
		{
			BackColor = System.Drawing.SystemColors.ControlLight;
			ReadOnly = true;
			BorderStyle = BorderStyle.FixedSingle;
		}
	}
}
