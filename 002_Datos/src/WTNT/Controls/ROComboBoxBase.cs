/*
 * A combo box that can also report whether it currently has a selected item.
 */
using System.Windows.Forms;
namespace Datos.WTNT.Controls
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ROComboBoxBase : ComboBox
	{
		public bool IsItemSelected { get { return SelectedItem != null; } }
	}
}
