using Datos.WTNT.Controls;
using Datos.WTNT.Util;

namespace Datos.WTToolExport {
    /// <summary>Selection form for selection of Tools.</summary>
    public class ToolSelectionForm : SelectionForm {
        #region Controls

        private WTDGVCriteriaSetDataGridView dgvTools;
        private CriterionTextBox txtDescript;
        private System.Windows.Forms.DataGridViewTextBoxColumn colID;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvEntities_Descript;

        #endregion

        private static ToolSelectionForm single_instance;

        #region Constructor, Destructor
        /// <summary>Required method for Designer support</summary>
        private void InitializeComponent() {
            this.dgvTools = new Datos.WTNT.Controls.WTDGVCriteriaSetDataGridView();
            this.colID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvEntities_Descript = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.txtDescript = new Datos.WTNT.Controls.CriterionTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTools)).BeginInit();
            this.SuspendLayout();
            this.chkAutoFilter.Location = new System.Drawing.Point(675, 33);
            this.btnSearch.Location = new System.Drawing.Point(557, 32);
            this.btnEsc.Location = new System.Drawing.Point(623, 295);
            this.btnOK.Location = new System.Drawing.Point(542, 295);
            this.lbl_Counter.Location = new System.Drawing.Point(569, 278);
            // 
            // dgvTools
            // 
            this.dgvTools.AllowUserToAddRows = false;
            this.dgvTools.AllowUserToDeleteRows = false;
            this.dgvTools.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvTools.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colID,
            this.dgvEntities_Descript});
            this.dgvTools.Location = new System.Drawing.Point(12, 60);
            this.dgvTools.MultiSelect = false;
            this.dgvTools.Name = "dgvTools";
            this.dgvTools.RowHeadersVisible = false;
            this.dgvTools.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvTools.Size = new System.Drawing.Size(684, 214);
            this.dgvTools.SQL = "SELECT Nr, Descript FROM Tools;";
            this.dgvTools.TabIndex = 30;
            this.dgvTools.Tag = "/T";
            this.dgvTools.ValueMember = "Nr";
            // 
            // colID
            // 
            this.colID.DataPropertyName = "Nr";
            this.colID.HeaderText = "Nr";
            this.colID.Name = "colID";
            this.colID.Visible = false;
            // 
            // dgvEntities_Descript
            // 
            this.dgvEntities_Descript.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dgvEntities_Descript.DataPropertyName = "Descript";
            this.dgvEntities_Descript.HeaderText = "Descript";
            this.dgvEntities_Descript.Name = "dgvEntities_Descript";
            // 
            // txtDescript
            // 
            this.txtDescript.Location = new System.Drawing.Point(14, 34);
            this.txtDescript.Name = "txtDescript";
            this.txtDescript.Size = new System.Drawing.Size(142, 20);
            this.txtDescript.TabIndex = 29;
            this.txtDescript.Tag = "/T";
            this.txtDescript.EnterPressed += new System.EventHandler(this.CriterionTextBox_EnterPressed);
            // 
            // ToolSelectionForm
            // 
            this.ClientSize = new System.Drawing.Size(708, 325);
            this.Controls.Add(this.dgvTools);
            this.Controls.Add(this.txtDescript);
            this.Name = "ToolSelectionForm";
            this.Text = "Search for tools";
            ((System.ComponentModel.ISupportInitialize)(this.dgvTools)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Constructor, Destructor

        #region Properties
        /// <summary>Gets the value that designates the app mode of this selection form.</summary>
        protected override string StartMode { get { return "T"; } }

        /// <summary>Gets the Nr of the selected tool (0: none).</summary>
        protected override int StartValue { get { return dgvTools.CurrentNr; } }

        protected override string SingleRowByIDQuery { get { return "SELECT Nr AS ID FROM Tools WHERE Nr=@ID;"; } }
        public override WTDataBoundDataGridViewBase dgv_Entities { get { return dgvTools; } }
        #endregion Properties

        #region Constructors
        private ToolSelectionForm() { //required by Designer
            InitializeInstance();
        }

        private ToolSelectionForm(WTDataProvider wtdp, WTLanguage wtlang, string initialValue)
            : base(wtdp, wtlang, initialValue) {
            InitializeInstance();
        }
        #endregion Constructors

        /// <summary>Returns the (single) instance of this class, connected to the existing database.</summary>
        public static ToolSelectionForm GetInstance(WTDataProvider wtdp, WTLanguage wtlang, string initialValue) {
            if (single_instance == null || single_instance.IsDisposed) {
                single_instance = new ToolSelectionForm(wtdp, wtlang, initialValue);
            }
            single_instance.InitialValue = initialValue;
            return single_instance;
        }

        private void InitializeInstance() {
            InitializeComponent();
            txtDescript.Criterion = dgvTools.DVCriteriaSet.AddCriterion(new StringTextCriterion("Descript", "%"), false);
        }

        protected override void ResetInitialValues() {
            txtDescript.Text = "";
        }

        protected override void ProcessIntInitialValue() {
            txtDescript.Text = InitialValue;
        }

        protected override void LoadDataSources() {
            ProcessInitialValue();
            txtDescript.ApplyTextChanges();
        }

        private void CriterionTextBox_EnterPressed(object sender, System.EventArgs e) {
            Filter(null);
        }
    }
}
