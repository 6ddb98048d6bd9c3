/*
 * Manages roles and their members. The selected role drives two user lists: its members and the
 * users outside it. Every add, remove, new or delete writes to the database first and then reloads
 * the affected lists, so the screen shows the stored state.
 */
using System;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia
{
    ///<summary>
    /// User Roles of frmAppUsers: the roles, the users of the selected role and the other users; adds and removes the role-user links, adds (frmRolesAdd) and deletes roles.
    ///</summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class frmRoles : ZendaViaForm
    {
        private ListBox lstRoles, lstRoleUsers, lstOtherUsers;
        private Button btnNew, btnDelete, btnAdd, btnRemove, btnClose;
        /// <summary>
        /// One list object is reused for every selected role, and LoadUsers reloads it with the
        /// role's id before each use.
        /// </summary>
        private AppUserRoleUsers roleUsers;

        public frmRoles(WTDataProvider wtdp) : base(wtdp)
        {
            InitializeComponent();
            roleUsers = new AppUserRoleUsers(WTDP);
            LoadRoles();
        }

        private void LoadRoles()
        {
            AppRoles roles = new AppRoles(WTDP);
            roles.Load();
            lstRoles.DataSource = roles;
        }

        private AppUserRole SelectedRole { get { return lstRoles.SelectedItem as AppUserRole; } }

        private void LoadUsers()
        {
            // With no role selected, the user lists keep what they showed before.
            if (SelectedRole == null) return;
            roleUsers.Load(SelectedRole.UserRoleId);
            AppUserRoleNILUsers otherUsers = new AppUserRoleNILUsers(WTDP, SelectedRole.UserRoleId);
            otherUsers.Load();
            // Rebinding to a new array on each call makes the list box show the reloaded members.
            lstRoleUsers.DataSource = roleUsers.ToArray();
            lstOtherUsers.DataSource = otherUsers;
        }

        private void lstRoles_SelectedIndexChanged(object sender, EventArgs e) { LoadUsers(); }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Moves the selected outside user into the role. The buttons point toward the member
            // list, so "<" adds.
            if (lstOtherUsers.SelectedItem is AppUser user) { roleUsers.DBAdd(user); LoadUsers(); }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lstRoleUsers.SelectedItem is AppUser user) { roleUsers.DBRemove(user); LoadUsers(); }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            if (new frmRolesAdd(WTDP).ShowDialog() == DialogResult.OK) LoadRoles();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (SelectedRole == null) return;
            // Deletes the role itself, not only its user links, then rebinds the role list from
            // the database.
            SelectedRole.DBDelete();
            LoadRoles();
        }

        private void btnClose_Click(object sender, EventArgs e) { this.Close(); }

        private Button NewButton(string text, int x, int y, EventHandler click)
        {
            // Every button gets the same size and the "/T" tag the other controls of these forms
            // carry.
            Button b = new Button { Text = text, Tag = "/T", Location = new System.Drawing.Point(x, y), Size = new System.Drawing.Size(75, 23), UseVisualStyleBackColor = true };
            b.Click += click;
            Controls.Add(b);
            return b;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.lstRoles = new ListBox { Name = "lstRoles", DisplayMember = "DisplayName", Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(150, 212) };
            this.lstRoles.SelectedIndexChanged += new EventHandler(this.lstRoles_SelectedIndexChanged);
            this.lstRoleUsers = new ListBox { Name = "lstRoleUsers", DisplayMember = "Name", Location = new System.Drawing.Point(180, 12), Size = new System.Drawing.Size(150, 212) };
            this.lstOtherUsers = new ListBox { Name = "lstOtherUsers", DisplayMember = "Name", Location = new System.Drawing.Point(430, 12), Size = new System.Drawing.Size(150, 212) };
            this.Controls.AddRange(new Control[] { lstRoles, lstRoleUsers, lstOtherUsers });
            this.btnAdd = NewButton("<", 342, 80, btnAdd_Click);
            this.btnRemove = NewButton(">", 342, 110, btnRemove_Click);
            this.btnNew = NewButton("New", 12, 232, btnNew_Click);
            this.btnDelete = NewButton("Delete", 93, 232, btnDelete_Click);
            this.btnClose = NewButton("Close", 505, 232, btnClose_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 267);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "frmRoles";
            this.Tag = "/T";
            this.Text = "User Roles";
            this.ResumeLayout(false);
        }
    }
}
