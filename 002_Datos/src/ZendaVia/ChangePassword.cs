/*
 * Dialog that replaces a user's password. The OK handler calls changeUser, which runs
 * changePassword to validate the typed text and set the new hash on the user held in au, then
 * saves that user with DBUpdate. The old password is checked only when its box is enabled, and the
 * constructor enables it only when au and cu have the same Name. The new and repeated entries must
 * match. On any failure the dialog stays open, shows the red label and focuses the box that needs
 * correcting, and subclasses can override changeUser to save more fields while reusing
 * changePassword.
 */
#region Using

using System;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.WTNT.Controls;


#endregion Using

namespace Datos.ZendaVia
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ChangePassword : WTForm
    {
        /// <summary>
        /// Holds the appUser given to the constructor; its PHash is overwritten and then saved.
        /// </summary>
        protected WTEntities.AppUser au;
        /// <summary>
        /// Holds the currentUser given to the constructor; only its Name is read, to decide whether
        /// the old password must be typed.
        /// </summary>
        protected WTEntities.AppUser cu;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtRepeatPwd = new System.Windows.Forms.TextBox();
            this.txtNewPwd = new System.Windows.Forms.TextBox();
            this.txtOldPwd = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.cmtRepeatPwd = new System.Windows.Forms.Label();
            this.cmtNewPwd = new System.Windows.Forms.Label();
            this.cmtOldPwd = new System.Windows.Forms.Label();
            this.lblPWDNoMatch = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtRepeatPwd
            // 
            this.txtRepeatPwd.Location = new System.Drawing.Point(137, 58);
            this.txtRepeatPwd.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.txtRepeatPwd.Name = "txtRepeatPwd";
            this.txtRepeatPwd.PasswordChar = '*';
            this.txtRepeatPwd.Size = new System.Drawing.Size(125, 20);
            this.txtRepeatPwd.TabIndex = 5;
            // 
            // txtNewPwd
            // 
            this.txtNewPwd.Location = new System.Drawing.Point(137, 38);
            this.txtNewPwd.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.txtNewPwd.Name = "txtNewPwd";
            this.txtNewPwd.PasswordChar = '*';
            this.txtNewPwd.Size = new System.Drawing.Size(125, 20);
            this.txtNewPwd.TabIndex = 3;
            // 
            // txtOldPwd
            // 
            this.txtOldPwd.Location = new System.Drawing.Point(137, 12);
            this.txtOldPwd.Name = "txtOldPwd";
            this.txtOldPwd.PasswordChar = '*';
            this.txtOldPwd.Size = new System.Drawing.Size(125, 20);
            this.txtOldPwd.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(187, 108);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Tag = "/T";
            this.btnCancel.Text = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(106, 108);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 7;
            this.btnOk.Tag = "/T";
            this.btnOk.Text = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // cmtRepeatPwd
            // 
            this.cmtRepeatPwd.Location = new System.Drawing.Point(4, 63);
            this.cmtRepeatPwd.Name = "cmtRepeatPwd";
            this.cmtRepeatPwd.Size = new System.Drawing.Size(127, 13);
            this.cmtRepeatPwd.TabIndex = 4;
            this.cmtRepeatPwd.Tag = "/T";
            this.cmtRepeatPwd.Text = "cmtRepeatPwd";
            this.cmtRepeatPwd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmtNewPwd
            // 
            this.cmtNewPwd.Location = new System.Drawing.Point(4, 41);
            this.cmtNewPwd.Name = "cmtNewPwd";
            this.cmtNewPwd.Size = new System.Drawing.Size(127, 13);
            this.cmtNewPwd.TabIndex = 2;
            this.cmtNewPwd.Tag = "/T";
            this.cmtNewPwd.Text = "cmtNewPwd";
            this.cmtNewPwd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmtOldPwd
            // 
            this.cmtOldPwd.Location = new System.Drawing.Point(4, 15);
            this.cmtOldPwd.Name = "cmtOldPwd";
            this.cmtOldPwd.Size = new System.Drawing.Size(127, 13);
            this.cmtOldPwd.TabIndex = 0;
            this.cmtOldPwd.Tag = "/T";
            this.cmtOldPwd.Text = "cmtOldPwd";
            this.cmtOldPwd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblPWDNoMatch
            // 
            this.lblPWDNoMatch.ForeColor = System.Drawing.Color.Red;
            this.lblPWDNoMatch.Location = new System.Drawing.Point(17, 86);
            this.lblPWDNoMatch.Name = "lblPWDNoMatch";
            this.lblPWDNoMatch.Size = new System.Drawing.Size(245, 13);
            this.lblPWDNoMatch.TabIndex = 6;
            this.lblPWDNoMatch.Tag = "/T";
            this.lblPWDNoMatch.Text = "lblPWDNoMatch";
            this.lblPWDNoMatch.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblPWDNoMatch.Visible = false;
            // 
            // ChangePassword
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(274, 143);
            this.Controls.Add(this.lblPWDNoMatch);
            this.Controls.Add(this.txtRepeatPwd);
            this.Controls.Add(this.txtNewPwd);
            this.Controls.Add(this.txtOldPwd);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.cmtRepeatPwd);
            this.Controls.Add(this.cmtNewPwd);
            this.Controls.Add(this.cmtOldPwd);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ChangePassword";
            this.Tag = "/T";
            this.Text = "ChangePassword";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        protected TextBox txtRepeatPwd;
        protected TextBox txtNewPwd;
        protected TextBox txtOldPwd;
        protected Button btnCancel;
        protected Button btnOk;
        protected Label cmtRepeatPwd;
        protected Label cmtNewPwd;
        protected Label cmtOldPwd;
        protected Label lblPWDNoMatch;
        #region Constructors
        public ChangePassword()
        {
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }


        public ChangePassword(WTDataProvider wtdp, WTLanguage wtlang, WTEntities.AppUser appUser, WTEntities.AppUser currentUser)
            : base(wtdp, wtlang)
        {
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            Initialize(wtdp, wtlang);
            au = appUser;
            cu = currentUser;
            // When another account is being edited, this box stays disabled and changePassword
            // skips the old-password check entirely.
            txtOldPwd.Enabled = au.Name == cu.Name;
        }
        #endregion

        #region GUI-Event handling
        // ---------- event handlers ----------
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        } // btnCancel_Click


        private void btnOk_Click(object sender, EventArgs e)
        {
            var pwStat = changeUser();
            // Each issue shows the same label, and a None result hides it again.
            lblPWDNoMatch.Visible = (pwStat != PWDIssue.None);
            switch (pwStat)
            {
                case PWDIssue.None:
                    DialogResult = DialogResult.OK;
                    Close();
                    break;
                case PWDIssue.NewPwd:
                    txtNewPwd.Focus();
                    break;
                case PWDIssue.OldPwd:
                    txtOldPwd.Focus();
                    break;
            } // switch
        } // btnOK_Click


        /// <summary>
        /// None means success, NewPwd means the two new entries differ, and OldPwd means the typed
        /// old password did not hash to the stored value.
        /// </summary>
        protected enum PWDIssue { None, NewPwd, OldPwd };


        virtual protected PWDIssue changeUser()
        {
            PWDIssue pwIss = changePassword();
            if (pwIss != PWDIssue.None)
            {
                // Returning here skips DBUpdate, so a failed check never writes to the database.
                return pwIss;
            }
            au.DBUpdate();
            return pwIss;
        } // changeUser


        protected PWDIssue changePassword()
        {
            // The typed old password is hashed with the same method as new passwords and compared
            // with the stored PHash, not with plain text.
            if ((txtOldPwd.Enabled) && (au.CreatePasswordHash(txtOldPwd.Text) != au.PHash))
            {
                return PWDIssue.OldPwd;
            }
            if (txtNewPwd.Text != txtRepeatPwd.Text)
            {
                return PWDIssue.NewPwd;
            }
            // Only the in-memory hash changes here; the caller persists it.
            au.PHash = au.CreatePasswordHash(txtNewPwd.Text);
            return PWDIssue.None;
        } // changePassword

        #endregion
    } // class ChangePassword
} // namespace Datos.ZendaVia
