/*
 * A search form that filters the grid by the text in txt_Filter, which it writes to the grid
 * through IStringFiltered. Normally every text change filters at once. In low-performance mode
 * filtering waits for the Search button or the Enter key. Load shows the Search button from the
 * start and shortens the text box to make room.
 */
using Datos.WTNT.Util;
using System;
using System.Data;
using System.Windows.Forms;
namespace Datos.WTNT.Controls
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public partial class WTTextSearchForm : WTSearchForm
	{
		public WTTextSearchForm()
		{
			InitializeInstance();
		}
		public WTTextSearchForm(Datos.WTNT.Util.Caller _caller, Datos.WTNT.Util.WTDataProvider wtdp, Datos.WTNT.Util.WTLanguage wtl) : base(_caller, wtdp, wtl)
		{
			InitializeInstance();
		}
		private void InitializeInstance()
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		protected void txt_Filter_TextChanged(object sender, EventArgs e)
		{
			// Live filtering on every keystroke happens only when the grid is not in
			// low-performance mode.
			if ((!dgv_Entities.IsLowPerformanceMode))
				btnSearch_Click(sender, e);
		}

		private void WTTextSearchForm_Load(object sender, EventArgs e)
		{
			// At design time the filter, focus and button setup are skipped.
			if (Site != null ? Site.DesignMode : false)
				return;
			(this.dgv_Entities as IStringFiltered).filter = txt_Filter.Text;
			txt_Filter.Select();
			// This is called on every load, so the Search button is visible whatever mode the grid
			// is in.
			OnLowPerformanceDetected(sender, e);
		}
		protected override void OnLowPerformanceDetected(object sender, EventArgs e)
		{
			btnSearch.Visible = true;
			// Example: btnSearch at Left 452 and txt_Filter at Left 87 give a width of 452 - 87 -
			// 5 = 360, which leaves a 5-pixel gap.
			txt_Filter.Width = btnSearch.Left - txt_Filter.Left - 5;
		}
		private void btnSearch_Click(object sender, EventArgs e)
		{
			(this.dgv_Entities as IStringFiltered).filter = txt_Filter.Text;
			// The counter is refreshed right after the new filter is set.
			this.lbl_Counter.Text = dgv_Entities.Counter.ToString();
		}
		private void txt_Filter_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Character 13 is Enter. It runs the search only in low-performance mode and is marked
			// handled so the text box does not process it further.
			if (dgv_Entities.IsLowPerformanceMode & e.KeyChar == 13) {
				btnSearch_Click(sender, null);
				e.Handled = true;
			}
		}

	}
}
