/*
 * Dialog that collects a user name and a masked password. OK sets DialogResult.OK, packs both
 * fields into a UserLoginData, raises DataCommitted and then passes the same data to the caller,
 * if one was given, before closing. Cancel or Esc closes with DialogResult.Cancel. A user name
 * handed to the constructor is pre-filled, and the password box then gets focus on load.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using Datos.WTNT.Util;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class WTLogin : Form
    {
        #region Private fields
        private ResourceManager ResMngr;
        private ICaller Caller;
        #endregion

        #region Designer fields
        private System.ComponentModel.IContainer components;
        private Label lblUser;
        private TextBox tbUser;
        private Label lblPassword;
        private Button btnOk;
        private Button btnCancel;
        private TextBox tbPassword;
        #endregion

        #region Properties
        /// <summary>
        /// Lets the username constructor fill the user box before the form is shown.
        /// </summary>
        private string UserName
        {
            get { return this.tbUser.Text; }
            set { this.tbUser.Text = value; }
        }
        #endregion

        #region Constructors
        public WTLogin()
        {
            InitializeComponent();
            ResMngr = new ResourceManager("Datos.WTReporting.Util.WTLogin", Assembly.GetExecutingAssembly());
        }

        public WTLogin(string username)
            : this()
        {
            UserName = username;
        }

        public WTLogin(ICaller caller, string username)
            : this(username)
        {
            this.Caller = caller;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Raised on OK with the entered user name and password.
        /// </summary>
        public event EventHandler<ValueEventArgs<UserLoginData>> DataCommitted;

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Set before notifying, so handlers and the caller already see OK on the form.
            DialogResult = DialogResult.OK;
            UserLoginData data = new UserLoginData(this.tbUser.Text, this.tbPassword.Text);
            if (DataCommitted != null) DataCommitted(this, new ValueEventArgs<UserLoginData>(data));
            // Caller is set only by the ICaller constructor; the user-name constructor reports
            // through DataCommitted instead.
            if (this.Caller != null) this.Caller.Update(data);
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The designer gives this button DialogResult.Abort, which WinForms applies to the
            // form before raising Click. Assigning Cancel here makes the final result Cancel.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void WTLogin_Load(object sender, EventArgs e)
        {
            // Focus moves straight to the password box only when the user name was pre-filled by
            // the username constructors.
            if (this.tbUser.Text != "")
            {
                this.tbPassword.Select();
            }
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

        #region Designer
        private void InitializeComponent()
        {
            this.lblUser = new System.Windows.Forms.Label();
            this.tbUser = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblUser.Location = new System.Drawing.Point(9, 10);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(33, 13);
            this.lblUser.TabIndex = 0;
            this.lblUser.Text = "User:";
            // 
            // tbUser
            // 
            this.tbUser.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tbUser.Location = new System.Drawing.Point(12, 26);
            this.tbUser.Name = "tbUser";
            this.tbUser.Size = new System.Drawing.Size(168, 21);
            this.tbUser.TabIndex = 1;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblPassword.Location = new System.Drawing.Point(9, 49);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(57, 13);
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "Password:";
            // 
            // btnOk
            // 
            this.btnOk.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnOk.Location = new System.Drawing.Point(23, 98);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(53, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnCancel.Location = new System.Drawing.Point(94, 98);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tbPassword
            // 
            this.tbPassword.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tbPassword.Location = new System.Drawing.Point(12, 66);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new System.Drawing.Size(168, 21);
            this.tbPassword.TabIndex = 3;
            this.tbPassword.UseSystemPasswordChar = true;
            // 
            // WTLogin
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(193, 130);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.tbUser);
            this.Controls.Add(this.lblUser);
            this.Name = "WTLogin";
            this.Text = "Database login";
            this.Load += new System.EventHandler(this.WTLogin_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
