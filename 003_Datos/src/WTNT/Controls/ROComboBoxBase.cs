/*
 * Adds to a WinForms combo box a check for a selected item and an event for changes of the
 * highlighted text range. After each key or mouse release, CheckTextSelection compares the
 * selection with the last range it saw and raises TextSelectionChanged only when the start or
 * length differ.
 */
using System.Windows.Forms;

namespace Datos.WTNT.Controls
{
	public class ROComboBoxBase : ComboBox
	{              
		public ROComboBoxBase() : base()
		{
		}

		public bool IsItemSelected {
			get {
				return !(SelectedItem == null);
			}
		}

		/// <summary>
		/// Last seen range. Both start at 0, so a first check that finds an empty selection at
		/// position 0 raises nothing.
		/// </summary>
		private int selectionStart, selectionLength;

		/// <summary>Raised when the selected part of the text has changed (by keys or mouse).</summary>
		public event System.EventHandler TextSelectionChanged;

		private void CheckTextSelection()
		{
			if (SelectionStart == selectionStart && SelectionLength == selectionLength) return;
			selectionStart = SelectionStart;
			selectionLength = SelectionLength;
			if (TextSelectionChanged != null) TextSelectionChanged(this, System.EventArgs.Empty);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			CheckTextSelection();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			CheckTextSelection();
		}
	}
}
