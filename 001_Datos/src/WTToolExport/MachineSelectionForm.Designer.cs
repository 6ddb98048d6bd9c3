using Datos.WTNT.Controls;
using Datos.WTNT.Util;

namespace Datos.WTToolExport {
    /// <summary>Selection form for selection of Machines.</summary>
    public class MachineSelectionForm : SelectionForm {
        #region Controls

        private Datos.ZendaVia.Controls.WTMachinesDataGridView dgvMachines;
        private CriterionTextBox txtName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colID;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvEntities_Name;

        #endregion

        private static MachineSelectionForm single_instance;

        #region Constructor, Destructor
        /// <summary>Required method for Designer support</summary>
        private void InitializeComponent() {
            this.dgvMachines = new Datos.ZendaVia.Controls.WTMachinesDataGridView();
            this.colID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvEntities_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.txtName = new Datos.WTNT.Controls.CriterionTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMachines)).BeginInit();
            this.SuspendLayout();
            this.chkAutoFilter.Location = new System.Drawing.Point(675, 33);
            this.btnSearch.Location = new System.Drawing.Point(557, 32);
            this.btnEsc.Location = new System.Drawing.Point(623, 295);
            this.btnOK.Location = new System.Drawing.Point(542, 295);
            this.lbl_Counter.Location = new System.Drawing.Point(569, 278);
            // 
            // dgvMachines
            // 
            this.dgvMachines.AllowUserToAddRows = false;
            this.dgvMachines.AllowUserToDeleteRows = false;
            this.dgvMachines.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvMachines.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colID,
            this.dgvEntities_Name});
            this.dgvMachines.Location = new System.Drawing.Point(12, 60);
            this.dgvMachines.MultiSelect = false;
            this.dgvMachines.Name = "dgvMachines";
            this.dgvMachines.RowHeadersVisible = false;
            this.dgvMachines.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvMachines.Size = new System.Drawing.Size(684, 214);
            this.dgvMachines.TabIndex = 30;
            this.dgvMachines.Tag = "/T";
            this.dgvMachines.ValueMember = "Nr";
            // 
            // colID
            // 
            this.colID.DataPropertyName = "Nr";
            this.colID.HeaderText = "Nr";
            this.colID.Name = "colID";
            this.colID.Visible = false;
            // 
            // dgvEntities_Name
            // 
            this.dgvEntities_Name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dgvEntities_Name.DataPropertyName = "Name";
            this.dgvEntities_Name.HeaderText = "Name";
            this.dgvEntities_Name.Name = "dgvEntities_Name";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(14, 34);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(142, 20);
            this.txtName.TabIndex = 29;
            this.txtName.Tag = "/T";
            this.txtName.EnterPressed += new System.EventHandler(this.CriterionTextBox_EnterPressed);
            // 
            // MachineSelectionForm
            // 
            this.ClientSize = new System.Drawing.Size(708, 325);
            this.Controls.Add(this.dgvMachines);
            this.Controls.Add(this.txtName);
            this.Name = "MachineSelectionForm";
            this.Text = "Search for machines";
            ((System.ComponentModel.ISupportInitialize)(this.dgvMachines)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Constructor, Destructor

        #region Properties
        /// <summary>Gets the value that designates the app mode of this selection form.</summary>
        protected override string StartMode { get { return "M"; } }

        /// <summary>Gets the Nr of the selected machine (0: none).</summary>
        protected override int StartValue { get { return dgvMachines.CurrentMachineNr; } }

        protected override string SingleRowByIDQuery { get { return "SELECT Nr AS ID FROM Machines WHERE Nr=@ID;"; } }
        public override WTDataBoundDataGridViewBase dgv_Entities { get { return dgvMachines; } }
        #endregion Properties

        #region Constructors
        private MachineSelectionForm() { //required by Designer
            InitializeInstance();
        }

        private MachineSelectionForm(WTDataProvider wtdp, WTLanguage wtlang, string initialValue)
            : base(wtdp, wtlang, initialValue) {
            InitializeInstance();
        }
        #endregion Constructors

        /// <summary>Returns the (single) instance of this class, connected to the existing database.</summary>
        public static MachineSelectionForm GetInstance(WTDataProvider wtdp, WTLanguage wtlang, string initialValue) {
            if (single_instance == null || single_instance.IsDisposed) {
                single_instance = new MachineSelectionForm(wtdp, wtlang, initialValue);
            }
            single_instance.InitialValue = initialValue;
            return single_instance;
        }

        private void InitializeInstance() {
            InitializeComponent();
            txtName.Criterion = dgvMachines.DVCriteriaSet.AddCriterion(new StringTextCriterion("Name", "%"), false);
        }

        protected override void ResetInitialValues() {
            txtName.Text = "";
        }

        protected override void ProcessIntInitialValue() {
            txtName.Text = InitialValue;
        }

        protected override void LoadDataSources() {
            ProcessInitialValue();
            txtName.ApplyTextChanges();
        }

        private void CriterionTextBox_EnterPressed(object sender, System.EventArgs e) {
            Filter(null);
        }
    }
}
