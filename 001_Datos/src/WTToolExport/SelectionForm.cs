using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

using Datos.WTNT.Controls;
using Datos.WTNT.Util;
using Datos.WTToolExport.Properties;
using System.Reflection;

namespace Datos.WTToolExport
{
    public partial class SelectionForm : WTSearchForm
    {
        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Data

        // Settings storage for sorting and auto filter state
        private ISettingsContainer Settings;

        // Set when the initial value was resolved directly and no grid data is needed
        private bool suppressDgvDataOperations;

        /// <summary>
        /// Query returning a single row by its ID (@ID parameter)
        /// </summary>
        protected virtual string SingleRowByIDQuery
        {
            // Subclasses supply a query that takes the @ID parameter and returns at most the
            // matching row.
            get { return ""; }
        }

        // Initial value, set from the parent window.
        public string InitialValue {get; set;}

        /// <summary>
        /// Specific form ToolTip that can be displayed/hidden by keyboard shorkeys
        /// </summary>
        protected virtual SupportedValuesToolTip SVToolTip
        {
            get { return null; }
        }

        /// <summary>
        /// Start parameter for invoked application
        /// </summary>
        protected virtual string StartMode
        {
            get { return ""; }
        }

        /// <summary>
        /// Start value for invoked application
        /// </summary>
        protected virtual int StartValue
        {
            // 0 means nothing is selected; EnableActions enables OK only for a positive value.
            get { return 0; }
        }

        #endregion

        #region Construction methods: SelectionForm()

        /// <summary>
        /// Constructor, only for VS
        /// </summary>
        protected SelectionForm()
        {
            Initialize();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected SelectionForm(WTDataProvider wtdp, WTLanguage wtlang, string initialValue)
            : base(wtdp, wtlang)
        {
            Initialize();
            InitialValue = initialValue;
        }

        private void Initialize()
        {
            InitializeComponent();
            ShowInTaskbar = false;
            HideOnQuit = true;
            Settings = WTToolExportTempSettings.GetInstance();
        }
        #endregion

        #region Methods overriding parent methods

        /// <summary>
        /// Processes and evaluates initial value. If it is a valid existing ID, returns false
        /// </summary>
        protected virtual bool ProcessInitialValue()
        {
            // override this method

            log.Debug("Processing initial value: " + InitialValue);

            // Cleared first because the same form can be shown again with a different
            // InitialValue.
            ResetInitialValues();

            // InitialValue must not be null. An empty value returns true and leaves a plain
            // search.
            if (InitialValue.Length > 0)
            {
                int initID = 0;

                // Any text that parses as an int, including "-5", is looked up as an ID. Other
                // text, e.g. "ABC", goes to string processing.
                if (int.TryParse(InitialValue, out initID))
                {
                    using (WTDataSet dsOneValue = WTDP.OpenDataset(SingleRowByIDQuery, 
                        new QueryParametersDefinition[] { new QueryParametersDefinition("@ID", DbType.Int32, 0, "ID", initID) }, null, null))
                    {
                        // Tool ID exist -> return it and abort application initialization
                        if (dsOneValue.GetRows().Count > 0)
                        {
                            // The typed ID exists, so the result is sent at once and the main form
                            // launches without the grid. The flag makes DataLoadingHook suspend
                            // grid loading, and false tells the caller no search is needed.
                            // DialogResult is set first, as ChangeData does, so that ShowDialog returns OK.
                            this.DialogResult = DialogResult.OK;
                            OnDataChanged(new SearchValueEventArgs<object>(new ExportSearchResult(this.StartMode, initID)));
                            this.suppressDgvDataOperations = true;
                            return false;
                        }

                        // A number that is not an existing ID is handled as a search criterion
                        // instead.
                        ProcessIntInitialValue();
                    }
                }
                else
                {
                    ProcessStringInitialValue();
                }
            }

            return true;
        }

        protected override void DataLoadingHook()
        {
            // suppress datagridview updating operations
            if (this.suppressDgvDataOperations)
                dgv_Entities.SuspendDataOperations();
        }
        #endregion

        #region Virtual & Empty methods

        protected virtual void ResetInitialValues()
        {
        }

        protected virtual void ProcessIntInitialValue()
        {
        }

        /// <summary>
        /// Delegates by default, so a subclass that overrides only the int variant covers both
        /// inputs.
        /// </summary>
        protected virtual void ProcessStringInitialValue()
        {
            this.ProcessIntInitialValue();
        }

        #endregion

        #region Event Handlers of dgv_Entities

        private void SelectionForm_Load(object sender, EventArgs e)
        {
            // DesignMode is only reliable through Site, so the grid is not wired up inside the
            // designer.
            if (this.Site == null || !this.Site.DesignMode)
            {


                // make the grid read-only
                dgv_Entities.ReadOnly = true;


                // attaches the sorting event handler
                dgv_Entities.Sorted += this.dgv_Entities_Sorted;

                dgv_Entities.SelectionChanged += this.dgv_Entities_CurrentIndexChanged;

                chkAutoFilter.CheckedChanged += this.chkAutoFilter_CheckedChanged;

                // need the order of columns to be set so setting their DataPropertyName is done
                RestoreSortOrder();
                
            }
        }

        /// <summary>
        /// Stores the sorting criteria when dgv_Entities is sorted
        /// </summary>
        private void dgv_Entities_Sorted(object sender, EventArgs e)
        {
            SaveSortOrder(sender as DataGridView);
        }

        /// <summary>
        /// Saves sorting criteria in dgv into the settings
        /// </summary>
        protected virtual void SaveSortOrder(DataGridView dgv)
        {
            // The key is the grid name plus a suffix, e.g. dgvTools_SortedColumnIndex.
            Settings.SetSetting(dgv.Name + "_SortedColumnIndex", dgv.SortedColumn.Index);
            // Anything other than Ascending is stored as Descending. The int values are 0 for
            // ascending and 1 for descending.
            System.ComponentModel.ListSortDirection sortDirection = (dgv.SortOrder == SortOrder.Ascending) ?
                System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending;
            Settings.SetSetting(dgv.Name + "_SortOrder", (int)sortDirection);
        }

        /// <summary>
        /// Restores the sorting criteria on dgv_Entities from the settings
        /// </summary>
        protected virtual void RestoreSortOrder()
        {
            DataGridViewColumn sortCol = null;
            System.ComponentModel.ListSortDirection sortDirection = System.ComponentModel.ListSortDirection.Ascending;
            // A stored -1, the settings default, means the grid was never sorted. It then sorts by
            // colID ascending. A stored index must still be a valid column index.
            int sortedColumnIndex = (int)Settings.GetSetting(dgv_Entities.Name + "_SortedColumnIndex", -1);
            if (sortedColumnIndex == -1)
                sortCol = dgv_Entities.Columns["colID"];
            else
            {
                sortCol = dgv_Entities.Columns[sortedColumnIndex];
                // If no direction is stored with the index, the sort falls back to descending.
                sortDirection = (ListSortDirection)Settings.GetSetting(dgv_Entities.Name + "_SortOrder", 
                    (int)System.ComponentModel.ListSortDirection.Descending);
            }
            log.Info("Restoring sort order in {0} by {1} {2}", dgv_Entities.Name, sortCol.Name, sortDirection.ToString());
            dgv_Entities.Sort(sortCol, sortDirection);

            log.Info("Restoring AutoFilter value to {0}", 
                Datos.WTToolExport.Properties.Settings.Default[this.Name + "_AutoFilter"]);
            // The CheckedChanged handler is attached before this line, so restoring the value also
            // applies AutoFilter to the grid and writes the value back.
            chkAutoFilter.Checked = Convert.ToBoolean(Settings.GetSetting(this.Name + "_AutoFilter", false));
        }

        #endregion

        public override void Translate()
        {
            // The tooltip is assigned before base.Translate so that it is translated along with
            // the form.
            Translator._tooltip = SVToolTip;
            base.Translate();
        }

        private int _RecordsCounter;
        /// <summary>
        /// Current record number shown in the counter label
        /// </summary>
        protected int RecordsCounter
        {
            get { return _RecordsCounter; }
            set
            {
                _RecordsCounter = value;
                // Each setter redraws the label with the other counter's current value.
                SetCounter(value, AllRecordsCounter);
            }
        }

        private int _AllRecordsCounter;
        /// <summary>
        /// Counter of all records in the datagridview
        /// </summary>
        protected int AllRecordsCounter
        {
            get { return _AllRecordsCounter; }
            set
            {
                _AllRecordsCounter = value;
                SetCounter(RecordsCounter, value);
            }
        }

        /// <summary>
        /// Set the counter in the form
        /// </summary>
        protected virtual void SetCounter(int records, int allRecords)
        {
            log.Debug("Record counter is being set to {0}/{1} from {2}", records, allRecords, Reflection.GetCallerProcName(5));
            // e.g. 3 of 17 records shows "3 / 17".
            lbl_Counter.Text = string.Format("{0} / {1}", records, allRecords);
        }

        protected override void CounterChanged()
        {
            // Only the total changes here; the current position follows the selection.
            AllRecordsCounter = dgv_Entities.Counter;
        }

        private void dgv_Entities_CurrentIndexChanged(object sender, EventArgs e)
        {
            SetCounterByDGV(sender as WTDataGridView);
        }

        /// <summary>
        /// Set counter according to dgv current record state
        /// </summary>
        protected void SetCounterByDGV(WTDataGridView dgv)
        {
            // The display is 1-based, so the first row shows 1. No selection shows 0.
            if (dgv.IsItemSelected())
                RecordsCounter = dgv.SelectedRows[0].Index + 1;
            else
                RecordsCounter = 0;
        }

        #region Form GUI methods overriding parent methods

        /// <summary>
        /// Enable/Disale controls on the form
        /// </summary>
        protected override void EnableActions(bool enabled)
        {
            btnOK.Enabled = this.StartValue > 0;
        }

        /// <summary>
        /// Saves particular filtering criteria of the form to use it on repeated opening
        /// </summary>
        protected virtual void SaveCriteria()
        {
        }

        /// <summary>
        /// Restores particular filtering criteria of the form to use it on repeated opening
        /// </summary>
        protected virtual void RestoreCriteria()
        {
        }

        /// <summary>
        /// Action that will happen when current dgv row is double clicked or enter is pressed.
        /// </summary>
        protected override void ChangeData()
        {
            // DialogResult is set first so that ShowDialog in the main form returns OK.
            this.DialogResult = DialogResult.OK;
            this.OnDataChanged(new SearchValueEventArgs<object>(new ExportSearchResult(this.StartMode, this.StartValue)));
        }

        #endregion

        private void btnSearch_Click(object sender, EventArgs e)
        {
            Filter(null);
        }

        /// <summary>
        /// Hook for loading the datasource for dataGridView(s) on form loading
        /// Overridable in form level for the sake of diversity and multithreaded loading
        /// </summary>
        public virtual void LoadDataSourcesInBackground()
        {
        }

        /// <summary>
        /// Sets all needed controls to 'preload' state
        /// Shows that from now something is going to happen
        /// </summary>
        protected virtual void PreloadRelevantData(bool applyRequestedDataImmediately)
        {
            // Search stays disabled with a wait cursor until ActualizeData re-enables it.
            if (applyRequestedDataImmediately)
            {
                btnSearch.Enabled = false;
                this.UseWaitCursor = true;
                dgv_Entities.LoadData(null);
            }
        }

        /// <summary>
        /// Sets all form's controls enabled after data were requested
        /// </summary>
        protected virtual void ActualizeData(DataRequestResult reqRes)
        {
            btnSearch.Enabled = true;
            this.UseWaitCursor = false;
        }

        #region Auto Filter

        private void chkAutoFilter_CheckedChanged(object sender, EventArgs e)
        {
            dgv_Entities.AutoFilter = chkAutoFilter.Checked;
            // Stored per form name, e.g. ToolSelectionForm_AutoFilter, so each selection form
            // keeps its own state.
            Settings.SetSetting(this.Name + "_AutoFilter", chkAutoFilter.Checked);
        }

        #endregion
    }
}
