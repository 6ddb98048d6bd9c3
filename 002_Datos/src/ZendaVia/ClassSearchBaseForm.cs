/*
 * Provides a dialog for picking one class through three cascading list boxes. On load, the first
 * group list is filled from the data provider. Choosing an entry in the first group list fills the
 * second group list, and choosing there fills the class list. A previously saved class number is
 * then restored by looking up its two group numbers and selecting all three levels top-down.
 * Select, double-click and Cancel all go through ApplyData, which stores the choice, raises
 * DataCommitted or Cancelled, and passes the number (0 when cancelled) to CallerObject.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.ZendaVia;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia
{
    [ComVisibleAttribute(false)]
    public class ClassSearchBaseForm : WTForm
    {
        private IContainer components;

        protected Button btn_Cancel;
        protected Button btn_OK;
        protected ClassesListBox lbo_Classes;
        protected ClassGroups2ListBox lbo_ClassGroups2;
        protected ClassGroups1ListBox lbo_ClassGroups1;
        protected Label lbl_Lbos;

        /// <summary>
        /// Shared form returned by GetInstance; it is rebuilt only when it is null or has been
        /// disposed.
        /// </summary>
        private static ClassSearchBaseForm instance;
        private AppUserSelections AppUserSel = AppUserSelections.GetInstance();

        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Constructors and Destructors

        /// <summary>
        /// Builds the controls only; unlike the two-argument constructor, it does not give the list
        /// boxes a data provider.
        /// </summary>
        protected ClassSearchBaseForm()
        {
            InitializeComponent();
        }

        protected ClassSearchBaseForm(WTDataProvider wtdp, WTLanguage wtl) : base(wtdp, wtl)
        {
            // InitializeInstance reads WTDP, so it has to run after the base constructor has taken
            // the provider.
            InitializeInstance();
        }

        #endregion Constructors and Destructors

        #region Member Methods

        private void InitializeInstance()
        {
            InitializeComponent();

            // Each list box gets the provider here, before the Load handler and the selection
            // handlers apply data to them.
            lbo_ClassGroups2.Initialize(WTDP);
            lbo_Classes.Initialize(WTDP);
            lbo_ClassGroups1.Initialize(WTDP);
        }

        public static ClassSearchBaseForm GetInstance(WTDataProvider wtdp, WTLanguage wtlang)
        {
            // The wtdp and wtlang arguments are used only when a new form is created; a live
            // instance keeps the provider and language it was built with.
            if ((instance == null) || instance.IsDisposed)
            {
                instance = new ClassSearchBaseForm(wtdp, wtlang);
            }
            // Clearing both events drops handlers attached by earlier callers, so each caller must
            // subscribe after its own GetInstance call.
            instance.DataCommitted = null;
            instance.Cancelled = null;
            return instance;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Member Methods

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btn_Cancel = new Button();
            this.btn_OK = new Button();
            this.lbl_Lbos = new Label();
            this.lbo_Classes = new ClassesListBox();
            this.lbo_ClassGroups2 = new ClassGroups2ListBox();
            this.lbo_ClassGroups1 = new ClassGroups1ListBox();
            this.SuspendLayout();
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(549, 325);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(75, 23);
            this.btn_Cancel.TabIndex = 5;
            this.btn_Cancel.Tag = "/T";
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new Point(468, 325);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new Size(75, 23);
            this.btn_OK.TabIndex = 4;
            this.btn_OK.Tag = "/T";
            this.btn_OK.Text = "Select";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new EventHandler(this.btn_OK_Click);
            // 
            // lbl_Lbos
            // 
            this.lbl_Lbos.AutoSize = true;
            this.lbl_Lbos.ForeColor = SystemColors.Highlight;
            this.lbl_Lbos.Location = new Point(12, 9);
            this.lbl_Lbos.Name = "lbl_Lbos";
            this.lbl_Lbos.Size = new Size(46, 13);
            this.lbl_Lbos.TabIndex = 0;
            this.lbl_Lbos.Tag = "/T";
            this.lbl_Lbos.Text = "lbl_Lbos";
            // 
            // lbo_Classes
            // 
            this.lbo_Classes.FormattingEnabled = true;
            this.lbo_Classes.Location = new Point(424, 25);
            this.lbo_Classes.Name = "lbo_Classes";
            this.lbo_Classes.Size = new Size(200, 290);
            this.lbo_Classes.TabIndex = 3;
            this.lbo_Classes.SelectedIndexChanged += new EventHandler(this.lbo_Classes_SelectedIndexChanged);
            this.lbo_Classes.DoubleClick += new EventHandler(this.lbo_Classes_DoubleClick);
            // 
            // lbo_ClassGroups2
            // 
            this.lbo_ClassGroups2.FormattingEnabled = true;
            this.lbo_ClassGroups2.Location = new Point(218, 25);
            this.lbo_ClassGroups2.Name = "lbo_ClassGroups2";
            this.lbo_ClassGroups2.Size = new Size(200, 290);
            this.lbo_ClassGroups2.TabIndex = 2;
            this.lbo_ClassGroups2.SelectedIndexChanged += new EventHandler(this.lbo_ClassGroups2_SelectedIndexChanged);
            // 
            // lbo_ClassGroups1
            // 
            this.lbo_ClassGroups1.FormattingEnabled = true;
            this.lbo_ClassGroups1.Location = new Point(12, 25);
            this.lbo_ClassGroups1.Name = "lbo_ClassGroups1";
            this.lbo_ClassGroups1.Size = new Size(200, 290);
            this.lbo_ClassGroups1.TabIndex = 1;
            this.lbo_ClassGroups1.SelectedIndexChanged += new EventHandler(this.lbo_ClassGroups1_SelectedIndexChanged);
            // 
            // ClassSearchBaseForm
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(638, 363);
            this.Controls.Add(this.lbl_Lbos);
            this.Controls.Add(this.lbo_Classes);
            this.Controls.Add(this.lbo_ClassGroups2);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.lbo_ClassGroups1);
            this.Controls.Add(this.btn_OK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximumSize = new Size(817, 682);
            this.MinimumSize = new Size(364, 307);
            this.Name = "ClassSearchBaseForm";
            this.Tag = "/T";
            this.Text = "Class search";
            this.Load += new EventHandler(this.ClassSearchBaseForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code

        #region WinForm code

        private void ClassSearchBaseForm_Load(object sender, EventArgs e)
        {
            // In the designer, no data is loaded and no saved selection is restored.
            if (!IsDesignMode)
            {
                if (WTDP != null)
                {
                    // Only the top level is filled here; the lower two lists are filled by the
                    // SelectedIndexChanged handlers.
                    lbo_ClassGroups1.ApplyData(new ClassGroups1List(WTDP));
                }
                // This runs after the first list is filled, because SetSelectedItemByNr can only
                // select items that are already present.
                RestoreSavedClassNr();
                btn_OK.Select();
            }
        }

        /// <summary>
        /// Event action if the class group1 is changed.
        /// The second class group list is filled depend on the class group1
        /// </summary>
        protected virtual void lbo_ClassGroups1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbo_ClassGroups1.IsItemSelected())
            {
                // A selected ClassGroup1 supplies its own CG2List. With no selection, a
                // ClassGroups2List built for number 0 is applied instead.
                lbo_ClassGroups2.ApplyData(((ClassGroup1) lbo_ClassGroups1.SelectedItem).CG2List);
            }
            else
            {
                lbo_ClassGroups2.ApplyData(new ClassGroups2List(WTDP, 0L));
            }
        }

        /// <summary>
        /// Event action if the class group2 is changed.
        /// The class list is filled depend on the class group2
        /// </summary>
        protected virtual void lbo_ClassGroups2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbo_ClassGroups2.IsItemSelected())
            {
                // The Classes list of the selected ClassGroup2 is applied. With no selection, a
                // ClassesList built for number 0 is used.
                lbo_Classes.ApplyData(((ClassGroup2) lbo_ClassGroups2.SelectedItem).Classes);
            }
            else
            {
                lbo_Classes.ApplyData(new ClassesList(WTDP, 0L));
            }
        }

        /// <summary>
        /// do nothing because we have no module here
        /// </summary>
        protected virtual void lbo_Classes_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Raised with the chosen class number when a selection is committed through Select or a
        /// double-click.
        /// </summary>
        public event EventHandler<SearchValueEventArgs<int>> DataCommitted;

        protected void OnDataCommitted(int classNr)
        {
            if (DataCommitted != null)
            {
                DataCommitted(this, new SearchValueEventArgs<int>(classNr));
            }
        }

        public event EventHandler Cancelled;

        protected void OnCancelled()
        {
            if (Cancelled != null)
            {
                Cancelled(this, null);
            }
        }

        /// <summary>
        /// When aborted is false but no class is selected, the call is handled like a cancel:
        /// Cancelled fires and CallerObject receives 0.
        /// </summary>
        private void ApplyData(bool aborted)
        {
            long classNr = 0;
            if ((!aborted) && lbo_Classes.IsItemSelected())
            {
                // SelectedValue is unboxed as long and then narrowed. For example, 42 is saved and
                // raised as 42, while a value outside the int range makes Convert.ToInt32 throw
                // before any event fires.
                classNr = (long) lbo_Classes.SelectedValue;
                // in case of OK we save the selected ClassNr in the application settings
                AppUserSel.SelClassNr = Convert.ToInt32(classNr);

                OnDataCommitted((int) classNr);
            }
            else
            {
                OnCancelled();
            }
            // CallerObject is told in both branches, with the chosen number or 0.
            if (CallerObject != null)
            {
                CallerObject.Update(classNr);
            }
        }

        private void RestoreSavedClassNr()
        {
            // A saved value of 0 or below means nothing is restored, and the lists stay as loaded.
            var classNr = AppUserSel.SelClassNr;
            if (classNr > 0)
            {
                // The joins look up the class's ClassGroup2Nr and that group's ClassGroup1Nr, so
                // all three list levels can be selected from the one stored number.
                const string sqlselectindirect =
                    @"SELECT Classes.Nr AS ClassNr, Classes.ClassGroup2Nr, ClassGroups2.ClassGroup1Nr FROM (Classes INNER JOIN ClassGroups2 ON ClassGroups2.Nr=Classes.ClassGroup2Nr) INNER JOIN ClassGroups1 ON ClassGroups2.ClassGroup1Nr=ClassGroups1.Nr WHERE Classes.Nr=@ClassNr;";

                var dspar = new QueryParametersDefinition[]
                {
                    new QueryParametersDefinition("@ClassNr", System.Data.OleDb.OleDbType.Integer, 0, "ClassNr", classNr)
                };

                using (var dsdefault = WTDP.OpenDataset(sqlselectindirect, dspar))
                {
                    log.Debug("Loading datasources by saved ClassNr={0}", classNr);

                    // Selection goes top-down, so each list can be filled through the selection
                    // handlers before the next number is searched for in it.
                    lbo_ClassGroups1.SetSelectedItemByNr(dsdefault.GetFieldValueAsInt("ClassGroup1Nr"));
                    lbo_ClassGroups2.SetSelectedItemByNr(dsdefault.GetFieldValueAsInt("ClassGroup2Nr"));
                    lbo_Classes.SetSelectedItemByNr(classNr);
                }
            }
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            ApplyData(false);
            Close();
            DialogResult = DialogResult.OK;
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            ApplyData(true);
            Close();
            DialogResult = DialogResult.Cancel;
        }

        private void lbo_Classes_DoubleClick(object sender, EventArgs e)
        {
            // A double-click on the class list with no selected item (SelectedIndex -1) does
            // nothing.
            if (lbo_Classes.SelectedIndex >= 0)
            {
                btn_OK_Click(sender, e);
            }
        }

        #endregion WinForm code
    }
}
