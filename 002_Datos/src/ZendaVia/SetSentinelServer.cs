/*
 * Lets the user choose where the Sentinel license server setting points: local (no server), the
 * fixed backup host, or a typed server name. The constructor reads the current LicenseServer and
 * #LicenseServer registry values under HKEY_LOCAL_MACHINE\Software\DATOS and turns them into a
 * radio choice. OK turns the choice back into a registry string, passes it to an external helper
 * program and then reads the registry again to see whether the value changed. The dialog result
 * tells the caller whether a change was made (OK), nothing differed (Abort), or the user
 * cancelled.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using Datos.WTNT.Util;

namespace Datos.ZendaVia
{
    /// <summary>
    /// Represents a form used to set the LanriNor Sentinel Server.
    /// </summary>
    [ComVisible(false)]
    public class SetSentinelServer : ZendaViaForm
    {
        /// <summary>
        /// Registry value that stands for the backup choice; both the constructor and the OK
        /// handler compare against it.
        /// </summary>
        const string BackupServerName = "sentinel.example";
        /// <summary>
        /// Marker for the local choice, also the default when LicenseServer is absent, so a missing
        /// value and an explicit local setting look the same.
        /// </summary>
        const string NoSentinelServer = "nosentinelserver";

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.RadioButton rbtServer;
        private System.Windows.Forms.RadioButton rbtBackup;
        private System.Windows.Forms.RadioButton rbtLocal;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// LicenseServer as read at construction; OK compares against it before launching the
        /// helper and again afterwards to detect a change.
        /// </summary>
        string ServerName;
        /// <summary>
        /// #LicenseServer value, shown read-only in the text box while the local or backup choice
        /// is active.
        /// </summary>
        string OldServerName;

        /// <summary>
        /// Frees management resources.
        /// </summary>
        /// <param name="disposing">True to dispose management resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the components of this form. This method is called by the constructor, it isn't meant to be called directly.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtServer = new System.Windows.Forms.TextBox();
            this.rbtServer = new System.Windows.Forms.RadioButton();
            this.rbtBackup = new System.Windows.Forms.RadioButton();
            this.rbtLocal = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(29, 78);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(274, 20);
            this.txtServer.TabIndex = 3;
            // 
            // rbtServer
            // 
            this.rbtServer.AutoSize = true;
            this.rbtServer.Location = new System.Drawing.Point(12, 58);
            this.rbtServer.Name = "rbtServer";
            this.rbtServer.Size = new System.Drawing.Size(68, 17);
            this.rbtServer.TabIndex = 2;
            this.rbtServer.TabStop = true;
            this.rbtServer.Tag = "/T";
            this.rbtServer.Text = "rbtServer";
            this.rbtServer.UseVisualStyleBackColor = true;
            this.rbtServer.CheckedChanged += new System.EventHandler(this.rbtServer_CheckedChanged);
            // 
            // rbtBackup
            // 
            this.rbtBackup.AutoSize = true;
            this.rbtBackup.Location = new System.Drawing.Point(12, 35);
            this.rbtBackup.Name = "rbtBackup";
            this.rbtBackup.Size = new System.Drawing.Size(74, 17);
            this.rbtBackup.TabIndex = 1;
            this.rbtBackup.TabStop = true;
            this.rbtBackup.Tag = "/T";
            this.rbtBackup.Text = "rbtBackup";
            this.rbtBackup.UseVisualStyleBackColor = true;
            // 
            // rbtLocal
            // 
            this.rbtLocal.AutoSize = true;
            this.rbtLocal.Location = new System.Drawing.Point(12, 12);
            this.rbtLocal.Name = "rbtLocal";
            this.rbtLocal.Size = new System.Drawing.Size(63, 17);
            this.rbtLocal.TabIndex = 0;
            this.rbtLocal.TabStop = true;
            this.rbtLocal.Tag = "/T";
            this.rbtLocal.Text = "rbtLocal";
            this.rbtLocal.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(147, 104);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Tag = "/T";
            this.btnOK.Text = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(228, 104);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Tag = "/T";
            this.btnCancel.Text = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // SetSentinelServer
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(313, 136);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.rbtServer);
            this.Controls.Add(this.rbtBackup);
            this.Controls.Add(this.rbtLocal);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SetSentinelServer";
            this.Tag = "/T";
            this.Text = "SetSentinelServer";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Constructor, this form is part of the Datos.ZendaVia package.
        /// </summary>
        /// <param name="wtdp">The LanriNor data provider to use by this form.</param>
        public SetSentinelServer(WTDataProvider wtdp)
            : base(wtdp)
        {
            InitializeComponent();

            ServerName = WTDataExchange.GetRegistry("HKEY_LOCAL_MACHINE\\Software\\DATOS\\", "LicenseServer", NoSentinelServer).ToString();
            OldServerName = WTDataExchange.GetRegistry("HKEY_LOCAL_MACHINE\\Software\\DATOS\\", "#LicenseServer", "").ToString();

            // The box starts read-only and becomes editable only in the custom-server branch;
            // after that, rbtServer_CheckedChanged keeps it in step.
            txtServer.ReadOnly = true;
            if (ServerName == NoSentinelServer) {
                txtServer.Text = OldServerName;
                rbtLocal.Checked = true;
            } else if (ServerName == BackupServerName) {
                txtServer.Text = OldServerName;
                rbtBackup.Checked = true;
            } else {
                rbtServer.Checked = true;
                txtServer.Text = ServerName;
                txtServer.ReadOnly = false;
            }
        }

        private void rbtServer_CheckedChanged(object sender, EventArgs e)
        {
            // Only rbtServer has this handler; checking another radio button unchecks it and fires
            // the event, so the box locks again.
            txtServer.ReadOnly = !rbtServer.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Maps the radio choice back to a registry string: backup gives the backup constant,
            // custom gives the box text, and local gives the no-server marker.
            var newServerName = (rbtBackup.Checked) ? BackupServerName :
                                (rbtServer.Checked) ? txtServer.Text : NoSentinelServer;

            // If the choice equals the value read at construction, the helper is skipped and the
            // dialog closes with Abort.
            if (newServerName != ServerName) {
                //
                // Launch an external program with administrator rights to set the LanriNor Sentinel server entry in
                // HKEY_LOCAL_MACHINE\Software\DATOS, LicenseServer

                AppLauncher.Launch(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) +
                                  "\\WT-SetSentinelServer.exe", newServerName, true, false);
                //
                // Check the result

                var val = Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\DATOS\\", "LicenseServer", NoSentinelServer);
                // Registry.GetValue returns null when the key itself is missing; that case is
                // mapped to the local marker to match the constructor's default.
                if (null == val) {
                    val = NoSentinelServer;
                }
                var newVal = val.ToString();
                // The registry is read right after the launch, so this check relies on the helper
                // having written the value by then. Success means the stored value now differs
                // from the startup value; otherwise message 36 is shown and the dialog stays open.
                if (newVal != ServerName) {
                    DialogResult = DialogResult.OK;
                    Close();
                } else {
                    MessageBox.Show(WTApplication.WTLang.GetBoxMsg(36));
                }

            } else {
                // Close with 'abort' return code.
                DialogResult = DialogResult.Abort;
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    } // class SetSentinelServer
} // namespace Datos.ZendaVia
