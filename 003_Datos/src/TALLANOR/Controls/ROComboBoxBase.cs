using System.Windows.Forms;

namespace Datos.WTNT.Controls
{
	public class ROComboBoxBase : ComboBox
	{              
		public ROComboBoxBase() : base()
		{
		}

		/// <summary>
		/// True whenever any item is selected, including the first.
		/// </summary>
		public bool IsItemSelected {
			get {
				return !(SelectedItem == null);
			}
		}
	}
}
