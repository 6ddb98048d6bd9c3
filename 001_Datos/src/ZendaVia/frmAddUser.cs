/*
 * A fixed-size dialog that creates an application user from a name, a comment, and either a
 * password typed twice or a no-login option. Initialization builds the controls, applies the
 * stored no-login preference and registers the duplicate-user message. OK checks that no user has
 * that name and that the two passwords match unless no-login is on. It then inserts the user,
 * stores its hash with a second write and closes with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Datos.WTNT.Util;

using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia
{
	/// <summary>
	///  Clase para añadir un nuevo usuario 
	/// </summary>
	public class frmAddUser : ZendaViaForm
    {
        #region Constructor - Initialize - Dispose

        public frmAddUser()
            : base()
        {
            Initialize();
        }

        public frmAddUser(WTDataProvider wtdp)
            : base (wtdp)
        {
            Initialize();
        }
        /// <summary>
        /// InitializeComponent must run first because the next line touches chkNoLogin. Setting
        /// Checked to true there fires CheckedChanged and disables the password boxes, while false
        /// fires nothing and leaves them enabled.
        /// </summary>
        private void Initialize()
        {
            InitializeComponent();
            chkNoLogin.Checked = TempSettings.GetInstance().UserAddNoLogin;
			// agregar el mensaje que le faltaba
			WTLangHelper.AddMsg(MsgId.ExUserAlreadyExists, "There already exists a User stored as \"<1>\"");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
			base.Dispose(disposing);
        }

		#endregion

		#region Code
		/// <summary>
		/// An empty name does nothing and the dialog stays open. A duplicate name also keeps it
		/// open, after a message in which &lt;1&gt; is replaced by the name.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
            if (txtName.Text != "")
            {
                this.lblPWDNoMatch.Visible = false;
                //verifica que no exista ese nombre para ese AppUser
                if (AppUser.GetUserByName(WTDP, txtName.Text) == null)
                {
                    //verifica que escribió bien el password
                    if (!chkNoLogin.Checked && this.txtNewPwd.Text != this.txtRepeatPwd.Text)
                    {
                        this.lblPWDNoMatch.Visible = true;
                        this.txtNewPwd.Focus();
                        return;
                    }
                    // The user row is inserted before PHash is set, and the DBUpdate below stores
                    // the hash, so the row exists briefly without it.
                    AppUser user = new AppUser();
                    user.WTDP = WTDP;
                    user.Name = txtName.Text;
                    user.Comment = txtComment.Text;
                    user.DBInsert();
                    // set PHash depending on option 'no login'
                    if (chkNoLogin.Checked) 
                    {
                        user.PHash = user.CreateNoLoginHash();
                    }
                    else
                    {
                        user.PHash = user.CreatePasswordHash(txtNewPwd.Text);
                    }
                    user.DBUpdate();
                    // Setting DialogResult closes the dialog when it is shown modally.
                    DialogResult = DialogResult.OK;
                }
                else
                {
					// existe un User asi mismo nombre
					MessageBox.Show(WTLangHelper.GetMsg(MsgId.ExUserAlreadyExists).Replace("<1>", txtName.Text));	                
    			}
            }
            
		}

        /// <summary>
        /// Keeps the password boxes disabled while no-login is checked, in line with btnOK_Click,
        /// which skips the password comparison in that case.
        /// </summary>
        private void chkNoLogin_CheckedChanged(object sender, EventArgs e)
        {
            this.txtNewPwd.Enabled = !this.chkNoLogin.Checked;
            this.txtRepeatPwd.Enabled = !this.chkNoLogin.Checked;
        }
		#endregion

		#region Designer

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblDescription;
        protected System.Windows.Forms.TextBox txtRepeatPwd;
        protected System.Windows.Forms.TextBox txtNewPwd;
        protected System.Windows.Forms.Label cmtRepeatPwd;
        protected System.Windows.Forms.Label cmtNewPwd;
        private System.Windows.Forms.CheckBox chkNoLogin;
        protected System.Windows.Forms.Label lblPWDNoMatch;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtRepeatPwd = new System.Windows.Forms.TextBox();
            this.txtNewPwd = new System.Windows.Forms.TextBox();
            this.cmtRepeatPwd = new System.Windows.Forms.Label();
            this.cmtNewPwd = new System.Windows.Forms.Label();
            this.chkNoLogin = new System.Windows.Forms.CheckBox();
            this.lblPWDNoMatch = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(288, 131);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Tag = "/T";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(207, 131);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 10;
            this.btnOK.Tag = "/T";
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(138, 7);
            this.txtName.Margin = new System.Windows.Forms.Padding(0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(125, 20);
            this.txtName.TabIndex = 1;
            // 
            // txtComment
            // 
            this.txtComment.Location = new System.Drawing.Point(138, 26);
            this.txtComment.Margin = new System.Windows.Forms.Padding(0);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(225, 20);
            this.txtComment.TabIndex = 3;
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(8, 10);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(127, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Tag = "/T";
            this.lblName.Text = "lblName";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(8, 29);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(127, 13);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Tag = "/T";
            this.lblDescription.Text = "lblDescription";
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtRepeatPwd
            // 
            this.txtRepeatPwd.Location = new System.Drawing.Point(138, 93);
            this.txtRepeatPwd.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.txtRepeatPwd.Name = "txtRepeatPwd";
            this.txtRepeatPwd.PasswordChar = '*';
            this.txtRepeatPwd.Size = new System.Drawing.Size(125, 20);
            this.txtRepeatPwd.TabIndex = 8;
            // 
            // txtNewPwd
            // 
            this.txtNewPwd.Location = new System.Drawing.Point(138, 73);
            this.txtNewPwd.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.txtNewPwd.Name = "txtNewPwd";
            this.txtNewPwd.PasswordChar = '*';
            this.txtNewPwd.Size = new System.Drawing.Size(125, 20);
            this.txtNewPwd.TabIndex = 6;
            // 
            // cmtRepeatPwd
            // 
            this.cmtRepeatPwd.Location = new System.Drawing.Point(5, 98);
            this.cmtRepeatPwd.Name = "cmtRepeatPwd";
            this.cmtRepeatPwd.Size = new System.Drawing.Size(127, 13);
            this.cmtRepeatPwd.TabIndex = 7;
            this.cmtRepeatPwd.Tag = "/T";
            this.cmtRepeatPwd.Text = "cmtRepeatPwd";
            this.cmtRepeatPwd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmtNewPwd
            // 
            this.cmtNewPwd.Location = new System.Drawing.Point(5, 76);
            this.cmtNewPwd.Name = "cmtNewPwd";
            this.cmtNewPwd.Size = new System.Drawing.Size(127, 13);
            this.cmtNewPwd.TabIndex = 5;
            this.cmtNewPwd.Tag = "/T";
            this.cmtNewPwd.Text = "cmtNewPwd";
            this.cmtNewPwd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkNoLogin
            // 
            this.chkNoLogin.Location = new System.Drawing.Point(12, 52);
            this.chkNoLogin.Name = "chkNoLogin";
            this.chkNoLogin.Size = new System.Drawing.Size(351, 18);
            this.chkNoLogin.TabIndex = 4;
            this.chkNoLogin.Tag = "/T";
            this.chkNoLogin.Text = "chkNoLogin";
            this.chkNoLogin.UseVisualStyleBackColor = true;
            this.chkNoLogin.CheckedChanged += new System.EventHandler(this.chkNoLogin_CheckedChanged);
            // 
            // lblPWDNoMatch
            // 
            this.lblPWDNoMatch.ForeColor = System.Drawing.Color.Red;
            this.lblPWDNoMatch.Location = new System.Drawing.Point(12, 116);
            this.lblPWDNoMatch.Name = "lblPWDNoMatch";
            this.lblPWDNoMatch.Size = new System.Drawing.Size(351, 13);
            this.lblPWDNoMatch.TabIndex = 9;
            this.lblPWDNoMatch.Tag = "/T";
            this.lblPWDNoMatch.Text = "lblPWDNoMatch";
            this.lblPWDNoMatch.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblPWDNoMatch.Visible = false;
            // 
            // frmAddUser
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(375, 166);
            this.Controls.Add(this.lblPWDNoMatch);
            this.Controls.Add(this.chkNoLogin);
            this.Controls.Add(this.txtRepeatPwd);
            this.Controls.Add(this.txtNewPwd);
            this.Controls.Add(this.cmtRepeatPwd);
            this.Controls.Add(this.cmtNewPwd);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmAddUser";
            this.Tag = "/T";
            this.Text = "New user";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
	}
}
