/*
 * A material picker window with two tabs: a filterable material list, and a classification browser
 * in which two group grids and a class grid narrow a grid of materials for the chosen class.
 * GetInstance hands out one shared instance, and FormClosed drops it. Each activation reruns
 * InitializeFormContent, which restores the last classification position, the button layout and
 * the filter texts from AppUserSelections. A selection in one classification grid filters the next
 * through DGVPromoteChange, and the RestoringDMC and IsLoading flags silence these handlers while
 * selections are changed by code. Select, Preview, Cancel, Enter and double-click all end in
 * ReturnResultToTheCaller, which saves the selections, raises DataCommitted and passes a
 * MaterialFormResult to CallerObject.Update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using Datos.WTNT.Controls;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;


namespace Datos.ZendaVia
{
	/// <summary>
	/// Hidden from COM; the form both browses materials and returns a chosen material or class to
	/// the Caller it was opened with.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class MaterialForm : WTForm
	{

		#region Properties definition

		private const string BASIC_USER_COLUMN_NAME = "MUser";


		/// <summary>
		/// The logger is named after the declaring type, which is found by reflection on the static
		/// initializer.
		/// </summary>
		private static readonly Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// The one shared form returned by every GetInstance overload; FormClosed sets it back to
		/// null so the next call builds a new form.
		/// </summary>
		private static MaterialForm instance;
		/// <summary>
		/// Column names used in place of all three configured custom fields when GetCustomFields
		/// ends without a first field.
		/// </summary>
		private string[] customFieldsDefaults = new string[]{
				"StNr",
				"User",
				"AFNOR"
			};
		/// <summary>
		/// Three custom column names, indexed through MatFormCustomFields, that feed the grid
		/// columns and the filter criteria.
		/// </summary>
		private string[] customFields = new string[3];

		public SelectMaterialFormMode RequestedMode;
		public MaterialFormPreviewMode PreviewFormMode;

		/// <summary>
		/// While true, the classification SelectionChanged handlers do nothing, so RestoreDMC can
		/// move the current cell without refiltering.
		/// </summary>
		private bool RestoringDMC = false;
		/// <summary>
		/// Also silences the classification handlers; it is set while InitializeFormContent runs
		/// and while DGVPromoteChange refilters a grid.
		/// </summary>
		private bool IsLoading = false;
		private AppUserSelections AppUserSelections;

		private MCMaterialsDGV currentDgv
		{
			get
			{
				return this.tabMatClass.SelectedTab == this.tabMaterialsPage ? this.dgvMaterials : this.dgvMCMaterials;
			}
		}


		/// <summary>
		/// On the materials tab the number comes from dgvMaterials, otherwise from the class
		/// materials grid; it is null when that grid reports no material.
		/// </summary>
		private System.Nullable<int> ActiveMaterialNr
		{
			get
			{
				return this.tabMatClass.SelectedTab == this.tabMaterialsPage ? this.dgvMaterials.MatNr : this.dgvMCMaterials.MatNr;
			}
		}
		/// <summary>
		/// On the materials tab the class comes from the selected material row, otherwise from the
		/// class grid.
		/// </summary>
		private System.Nullable<int> ActiveMatClassNr
		{
			get
			{
				return this.tabMatClass.SelectedTab == this.tabMaterialsPage ? this.dgvMaterials.MatClassNr : this.dgv_MatClasses.MatClassNr;
			}
		}

		#endregion

		#region Initialization Methods

		/// <summary>
		/// If a live instance already exists, it is returned unchanged and the arguments of this
		/// call have no effect.
		/// </summary>
		public static MaterialForm GetInstance(WTDataProvider wtdp, WTLanguage wtlang)
		{
			if (instance == null || instance.IsDisposed) {
				instance = new MaterialForm(null, wtdp, WTLanguage.GetInstance(wtdp, "WTT"));
			}

			return instance;
		}

		public static MaterialForm GetInstance(WTDataProvider _wtDP, SelectMaterialFormMode reqMode)
		{
			if (instance == null || instance.IsDisposed) {
				// A DummyCaller is supplied, and preview mode is always SelectAndPreview for this
				// overload.
				instance = new MaterialForm(new DummyCaller(), _wtDP, WTLanguage.GetInstance(_wtDP, "WTT"), reqMode, MaterialFormPreviewMode.SelectAndPreview);
			}

			return instance;
		}

		public static MaterialForm GetInstance(Caller _caller, WTDataProvider _wtDP, SelectMaterialFormMode reqMode, MaterialFormPreviewMode previewMode)
		{
			if (instance == null || instance.IsDisposed) {
				instance = new MaterialForm(_caller, _wtDP, WTLanguage.GetInstance(_wtDP, "WTT"), reqMode, previewMode);
			}

			return instance;
		}

		private MaterialForm()
			: base()
		{
			AppUserSelections = AppUserSelections.GetInstance();
			Initialize();
		}

		/// <summary>
		/// this() runs Initialize, which sets RequestedMode to None, so the mode passed in is
		/// assigned afterwards.
		/// </summary>
		public MaterialForm(Caller caller, SelectMaterialFormMode reqMode, MaterialFormPreviewMode previewMode)
			: this()
		{
			CallerObject = caller;
			RequestedMode = reqMode;
			PreviewFormMode = previewMode;
		}

		public MaterialForm(Caller _caller, WTDataProvider _wtDP, WTLanguage _wtLang)
			: base(_caller, _wtDP, _wtLang)
		{
			AppUserSelections = AppUserSelections.GetInstance();
			Initialize();
		}

		public MaterialForm(Caller _caller, WTDataProvider _wtDP, WTLanguage _wtLang, SelectMaterialFormMode reqMode, MaterialFormPreviewMode previewMode)
			: base(_caller, _wtDP, _wtLang)
		{
			AppUserSelections = AppUserSelections.GetInstance();
			// Initialize resets RequestedMode, so reqMode and previewMode must be assigned after
			// it, as here.
			Initialize();

			RequestedMode = reqMode;
			PreviewFormMode = previewMode;
		}

		private void Initialize() {
			// Controls must exist before anything below touches them, so the designer setup comes
			// first.
			InitializeComponent();
			RequestedMode = SelectMaterialFormMode.None;
			RestoringDMC = false;

			// The window title comes from the language entry looked up by the form's Name.
			this.Text = WTLang.GetEntry(this.Name, this.Name).Caption;

			// Custom fields must be known before InitializeColumns, which receives the
			// customFields array.
			GetCustomFields();

			dgv_MatGroups1.InitializeColumns();
			dgv_MatGroups2.InitializeColumns();
			dgv_MatClasses.InitializeColumns();
			dgvMCMaterials.InitializeColumns(customFields);
			dgvMaterials.InitializeColumns(customFields);

			this.Activated += MaterialForm_Activated;
			this.dgvMaterials.CounterChanged += dgvMaterials_CounterChanged;


			// Every grid is loaded once here; later activations only change selections and
			// filters.
			dgv_MatClasses.LoadData(WTDP);
			dgv_MatGroups2.LoadData(WTDP);
			dgv_MatGroups1.LoadData(WTDP);
			dgvMaterials.LoadData(WTDP);
		}

		private void dgvMaterials_CounterChanged(object sender, EventArgs e)
		{
			this.lblCounter.Text = this.dgvMaterials.Counter.ToString();
		}

		private void MaterialForm_Activated(object sender, EventArgs e)
		{
			// The content is set up again on every activation, not only on the first show.
			InitializeFormContent();
		}

		public override void Translate()
		{
			base.Translator.Translate(this, true, false);
		}
		#endregion

		#region Event Handling Methods

		private void MaterialForm_Load(object sender, EventArgs e)
		{

			log.Info("Loading Material form");

			try
			{
				// With no requested mode, the tab last used (saved in FormClosed) is reopened;
				// otherwise SelectMaterial opens the materials tab and any other mode opens the
				// classification tab.
				if (this.RequestedMode == SelectMaterialFormMode.None)
				{
					this.tabMatClass.SelectedTab = (this.AppUserSelections.SelMatFormMode == "SelectMaterial") ? this.tabMaterialsPage : this.tabClassificationPage;
				}
				else
				{
					this.tabMatClass.SelectedTab = (this.RequestedMode == SelectMaterialFormMode.SelectMaterial) ? this.tabMaterialsPage : this.tabClassificationPage;
				}
			}
			catch (Exception ex)
			{
				log.Error("An error has occured while loading MaterialForm", ex);
				// The error is logged and then passed on to the caller of Load.
				throw ex;
			}

			IsLoading = false;

		}

		#endregion

		#region Class functions

		public void InitializeFormContent()
		{
			IsLoading = true;
			try
			{
				// An empty saved value means there is no earlier classification position, so the
				// group and class grids are left without a selection.
				if (this.AppUserSelections.SelMatFormDMC == "")
				{
					this.dgv_MatGroups2.ClearSelection();
					this.dgv_MatClasses.ClearSelection();
				}
				else
				{
					// IsLoading is lowered so the handlers called by hand below can filter;
					// RestoreDMC itself sets RestoringDMC so the selection events it causes are
					// ignored.
					IsLoading = false;
					log.Info("Restoring previous DMC: " + AppUserSelections.SelMatFormDMC);

					// The saved value is split by character: for example "123" puts Pos "1" in the
					// first group grid, "2" in the second and "3" in the class grid. It needs at
					// least three characters, or Substring throws.
					RestoreDMC(this.dgv_MatGroups1, AppUserSelections.SelMatFormDMC.Substring(0, 1));
					// Calling the handler directly, after RestoringDMC is false again, applies the
					// filter for the restored row to the next grid.
					dgv_MatGroups1_SelectionChanged(this.dgv_MatGroups1, null);
					RestoreDMC(this.dgv_MatGroups2, AppUserSelections.SelMatFormDMC.Substring(1, 1));
					dgv_MatGroups2_SelectionChanged(this.dgv_MatGroups2, null);
					RestoreDMC(this.dgv_MatClasses, AppUserSelections.SelMatFormDMC.Substring(2, 1));
					dgv_MatClasses_SelectionChanged(this.dgv_MatClasses, null);

					IsLoading = true;
				}


				// Preview buttons show only in SelectAndPreview mode, and the placement methods
				// then move Cancel and Select into the free space.
				this.btnEditMaterial.Visible = (this.PreviewFormMode == MaterialFormPreviewMode.SelectAndPreview) ? true : false;
				SetMaterialButtonPlacement();
				this.btnEditMatClass.Visible = (this.PreviewFormMode == MaterialFormPreviewMode.SelectAndPreview) ? true : false;
				SetMatClassButtonPlacement();

				InitializeDgvMaterials();
				this.RestoreCustomCriteria();

				// After the criteria are set up, no material row stays highlighted, and the
				// materials grid takes the keyboard focus.
				this.dgvMaterials.ClearSelection();
				this.dgvMaterials.Focus();
				this.dgvMCMaterials.ClearSelection();

			}
			catch (Exception)
			{
				throw;
			}

			IsLoading = false;

		}

		/// <summary>
		/// Compares the text of each row's "Pos" cell with posValue; the first match becomes the
		/// current cell and gives true. With no match, false is returned and the current cell is
		/// left as it was.
		/// </summary>
		private bool SetCurrentByPos(DataGridView dgv, string posValue)
		{
			foreach (DataGridViewRow dr in dgv.Rows)
			{
				if (dr.Cells["Pos"].Value.ToString() == posValue)
				{
					dgv.CurrentCell = dr.Cells["Pos"];
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The flag is raised only for the duration of the move, so the grid's own SelectionChanged
		/// is ignored and the caller decides when to propagate.
		/// </summary>
		private void RestoreDMC(DataGridView dgv, String value)
		{
			RestoringDMC = true;
			SetCurrentByPos(dgv, value);
			RestoringDMC = false;
		}

		/// <summary>
		/// Reverses SaveCustomCiteria: the three filter texts and the "My only" box come back from
		/// AppUserSelections.
		/// </summary>
		private void RestoreCustomCriteria()
		{
			this.customCriteria0.Text = AppUserSelections.SelMatFormFilter1;
			this.customCriteria1.Text = AppUserSelections.SelMatFormFilter2;
			this.customCriteria2.Text = AppUserSelections.SelMatFormFilter3;

			this.chkMineOnly.Checked = AppUserSelections.SelMatFormMyMatOnly;

		}

		private void SaveCustomCiteria()
		{
			AppUserSelections.SelMatFormFilter1 = this.customCriteria0.Text;
			AppUserSelections.SelMatFormFilter2 = this.customCriteria1.Text;
			AppUserSelections.SelMatFormFilter3 = this.customCriteria2.Text;
			AppUserSelections.SelMatFormMyMatOnly = this.chkMineOnly.Checked;
		}

		private void GetCustomFields()
		{
			log.Info("Getting custom fields for the Material form");

			//if there were no results or an error occured, use default values

			try
			{

				// For WT2010 and above the names come from AppUserSettings; otherwise they are
				// read from the UserSettings row of the current user.
				if (WTDP.IsWT2010AndAbove)
				{
					customFields[(int)MatFormCustomFields.MatCustomField1] = AppUserSettings.GetInstance().MaterialField1;
					customFields[(int)MatFormCustomFields.MatCustomField2] = AppUserSettings.GetInstance().MaterialField2;
					customFields[(int)MatFormCustomFields.MatCustomField3] = AppUserSettings.GetInstance().MaterialField3;
				}
				else
				{
					// Single quotes in the user name are doubled so the name fits inside the
					// quoted SQL literal.
					WTDataSet wtds = WTDP.OpenDataset("SELECT MaterialField1, MaterialField2, MaterialField3 FROM UserSettings WHERE UserID='" + string.Format("{0}", WTDP.WTUser).Replace("'", "''") + "';");
					try
					{
						// With no row, the array keeps its nulls, and the finally block below
						// falls back to the defaults.
						if (!wtds.IsEmpty())
						{
							customFields[(int)MatFormCustomFields.MatCustomField1] = wtds.GetFieldValueAsString("MaterialField1");
							customFields[(int)MatFormCustomFields.MatCustomField2] = wtds.GetFieldValueAsString("MaterialField2");
							customFields[(int)MatFormCustomFields.MatCustomField3] = wtds.GetFieldValueAsString("MaterialField3");
						}
					}
					finally
					{
						// The dataset is disposed even if reading a field throws.
						if (wtds != null)
							((IDisposable)wtds).Dispose();
					}
				}
			}
			catch (Exception ex)
			{
				// Any error is only logged; the finally block still supplies the defaults, so the
				// form keeps working.
				log.Error("An error has occured while getting custom fields for the Material form, using the default values", ex);
			}
			finally
			{
				//use default values if the customfields were not set using config data 
				if (customFields[(int)MatFormCustomFields.MatCustomField1] == null
					|| customFields[(int)MatFormCustomFields.MatCustomField1].Length == 0)
				{
					// Only an empty first field triggers this, and it then overwrites all three:
					// for example { "", "X", "Y" } becomes the three defaults, while { "A", "",
					// null } is kept as it is.
					customFieldsDefaults.CopyTo(customFields, 0);
				}
			}

			log.Info(string.Format("The following custom fields are configured: {0}, {1}, {2}", customFields[0], customFields[1], customFields[2]));

		}

		#endregion

		#region Event Functions
		private void dgv_MatGroups1_SelectionChanged(object sender, EventArgs e)
		{
			// The filter names the parent column and the selected number; for example Nr 4 gives
			// "MatGroup1Nr=4" on the second group grid.
			DGVPromoteChange(this.dgv_MatGroups1, this.dgv_MatGroups2, "MatGroup1Nr=" + this.dgv_MatGroups1.Nr);

		}

		private void dgv_MatGroups2_SelectionChanged(object sender, EventArgs e)
		{
			DGVPromoteChange(this.dgv_MatGroups2, this.dgv_MatClasses, "MatGroup2Nr=" + this.dgv_MatGroups2.Nr);

		}

		private void DGVPromoteChange(WTDVDataGridView master, WTDVDataGridView slave, string filter)
		{
			// Changes made by code during restore or loading must not refilter the grids below, or
			// they would clear what is being restored.
			if (this.RestoringDMC || this.IsLoading) {
				// Do nothing, calling function will set the correct item
			} else {
				if (master.IsItemSelected()) {
					log.Debug("{0}: setting filter to '{1}'", slave.Name, filter);
					// IsLoading is held true while the slave is refiltered so that the slave's own
					// SelectionChanged does not cascade halfway through; the old value is put back
					// even if filtering throws.
					bool currentIsLoading = this.IsLoading;
					try {
						this.IsLoading = true;
						slave.SetRowFilter(filter);
						slave.CurrentCell = slave.GetFirstVisibleCell();
						slave.ClearSelection();
					}
					finally {
						this.IsLoading = currentIsLoading;
					}
					// This runs after the flag is restored, so selection events it raises on the
					// slave are handled normally and can pass the change on to the next grid.
					slave.SetSelectedByCurrentCell(null);
				} else {
					log.Debug("{0}: resetting filter", slave.Name);
					// The expression "false" is true for no row, so the slave shows nothing while
					// its master has no selection.
					slave.SetRowFilter("false");
				}
			}
		}

		private void dgv_MatClasses_SelectionChanged(object sender, EventArgs e)
		{
			if (this.RestoringDMC || this.IsLoading) {
				// Do nothing, calling function will set the correct item
			} else {
				if (dgv_MatClasses.IsItemSelected()) {
					// The class row's DMC, Description and Quality go to the header boxes; lblDMC
					// is what SaveAppUserSelections stores for the next restore.
					SetMaterialLabels(dgv_MatClasses.CurrentRow);
					// The class number is handed to the class materials grid, which then reloads
					// from WTDP.
					this.dgvMCMaterials.parentMatClassNr = (int)this.dgv_MatClasses.MatClassNr;
					this.dgvMCMaterials.LoadData(WTDP);
				} else {
					dgvMCMaterials.SetRowFilter("false");
				}
			}
		}

		private void SetMaterialLabels(DataGridViewRow dr)
		{
			lblDMC.Text = (string)dr.Cells["DMC"].Value;
			lblDescription.Text = (string)dr.Cells["Description"].Value;
			lblQuality.Text = (string)dr.Cells["Quality"].Value;
		}

		/// <summary>
		/// Each filter control is bound to a criterion added to dgvMaterials' criteria set, one per
		/// custom column, plus the "My only" criterion on the "User" column.
		/// </summary>
		private void InitializeDgvMaterials()
		{

			customCriteria0.Criterion = dgvMaterials.DVCriteriaSet.AddCriterion(new StringTextCriterion(customFields[(int)MatFormCustomFields.MatCustomField1], "*"), true);
			customCriteria1.Criterion = dgvMaterials.DVCriteriaSet.AddCriterion(new StringTextCriterion(customFields[(int)MatFormCustomFields.MatCustomField2], "*"), true);
			customCriteria2.Criterion = dgvMaterials.DVCriteriaSet.AddCriterion(new StringTextCriterion(customFields[(int)MatFormCustomFields.MatCustomField3], "*"), true);
			chkMineOnly.Criterion = dgvMaterials.DVCriteriaSet.AddCriterion(new MineOnlyCriterion("User"), true);

		}

		/// <summary>
		/// A material can appear in both grids, so each is updated; a grid that does not hold the
		/// row is skipped.
		/// </summary>
		public void update_DGV_rowValues(int matNr, ZendaVia.WTEntities.WTEntity entity)
		{
			UpdateDataRow(matNr, this.dgvMCMaterials, entity);
			UpdateDataRow(matNr, this.dgvMaterials, entity);
		}

		public void delete_DGV_DataRow(int matNr)
		{
			DeleteDataRow(matNr, this.dgvMCMaterials);
			DeleteDataRow(matNr, this.dgvMaterials);
		}

		public void add_DGV_DataRow(int matNr, Material newMaterial)
		{
			AddDataRow(matNr, dgvMCMaterials, newMaterial);
			AddDataRow(matNr, dgvMaterials, newMaterial);
		}

		#endregion // class Functions
	
	
		#region Private Helpers

		/// <summary>
		/// Rows.Find looks up the primary key of the grid's DataTable, which must have one; a
		/// missing row leaves the table untouched.
		/// </summary>
		private void UpdateDataRow(int matNr, WTDVDataGridView dgv, ZendaVia.WTEntities.WTEntity entity)
		{
			DataTable dt = dgv.DT;
			DataRow dr = dt.Rows.Find(matNr);
			if ((dr != null)) {
				UpdateDataRowFromSource(entity, dr);
			}
		}
		private void UpdateDataItemFromSource(WTEntities.WTEntity srcEntity, DataRow destDR, string propertyName, string colName)
		{
			try
			{
				// A property the entity lacks raises WTDataBoundException, which is caught below
				// so that column keeps its old value.
				destDR[colName] = srcEntity.GetFieldOrPropertyValueByName(propertyName);
			}
			catch (WTDataBoundException)
			{
				//Ignore missing Field or Properties in Material
			}
		}

		private void UpdateDataRowFromSource(WTEntities.WTEntity srcEntity, DataRow destDR)
		{
			//Special handling for MCMaterials DataTable/DataRow: Fields are named differently
			//this is ugly, but should work for both Material and MatClass
			foreach (DataColumn dc in destDR.Table.Columns)
			{
				// Each column is filled from the entity member with the same name, so one method
				// serves both grids' tables.
				UpdateDataItemFromSource(srcEntity, destDR, dc.ColumnName, dc.ColumnName);
			} //each col
			// Description and Quality are copied once more after the loop, under those fixed
			// names.
			UpdateDataItemFromSource(srcEntity, destDR, "Description", "Description");
			UpdateDataItemFromSource(srcEntity, destDR, "Quality", "Quality");
		} //private function UpdateRowFromSource


		private void DeleteDataRow(int matNr, WTDVDataGridView dgv)
		{
			//Delete Row
			DataTable dt = dgv.DT;
			DataRow dr = dt.Rows.Find(matNr);
			if ((dr != null)) {
				// Delete marks the row as deleted, or removes it at once if it was added and never
				// accepted.
				dr.Delete();
			}
			// The grid is redrawn even when no row matched.
			dgv.Refresh();
		}

		private DataRow AddDataRow(int matNr, WTDVDataGridView dgv, WTEntities.WTEntity entity)
		{
			//Add row 
			DataTable dt = dgv.DT;
			//Create new Row
			DataRow newRow = dt.NewRow();
			//Set key (which is material number)
			newRow["Nr"] = matNr;

			//Set values
			UpdateDataRowFromSource(entity, newRow);

			// With a primary key on the table, adding a number already present raises
			// ConstraintException.
			dt.Rows.Add(newRow);
			//Apply Change
			dgv.Refresh();

			return newRow;
		}

		#endregion
		
		#region "Edit Form Events"

		/// <summary>
		/// Preview passes no class and keeps the form open (hideForm false), so the user can go on
		/// browsing while the caller shows the material.
		/// </summary>
		private void btnEditMaterial_Click(object sender, EventArgs e)
		{
			if (this.dgvMaterials.IsItemSelected()) {
				ViewEditMaterialPrevNextControls(true);
				ReturnResultToTheCaller(this.dgvMaterials.MatNr, null, false);
			}
		}

		private void btnEditMatClass_Click(object sender, EventArgs e)
		{
			if (this.dgvMCMaterials.IsItemSelected()) {
				ViewEditMaterialPrevNextControls(true);
				ReturnResultToTheCaller(this.dgvMCMaterials.MatNr, null, false);
			}
		}

		#endregion

		#region Select Form Events

		private void btnSelectMaterial_Click(object sender, EventArgs e)
		{
			if (this.dgvMaterials.IsItemSelected()) {
				ViewEditMaterialPrevNextControls(false);
				ReturnResultToTheCaller(this.dgvMaterials.MatNr, this.dgvMaterials.MatClassNr, true);
			}
		}

		/// <summary>
		/// The edit form is a shared instance; it is filled for matNr, told this form is its
		/// caller, listed as a child form, and then shown in front.
		/// </summary>
		public void showFormEditMaterial(int matNr) {
			EditMaterialForm fmEditMaterial = EditMaterialForm.GetInstance(WTDP);
			fmEditMaterial.refreshContent(matNr);
			fmEditMaterial.callerForm = this;
			//bring the popup from parent in focus
			this.ChildForms.Add(fmEditMaterial);
			fmEditMaterial.Show();
			fmEditMaterial.Activate();
		}

		private void btnSelectMatClass_Click(object sender, EventArgs e)
		{
			// A class must be selected; the material within it is optional, and without one only
			// the class number is returned.
			if (this.dgv_MatClasses.IsItemSelected()) {
				ViewEditMaterialPrevNextControls(false);
				if (this.dgvMCMaterials.IsItemSelected()) {
					ReturnResultToTheCaller(this.dgvMCMaterials.MatNr, this.dgv_MatClasses.MatClassNr, true);
				} else {
					ReturnResultToTheCaller(null, this.dgv_MatClasses.MatClassNr, true);
				}
			}
		}

		// Set Next Previous caret visibility
		private void ViewEditMaterialPrevNextControls(bool hide) {
			// Only acts when the caller's parent is an EditMaterialForm and the form runs in
			// SelectAndPreview mode; otherwise nothing happens.
			if (this.CallerObject.Parent is EditMaterialForm && this.PreviewFormMode == MaterialFormPreviewMode.SelectAndPreview) {
				((EditMaterialForm)this.CallerObject.Parent).wtMasterDataFooter.ViewPrevNextControls(hide);
			}
		}

		private void ReturnResultToTheCaller(System.Nullable<int> matNr, System.Nullable<int> matClassNr, bool hideForm)
		{
			// Selections are stored before the result goes out, so they survive even if the caller
			// closes this form.
			SaveAppUserSelections();

			MaterialFormResult result = new MaterialFormResult(matNr, matClassNr);
			OnDataCommitted(result);

			// The caller's window is brought forward before Update so it has focus when it handles
			// the result.
			if (this.CallerObject.Parent is Form) {
				((Form)(this.CallerObject.Parent)).Activate();
			}
			this.CallerObject.Update(result);

			// Both values null means Cancel; the Cancelled event and the registry flag appear only
			// when the form was opened in one of the two select modes.
			if (matNr == null && matClassNr == null) {
				if (RequestedMode == SelectMaterialFormMode.SelectClassification || RequestedMode == SelectMaterialFormMode.SelectMaterial) {
					OnCancelled();
					WTDataExchange.SetRegistry(@"HKEY_CURRENT_USER\Software\Datos\WT-Technology", "SelectMaterialCanceled", "True");
				}
			}

			if (hideForm) {
				this.Hide();
			}
		}

		private void SaveAppUserSelections()
		{
			// Only values that are present overwrite the stored ones; an empty lblDMC keeps the
			// earlier saved position.
			if (ActiveMaterialNr != null) {
				AppUserSelections.SelMaterialNr = (int)ActiveMaterialNr;
			}
			if (ActiveMatClassNr != null) {
				AppUserSelections.SelMatClassNr = (int)ActiveMatClassNr;
			}
			if (this.lblDMC.Text != "") {
				AppUserSelections.SelMatFormDMC = this.lblDMC.Text;
			}
		}

		#endregion

		#region DGV Overrides
		private void dgvMaterials_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 13) {
				//CR
				btnSelectMaterial_Click(this.btnSelectMaterial, null);
			}
		}
		private void btnCancelMaterial_Click(object sender, EventArgs e)
		{
			ReturnResultToTheCaller(null, null, true);
			// ReturnResultToTheCaller has already hidden the form; Close then runs FormClosing
			// (saving the filters) and FormClosed (releasing the instance).
			this.Close();
		}
		private void btnCancelClass_Click(object sender, EventArgs e)
		{
			ReturnResultToTheCaller(null, null, true);
			this.Close();
		}
		private void MatClasses_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 13) {
				//CR
				btnSelectMatClass_Click(dgv_MatClasses, null);
			}
		}

		private void dgvMaterials_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// A header row gives RowIndex -1, which is ignored here.
			if (e.RowIndex < 0) return;
			this.dgvMaterials.CurrentCell = this.dgvMaterials.Rows[e.RowIndex].Cells[e.ColumnIndex];
			btnSelectMaterial_Click(sender, null);
		}
		private void MatClasses_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			this.dgv_MatClasses.CurrentCell = this.dgv_MatClasses.Rows[e.RowIndex].Cells[e.ColumnIndex];
			btnSelectMatClass_Click(sender, null);
		}

		private void MaterialForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			log.Debug("{0} is closed", this.GetType().Name);

			// Saves the tab that is open; Load reads it back when no mode is requested.
			if (this.tabMatClass.SelectedTab == this.tabMaterialsPage) {
				this.AppUserSelections.SelMatFormMode = "SelectMaterial";
			} else {
				this.AppUserSelections.SelMatFormMode = "SelectClassification";
			}

			// The next GetInstance call builds a new form, since this one is closing.
			instance = null;

			//only if someone calls with CallerObject.Parent; is not null
			if (this.CallerObject.Parent is Form) {
				log.Debug("Passing the control flow back to caller form: {0}", this.CallerObject.Parent.GetType().Name);
				ViewEditMaterialPrevNextControls(false);
				((Form)(this.CallerObject.Parent)).Activate();
			}
		}

		/// <summary>
		/// There seems to be a problem with selecting rows in the DataGridView after you click on the header. 
		/// This event is here just to prevent this. The solutions available on the net have not worked for it.
		/// </summary>
		private void dgvMaterials_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			dgvMaterials.Filter();
			this.dgvMaterials.CurrentCell = this.dgvMaterials.GetFirstVisibleCell();

		}

		private void dgvMCMaterials_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0) return;
			this.dgvMCMaterials.CurrentCell = this.dgvMCMaterials.Rows[e.RowIndex].Cells[e.ColumnIndex];

			// In preview mode a double-click previews the material and keeps the form open;
			// otherwise it selects the class and hides the form.
			if (btnEditMatClass.Visible) {
				btnEditMatClass_Click(sender, e);
			} else {
				btnSelectMatClass_Click(sender, e);
			}
		}

		private void MaterialForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The filter texts are saved here and restored by RestoreCustomCriteria on the next
			// activation.
			SaveCustomCiteria();
		}

		private void btnPrintMaterials_Click(object sender, EventArgs e)
		{
			// Both print buttons share this handler; ActiveMaterialNr picks the grid by the open
			// tab.
			WTPrint.Print(WTDP, this.ActiveMaterialNr, @"8-Admin\Materials");
		}

		private void dgvMaterials_CurrentCellChanged(object sender, EventArgs e)
		{
			this.btnPrintMaterials.Enabled = this.dgvMaterials.IsItemSelected();
		}

		private void dgvMCMaterials_CurrentCellChanged(object sender, EventArgs e)
		{
			this.btnPrintMCMaterials.Enabled = this.dgvMCMaterials.IsItemSelected();
		}

		#endregion

		#region public methods

		// Get next search-entry 
		public void ShowNextSearchEntry()
		{
			// Every exception is swallowed, including the one when no row is selected and
			// SelectedRows[0] fails.
			try {
				// select next row
				int nextRowIndex = this.currentDgv.Rows.GetNextRow(this.currentDgv.SelectedRows[0].Index, DataGridViewElementStates.Visible);
				// The last visible row is the fallback, so at the end the selection stays on the
				// last row and does not wrap to the top.
				int lastRowIndex = this.currentDgv.Rows.GetLastRow(DataGridViewElementStates.Visible);
				GetSearchEntry(this.currentDgv, nextRowIndex, lastRowIndex);
			} catch (Exception) {
			}
		}

		// Get previous search-entry 
		public void ShowPrevSearchEntry()
		{
			try {
				// select prev row
				int prevRowIndex = this.currentDgv.Rows.GetPreviousRow(this.currentDgv.SelectedRows[0].Index, DataGridViewElementStates.Visible);
				int firstRowIndex = this.currentDgv.Rows.GetFirstRow(DataGridViewElementStates.Visible);
				GetSearchEntry(this.currentDgv, prevRowIndex, firstRowIndex);
			} catch (Exception) {
			}
		}

		/// <summary>
		/// GetNextRow and GetPreviousRow give -1 when no such row exists; the fallback row is then
		/// used unless the edit form already shows that row's entity.
		/// </summary>
		private void GetSearchEntry(WTDataGridView dgv, int rowNr, int firstOrLastRowNr)
		{
			// there is nor prev or next row, get the first or last entry
			if (rowNr == -1) {
				rowNr = firstOrLastRowNr;

				// if the first or last row is currently shown, do nothing
				EditMaterialForm fmEditMaterial = (EditMaterialForm)MaterialForm.instance.CallerObject.Parent;
				if (fmEditMaterial.CurrentEntity != null) {
					long entityNr = ((MaterialBase)(fmEditMaterial.CurrentEntity)).Nr;
					int? currentRowNr = (int?)dgv.CurrentRow.Cells["Nr"].Value;
					if (entityNr == currentRowNr) {
						return;
					}
				}
			}
			// The old row is deselected before the new one is selected, and the current cell moves
			// to the first visible column so IsItemSelected sees the new row.
			dgv.SelectedRows[0].Selected = false;
			dgv.Rows[rowNr].Selected = true;
			dgv.CurrentCell = dgv.Rows[rowNr].Cells[dgv.GetFirstVisibleColIndex()];
			if (dgv.IsItemSelected()) {
				updateEditMaterialForm();
			}
		}

		private void updateEditMaterialForm()
		{

			// Sends only the material and keeps the form open, so the edit form switches to the
			// newly selected row.
			ReturnResultToTheCaller(this.ActiveMaterialNr, null, false);

		}

		#endregion

		#region Event Implementation

		/// <summary>
		/// Raised for every result, including a cancel where both numbers are null.
		/// </summary>
		public event EventHandler<MaterialFormResult> DataCommitted;

		protected void OnDataCommitted(MaterialFormResult e)
		{
			// The delegate is copied to a local first, so it cannot become null between the check
			// and the call.
			EventHandler<MaterialFormResult> handler = this.DataCommitted;
			if ((handler != null)) {
				handler(this, e);
			}
		}

		public event EventHandler Cancelled;

		protected void OnCancelled()
		{
			EventHandler handler = this.Cancelled;
			if ((handler != null)) {
				handler(this, null);
			}
		}

		private void SetMaterialButtonPlacement()
		{
			// Buttons are laid out right to left with 6-pixel gaps: with the grid's right edge at
			// 661 and widths of 75, Preview is at 586, Cancel at 505 and Select at 424.
			btnEditMaterial.Left = dgvMaterials.Right - btnEditMaterial.Width;
			btnCancelMaterial.Left = btnEditMaterial.Left - btnCancelMaterial.Width - 6;
			btnSelectMaterial.Left = btnCancelMaterial.Left - btnSelectMaterial.Width - 6;

			if (this.PreviewFormMode == MaterialFormPreviewMode.SelectAndPreview) {
				btnCancelMaterial.Left = btnEditMaterial.Left - btnCancelMaterial.Width - 6;
				btnSelectMaterial.Left = btnCancelMaterial.Left - btnSelectMaterial.Width - 6;
			} else {
				// When Preview is hidden, Select takes the slot at 505 and Cancel moves into
				// Preview's slot at 586.
				btnSelectMaterial.Left = btnEditMaterial.Left - btnSelectMaterial.Width - 6;
				btnCancelMaterial.Left = btnEditMaterial.Location.X;
			}
		}

		private void SetMatClassButtonPlacement()
		{
			// Same layout as the materials tab, measured from the class materials grid's right
			// edge.
			btnEditMatClass.Left = dgvMCMaterials.Right - btnEditMatClass.Width;
			btnCancelClass.Left = btnEditMatClass.Left - btnCancelClass.Width - 6;
			btnSelectMatClass.Left = btnCancelClass.Left - btnSelectMatClass.Width - 6;

			if (this.PreviewFormMode == MaterialFormPreviewMode.SelectAndPreview) {
				btnCancelClass.Left = btnEditMatClass.Left - btnCancelClass.Width - 6;
				btnSelectMatClass.Left = btnCancelClass.Left - btnSelectMatClass.Width - 6;
			} else {
				btnSelectMatClass.Left = btnEditMatClass.Left - btnSelectMatClass.Width - 6;
				btnCancelClass.Left = btnEditMatClass.Location.X;
			}
		}
		#endregion

		#region Windows Form Designer generated code


		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		private IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			Datos.WTNT.Controls.DGVSelectionCriteriaSet dgvSelectionCriteriaSet1 = new Datos.WTNT.Controls.DGVSelectionCriteriaSet();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			Datos.WTNT.Controls.WTDataGridViewCellStyle wtDataGridViewCellStyle1 = new Datos.WTNT.Controls.WTDataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			Datos.WTNT.Controls.DGVSelectionCriteriaSet dgvSelectionCriteriaSet2 = new Datos.WTNT.Controls.DGVSelectionCriteriaSet();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			Datos.WTNT.Controls.WTDataGridViewCellStyle wtDataGridViewCellStyle2 = new Datos.WTNT.Controls.WTDataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			Datos.WTNT.Controls.DGVSelectionCriteriaSet dgvSelectionCriteriaSet3 = new Datos.WTNT.Controls.DGVSelectionCriteriaSet();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
			Datos.WTNT.Controls.WTDataGridViewCellStyle wtDataGridViewCellStyle3 = new Datos.WTNT.Controls.WTDataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
			Datos.WTNT.Controls.DGVSelectionCriteriaSet dgvSelectionCriteriaSet4 = new Datos.WTNT.Controls.DGVSelectionCriteriaSet();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
			Datos.WTNT.Controls.WTDataGridViewCellStyle wtDataGridViewCellStyle4 = new Datos.WTNT.Controls.WTDataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
			Datos.WTNT.Controls.DGVSelectionCriteriaSet dgvSelectionCriteriaSet5 = new Datos.WTNT.Controls.DGVSelectionCriteriaSet();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
			Datos.WTNT.Controls.WTDataGridViewCellStyle wtDataGridViewCellStyle5 = new Datos.WTNT.Controls.WTDataGridViewCellStyle();
			this.dgvMaterials = new MaterialsDGV();
			this.dgv_MatClasses = new MatClassesDGV();
			this.dgv_MatGroups1 = new MatGroupsDGV();
			this.dgv_MatGroups2 = new MatGroups2DGV();
			this.dgvMCMaterials = new MCMaterialsDGV();
			this.tabMatClass = new System.Windows.Forms.TabControl();
			this.tabMaterialsPage = new System.Windows.Forms.TabPage();
			this.btnPrintMaterials = new System.Windows.Forms.Button();
			this.btnEditMaterial = new System.Windows.Forms.Button();
			this.btnCancelMaterial = new System.Windows.Forms.Button();
			this.btnSelectMaterial = new System.Windows.Forms.Button();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.lblCounter = new System.Windows.Forms.Label();
			this.customCriteria2 = new Datos.WTNT.Controls.CriterionTextBox();
			this.customCriteria1 = new Datos.WTNT.Controls.CriterionTextBox();
			this.customCriteria0 = new Datos.WTNT.Controls.CriterionTextBox();
			this.chkMineOnly = new Datos.WTNT.Controls.CriterionCheckBox();
			this.tabClassificationPage = new System.Windows.Forms.TabPage();
			this.btnPrintMCMaterials = new System.Windows.Forms.Button();
			this.btnEditMatClass = new System.Windows.Forms.Button();
			this.lblQuality = new System.Windows.Forms.TextBox();
			this.lblDescription = new System.Windows.Forms.TextBox();
			this.lblDMC = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.btnCancelClass = new System.Windows.Forms.Button();
			this.btnSelectMatClass = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dgvMaterials)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgv_MatClasses)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgv_MatGroups1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgv_MatGroups2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvMCMaterials)).BeginInit();
			this.tabMatClass.SuspendLayout();
			this.tabMaterialsPage.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.tabClassificationPage.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dgvMaterials
			// 
			this.dgvMaterials.AllowUserToAddRows = false;
			this.dgvMaterials.AllowUserToDeleteRows = false;
			this.dgvMaterials.AllowUserToOrderColumns = true;
			this.dgvMaterials.AllowUserToResizeColumns = false;
			this.dgvMaterials.AllowUserToResizeRows = false;
			this.dgvMaterials.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dgvMaterials.AutoFilter = false;
			this.dgvMaterials.AutoGenerateColumns = false;
			this.dgvMaterials.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvMaterials.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
			this.dgvMaterials.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvMaterials.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvMaterials.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvMaterials.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvMaterials.Counter = 0;
			this.dgvMaterials.CriteriaSet = dgvSelectionCriteriaSet1;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvMaterials.DefaultCellStyle = dataGridViewCellStyle2;
			this.dgvMaterials.DT = null;
			this.dgvMaterials.DVCriteriaSet = dgvSelectionCriteriaSet1;
			this.dgvMaterials.Location = new System.Drawing.Point(6, 29);
			this.dgvMaterials.MultiSelect = false;
			this.dgvMaterials.Name = "dgvMaterials";
			this.dgvMaterials.parentMatClassNr = 0;
			this.dgvMaterials.ReadOnly = true;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvMaterials.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dgvMaterials.RowHeadersVisible = false;
			wtDataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			wtDataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
			wtDataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			wtDataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			wtDataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			wtDataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			wtDataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvMaterials.RowsDefaultCellStyle = wtDataGridViewCellStyle1;
			this.dgvMaterials.RowTemplate.Height = 16;
			this.dgvMaterials.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvMaterials.SelectedValue = null;
			this.dgvMaterials.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvMaterials.ShowCellToolTips = false;
			this.dgvMaterials.Size = new System.Drawing.Size(655, 384);
			this.dgvMaterials.SortBy = "";
			this.dgvMaterials.SQL = "";
			this.dgvMaterials.TabIndex = 1;
			this.dgvMaterials.ValueMember = null;
			this.dgvMaterials.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvMaterials_CellDoubleClick);
			this.dgvMaterials.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvMaterials_ColumnHeaderMouseClick);
			this.dgvMaterials.CurrentCellChanged += new System.EventHandler(this.dgvMaterials_CurrentCellChanged);
			this.dgvMaterials.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dgvMaterials_KeyPress);
			// 
			// dgv_MatClasses
			// 
			this.dgv_MatClasses.AllowUserToAddRows = false;
			this.dgv_MatClasses.AllowUserToDeleteRows = false;
			this.dgv_MatClasses.AllowUserToOrderColumns = true;
			this.dgv_MatClasses.AllowUserToResizeColumns = false;
			this.dgv_MatClasses.AllowUserToResizeRows = false;
			this.dgv_MatClasses.AutoFilter = false;
			this.dgv_MatClasses.AutoGenerateColumns = false;
			this.dgv_MatClasses.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgv_MatClasses.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
			this.dgv_MatClasses.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgv_MatClasses.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgv_MatClasses.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
			this.dgv_MatClasses.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgv_MatClasses.ColumnHeadersVisible = false;
			this.dgv_MatClasses.Counter = 0;
			this.dgv_MatClasses.CriteriaSet = dgvSelectionCriteriaSet2;
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgv_MatClasses.DefaultCellStyle = dataGridViewCellStyle5;
			this.dgv_MatClasses.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgv_MatClasses.DT = null;
			this.dgv_MatClasses.DVCriteriaSet = dgvSelectionCriteriaSet2;
			this.dgv_MatClasses.Location = new System.Drawing.Point(443, 9);
			this.dgv_MatClasses.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.dgv_MatClasses.MultiSelect = false;
			this.dgv_MatClasses.Name = "dgv_MatClasses";
			this.dgv_MatClasses.ReadOnly = true;
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgv_MatClasses.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
			this.dgv_MatClasses.RowHeadersVisible = false;
			wtDataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			wtDataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			wtDataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			wtDataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			wtDataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			wtDataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			wtDataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgv_MatClasses.RowsDefaultCellStyle = wtDataGridViewCellStyle2;
			this.dgv_MatClasses.RowTemplate.Height = 16;
			this.dgv_MatClasses.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dgv_MatClasses.SelectedValue = null;
			this.dgv_MatClasses.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgv_MatClasses.ShowCellToolTips = false;
			this.dgv_MatClasses.Size = new System.Drawing.Size(215, 195);
			this.dgv_MatClasses.SortBy = "";
			this.dgv_MatClasses.SQL = "";
			this.dgv_MatClasses.TabIndex = 2;
			this.dgv_MatClasses.ValueMember = null;
			this.dgv_MatClasses.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.MatClasses_CellDoubleClick);
			this.dgv_MatClasses.SelectionChanged += new System.EventHandler(this.dgv_MatClasses_SelectionChanged);
			this.dgv_MatClasses.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MatClasses_KeyPress);
			// 
			// dgv_MatGroups1
			// 
			this.dgv_MatGroups1.AllowUserToAddRows = false;
			this.dgv_MatGroups1.AllowUserToDeleteRows = false;
			this.dgv_MatGroups1.AllowUserToOrderColumns = true;
			this.dgv_MatGroups1.AllowUserToResizeColumns = false;
			this.dgv_MatGroups1.AllowUserToResizeRows = false;
			this.dgv_MatGroups1.AutoFilter = false;
			this.dgv_MatGroups1.AutoGenerateColumns = false;
			this.dgv_MatGroups1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgv_MatGroups1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
			this.dgv_MatGroups1.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgv_MatGroups1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
			dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgv_MatGroups1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
			this.dgv_MatGroups1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgv_MatGroups1.ColumnHeadersVisible = false;
			this.dgv_MatGroups1.Counter = 0;
			this.dgv_MatGroups1.CriteriaSet = dgvSelectionCriteriaSet3;
			dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgv_MatGroups1.DefaultCellStyle = dataGridViewCellStyle8;
			this.dgv_MatGroups1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgv_MatGroups1.DT = null;
			this.dgv_MatGroups1.DVCriteriaSet = dgvSelectionCriteriaSet3;
			this.dgv_MatGroups1.Location = new System.Drawing.Point(6, 9);
			this.dgv_MatGroups1.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.dgv_MatGroups1.MultiSelect = false;
			this.dgv_MatGroups1.Name = "dgv_MatGroups1";
			this.dgv_MatGroups1.ReadOnly = true;
			dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgv_MatGroups1.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
			this.dgv_MatGroups1.RowHeadersVisible = false;
			wtDataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			wtDataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
			wtDataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			wtDataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			wtDataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			wtDataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			wtDataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgv_MatGroups1.RowsDefaultCellStyle = wtDataGridViewCellStyle3;
			this.dgv_MatGroups1.RowTemplate.Height = 16;
			this.dgv_MatGroups1.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dgv_MatGroups1.SelectedValue = null;
			this.dgv_MatGroups1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgv_MatGroups1.ShowCellToolTips = false;
			this.dgv_MatGroups1.Size = new System.Drawing.Size(212, 195);
			this.dgv_MatGroups1.SortBy = "";
			this.dgv_MatGroups1.SQL = "";
			this.dgv_MatGroups1.TabIndex = 0;
			this.dgv_MatGroups1.ValueMember = null;
			this.dgv_MatGroups1.SelectionChanged += new System.EventHandler(this.dgv_MatGroups1_SelectionChanged);
			// 
			// dgv_MatGroups2
			// 
			this.dgv_MatGroups2.AllowUserToAddRows = false;
			this.dgv_MatGroups2.AllowUserToDeleteRows = false;
			this.dgv_MatGroups2.AllowUserToOrderColumns = true;
			this.dgv_MatGroups2.AllowUserToResizeColumns = false;
			this.dgv_MatGroups2.AllowUserToResizeRows = false;
			this.dgv_MatGroups2.AutoFilter = false;
			this.dgv_MatGroups2.AutoGenerateColumns = false;
			this.dgv_MatGroups2.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgv_MatGroups2.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
			this.dgv_MatGroups2.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgv_MatGroups2.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
			dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgv_MatGroups2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
			this.dgv_MatGroups2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgv_MatGroups2.ColumnHeadersVisible = false;
			this.dgv_MatGroups2.Counter = 0;
			this.dgv_MatGroups2.CriteriaSet = dgvSelectionCriteriaSet4;
			dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgv_MatGroups2.DefaultCellStyle = dataGridViewCellStyle11;
			this.dgv_MatGroups2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgv_MatGroups2.DT = null;
			this.dgv_MatGroups2.DVCriteriaSet = dgvSelectionCriteriaSet4;
			this.dgv_MatGroups2.Location = new System.Drawing.Point(224, 9);
			this.dgv_MatGroups2.MultiSelect = false;
			this.dgv_MatGroups2.Name = "dgv_MatGroups2";
			this.dgv_MatGroups2.ReadOnly = true;
			dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle12.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle12.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle12.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle12.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle12.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgv_MatGroups2.RowHeadersDefaultCellStyle = dataGridViewCellStyle12;
			this.dgv_MatGroups2.RowHeadersVisible = false;
			wtDataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			wtDataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
			wtDataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			wtDataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
			wtDataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			wtDataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			wtDataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgv_MatGroups2.RowsDefaultCellStyle = wtDataGridViewCellStyle4;
			this.dgv_MatGroups2.RowTemplate.Height = 16;
			this.dgv_MatGroups2.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dgv_MatGroups2.SelectedValue = null;
			this.dgv_MatGroups2.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgv_MatGroups2.ShowCellToolTips = false;
			this.dgv_MatGroups2.Size = new System.Drawing.Size(213, 195);
			this.dgv_MatGroups2.SortBy = "";
			this.dgv_MatGroups2.SQL = "";
			this.dgv_MatGroups2.TabIndex = 1;
			this.dgv_MatGroups2.ValueMember = null;
			this.dgv_MatGroups2.SelectionChanged += new System.EventHandler(this.dgv_MatGroups2_SelectionChanged);
			// 
			// dgvMCMaterials
			// 
			this.dgvMCMaterials.AllowUserToAddRows = false;
			this.dgvMCMaterials.AllowUserToDeleteRows = false;
			this.dgvMCMaterials.AllowUserToOrderColumns = true;
			this.dgvMCMaterials.AllowUserToResizeColumns = false;
			this.dgvMCMaterials.AllowUserToResizeRows = false;
			this.dgvMCMaterials.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dgvMCMaterials.AutoFilter = false;
			this.dgvMCMaterials.AutoGenerateColumns = false;
			this.dgvMCMaterials.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvMCMaterials.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvMCMaterials.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
			dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle13.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle13.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle13.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle13.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvMCMaterials.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle13;
			this.dgvMCMaterials.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvMCMaterials.Counter = 0;
			this.dgvMCMaterials.CriteriaSet = dgvSelectionCriteriaSet5;
			dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle14.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle14.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle14.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle14.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle14.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvMCMaterials.DefaultCellStyle = dataGridViewCellStyle14;
			this.dgvMCMaterials.DT = null;
			this.dgvMCMaterials.DVCriteriaSet = dgvSelectionCriteriaSet5;
			this.dgvMCMaterials.Location = new System.Drawing.Point(6, 236);
			this.dgvMCMaterials.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.dgvMCMaterials.MultiSelect = false;
			this.dgvMCMaterials.Name = "dgvMCMaterials";
			this.dgvMCMaterials.parentMatClassNr = 0;
			this.dgvMCMaterials.ReadOnly = true;
			dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle15.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle15.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle15.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle15.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle15.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvMCMaterials.RowHeadersDefaultCellStyle = dataGridViewCellStyle15;
			this.dgvMCMaterials.RowHeadersVisible = false;
			wtDataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			wtDataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
			wtDataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			wtDataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
			wtDataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			wtDataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			wtDataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvMCMaterials.RowsDefaultCellStyle = wtDataGridViewCellStyle5;
			this.dgvMCMaterials.RowTemplate.Height = 16;
			this.dgvMCMaterials.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvMCMaterials.SelectedValue = null;
			this.dgvMCMaterials.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvMCMaterials.ShowCellToolTips = false;
			this.dgvMCMaterials.Size = new System.Drawing.Size(655, 177);
			this.dgvMCMaterials.SortBy = "";
			this.dgvMCMaterials.SQL = "";
			this.dgvMCMaterials.TabIndex = 5;
			this.dgvMCMaterials.ValueMember = null;
			this.dgvMCMaterials.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvMCMaterials_CellDoubleClick);
			this.dgvMCMaterials.CurrentCellChanged += new System.EventHandler(this.dgvMCMaterials_CurrentCellChanged);
			// 
			// tabMatClass
			// 
			this.tabMatClass.Controls.Add(this.tabMaterialsPage);
			this.tabMatClass.Controls.Add(this.tabClassificationPage);
			this.tabMatClass.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabMatClass.Location = new System.Drawing.Point(0, 0);
			this.tabMatClass.Name = "tabMatClass";
			this.tabMatClass.SelectedIndex = 0;
			this.tabMatClass.Size = new System.Drawing.Size(675, 473);
			this.tabMatClass.TabIndex = 0;
			// 
			// tabMaterialsPage
			// 
			this.tabMaterialsPage.Controls.Add(this.btnPrintMaterials);
			this.tabMaterialsPage.Controls.Add(this.btnEditMaterial);
			this.tabMaterialsPage.Controls.Add(this.btnCancelMaterial);
			this.tabMaterialsPage.Controls.Add(this.btnSelectMaterial);
			this.tabMaterialsPage.Controls.Add(this.tableLayoutPanel2);
			this.tabMaterialsPage.Controls.Add(this.dgvMaterials);
			this.tabMaterialsPage.Location = new System.Drawing.Point(4, 22);
			this.tabMaterialsPage.Name = "tabMaterialsPage";
			this.tabMaterialsPage.Padding = new System.Windows.Forms.Padding(3);
			this.tabMaterialsPage.Size = new System.Drawing.Size(667, 447);
			this.tabMaterialsPage.TabIndex = 0;
			this.tabMaterialsPage.Text = "Materials";
			this.tabMaterialsPage.ToolTipText = "Search materials";
			this.tabMaterialsPage.UseVisualStyleBackColor = true;
			// 
			// btnPrintMaterials
			// 
			this.btnPrintMaterials.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnPrintMaterials.Image = img24x24.btnPrint;
			this.btnPrintMaterials.Location = new System.Drawing.Point(6, 415);
			this.btnPrintMaterials.Name = "btnPrintMaterials";
			this.btnPrintMaterials.Size = new System.Drawing.Size(30, 30);
			this.btnPrintMaterials.TabIndex = 5;
			this.btnPrintMaterials.Tag = "/T";
			this.btnPrintMaterials.UseVisualStyleBackColor = true;
			this.btnPrintMaterials.Click += new System.EventHandler(this.btnPrintMaterials_Click);
			// 
			// btnEditMaterial
			// 
			this.btnEditMaterial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnEditMaterial.Location = new System.Drawing.Point(586, 419);
			this.btnEditMaterial.Name = "btnEditMaterial";
			this.btnEditMaterial.Size = new System.Drawing.Size(75, 23);
			this.btnEditMaterial.TabIndex = 2;
			this.btnEditMaterial.Text = "Preview";
			this.btnEditMaterial.UseVisualStyleBackColor = true;
			this.btnEditMaterial.Click += new System.EventHandler(this.btnEditMaterial_Click);
			// 
			// btnCancelMaterial
			// 
			this.btnCancelMaterial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancelMaterial.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancelMaterial.Location = new System.Drawing.Point(505, 419);
			this.btnCancelMaterial.Name = "btnCancelMaterial";
			this.btnCancelMaterial.Size = new System.Drawing.Size(75, 23);
			this.btnCancelMaterial.TabIndex = 4;
			this.btnCancelMaterial.Text = "Cancel";
			this.btnCancelMaterial.UseVisualStyleBackColor = true;
			this.btnCancelMaterial.Click += new System.EventHandler(this.btnCancelMaterial_Click);
			// 
			// btnSelectMaterial
			// 
			this.btnSelectMaterial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectMaterial.Location = new System.Drawing.Point(424, 419);
			this.btnSelectMaterial.Name = "btnSelectMaterial";
			this.btnSelectMaterial.Size = new System.Drawing.Size(75, 23);
			this.btnSelectMaterial.TabIndex = 3;
			this.btnSelectMaterial.Text = "Select";
			this.btnSelectMaterial.UseVisualStyleBackColor = true;
			this.btnSelectMaterial.Click += new System.EventHandler(this.btnSelectMaterial_Click);
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel2.ColumnCount = 6;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 75F));
			this.tableLayoutPanel2.Controls.Add(this.lblCounter, 5, 0);
			this.tableLayoutPanel2.Controls.Add(this.customCriteria2, 2, 0);
			this.tableLayoutPanel2.Controls.Add(this.customCriteria1, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.customCriteria0, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.chkMineOnly, 3, 0);
			this.tableLayoutPanel2.Location = new System.Drawing.Point(6, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(655, 29);
			this.tableLayoutPanel2.TabIndex = 0;
			// 
			// lblCounter
			// 
			this.lblCounter.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.lblCounter.AutoSize = true;
			this.lblCounter.Location = new System.Drawing.Point(639, 8);
			this.lblCounter.Name = "lblCounter";
			this.lblCounter.Size = new System.Drawing.Size(13, 13);
			this.lblCounter.TabIndex = 4;
			this.lblCounter.Text = "0";
			this.lblCounter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// customCriteria2
			// 
			this.customCriteria2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.customCriteria2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.customCriteria2.Location = new System.Drawing.Point(243, 3);
			this.customCriteria2.Name = "customCriteria2";
			this.customCriteria2.Size = new System.Drawing.Size(114, 20);
			this.customCriteria2.TabIndex = 2;
			// 
			// customCriteria1
			// 
			this.customCriteria1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.customCriteria1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.customCriteria1.Location = new System.Drawing.Point(123, 3);
			this.customCriteria1.Name = "customCriteria1";
			this.customCriteria1.Size = new System.Drawing.Size(114, 20);
			this.customCriteria1.TabIndex = 1;
			// 
			// customCriteria0
			// 
			this.customCriteria0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.customCriteria0.Dock = System.Windows.Forms.DockStyle.Fill;
			this.customCriteria0.Location = new System.Drawing.Point(3, 3);
			this.customCriteria0.Name = "customCriteria0";
			this.customCriteria0.Size = new System.Drawing.Size(114, 20);
			this.customCriteria0.TabIndex = 0;
			// 
			// chkMineOnly
			// 
			this.chkMineOnly.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.chkMineOnly.AutoSize = true;
			this.chkMineOnly.Criterion = null;
			this.chkMineOnly.Location = new System.Drawing.Point(363, 3);
			this.chkMineOnly.Name = "chkMineOnly";
			this.chkMineOnly.ReverseLogic = false;
			this.chkMineOnly.Size = new System.Drawing.Size(62, 23);
			this.chkMineOnly.TabIndex = 3;
			this.chkMineOnly.Text = "My only";
			this.chkMineOnly.UseVisualStyleBackColor = true;
			// 
			// tabClassificationPage
			// 
			this.tabClassificationPage.Controls.Add(this.btnPrintMCMaterials);
			this.tabClassificationPage.Controls.Add(this.btnEditMatClass);
			this.tabClassificationPage.Controls.Add(this.lblQuality);
			this.tabClassificationPage.Controls.Add(this.lblDescription);
			this.tabClassificationPage.Controls.Add(this.lblDMC);
			this.tabClassificationPage.Controls.Add(this.label1);
			this.tabClassificationPage.Controls.Add(this.tableLayoutPanel1);
			this.tabClassificationPage.Controls.Add(this.btnCancelClass);
			this.tabClassificationPage.Controls.Add(this.dgvMCMaterials);
			this.tabClassificationPage.Controls.Add(this.btnSelectMatClass);
			this.tabClassificationPage.Location = new System.Drawing.Point(4, 22);
			this.tabClassificationPage.Name = "tabClassificationPage";
			this.tabClassificationPage.Padding = new System.Windows.Forms.Padding(3);
			this.tabClassificationPage.Size = new System.Drawing.Size(667, 447);
			this.tabClassificationPage.TabIndex = 1;
			this.tabClassificationPage.Tag = "/T";
			this.tabClassificationPage.Text = "Classification";
			this.tabClassificationPage.ToolTipText = "Select material class";
			this.tabClassificationPage.UseVisualStyleBackColor = true;
			// 
			// btnPrintMCMaterials
			// 
			this.btnPrintMCMaterials.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnPrintMCMaterials.Image = img24x24.btnPrint;
			this.btnPrintMCMaterials.Location = new System.Drawing.Point(6, 415);
			this.btnPrintMCMaterials.Name = "btnPrintMCMaterials";
			this.btnPrintMCMaterials.Size = new System.Drawing.Size(30, 30);
			this.btnPrintMCMaterials.TabIndex = 9;
			this.btnPrintMCMaterials.Tag = "/T";
			this.btnPrintMCMaterials.UseVisualStyleBackColor = true;
			this.btnPrintMCMaterials.Click += new System.EventHandler(this.btnPrintMaterials_Click);
			// 
			// btnEditMatClass
			// 
			this.btnEditMatClass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnEditMatClass.Location = new System.Drawing.Point(586, 419);
			this.btnEditMatClass.Name = "btnEditMatClass";
			this.btnEditMatClass.Size = new System.Drawing.Size(75, 23);
			this.btnEditMatClass.TabIndex = 6;
			this.btnEditMatClass.Text = "Preview";
			this.btnEditMatClass.UseVisualStyleBackColor = true;
			this.btnEditMatClass.Click += new System.EventHandler(this.btnEditMatClass_Click);
			// 
			// lblQuality
			// 
			this.lblQuality.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblQuality.Location = new System.Drawing.Point(440, 4);
			this.lblQuality.Name = "lblQuality";
			this.lblQuality.ReadOnly = true;
			this.lblQuality.Size = new System.Drawing.Size(212, 20);
			this.lblQuality.TabIndex = 3;
			this.lblQuality.TabStop = false;
			// 
			// lblDescription
			// 
			this.lblDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblDescription.Location = new System.Drawing.Point(222, 4);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.ReadOnly = true;
			this.lblDescription.Size = new System.Drawing.Size(212, 20);
			this.lblDescription.TabIndex = 2;
			this.lblDescription.TabStop = false;
			// 
			// lblDMC
			// 
			this.lblDMC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblDMC.Location = new System.Drawing.Point(158, 4);
			this.lblDMC.Name = "lblDMC";
			this.lblDMC.ReadOnly = true;
			this.lblDMC.Size = new System.Drawing.Size(58, 20);
			this.lblDMC.TabIndex = 1;
			this.lblDMC.TabStop = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(144, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "active Material Class:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.9771F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.74046F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.28244F));
			this.tableLayoutPanel1.Controls.Add(this.dgv_MatClasses, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.dgv_MatGroups2, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.dgv_MatGroups1, 0, 0);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 26);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(6);
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 201F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(664, 213);
			this.tableLayoutPanel1.TabIndex = 4;
			// 
			// btnCancelClass
			// 
			this.btnCancelClass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancelClass.Location = new System.Drawing.Point(505, 419);
			this.btnCancelClass.Name = "btnCancelClass";
			this.btnCancelClass.Size = new System.Drawing.Size(75, 23);
			this.btnCancelClass.TabIndex = 8;
			this.btnCancelClass.Text = "Cancel";
			this.btnCancelClass.UseVisualStyleBackColor = true;
			this.btnCancelClass.Click += new System.EventHandler(this.btnCancelClass_Click);
			// 
			// btnSelectMatClass
			// 
			this.btnSelectMatClass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectMatClass.Location = new System.Drawing.Point(424, 419);
			this.btnSelectMatClass.Name = "btnSelectMatClass";
			this.btnSelectMatClass.Size = new System.Drawing.Size(75, 23);
			this.btnSelectMatClass.TabIndex = 7;
			this.btnSelectMatClass.Text = "Select";
			this.btnSelectMatClass.UseVisualStyleBackColor = true;
			this.btnSelectMatClass.Click += new System.EventHandler(this.btnSelectMatClass_Click);
			// 
			// MaterialForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancelMaterial;
			this.ClientSize = new System.Drawing.Size(675, 473);
			this.Controls.Add(this.tabMatClass);
			this.MinimumSize = new System.Drawing.Size(683, 500);
			this.Name = "MaterialForm";
			this.Text = "Select Material";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MaterialForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MaterialForm_FormClosed);
			this.Load += new System.EventHandler(this.MaterialForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgvMaterials)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgv_MatClasses)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgv_MatGroups1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgv_MatGroups2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvMCMaterials)).EndInit();
			this.tabMatClass.ResumeLayout(false);
			this.tabMaterialsPage.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.tabClassificationPage.ResumeLayout(false);
			this.tabClassificationPage.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private TabControl tabMatClass;
		private TabPage tabMaterialsPage;
		private TabPage tabClassificationPage;
		private MCMaterialsDGV dgvMCMaterials;
		private MatClassesDGV dgv_MatClasses;
		private MatGroups2DGV dgv_MatGroups2;
		private Button btnSelectMatClass;
		private Button btnCancelClass;
		private TableLayoutPanel tableLayoutPanel1;
		private MatGroupsDGV dgv_MatGroups1;
		private TextBox lblQuality;
		private TextBox lblDescription;
		/// <summary>
		/// A read-only TextBox; its text is the value SaveAppUserSelections keeps as SelMatFormDMC.
		/// </summary>
		private TextBox lblDMC;
		private Label label1;
		private CriterionCheckBox chkMineOnly;
		private CriterionTextBox customCriteria2;
		private CriterionTextBox customCriteria1;
		private CriterionTextBox customCriteria0;
		private MaterialsDGV dgvMaterials;
		private TableLayoutPanel tableLayoutPanel2;
		private Button btnCancelMaterial;
		private Button btnSelectMaterial;
		private Button btnEditMaterial;
		private Button btnEditMatClass;
		private Label lblCounter;
		public Button btnPrintMaterials;
		public Button btnPrintMCMaterials;

		#endregion

	}//    	class MaterialForm

}//  namespace
