using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.WTToolExport
{
    public partial class MainMenuForm : WTForm
    {
        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Data

        private WTToolExportConfig Cfg;
        // Selection form for each context
        private ToolSelectionForm ToolSForm;
        private ToolListSelectionForm ToolListSForm;
        private MachineSelectionForm MachineSForm;
        // Selection form's exit code: OK or Cancel
        private DialogResult LastSelectionFormDialogResult;

        #endregion

        /// <summary>
        /// Releases the Resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Disables disabled contexts; moves enabled contexts into initial position
        /// </summary>
        private void ShiftControls()
        {
            // Each disabled box gives its slot to the boxes on its right. The checks run left to
            // right, so each later shift starts from locations already moved. Every hidden box
            // takes 122 px off the width (120 for the box plus a 2 px gap), e.g. 388 becomes 266.
            SuspendLayout();

            if (!Cfg.IsToolSearchAllowed)
            {
                // Machine takes the tool list's slot before that slot is overwritten.
                gbxMachine.Location = gbxToolList.Location;
                gbxToolList.Location = gbxTool.Location;
                gbxTool.Visible = false;

                // MinimumSize is lowered first, because the old minimum would otherwise clamp the
                // width reduction.
                MinimumSize = new Size(Size.Width - gbxTool.Width - 2, Size.Height);
                Width -= gbxTool.Width + 2;
            }


            if (!Cfg.IsToolListSearchAllowed)
            {
                gbxMachine.Location = gbxToolList.Location;
                gbxToolList.Visible = false;

                MinimumSize = new Size(Size.Width - gbxToolList.Width - 2, Size.Height);
                Width -= gbxToolList.Width + 2;
            }


            if (!Cfg.IsMachineSearchAllowed)
            {
                gbxMachine.Visible = false;

                MinimumSize = new Size(Size.Width - gbxMachine.Width - 2, Size.Height);
                Width -= gbxMachine.Width + 2;
            }
            
            // Minimum and maximum are now equal, so the window stays at the reduced size.
            MaximumSize = Size;

            ResumeLayout(true);
        }

        /// <summary>
        /// Attach a delegate tacking care about tool (or tool list or machine) selection
        /// </summary>
        private SelectionForm InitializeSelectionForm(SelectionForm f)
        {
            f.DataChanged += this.SelectionForm_DataChanged;
            return f;
        }

        #region Construction Methods: MainMenuForm()

        /// <summary>
        /// Constructor
        /// </summary>
        public MainMenuForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MainMenuForm(WTDataProvider wtdp, WTLanguage wtlang, WTToolExportConfig cfg)
            : base(wtdp, wtlang)
        {
            InitializeComponent();

            Cfg = cfg;

            // Needs Cfg and the designer controls, so it runs after both. Selection forms below
            // are created only for allowed modes; the other fields stay null and their boxes are
            // hidden.
            ShiftControls();

            // Initialize the subforms

            if (cfg.IsToolSearchAllowed)
                ToolSForm = (ToolSelectionForm)InitializeSelectionForm(ToolSelectionForm.GetInstance(WTDP, WTLang, ""));

            if (cfg.IsToolListSearchAllowed)
                ToolListSForm = (ToolListSelectionForm)InitializeSelectionForm(ToolListSelectionForm.GetInstance(WTDP, WTLang, ""));

            if (cfg.IsMachineSearchAllowed)
                MachineSForm = (MachineSelectionForm)InitializeSelectionForm(MachineSelectionForm.GetInstance(WTDP, WTLang, ""));

            FormClosing += MainMenuForm_FormClosing;
        }

        private void SelectionForm_DataChanged(object sender, SearchValueEventArgs<object> e)
        {
            ExecuteCAMInterfaceApp(e.Value as ExportSearchResult);
        }
        #endregion

        #region Event Handlers

        private void MainMenuForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close without a completed selection reports exit code 1. The launch path sets OK
            // before closing, so its own exit code survives.
            if (LastSelectionFormDialogResult != DialogResult.OK)
                WTToolExportApp.SetExitCode(1);
        }

        private void RunSelectionForm(SelectionForm f, string initialValue)
        {
            // Cleared so that a result from an earlier opening never counts as a selection.
            LastSelectionFormDialogResult = DialogResult.None;

            f.InitialValue = initialValue;
            LastSelectionFormDialogResult = f.ShowDialog();

            // With a single mode there is no menu to return to, so Cancel ends the program. OK (the interface was
            // launched, see ExecuteCAMInterfaceApp) ends it too.
            if (LastSelectionFormDialogResult == DialogResult.OK || (LastSelectionFormDialogResult == DialogResult.Cancel && Cfg.OnlyOneSearchModeAvailable))
                Close();
        }

        private void btnTool_Click(object sender, EventArgs e)
        {
            RunSelectionForm(ToolSForm, txtToolIdent.Text);
        }

        private void btnToolList_Click(object sender, EventArgs e)
        {
            RunSelectionForm(ToolListSForm, txtToolListName.Text);
        }

        private void btnMachine_Click(object sender, EventArgs e)
        {
            RunSelectionForm(MachineSForm, txtMachine.Text);
        }

        #endregion

        #region Data execution methods


        internal void ExecuteCAMInterfaceApp(ExportSearchResult res)
        {
            log.Info("Launching interface app: {0} {1}", Cfg.PortAppPath, res.ToCommandLineString());

            AppLauncher appLauncher = new AppLauncher(Cfg.PortAppPath);
            int exitCode = 0;

            try
            {
                // Nonzero codes from the interface program are moved 100 away from zero, e.g. 5
                // becomes 105 and -3 becomes -103. This keeps them clear of this launcher's own
                // codes 1 and 2. A 0 stays 0.
                exitCode = appLauncher.LaunchApp(res.ToCommandLineString(), true);

                // destination app specific error codes -> trensform by increasing its absolut value by 100
                if (exitCode < 0)
                    exitCode -= 100;
                if (exitCode > 0)
                    exitCode += 100;
            }
            catch (WTApplicationException)
            {
                // The interface program could not be launched.
                exitCode = 2;
            }

            WTToolExportApp.SetExitCode(exitCode);
            // Marks the selection as done so that FormClosing keeps this exit code. RunSelectionForm closes this form
            // once ShowDialog has returned: on Mono a Close() from inside the selection form's modal loop is ignored
            // or leaves Application.Run running.
            LastSelectionFormDialogResult = DialogResult.OK;
        }

        #endregion

        #region Form loading

        /// <summary>Opens the only available search form directly</summary>
        private void MainMenuForm_Load(object sender, EventArgs e)
        {
            // Skips the menu. The else branch treats machine search as the one remaining mode.
            if (Cfg.OnlyOneSearchModeAvailable)
            {
                if (Cfg.IsToolSearchAllowed)
                    RunSelectionForm(ToolSForm, "");
                else if (Cfg.IsToolListSearchAllowed)
                    RunSelectionForm(ToolListSForm, "");
                else
                    RunSelectionForm(MachineSForm, "");
            }
        }

        #endregion
    }
}
