/*
 * Extends the password dialog into a user editor that also edits the user's Comment and a no-login
 * flag, and unlocks the password fields only through a check box. The inherited OK handler calls
 * the overridden changeUser. If no-login is ticked, it writes the no-login hash; if the password
 * check box is ticked, it validates through the inherited changePassword. It then saves the
 * comment and the user. The two check-box handlers keep the three password boxes enabled or
 * disabled according to both check boxes and to whether the edited account is the current one.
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

namespace Datos.ZendaVia.Controls
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ChangeUser : ChangePassword
    {
        #region Component Designer generated code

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
            this.txtComment = new System.Windows.Forms.TextBox();
            this.cmtComment = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.cmtUserName = new System.Windows.Forms.Label();
            this.chkChangePwd = new System.Windows.Forms.CheckBox();
            this.chkNoLogin = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // txtRepeatPwd
            // 
            this.txtRepeatPwd.Location = new System.Drawing.Point(137, 158);
            this.txtRepeatPwd.TabIndex = 11;
            // 
            // txtNewPwd
            // 
            this.txtNewPwd.Location = new System.Drawing.Point(137, 138);
            this.txtNewPwd.TabIndex = 9;
            // 
            // txtOldPwd
            // 
            this.txtOldPwd.Location = new System.Drawing.Point(137, 112);
            this.txtOldPwd.TabIndex = 7;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(187, 208);
            this.btnCancel.TabIndex = 14;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(106, 208);
            this.btnOk.TabIndex = 13;
            // 
            // cmtRepeatPwd
            // 
            this.cmtRepeatPwd.Location = new System.Drawing.Point(4, 163);
            this.cmtRepeatPwd.Size = new System.Drawing.Size(131, 13);
            this.cmtRepeatPwd.TabIndex = 10;
            // 
            // cmtNewPwd
            // 
            this.cmtNewPwd.Location = new System.Drawing.Point(4, 141);
            this.cmtNewPwd.Size = new System.Drawing.Size(131, 13);
            this.cmtNewPwd.TabIndex = 8;
            // 
            // cmtOldPwd
            // 
            this.cmtOldPwd.Location = new System.Drawing.Point(4, 115);
            this.cmtOldPwd.Size = new System.Drawing.Size(131, 13);
            this.cmtOldPwd.TabIndex = 6;
            // 
            // lblPWDNoMatch
            // 
            this.lblPWDNoMatch.Location = new System.Drawing.Point(2, 186);
            this.lblPWDNoMatch.Size = new System.Drawing.Size(260, 13);
            this.lblPWDNoMatch.TabIndex = 12;
            // 
            // txtComment
            // 
            this.txtComment.Location = new System.Drawing.Point(137, 38);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(125, 20);
            this.txtComment.TabIndex = 3;
            // 
            // cmtComment
            // 
            this.cmtComment.Location = new System.Drawing.Point(4, 41);
            this.cmtComment.Name = "cmtComment";
            this.cmtComment.Size = new System.Drawing.Size(131, 13);
            this.cmtComment.TabIndex = 2;
            this.cmtComment.Tag = "/T";
            this.cmtComment.Text = "cmtComment";
            this.cmtComment.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(137, 12);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.ReadOnly = true;
            this.txtUserName.Size = new System.Drawing.Size(125, 20);
            this.txtUserName.TabIndex = 1;
            this.txtUserName.Text = "txtUserName";
            // 
            // cmtUserName
            // 
            this.cmtUserName.Location = new System.Drawing.Point(4, 15);
            this.cmtUserName.Name = "cmtUserName";
            this.cmtUserName.Size = new System.Drawing.Size(131, 13);
            this.cmtUserName.TabIndex = 0;
            this.cmtUserName.Tag = "/T";
            this.cmtUserName.Text = "cmtUserName";
            this.cmtUserName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkChangePwd
            // 
            this.chkChangePwd.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkChangePwd.Location = new System.Drawing.Point(2, 90);
            this.chkChangePwd.Name = "chkChangePwd";
            this.chkChangePwd.Size = new System.Drawing.Size(151, 20);
            this.chkChangePwd.TabIndex = 5;
            this.chkChangePwd.Tag = "/T";
            this.chkChangePwd.Text = "chkChangePwd";
            this.chkChangePwd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkChangePwd.UseVisualStyleBackColor = true;
            this.chkChangePwd.CheckedChanged += new System.EventHandler(this.chkChangePwd_CheckedChanged);
            // 
            // chkNoLogin
            // 
            this.chkNoLogin.Location = new System.Drawing.Point(5, 66);
            this.chkNoLogin.Name = "chkNoLogin";
            this.chkNoLogin.Size = new System.Drawing.Size(257, 18);
            this.chkNoLogin.TabIndex = 4;
            this.chkNoLogin.Tag = "/T";
            this.chkNoLogin.Text = "chkNoLogin";
            this.chkNoLogin.UseVisualStyleBackColor = true;
            this.chkNoLogin.CheckedChanged += new System.EventHandler(this.chkNoLogin_CheckedChanged);
            // 
            // ChangeUser
            // 
            this.ClientSize = new System.Drawing.Size(274, 243);
            this.Controls.Add(this.chkNoLogin);
            this.Controls.Add(this.chkChangePwd);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.cmtUserName);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.cmtComment);
            this.Name = "ChangeUser";
            this.Text = "ChangeUser";
            this.Controls.SetChildIndex(this.cmtComment, 0);
            this.Controls.SetChildIndex(this.txtComment, 0);
            this.Controls.SetChildIndex(this.cmtOldPwd, 0);
            this.Controls.SetChildIndex(this.txtOldPwd, 0);
            this.Controls.SetChildIndex(this.lblPWDNoMatch, 0);
            this.Controls.SetChildIndex(this.txtNewPwd, 0);
            this.Controls.SetChildIndex(this.cmtRepeatPwd, 0);
            this.Controls.SetChildIndex(this.cmtNewPwd, 0);
            this.Controls.SetChildIndex(this.txtRepeatPwd, 0);
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.cmtUserName, 0);
            this.Controls.SetChildIndex(this.txtUserName, 0);
            this.Controls.SetChildIndex(this.chkChangePwd, 0);
            this.Controls.SetChildIndex(this.chkNoLogin, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #endregion
        private TextBox txtComment;
        private Label cmtComment;
        private TextBox txtUserName;
        private Label cmtUserName;
        private CheckBox chkChangePwd;
        private CheckBox chkNoLogin;

        #region Constructors
        public ChangeUser()
        {
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }


        public ChangeUser(WTDataProvider wtdp, WTLanguage wtlang,
          WTEntities.AppUser appUser, WTEntities.AppUser currentUser)
            : base(wtdp, wtlang, appUser, currentUser)
        {

            // Required for Windows Form Designer support
            //
            InitializeComponent();
            txtUserName.Text = appUser.Name;
            txtComment.Text = appUser.Comment;
            chkChangePwd.Checked = false;
            txtNewPwd.Enabled = false;
            txtRepeatPwd.Enabled = false;

            // The condition is grouped as (a && b && c) ? chkChangePwd.Checked : false, and
            // chkChangePwd was just cleared, so the result is false either way and the
            // old-password box starts disabled.
            txtOldPwd.Enabled = (au.Name == cu.Name) && (!chkNoLogin.Checked) && (au.PHash != au.CreateNoLoginHash()) ? chkChangePwd.Checked : false;
            // Setting this after the line above fires chkNoLogin_CheckedChanged whenever the value
            // changes, which recomputes the enabled states. An account named admin, in any letter
            // case, is never shown as no-login and its check box is disabled.
            chkNoLogin.Checked = (appUser.PHash == appUser.CreateNoLoginHash()) && (!appUser.Name.Equals("admin", StringComparison.InvariantCultureIgnoreCase));
            chkNoLogin.Enabled = !appUser.Name.Equals("admin", StringComparison.InvariantCultureIgnoreCase);
        }
        #endregion

        #region GUI-Event handling
        // ---------- event handlers ----------
        override protected PWDIssue changeUser()
        {
            PWDIssue pwIss = PWDIssue.None;
            // With no-login ticked, the password boxes are ignored and no validation runs.
            if (!chkNoLogin.Checked)
            {
                if (chkChangePwd.Checked)
                {
                    // If the check box is not ticked, pwIss stays None and the stored hash is left
                    // unchanged.
                    pwIss = changePassword();
                }
                if (pwIss != PWDIssue.None)
                {
                    return pwIss;
                }
            }
            else
            {
                au.PHash = au.CreateNoLoginHash();
            }
            // The comment is saved on every path that gets past validation.
            au.Comment = txtComment.Text;
            au.DBUpdate();
            return pwIss;
        } // changeUser

        private void chkChangePwd_CheckedChanged(object sender, EventArgs e)
        {
            // The old password is asked for only when the edited account is the current one,
            // no-login is off and au.PHash is not already the no-login hash. The new and repeat
            // boxes simply follow the check box.
            txtOldPwd.Enabled = (au.Name == cu.Name) && (!chkNoLogin.Checked) && (au.PHash != au.CreateNoLoginHash()) ? chkChangePwd.Checked : false;
            txtNewPwd.Enabled = chkChangePwd.Checked;
            txtRepeatPwd.Enabled = chkChangePwd.Checked;
        }

        private void chkNoLogin_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking no-login disables the password check box and all three password boxes;
            // unticking re-enables them according to chkChangePwd.
            chkChangePwd.Enabled = !chkNoLogin.Checked;
            txtOldPwd.Enabled = (au.Name == cu.Name) && (!chkNoLogin.Checked) && (au.PHash != au.CreateNoLoginHash()) ? chkChangePwd.Checked : false;
            txtNewPwd.Enabled = !chkNoLogin.Checked && chkChangePwd.Checked;
            txtRepeatPwd.Enabled = !chkNoLogin.Checked && chkChangePwd.Checked;
        }
        #endregion
    } // class ChangeUser
} // namespace Datos.ZendaVia.Controls
