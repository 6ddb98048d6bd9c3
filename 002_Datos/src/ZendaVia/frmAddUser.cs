/*
 * A dialog that creates an application user. OK needs a non-empty name that no existing user has,
 * and the two password boxes must match unless the no-login box is checked. It then inserts the
 * user, assigns a password hash or a no-login hash, saves again and sets DialogResult.OK. The
 * no-login box starts from a temporary setting and disables both password boxes while it is
 * checked.
 */
using System.Windows.Forms;
using Datos.ZendaVia.WTEntities;
using Datos.WTNT.Util;

namespace Datos.ZendaVia
{

    [System.Runtime.InteropServices.ComVisible(false)]
    public class frmAddUser : ZendaViaForm
    {

        // Overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only when Dispose is called explicitly, not on the
            // finalizer path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }


        // Required by the Windows Form Designer

        private System.ComponentModel.IContainer components;
        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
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

        private Button btnCancel;
        private Button btnOK;
        private TextBox txtName;
        private TextBox txtComment;
        private Label lblName;
        private Label lblDescription;
        protected TextBox txtRepeatPwd;
        protected TextBox txtNewPwd;
        protected Label cmtRepeatPwd;
        protected Label cmtNewPwd;
        private CheckBox chkNoLogin;
        protected Label lblPWDNoMatch;

        public frmAddUser():base()
        {
            Initialize();
        }

        public frmAddUser(WTDataProvider wtdp) : base(wtdp)
        {
            Initialize();
        }

        private void Initialize()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Setting Checked raises CheckedChanged only when the value differs from the unchecked
            // designer default, so the password boxes start disabled only when the stored setting
            // is true.
            chkNoLogin.Checked = TempSettings.GetInstance().UserAddNoLogin;

            // Registers the text for ExUserAlreadyExists; btnOK_Click replaces its <1> with the
            // typed name.
            WTLangHelper.AddMsg(MsgId.ExUserAlreadyExists, "There already exists a User stored as \"<1>\"");
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // An empty name does nothing at all: no message appears, and the dialog stays open
            // because btnOK has no DialogResult of its own.
            if (txtName.Text != "")
            {
                // Hides a mismatch warning left over from an earlier attempt.
                lblPWDNoMatch.Visible = false;

                if ( AppUser.GetUserByName(WTDP, txtName.Text) == null )
                {
                    // The passwords are compared only when login is allowed, and two empty boxes
                    // count as matching.
                    if (!chkNoLogin.Checked)
                    {
                        if (txtNewPwd.Text != txtRepeatPwd.Text)
                        {
                            lblPWDNoMatch.Visible = true;
                            txtNewPwd.Focus();
                            return;
                        };
                    }

                    AppUser appUser  = new AppUser();
                    appUser.WTDP     = WTDP;
                    appUser.Name     = txtName.Text;
                    appUser.Comment  = txtComment.Text;
                    // The row is inserted first. The hash is assigned afterwards and written by
                    // the DBUpdate call below.
                    appUser.DBInsert();

                    if (chkNoLogin.Checked)
                    {
                        appUser.PHash = appUser.CreateNoLoginHash();
                    }
                    else
                    {
                        appUser.PHash    = appUser.CreatePasswordHash(txtNewPwd.Text);
                    }
                    appUser.DBUpdate();
                    // When the dialog was shown modally, setting DialogResult closes it.
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show( WTLangHelper.GetMsg(MsgId.ExUserAlreadyExists).Replace("<1>", txtName.Text) );
                }
            }
        }

        private void chkNoLogin_CheckedChanged(object sender, System.EventArgs e)
        {
            txtNewPwd.Enabled = !chkNoLogin.Checked;
            txtRepeatPwd.Enabled = !chkNoLogin.Checked;
        }
    }

}
