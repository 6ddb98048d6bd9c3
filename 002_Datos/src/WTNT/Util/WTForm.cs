using Datos.WTNT.Util;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Forms;

namespace Datos.WTNT.Util {
    [ComVisible(false)]
    public class WTForm : System.Windows.Forms.Form {
        #region class instance members

        public static WTEntityChangeObserver WTEntityChangeObserver = Datos.WTNT.Util.WTEntityChangeObserver.GetInstance();

        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const int GroupTreeForm_UID = 1;

        private const int WM_SETREDRAW = 0x000B;

        /// <summary>
        /// UniqueID must be overridden by every WtForm derived class. <br/>
        /// it must be unique over the whole application.<br/>        
        /// </summary>
        public virtual int UniqueID {
            // The default of 0 cannot be told apart from the WParam value 0 of WM_CLOSEALLWTFORMS,
            // which addresses every form. A form has to override this to be closed on its own.
            get {
                return 0;
            }
        }

        public FormTranslator Translator;        

        public System.Windows.Forms.ToolTip toolTipWT;
        #endregion

        protected FormsGroup ChildForms;

        /// <summary>
        /// For some reason the Dialog Result will not be set for the child form,
        /// if the child form is closed by pressing Alt+F4 or clicking the red crosshair.
        /// </summary>
        protected bool IsCancelled;

        private readonly System.ComponentModel.IContainer _components;

        /// <summary>
        /// Caller is the callers form
        /// </summary>
        public ICaller CallerObject;

        public virtual WTDataProvider WTDP { get; set; }

        public virtual WTLanguage WTLang { get; set; }

        public BindingFormat[] BindingFormats;

        private bool _Painting = true;

        protected virtual string DefaultHeaderCaption {
            get {
                return WTLang.GetMessageHeader();
            }
        }

        /// <summary>
        /// enables or disables painting of the whole form
        /// </summary>
        public bool Painting {
            set {
                if (value != _Painting) {
                    _Painting = value;
                    // WM_SETREDRAW takes wParam 1 to turn redrawing on and 0 to turn it off. The
                    // message is only sent when the value changes, so setting the same value twice
                    // does nothing. After redrawing is turned back on, the form and all its
                    // children are invalidated, because changes made while it was off were never
                    // painted.
                    NativeMethods.SendMessage(this.Handle, WM_SETREDRAW, _Painting ? new IntPtr(1) : IntPtr.Zero, IntPtr.Zero);
                    if (_Painting) {
                        this.Invalidate(true);
                    }
                }
            }
            get {
                return _Painting;
            }
        }

        /// <summary>
        /// Returns the unique ID under which position and size of the form are stored<br/>
        /// Must be unique! The Name is used by the default implementation<br/>
        /// </summary>
        public virtual string StorablePosAndSizeID {
            get {
                return this.Name;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (_components != null)) {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }

        public WTForm() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            SetMDIOptions();
            // The form is centred on its parent only when no saved position is found in
            // SetLocationAndSize.
            StartPosition = FormStartPosition.CenterParent;            
            
            // Starts as an empty array rather than null, so EnableDataBoundControls and
            // IsDataBound can run without a null check.
            BindingFormats = new BindingFormat[0];
            
            // WTDP and WTLang stay null until Initialize is called. Message boxes, help,
            // translation and the TDRC methods all dereference them.
            WTDP = null;
            WTLang = null;
            toolTipWT = new ToolTip();            
            ChildForms = new FormsGroup();

            //Init some flags:            
            IsCancelled = false;
            // KeyPreview lets the form see F1 even when a child control has the focus.
            KeyPreview = true;
        }

        /// <summary>
        /// Parameterlose forms have caller = null
        /// </summary>
        /// <param name="caller"></param>
        public WTForm(ICaller caller) : this() {
            CallerObject = caller;
        }

        public WTForm(WTDataProvider _wtDP, WTLanguage _wtLang) : this() {
            Initialize(_wtDP, _wtLang);
        }

        public WTForm(ICaller _caller, WTDataProvider _wtDP, WTLanguage _wtLang) : this(_caller) {
            Initialize(_wtDP, _wtLang);
        }

        public WTForm(ICaller _caller, WTDataProvider _wtDP, WTLanguage _wtLang, string _userId) : this(_caller) {
            Initialize(_wtDP, _wtLang);
        }

        #region --------------- InitializeComponent ---------------
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WTForm));
            this.SuspendLayout();
            // 
            // WTForm
            // 
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Icon = img.LANRINOR;
            this.Name = "WTForm";
            this.Load += new System.EventHandler(this.WTForm_Load);
            this.HandleCreated += new System.EventHandler(this.WTForm_HandleCreated);
            this.Activated += new System.EventHandler(this.WTForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WTForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WTForm_FormClosed);
            this.KeyDown += new KeyEventHandler(this.WTForm_KeyDown);
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ResumeLayout(false);

        }
        #endregion

        //--------------- resume painting if the main application form has got the focus ---------------
        private void WTForm_Activated(object sender, System.EventArgs e) {
            // This pairs with WTForm_HandleCreated: the main form stops redrawing while another
            // form's handle is created and starts again once that form is activated. The main form
            // itself is excluded, so it never suspends its own drawing.
            if (WTForms.MainAppForm != null && WTForms.MainAppForm is IWTMainForm && !(this is IWTMainForm)) {
                WTForms.ResumeDrawing(WTForms.MainAppForm);
            }
        }

        //--------------- suspend painting, because otherwise the whole window / desktop is redrawn - galore! ---------------
        private void WTForm_HandleCreated(object sender, System.EventArgs e) {
            if (WTForms.MainAppForm != null && WTForms.MainAppForm is IWTMainForm && !(this is IWTMainForm)) {
                WTForms.SuspendDrawing(WTForms.MainAppForm);
            }
        }

        private void WTForm_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.F1) {
                this.ShowHelp();
            }
        }

        /// <summary>
        /// "Unlock" the main menu when a MDI child form is closed. The
        /// main menu is locked to prevent double forms to be openened.
        /// </summary>
        private void WTForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e) {
            // This undoes the lock set in WTForm_Load for IWTSingleMDIClient forms, so the main
            // menu can open the next one.
            if (this is IWTSingleMDIClient && WTForms.MainAppForm != null && WTForms.MainAppForm is IWTMainForm) {
                IWTMainForm mainform = (IWTMainForm)(object)WTForms.MainAppForm;
                mainform.MenuLocked = false; //reset the lock of the main menu
            }
        }

        /// <summary>
        /// Initialize the WTDataProvider (dp) and the Language (lang) of the form.
        /// LanriNor.mde and system.mdw are expected in the path stored in the registry value WTAppPath.
        /// </summary>
        public void Initialize(string appCode) {
            // If the value is missing, the empty default makes Path.Combine return the bare file
            // names, so they are resolved against the working directory.
            string WTAppPath = (Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Datos\LanriNor", "WTAppPath", "") ?? "").ToString();
            WTDP = new WTDataProvider(Path.Combine(WTAppPath, "LanriNor.mde"), Path.Combine(WTAppPath, "system.mdw"));
            WTLang = new WTLanguage(WTDP, appCode);

            Translator = new FormTranslator(WTLang, (ContainerControl)this);
        }

        #region ----------------------  Control methods ----------------------

        public virtual void Initialize(WTDataProvider wtDP, WTLanguage WTLang) {
            WTDP = wtDP;
            this.WTLang = WTLang;
            Translator = new FormTranslator(this.WTLang, (ContainerControl)this);
        }

        #endregion Control methods

        /// <summary>
        /// The position is always saved. Size and maximized state are saved only for sizable
        /// borders, which matches what SetLocationAndSize restores. Child forms close after the
        /// state is saved.
        /// </summary>
        private void WTForm_FormClosing(object sender, FormClosingEventArgs e) {
            //store WindowsPos if enabled:
            WTForms.SaveWindowPos(Application.ProductName, this);
            if (this.FormBorderStyle == System.Windows.Forms.FormBorderStyle.Sizable ||
                this.FormBorderStyle == System.Windows.Forms.FormBorderStyle.SizableToolWindow) {
                WTForms.SaveWindowSize(Application.ProductName, this);
                WTForms.SaveMaxWindowState(Application.ProductName, this);
            }
            ChildForms.CloseAll();
        }

        /// <summary>
        /// Returns true if this form is inside the Visual Studio designer.
        /// </summary>
        protected bool IsDesignMode {
            get {
                if (this.Site != null) {
                    return this.Site.DesignMode;
                }
                return false;
            }
        }

        /// <summary>
        /// Translator is rebuilt here because WTLang may only have been assigned through Initialize
        /// after construction.
        /// </summary>
        private void WTForm_Load(object sender, System.EventArgs e) {
            //----------------------  Translate ----------------------
            Translator = new FormTranslator(WTLang, (ContainerControl)this);

            //close other subforms if the opened form is a MDI child (which have the IWTSingleMDIClient interface)
            if (this is IWTSingleMDIClient && WTForms.MainAppForm != null && WTForms.MainAppForm is IWTMainForm) {
                IWTMainForm mainform = (IWTMainForm)(object)WTForms.MainAppForm;
                mainform.CloseAllSubforms(this);
                mainform.MenuLocked = true; //Lock the main menu
            }

            // In the designer, the saved position and the translation are skipped.
            if (IsDesignMode) {
                return;
            }

            SetLocationAndSize(true);

            WTStopWatch sw = WTStopWatch.GetWTStopWatch(this.GetType(), "Translation").StartWatch(false);
            Translate();
            log.Debug("{0} has been translated for {1}ms", this.Name, sw.StopWatch(false));
        }

        /// <summary>
        /// The saved size and window state apply only to sizable borders; a fixed-size form keeps
        /// its designer size. The position applies to every form. When no position is saved
        /// (WTItemNotFoundException), the form is centred only if centerOnScreen is true.
        /// </summary>
        protected virtual void SetLocationAndSize(bool centerOnScreen) {
            if (this.FormBorderStyle == System.Windows.Forms.FormBorderStyle.Sizable ||
                this.FormBorderStyle == System.Windows.Forms.FormBorderStyle.SizableToolWindow) {
                this.Size = WTForms.GetSavedWindowSize(Application.ProductName, this);
                this.WindowState = WTForms.GetSavedMaxWindowState(Application.ProductName, this);
            }

            //set the last saved form position and set it; this is independent if the form is modal or not
            try {
                this.Location = WTForms.GetSavedWindowPos(Application.ProductName, this);
            }
            catch (WTItemNotFoundException) {
                if (centerOnScreen) {
                    WTForms.CenterOnScreen(this);
                }
            }
            //nothing more to adjust if the window is a subwindow
            if (this.MdiParent != null) {
                return;
            }

            //----------------------  keep the title bar on the screen ----------------------
            Rectangle screen = Screen.GetWorkingArea(this);
            // With a working area from 0 to 1040, a Top above 1010 or below 0 is reset to 0. That
            // keeps at least 30 px of the title bar reachable.
            if (this.Top > (screen.Bottom - 30) || this.Top < screen.Top) {  //when the top of the title bar is off the screen:
                this.Top = screen.Top;
            }

            // The form is moved to the left edge when fewer than 30 px of it would remain visible
            // horizontally.
            if (this.Left > (screen.Right - 30) || (this.Right) < (screen.Left + 30)) { //when the left of the title bar something off the screen...:
                this.Left = screen.Left;
            }
        }

        #region ---------------------- Windows Messages ----------------------
        [Category("Behavior"),
        Description("Occurs when desired Windows Message(s) caught.")]
        public event EventHandler<WMEventArgs> WMReceived;

        protected virtual void OnWMReceived(object sender, WMEventArgs e) {
            EventHandler<WMEventArgs> handler = WMReceived;
            if (handler != null) {
                handler(this, e);
            }
        }

        protected override void WndProc(ref Message m) {
            // WM_CLOSEWTFORM closes every form that receives it. WM_CLOSEALLWTFORMS closes all
            // forms when WParam is 0, and otherwise only forms whose UniqueID equals WParam.
            // base.WndProc still runs afterwards.
            if (m.Msg == NativeMethods.WM_CLOSEWTFORM || (m.Msg == NativeMethods.WM_CLOSEALLWTFORMS && (m.WParam.ToInt32() == 0 || m.WParam.ToInt32() == this.UniqueID))) {
                this.CancelForm();
            }

            // Only WM_RELOADCUTDATA is passed on to WMReceived. wParam and lParam are narrowed to
            // int.
            if (m.Msg == NativeMethods.WM_RELOADCUTDATA) {
                this.OnWMReceived(this, new WMEventArgs(m.Msg, m.WParam.ToInt32(), m.LParam.ToInt32()));
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Children are cancelled first, and IsCancelled is set before Close, so closing handlers
        /// can already see the flag.
        /// </summary>
        public virtual void CancelForm() {
            ChildForms.CancelAll();
            IsCancelled = true;
            this.Close();
        }

        #endregion

        #region ---------------------- Controls ----------------------

        /// <summary>
        /// Inherited forms may override this method to translate; they should call base.Translate.
        /// </summary>
        public virtual void Translate() {
            //Translation is done here
            Translator._tooltip = toolTipWT;
            Translator.Translate(this, true, true);
        }

        public void RecurseControls(Action<Control> action) {
            WTForms.RecurseControls(this, action);
        }

        protected virtual void EnableControls(bool enabled) {
            this.EnableDataBoundControls(enabled);
        }

        protected void EnableDataBoundControls(bool enabled) {
            foreach (var bindingFormat in BindingFormats) {
                // A TextBox is made read-only instead of disabled, so its text stays selectable.
                if (bindingFormat.Ctrl is TextBox) {
                    ((TextBox)bindingFormat.Ctrl).ReadOnly = !enabled;
                } else {
                    bindingFormat.Ctrl.Enabled = enabled;
                }
            }
        }

        protected virtual bool IsDataBound() {
            // Only the first entry's bindings are checked. An empty BindingFormats gives false.
            return (BindingFormats.Length > 0) ? BindingFormats[0].Ctrl.DataBindings.Count > 0 : false;
        }

        #endregion

        #region ---------------------- MessageBoxen ----------------------

        public DialogResult ShowErrorMessageBox(string message) {
            return WTForms.ShowErrorMessageBox(message, WTLang);
        }

        public DialogResult ShowResultMessageBox(string message) {
            return WTForms.ShowResultMessageBox(message, WTLang);
        }

        public DialogResult ShowInfoMessageBox(string message) {
            return WTForms.ShowInfoMessageBox(message, WTLang);
        }

        public DialogResult ShowWarningMessageBox(string message) {
            return WTForms.ShowWarningMessageBox(message, WTLang);
        }

        public DialogResult ShowErrorMessageBox(int msgNum) {
            return ShowErrorMessageBox(WTLang.GetMsg(msgNum));
        }

        public DialogResult ShowResultMessageBox(int msgNum) {
            return ShowResultMessageBox(WTLang.GetMsg(msgNum));
        }

        public DialogResult ShowInfoMessageBox(int msgNum) {
            return ShowInfoMessageBox(WTLang.GetMsg(msgNum));
        }

        public DialogResult ShowWarningMessageBox(int msgNum) {
            return ShowWarningMessageBox(WTLang.GetMsg(msgNum));
        }

        /// <summary>
        /// Simple help system using name of controls.
        /// </summary>        
        public virtual void ShowHelp() {
            int hcid = 0;
            try {
                // If there is no entry for the form, hcid stays 0.
                hcid = WTLang.GetEntry(this.Name, this.Name).HelpContextId;
            }
            catch (WTRecordNotFoundException) { }

            log.Debug(string.Format("Requested help for {0}/{1}/{1} with hcid: {2}", WTLang.AppName, this.Name, (hcid != 0 ? hcid.ToString() : "not found")));
            // Any id below 10000, including the 0 for "not found", is raised to 10000, so help
            // always opens html\10000.htm or higher.
            if (hcid < 10000) {
                hcid = 10000;
            }
            Help.ShowHelp(this, WTApplication.HelpFile, String.Format("html\\{0}.htm", hcid));
        }

        #endregion
        #region ----------------------  TDRC ----------------------


        /// <summary>
        /// Enables all controls of the source list, if the form is streeringForm as TDRC enabled forms
        /// </summary>
        public bool EnableTDRCControls(Control[] tdrcControls) {
            return WTForms.EnableTDRCControls(WTDP.ServerPath, tdrcControls);
        }

        /// <summary>
        /// Same as the first, but with TrackingEnabled flag.
        /// </summary>
        public bool EnableTDRCControls(Control[] tdrcControls, bool trackingEnabled, int? ownerNr = null) {
            return WTForms.EnableTDRCControls(WTDP.ServerPath, tdrcControls, trackingEnabled, ownerNr);
        }

        /// <summary>
        /// Adjusts the "presetting"-Controls (Page settings) according to the given values.
        /// </summary>
        protected virtual bool AdjustPresettingControls(Control[] presettingControls) {
            return WTForms.AdjustPresettingControls(WTDP.ServerPath, presettingControls);
        }
        #endregion
        #region ----------------------  Window Management ----------------------

        /// <summary>
        /// Sets the parent form to null to show a Windows modal window.
        /// </summary>        
        public new DialogResult ShowDialog() {
            // A form with an MdiParent cannot be shown modally, so the parent is cleared first.
            // SetMDIOptions reattaches it after the dialog returns.
            MdiParent = null; //make the window a Windows Modal Window
            DialogResult result = base.ShowDialog();
            SetMDIOptions(); //restore the MDI options
            return result;
        }

        /// <summary>
        /// This makes the form a real modal window.
        /// </summary>
        public new DialogResult ShowDialog(IWin32Window owner) {
            MdiParent = null; //make the window a Windows Modal Window
            
            DialogResult result = base.ShowDialog(owner);
            SetMDIOptions(); //restore the MDI options
            return result;
        }

        /// <summary>
        /// sets the Form to SDI or MDI (Child) Form
        /// </summary>
        protected virtual void SetMDIOptions() {
            // Every form becomes an MDI child of whatever MainAppForm is set when this runs. Only
            // forms without a parent appear in the taskbar.
            this.MdiParent = WTForms.MainAppForm;
            this.ShowInTaskbar = (null == MdiParent);
        }

        #endregion
    }
}
