/*
 * A grid that runs its SQL text through a data provider to fill its rows and starts with a
 * DGVSelectionCriteriaSet. SQL must be set before LoadData runs, and CurrentNr reads the selected
 * row's colID cell.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Datos.WTNT.Util;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Controls
{
	[ComVisible(false)]
	public class WTDGVCriteriaSetDataGridView : WTDVDataGridView
	{
		private string _SQL = "";
		
		public WTDGVCriteriaSetDataGridView()
		{
			InitializeInstance();
		}

		protected virtual void InitializeInstance() {
			InitializeInstance(new DGVSelectionCriteriaSet());
			AllowUserToResizeColumns = false;
		}

		public virtual string SQL {
			get { return _SQL; }
			set { _SQL = value; }
		}

		public virtual string ValueMemberColumnName {
			get { return "colID"; }
		}
		
		private static readonly Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		public override void LoadData(WTDataProvider wtdp) {
			if (DataLoadSuspended) {
				log.Debug("Datasource loading skipped - data loading suspended");
				return;
			}
			// When loading is suspended nothing is queried; otherwise the SQL result table goes to
			// the table-taking LoadData overload.
			LoadData(wtdp.OpenDataTable(SQL));
		}
		
		public int CurrentNr {
			get {
				if(!IsItemSelected()) return 0;
				// Returns 0 when no item is selected, so 0 doubles as "none".
				return Convert.ToInt32(CurrentRow.Cells[ValueMemberColumnName].Value);
			}
		}
		
		[Browsable(false)]
		public DGVSelectionCriteriaSet DVCriteriaSet {
			get { return CriteriaSet as DGVSelectionCriteriaSet; }
			set {
				CriteriaSet = value;
				if (value!=null)
				{
					// Subscribes to the new set's FilteringRequested so the grid reacts when the
					// set asks to filter; null clears CriteriaSet without subscribing.
					value.FilteringRequested += CriteriaSet_FilteringRequested;
				}
			}
		}

	}
}
