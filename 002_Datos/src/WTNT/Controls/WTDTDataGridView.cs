using System.Data;
using System.Windows.Forms;
using Datos.WTNT.Util;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Controls {
	[ComVisible(false)]
	public class WTDTDataGridView : WTDVDataGridView {
		#region Internal data tables and objects

		// using WTDT instead or in addition of DT
		protected virtual WTDataTableBase WTDT { get; set; }
		public override DataTable DT {
			// WTDT is the backing store, so DT stays null if a table assigned to it is not a
			// WTDataTableBase.
			get { return WTDT; }
			set {
				// The "as" cast turns any other DataTable into null here, with no exception.
				WTDT = value as WTDataTableBase;
			}
		}

		#endregion


		public WTDTDataGridView() {
		}

		/// <summary>
		/// Returns the selected wt data bound entity
		/// </summary>
		/// <value>The selected wt data bound entity</value>
		public virtual WTDataBound SelectedWTDataBoundEntity {
			get {
				if (IsItemSelected())
				{
					// Builds the entity from the first selected row; null when no row is selected.
					return WTDT.GetWTDataBoundInstance(SelectedDataBoundItem.Row);
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the data hosted by the row
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		public static DataRowView DataBoundItemOfRow(DataGridViewRow row) {
			return (DataRowView)row.DataBoundItem;
		}

		/// <summary>
		/// Return the datarowview of the currently selected item
		/// </summary>
		/// <value>The selected data bound item</value>
		protected DataRowView SelectedDataBoundItem {
			get {
				if (!IsItemSelected()) return null;
				// Only the first selected row counts when several are selected.
				return DataBoundItemOfRow(SelectedRows[0]);
			}
		}


		public virtual void LoadData(WTDataTable<WTDataBound> wtdt) {
			// The table is loaded first, then filtered with null to show the freshly loaded rows.
			wtdt.Load();
			Filter(null);
		}
	}
}
