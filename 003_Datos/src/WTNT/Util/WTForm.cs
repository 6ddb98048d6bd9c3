/*
 * Base window for the application's forms, holding the data provider, language, translator and
 * child-form group. Its lifecycle handlers save and restore window position, size and maximized
 * state per form through WTForms. They also coordinate with the main form: drawing is suspended on
 * handle creation and resumed on activation. Single-MDI clients lock the main menu from load until
 * close. Custom window messages close or cancel forms or raise WMReceived. Modal display detaches
 * the form from its MDI parent for the call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Windows.Forms;
using System.Drawing;
using NLog;

namespace Datos.WTNT.Util
{
    public class WTForm : Form
    {
        // Unique class ID value, need when define for 
        // each class its own reload table handler
        public static WTEntityChangeObserver WTEntityChangeObserver = WTEntityChangeObserver.GetInstance();
        private static readonly Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// UniqueID value a form can return to be targeted by WM_CLOSEALLWTFORMS with this wParam.
        /// </summary>
        public const Int32 GroupTreeForm_UID = 1;
        private const Int32 WM_SETREDRAW = 0x000B;
        private const Int32 WM_SYSCOMMAND = 0x0112;
        private const Int32 SC_MINIMIZE = 0xF020;
        private bool _Painting = true;
        private WTDataProvider __wtdp;
        private readonly IContainer _components;
        /// <summary>
        /// Child forms closed when this form closes and cancelled when it is cancelled.
        /// </summary>
        protected FormsGroup ChildForms;
        /// <summary>
        /// Controls whose editability EnableDataBoundControls toggles; starts empty.
        /// </summary>
        public BindingFormat[] BindingFormats;

        #region Properties
        /// <summary>
        /// 0 in the base class, so a base form is closed by WM_CLOSEALLWTFORMS only when wParam is
        /// 0.
        /// </summary>
        public virtual Int32 UniqueID
        {
            get
            {
                return 0;
            }
        }
        public ToolTip toolTipWT;
        public FormTranslator Translator;

        public virtual WTDataProvider WTDP
        {
            get
            {
                return __wtdp;
            }
            set
            {
                __wtdp = value;
            }
        }
        public virtual WTLanguage WTLang
        {
            get;
            set;
        }
        protected virtual String DefaultHeaderCaption
        {
            get
            {
                return WTLang.GetMessageHeader();
            }
        }

        public Boolean Painting
        {
            get
            {
                return _Painting;
            }
            set
            {
                // Acts only on a change, so repeated sets send no extra messages.
                if (value != _Painting)
                {
                    _Painting = value;
                    // WM_SETREDRAW with wParam 0 stops window repainting and 1 restores it; after
                    // re-enabling, Invalidate(true) repaints the form and its children, since
                    // updates made meanwhile were not drawn.
                    NativeMethods.SendMessage(this.Handle, WM_SETREDRAW, new IntPtr(_Painting ? 1 : 0), IntPtr.Zero);
                    if (_Painting)
                        this.Invalidate(true);

                }
            }
        }

        /// <summary>
        /// Key under which position and size are stored; by default the form's Name.
        /// </summary>
        public virtual String StorablePosAndSizeID
        {
            get
            {
                return this.Name;
            }
        }
        #endregion Properties

        protected override void Dispose(bool disposing)
        {
            if (disposing && _components != null)
                _components.Dispose();
            base.Dispose(disposing);
        }

        #region Protected Members
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WTForm));
            this.SuspendLayout();
            // 
            // WTForm
            // 
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Icon = Util.img.LANRINOR;
            this.Name = "WTForm";
            this.Load += new System.EventHandler(this.WTForm_Load);
            this.HandleCreated += new System.EventHandler(this.WTForm_HandleCreated);
            this.Activated += new EventHandler(WTForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WTForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WTForm_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WTForm_KeyDown);
            this.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.ResumeLayout(false);
        }
        private void WTForm_Activated(object sender, EventArgs e)
        {
            // Undoes the SuspendDrawing done in WTForm_HandleCreated for the main form, once a
            // secondary form becomes active.
            if (WTForms.MainAppForm != null && WTForms.MainAppForm is IWTMainForm && !(this is IWTMainForm))
                WTForms.ResumeDrawing(WTForms.MainAppForm);
        }

        private void WTForm_HandleCreated(object sender, EventArgs e)
        {
            if (!this.IsDesignMode)
            {
                // Runs here and again in WTForm_Load.
                this.SetLocationAndSize(true);
            }

            // Applies only to forms other than the main form, and only when the main form
            // implements IWTMainForm.
            if (WTForms.MainAppForm != null && WTForms.MainAppForm is IWTMainForm && !(this is IWTMainForm))
                WTForms.SuspendDrawing(WTForms.MainAppForm);
        }

        private void WTForm_KeyDown(object sender, KeyEventArgs e)
        {
            // F1 reaches the form before its controls because KeyPreview is set in the
            // constructor.
            if (e.KeyCode == Keys.F1)
            {
                ShowHelp();
            }
        }
        #endregion Protected Members

        /// <summary>
        /// True when running inside the process named "devenv", where restoring saved layout and
        /// translation are skipped.
        /// </summary>
        protected bool IsDesignMode => System.Diagnostics.Process.GetCurrentProcess().ProcessName == "devenv";

        public WTForm()
        {

            InitializeComponent();
            // Assigns the MDI parent before the start position is chosen.
            this.SetMDIOptions();
            // unless defined otherwise form is centered on parent
            this.StartPosition = FormStartPosition.CenterParent;

            // WTDP and WTLang stay null here; only the constructors that call Initialize fill
            // them.
            this.BindingFormats = new BindingFormat[0];
            this.WTDP = null;
            this.WTLang = null;
            this.toolTipWT = new ToolTip();
            this.ChildForms = new FormsGroup();
            this.IsCancelled = false;
            this.KeyPreview = true;
        }
        public WTForm(WTDataProvider _wtDP, WTLanguage _wtLang) : this()
        {
            Initialize(_wtDP, _wtLang);
        }

        public WTForm(ICaller _caller, WTDataProvider _wtDP, WTLanguage _wtLang) : this(_wtDP, _wtLang)
        {
            CallerObject = _caller;
        }

        /// <summary>
        /// The user id argument is not used.
        /// </summary>
        public WTForm(ICaller _caller, WTDataProvider _wtDP, WTLanguage _wtLang, string _userId) : this(_caller, _wtDP, _wtLang)
        {
        }


        /// <summary>
        /// Null arguments fall back to the default provider and language instances, and the
        /// translator is rebuilt for the chosen language.
        /// </summary>
        public void Initialize(WTDataProvider wtDP = null, WTLanguage wtLang = null)
        {
            this.WTDP = wtDP ?? WTDataProvider.GetDefaultInstance();
            this.WTLang = wtLang ?? WTLanguage.GetDefaultInstance();

            this.Translator = new FormTranslator(this.WTLang, this);
        }

        private void WTForm_Load(object sender, EventArgs e)
        {
            // A single-MDI client first makes the main form close its other subforms, then locks
            // the main menu; WTForm_FormClosed releases the lock.
            if (this is IWTSingleMDIClient && WTForms.MainAppForm != null && WTForms.MainAppForm is IWTMainForm)
            {
                IWTMainForm main = (IWTMainForm)WTForms.MainAppForm;
                // disabling all application menu form during this form activate
                main.CloseAllSubforms(this);
                main.MenuLocked = true;
            }
            if (!this.IsDesignMode)
            {
                this.SetLocationAndSize(true);
                this.Translate();
            }
        }

        private void WTForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A minimized form is not saved, so a restore does not bring back its minimized
            // geometry; minimizing saves the state beforehand in WndProc.
            if (this.WindowState != FormWindowState.Minimized)
                this.SaveWindowState();
            // Closing this form closes every form in ChildForms.
            ChildForms.CloseAll();
        }

        private void SaveWindowState()
        {
            WTForms.SaveWindowPos(Application.ProductName, this);
            // Position is always stored; size and maximized state only for sizable borders,
            // matching what SetLocationAndSize restores.
            if ((this.FormBorderStyle == FormBorderStyle.Sizable) || (this.FormBorderStyle == FormBorderStyle.SizableToolWindow))
            {
                WTForms.SaveWindowSize(Application.ProductName, this);
                WTForms.SaveMaxWindowState(Application.ProductName, this);
            }
        }

        private void WTForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this is IWTSingleMDIClient && WTForms.MainAppForm != null && WTForms.MainAppForm is IWTMainForm)
            {
                IWTMainForm main = (IWTMainForm)WTForms.MainAppForm;
                // reenabling all application menu form
                main.MenuLocked = false;
            }
        }

        /// <summary>
        /// Set by CancelForm before closing, so code run during closing can tell a cancel from a
        /// normal close.
        /// </summary>
        protected bool IsCancelled;

        protected virtual void SetLocationAndSize(bool centerOnScreen)
        {
            if ((this.FormBorderStyle == FormBorderStyle.Sizable) || (this.FormBorderStyle == FormBorderStyle.SizableToolWindow))
            {
                // Size and window state are restored only for sizable borders, matching what
                // SaveWindowState stores.
                this.Size = WTForms.GetSavedWindowSize(Application.ProductName, this);
                this.WindowState = WTForms.GetSavedMaxWindowState(Application.ProductName, this);
            }
            try
            {
                this.Location = WTForms.GetSavedWindowPos(Application.ProductName, this);
            }
            catch (WTItemNotFoundException)
            {
                if (centerOnScreen)
                {
                    WTForms.CenterOnScreen(this);
                }
            }
            // if form is MDI child is not outside the current screen

            if (this.MdiParent != null)
                return;

            // Pulls the form back onto the working area when less than 30 pixels would show, e.g.
            // with a working area top of 0 and bottom of 1080, Top 1060 exceeds 1050 and is reset
            // to 0.
            Rectangle r = Screen.GetWorkingArea(this);
            if (this.Top > r.Bottom - 30 || this.Top < r.Top)
                this.Top = r.Top;
            if (this.Left > r.Right - 30 || this.Right < r.Left + 30)
                this.Left = r.Left;
        }


        public ICaller CallerObject;

        [Description("Occurs when desired Windows Message(s) caught.")]
        [Category("Behavior")]
        public event EventHandler<WMEventArgs> WMReceived;
        /// <summary>
        /// Raises the event with this form as sender, whatever sender is passed.
        /// </summary>
        protected virtual void OnWMReceived(object sender, WMEventArgs e)
        {
            if (WMReceived != null)
            {
                WMReceived(this, e);
            }
        }

        #region Logic
        protected override void WndProc(ref Message m)
        {
            // Every message below is still passed to base.WndProc after handling.
            if (m.Msg == NativeMethods.WM_CLOSEWTFORM)
                this.CancelForm();
            // wParam 0 closes all forms; any other value closes only forms whose UniqueID equals
            // it.
            if (m.Msg == NativeMethods.WM_CLOSEALLWTFORMS)
                if (m.WParam.ToInt32() == 0 || m.WParam.ToInt32() == this.UniqueID)
                    this.CancelForm();
            if (m.Msg == NativeMethods.WM_RELOADCUTDATA)
                this.OnWMReceived(this, new WMEventArgs(m.Msg, m.WParam.ToInt32(), m.LParam.ToInt32()));
            if (m.Msg == WM_SYSCOMMAND)
            {
                if (m.WParam.ToInt32() == SC_MINIMIZE)
                {
                    // Saves the state before the base handler minimizes, while the normal geometry
                    // is still in place.
                    this.SaveWindowState();
                }
            }
            base.WndProc(ref m);
        }
        public virtual void CancelForm()
        {
            // Cancels children, marks this form cancelled, then closes it; Close runs
            // WTForm_FormClosing, which saves state and closes the children.
            ChildForms.CancelAll();
            IsCancelled = true;
            Close();
        }

        public virtual void Translate()
        {
            // Creates the translator lazily when the form was built without Initialize but has a
            // language set.
            if (this.Translator == null && WTLang != null)
                this.Translator = new FormTranslator(WTLang, this);
            if (this.Translator != null)
            {
                log.Debug("Translating the form");
                // Times the translation for the debug log.
                WTStopWatch sw = WTStopWatch.Get(this.GetType(), "Translation").StartWatch(false);
                this.Translator._tooltip = this.toolTipWT;
                this.Translator.Translate(this, true, true);
                log.Debug("{0} has been translated for {1}ms", Name, sw.StopWatch(""));
            }
        }

        public void RecurseControls(Action<Control> action)
        {
            WTForms.RecurseControls(this, action);
        }

        protected virtual void EnableControls(Boolean enabled)
        {
            EnableDataBoundControls(enabled);
        }

        protected void EnableDataBoundControls(Boolean enabled)
        {
            foreach (BindingFormat bindFormat in BindingFormats)
            {

                // TextBoxes are made read-only rather than disabled; other bound controls are
                // enabled or disabled.
                if (bindFormat.Ctrl is TextBox)
                    ((TextBox)bindFormat.Ctrl).ReadOnly = !enabled;
                else
                    bindFormat.Ctrl.Enabled = enabled;
            }

        }

        protected virtual bool IsDataBound()
        {
            // Checks only the first entry's control for data bindings.
            return (BindingFormats.Length > 0) && (BindingFormats[0].Ctrl.DataBindings.Count > 0);
        }

        public DialogResult ShowErrorMessageBox(String message)
        {
            return WTForms.ShowErrorMessageBox(message, WTLang);
        }

        public DialogResult ShowResultMessageBox(String message)
        {
            return WTForms.ShowResultMessageBox(message, WTLang);
        }

        public DialogResult ShowInfoMessageBox(String message)
        {
            return WTForms.ShowInfoMessageBox(message, WTLang);
        }

        public DialogResult ShowWarningMessageBox(String message)
        {
            return WTForms.ShowWarningMessageBox(message, WTLang);
        }

        /// <summary>
        /// These overloads resolve the message number through WTLang, which must be set.
        /// </summary>
        public DialogResult ShowErrorMessageBox(int msgNum)
        {
            return ShowErrorMessageBox(WTLang.GetMsg(msgNum));
        }

        public DialogResult ShowResultMessageBox(int msgNum)
        {
            return ShowResultMessageBox(WTLang.GetMsg(msgNum));
        }

        public DialogResult ShowInfoMessageBox(int msgNum)
        {
            return ShowInfoMessageBox(WTLang.GetMsg(msgNum));
        }

        public DialogResult ShowWarningMessageBox(int msgNum)
        {
            return ShowWarningMessageBox(WTLang.GetMsg(msgNum));
        }

        public virtual void ShowHelp()
        {
            int hcid = 0;
            try
            {
                // Help context id from the language entry keyed by the form name; a missing entry
                // leaves it 0.
                hcid = WTLang.GetEntry(this.Name, this.Name).HelpContextId;
            }
            catch (WTRecordNotFoundException) { };
            log.Debug(String.Format("Requested help for {0}/{1}/{1} with hcid: {2}", WTLang.AppName, Name, hcid == 0 ? "not found" : hcid.ToString()));
            // Ids below 10000, including the missing case, become 10000, so the page opened is
            // html\10000.htm.
            if (hcid < 10000)
                hcid = 10000;
            Help.ShowHelp(this, WTApplication.HelpFile, String.Format(@"html\{0}.htm", hcid));
        }

        public bool EnableTDRCControls(Control[] tdrcControls)
        {
            return WTForms.EnableTDRCControls(tdrcControls);
        }

        public bool EnableTDRCControls(Control[] tdrcControls, Boolean trackingEnabled, Int32? ownerNr = null)
        {
            return WTForms.EnableTDRCControls(tdrcControls, trackingEnabled, ownerNr);
        }

        protected virtual bool AdjustPresettingControls(Control[] presettingControls, bool roleRight)
        {
            return WTForms.AdjustPresettingControls(presettingControls, roleRight);
        }
        #endregion Logic

        #region Show Methods
        /// <summary>
        /// Hides rather than overrides Form.ShowDialog, so only calls through a WTForm reference
        /// take this path. The MDI parent is cleared because a modal dialog cannot be an MDI child,
        /// and restored afterwards.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            this.MdiParent = null;
            DialogResult result = base.ShowDialog();
            this.SetMDIOptions();
            return result;
        }

        public new DialogResult ShowDialog(IWin32Window owner)
        {
            this.MdiParent = null;
            DialogResult result = base.ShowDialog(owner);
            this.SetMDIOptions();
            return result;
        }

        #endregion Show Methods

        protected virtual void SetMDIOptions()
        {
            // The form becomes an MDI child only when the main form is an MDI container, and
            // appears in the taskbar only when it has no MDI parent.
            if (WTForms.MainAppForm != null && WTForms.MainAppForm.IsMdiContainer)
                this.MdiParent = WTForms.MainAppForm;
            this.ShowInTaskbar = null == this.MdiParent;
        }
    }
}
