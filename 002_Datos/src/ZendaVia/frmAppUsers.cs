/*
 * Small fixed-size form with three buttons: two open the role and role-rights dialogs modally with
 * the form's data provider, the third closes the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia
{
    ///<summary> 
    /// Handles user administration - included Role Rights admin and User Role admin
    ///</summary>
    [ComVisible(false)]
    public class frmAppUsers : ZendaViaForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnRoleRights;
        private System.Windows.Forms.Button btnUserRoles;

        public frmAppUsers()
        {
            // Both constructors build the controls through Initialize, so the buttons exist
            // whichever one is used.
            Initialize();
        }

        public frmAppUsers(WTDataProvider wtdp) : base(wtdp) 
        {
            Initialize();
        }

        private void Initialize()
        {
            InitializeComponent();
        }

        private void btnUserRoles_Click(object sender, EventArgs e)
        {
            // The dialog gets this form's WTDP and blocks input to this form until it is closed.
            frmRoles dlg = new frmRoles(WTDP);
            dlg.ShowDialog();
        }

        private void btnRoleRights_Click(object sender, EventArgs e)
        {
            frmRoleRights dlg = new frmRoleRights(WTDP);
            dlg.ShowDialog();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs whether or not components is set, so the form's own resources are always
            // released.
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.btnRoleRights = new System.Windows.Forms.Button();
            this.btnUserRoles = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(12, 91);
            this.btnClose.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(150, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Tag = "/T";
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnRoleRights
            // 
            this.btnRoleRights.Location = new System.Drawing.Point(12, 32);
            this.btnRoleRights.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btnRoleRights.Name = "btnRoleRights";
            this.btnRoleRights.Size = new System.Drawing.Size(150, 23);
            this.btnRoleRights.TabIndex = 1;
            this.btnRoleRights.Tag = "/T";
            this.btnRoleRights.Text = "Role Rights";
            this.btnRoleRights.UseVisualStyleBackColor = true;
            this.btnRoleRights.Click += new System.EventHandler(this.btnRoleRights_Click);
            // 
            // btnUserRoles
            // 
            this.btnUserRoles.Location = new System.Drawing.Point(12, 9);
            this.btnUserRoles.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btnUserRoles.Name = "btnUserRoles";
            this.btnUserRoles.Size = new System.Drawing.Size(150, 23);
            this.btnUserRoles.TabIndex = 0;
            this.btnUserRoles.Tag = "/T";
            this.btnUserRoles.Text = "User Roles";
            this.btnUserRoles.UseVisualStyleBackColor = true;
            this.btnUserRoles.Click += new System.EventHandler(this.btnUserRoles_Click);
            // 
            // frmAppUsers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(172, 126);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnRoleRights);
            this.Controls.Add(this.btnUserRoles);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmAppUsers";
            this.Tag = "/T";
            this.Text = "Users";
            this.ResumeLayout(false);
        }
    }
}
