/*
 * A base form for master-data screens: it docks a header panel at the top and a footer panel at
 * the bottom, routes the footer's help button to ShowHelp, and lets a header double-click prompt
 * for an ID. Each constructor runs the base constructor and then Initialize, which builds the
 * designer layout before hooking any events. The EnableControls override applies the same enabled
 * flag to the header's current-data actions.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Datos.WTNT.Controls
{
    [ComVisible(false)]
    public class WTMasterDataForm:WTNT.Util.WTForm
    {
        #region IDisposable
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        private IContainer components;
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(WTMasterDataForm));
            this.wtMasterDataFooter = new Datos.WTNT.Controls.WTMasterDataFooter ();
            this.wtMasterDataHeader = new Datos.WTNT.Controls.WTMasterDataHeader ();
            this.SuspendLayout();
            // 
            // wtMasterDataFooter
            // 
            this.wtMasterDataFooter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(218)))), ((int)(((byte)(249)))));
            this.wtMasterDataFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.wtMasterDataFooter.Location = new System.Drawing.Point(0, 408);
            this.wtMasterDataFooter.Margin = new System.Windows.Forms.Padding(0);
            this.wtMasterDataFooter.Name = "wtMasterDataFooter";
            this.wtMasterDataFooter.Size = new System.Drawing.Size(639, 30);
            this.wtMasterDataFooter.TabIndex = 1;
            // 
            // wtMasterDataHeader
            // 
            this.wtMasterDataHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(218)))), ((int)(((byte)(249)))));
            this.wtMasterDataHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.wtMasterDataHeader.Location = new System.Drawing.Point(0, 0);
            this.wtMasterDataHeader.Margin = new System.Windows.Forms.Padding(0);
            this.wtMasterDataHeader.Name = "wtMasterDataHeader";
            this.wtMasterDataHeader.Size = new System.Drawing.Size(639, 74);
            this.wtMasterDataHeader.TabIndex = 0;
            this.wtMasterDataHeader.DoubleClick += new System.EventHandler(this.wtMasterDataHeader_DoubleClick);
            // 
            // WTMasterDataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(639, 438);
            this.Controls.Add(this.wtMasterDataHeader);
            this.Controls.Add(this.wtMasterDataFooter);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(647, 465);
            this.Name = "WTMasterDataForm";
            this.Text = "WTMasterDataForm";
            this.ResumeLayout(false);

        }
        #endregion

        #region Private Variables
        public WTMasterDataFooter wtMasterDataFooter;
        public WTMasterDataHeader wtMasterDataHeader;
        #endregion

        #region Constructors
        public WTMasterDataForm():base() { Initialize(); }
        public WTMasterDataForm(WTNT.Util.WTDataProvider _wtDP, WTNT.Util.WTLanguage _wtLang) : base(_wtDP, _wtLang) { Initialize(); }
        public WTMasterDataForm(WTNT.Util.Caller _caller,WTNT.Util.WTDataProvider _wtDP, WTNT.Util.WTLanguage _wtLang):base(_caller,_wtDP, _wtLang) { Initialize(); }
        public WTMasterDataForm(WTNT.Util.Caller _caller, WTNT.Util.WTDataProvider _wtDP, WTNT.Util.WTLanguage _wtLang, string _userId) : base(_caller, _wtDP, _wtLang, _userId) { Initialize(); }

        private void Initialize()
        {
            InitializeComponent();
            // The footer is created inside InitializeComponent, so this subscription must come
            // after that call; before it, wtMasterDataFooter is null.
            wtMasterDataFooter.btnHelp.Click += new System.EventHandler(btnHelp_Click);
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            ShowHelp();
        }
        #endregion

        protected override void EnableControls(bool enabled)
        {
            base.EnableControls(enabled);
            // The base enabling runs first, then the header's current-data actions get the same
            // flag.
            wtMasterDataHeader.EnableCurrentDataActions(enabled);
        }

        protected virtual void HeaderDoubleClick()
        {
            // A form that does not implement INewDataApplicable ignores the double-click.
            // Otherwise the input box's result goes straight to ApplyNewData. The method is
            // virtual, so subclasses can replace this prompt.
            if (this is INewDataApplicable)
            {
                ((INewDataApplicable)this).ApplyNewData(WTInputBoxForm.Show(WTLang.GetCaptionSafe("WT", "Msg", "111", "Enter ID"), "LanriNor"));
            }
        }

        private void wtMasterDataHeader_DoubleClick(object sender, System.EventArgs e)
        {
            HeaderDoubleClick();
        }
    }
}
