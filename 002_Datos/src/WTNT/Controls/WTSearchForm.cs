/*
 * A search dialog that lists records in the data-bound grid dgv_Entities, which must be assigned
 * before Load because most handlers use it. Load wires the grid events and, with data operations
 * suspended, loads data sources and restores saved user selections. It then loads the grid data,
 * filters it and enables the actions. OK reads the ValueMember of the selected row, raises the
 * select event and quits, while cancel only quits. goNext and goPrev move through the rows and
 * raise change events, and Hidden is raised when the form becomes invisible, closes or gets a
 * different caller.
 */
using System;
using System.Data;
using System.Windows.Forms;
namespace Datos.WTNT.Controls
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public partial class WTSearchForm : WTSearchFormBase
	{
		#region        Constructors

		public WTSearchForm()
		{
			Initialize();
		}
		public WTSearchForm(Datos.WTNT.Util.WTDataProvider wtdp, Datos.WTNT.Util.WTLanguage wtl) : base(wtdp, wtl)
		{
			Initialize();
		}
		public WTSearchForm(Datos.WTNT.Util.ICaller _caller, Datos.WTNT.Util.WTDataProvider wtdp, Datos.WTNT.Util.WTLanguage wtl) : base(_caller, wtdp, wtl)
		{
			Initialize();
		}
		#endregion

		private void Initialize()
		{
			// By default a user close really closes the form. FormClosing turns it into a hide
			// only when HideOnQuit is true.
			HideOnQuit = false;
			//This call is required by the Windows Form Designer.
			InitializeComponent();
			// These handlers are wired after InitializeComponent because btnPrint exists only once
			// it has run.
			this.VisibleChanged += WTSearchForm_VisibleChanged;
			this.btnPrint.Click += btnPrint_Click;
		}
		private object caller;
		protected virtual string ReportTreeLocation {
			// Any derived form that reads this property must override it, because the base getter
			// throws.
			get { throw new NotImplementedException("Relevant ReportTreeLocation must be defined explicitly"); }
		}
		public object Caller {
			get { return caller; }
			// Switching from one set caller to a different one raises Hidden first, so listeners
			// learn the form is done with the old caller. The first assignment from null raises
			// nothing, and neither does assigning the same caller again.
			set {
				if (caller != value && caller != null)
					OnHidden(null);
				caller = value;
			}
		}
		private WTDataBoundDataGridViewBase _dgv_Entities;
		public virtual WTDataBoundDataGridViewBase dgv_Entities {
			get { return _dgv_Entities; }
			// Each non-null assignment subscribes OnLowPerformanceDetected to the assigned grid.
			// Assigning null clears the field without subscribing.
			set {
				_dgv_Entities = value;
				if (value != null)
					_dgv_Entities.LowPerformanceDetected += OnLowPerformanceDetected;
			}
		}
		private System.Windows.Forms.ToolTip _ToolTip;
		public System.Windows.Forms.ToolTip SearchToolTip {
			get { return _ToolTip; }
			set { _ToolTip = value; }
		}
		public override void Translate()
		{
			// The tooltip, when one is set, is handed to Translator before the base translation
			// runs.
			if (!(SearchToolTip == null))
				Translator._tooltip = SearchToolTip;
			base.Translate();
		}
		public event EventHandler<Datos.WTNT.Util.SearchValueEventArgs<object>> DataApplied;
		protected void OnDataApplied(Datos.WTNT.Util.SearchValueEventArgs<object> e)
		{
			if (DataApplied != null)
				DataApplied(this, e);
		}
		public event EventHandler Hidden;
		protected void OnHidden(System.EventArgs e)
		{
			if (Hidden != null)
				Hidden(this, e);
		}
		private void WTSearchForm_VisibleChanged(object sender, System.EventArgs e)
		{
			// Any way of becoming invisible, including Hide from FormClosing, raises Hidden.
			if (!this.Visible)
				OnHidden(null);
		}
		protected override object SelectedValue {
			get {
				// Only the first selected row is used, and it must be bound to a DataRowView.
				// Example: with ValueMember "ID" and a selected row whose ID is 42, the result is
				// 42. With no selected rows the result is null.
				return dgv_Entities.SelectedRows.Count == 0 ? null : (dgv_Entities.SelectedRows[0].DataBoundItem as System.Data.DataRowView)[dgv_Entities.ValueMember];
			}
		}
		protected virtual void ApplyData()
		{
			// Unlike btn_OK_Click, this raises DataApplied but neither calls ChangeData nor quits.
			DialogResult = System.Windows.Forms.DialogResult.OK;
			OnDataApplied(new Datos.WTNT.Util.SearchValueEventArgs<object>(SelectedValue));
		}
		protected void btn_OK_Click(System.Object sender, System.EventArgs e)
		{
			// DialogResult is set before Quit so that FormClosing sees a result other than None
			// and lets the close proceed even when HideOnQuit is true. ChangeData runs before the
			// selected value is reported.
			DialogResult = System.Windows.Forms.DialogResult.OK;
			ChangeData();
			OnSelectClicked(new Datos.WTNT.Util.SearchValueEventArgs<object>(SelectedValue));
			Quit();
		}
		private void btn_Cancel_Click(object sender, System.EventArgs e)
		{
			// DialogResult is set first for the same reason as in btn_OK_Click, so the close is
			// not turned into a hide.
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Quit();
		}
		protected virtual void EnableActions(bool enabled)
		{
			// OK and print are always enabled or disabled together.
			btnOK.Enabled = btnPrint.Enabled = enabled;
		}
		protected void EnableActions()
		{
			// The actions are enabled only while the grid reports a selected item.
			EnableActions(dgv_Entities.IsItemSelected());
		}
		private void WTSearchForm_Load(System.Object sender, System.EventArgs e)
		{
			// At design time no grid events are wired and no data is loaded.
			if (IsDesignMode)
				return;
			dgv_Entities.SelectionChanged += dgv_Entities_SelectionChanged;
			dgv_Entities.DoubleClick += dgv_Entities_DoubleClick;
			dgv_Entities.CounterChanged += dgv_Entities_CounterChanged;
			dgv_Entities.CurrentCellChanged += dgv_Entities_CurrentCellChanged;
			// Sources load and selections are restored while grid data operations are suspended.
			// Any exception is written to the console and swallowed, and finally always resumes
			// the operations. Only after that do the hook, the data load, filtering and action
			// enabling run, in that order.
			dgv_Entities.SuspendDataOperations();
			try {
				LoadDataSources();
				RestoreUserSelectableControls();
			} catch (Exception ex) {
				Datos.WTNT.Util.WTDebug.Exception2Console(ex);
			} finally {
				dgv_Entities.ResumeDataOperations();
			}
			DataLoadingHook();
			dgv_Entities.LoadData(WTDP);
			Filter();
			// With the base defaults this gets an empty control array and tracking disabled.
			EnableTDRCControls(TDRCControls, RCTrackingEnabled);
			EnableActions();
		}
		protected virtual void DataLoadingHook()
		{
		}
		protected virtual void LoadDataSources()
		{
		}
		/// <summary>
		/// The base filter ignores sender and leaves filtering entirely to the grid.
		/// </summary>
		protected virtual void Filter(object sender = null)
		{
			dgv_Entities.Filter();
		}
		private void dgv_Entities_SelectionChanged(object sender, System.EventArgs e)
		{
			// Selection changes and current-cell changes both lead here. The cast yields null when
			// the sender is not a DataGridView.
			DGV_Selection_Changed(sender as System.Windows.Forms.DataGridView);
		}
		private void dgv_Entities_CurrentCellChanged(object sender, System.EventArgs e)
		{
			DGV_Selection_Changed(sender as System.Windows.Forms.DataGridView);
		}
		protected virtual void DGV_Selection_Changed(System.Windows.Forms.DataGridView dgv)
		{
			EnableActions();
		}
		protected virtual void RestoreUserSelectableControls()
		{
			RecurseControls(RestoreUserSelectableControl);
		}
		protected void RestoreUserSelectableControl(Control ctrl)
		{
			try {
				// Only controls implementing IAppUserSelectable are restored. An exception is
				// logged and rethrown to the caller, and from Load it reaches the catch around
				// RestoreUserSelectableControls.
				if (ctrl as IAppUserSelectable != null)
					(ctrl as IAppUserSelectable).RestoreAppUserSelection();
			} catch (Exception ex) {
				Datos.WTNT.Util.WTDebug.Exception2Console(ex);
				throw ex;
			}
		}
		/// <summary>
		/// The base returns an empty array. Derived forms list the controls passed to
		/// EnableTDRCControls on Load.
		/// </summary>
		protected virtual System.Windows.Forms.Control[] TDRCControls {
			get { return new System.Windows.Forms.Control[] {
			}; }
		}
		protected virtual bool RCTrackingEnabled {
			get { return false; }
		}
		private void dgv_Entities_CounterChanged(object sender, System.EventArgs e)
		{
			CounterChanged();
		}
		protected virtual void CounterChanged()
		{
			// Shows the grid's Counter, for example "12", in the label at the top left.
			lbl_Counter.Text = dgv_Entities.Counter.ToString();
		}
		private void dgv_Entities_DoubleClick(object sender, System.EventArgs e)
		{
			// A double click acts as OK only when a row is selected. It passes null event args.
			if (dgv_Entities.IsItemSelected())
				btn_OK_Click(sender, null);
		}
		protected virtual void OnLowPerformanceDetected(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Go to next dgv row
		/// </summary>
		public virtual void goNext()
		{
			// SelectedValue is read after the move, so both events carry the value of the newly
			// selected row. Each event gets its own args object.
			dgv_Entities.goNext();
			OnDataChanged(new Datos.WTNT.Util.SearchValueEventArgs<object>(SelectedValue));
			OnNextOrPrevClicked(new Datos.WTNT.Util.SearchValueEventArgs<object>(SelectedValue));
		}
		/// <summary>
		/// Go to previous dgv row
		/// </summary>
		public virtual void goPrev()
		{
			// This mirrors goNext, moving back one row before raising the same two events.
			dgv_Entities.goPrev();
			OnDataChanged(new Datos.WTNT.Util.SearchValueEventArgs<object>(SelectedValue));
			OnNextOrPrevClicked(new Datos.WTNT.Util.SearchValueEventArgs<object>(SelectedValue));
		}


		private void WTSearchForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// Hidden is also raised when the form actually closes, not only when it is hidden.
			OnHidden(null);
		}

		private void WTSearchForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// The form is hidden instead of closed only when the user closes it and HideOnQuit is
			// set. Closes from code or from shutdown go ahead (Mono reports a close by DialogResult as UserClosing too).
			if (e.CloseReason == CloseReason.UserClosing & HideOnQuit & DialogResult == DialogResult.None) {
				this.Hide();
				e.Cancel = true;
			}
		}
		private void btnPrint_Click(object sender, EventArgs e)
		{
			Print();
		}
		/// <summary>
		/// The base does nothing. The print button calls this, and derived forms override it.
		/// </summary>
		public virtual void Print()
		{
		}
	}
}
