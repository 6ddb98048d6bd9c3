/*
 * Lets the user edit the rights of each role. The constructor loads every right into the checked
 * list and the roles into the list box. Selecting a role ticks the rights it holds, and ticking or
 * unticking an item adds or removes that right for the role in the database.
 */
using System;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia
{
    ///<summary>
    /// Role Rights of frmAppUsers: the roles and all rights, the rights of the selected role checked; a check adds, an uncheck removes the role-right link.
    ///</summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class frmRoleRights : ZendaViaForm
    {
        private ListBox lstRoles;
        private CheckedListBox clbRights;
        private Button btnClose;
        private EntitiesList<AppUserRight> allRights;
        /// <summary>
        /// Set while lstRoles_SelectedIndexChanged ticks the boxes itself, so clbRights_ItemCheck
        /// ignores those checks and writes nothing to the database.
        /// </summary>
        private bool filling;

        public frmRoleRights(WTDataProvider wtdp) : base(wtdp)
        {
            InitializeComponent();
            allRights = new EntitiesList<AppUserRight>(WTDP);
            allRights.Load();
            // Items are added in the order of allRights, so item index i in clbRights stands for
            // allRights[i], and both handlers rely on this.
            foreach (AppUserRight right in allRights) clbRights.Items.Add(right.Name);
            AppRoles roles = new AppRoles(WTDP);
            roles.Load();
            lstRoles.DataSource = roles;
        }

        private AppUserRole SelectedRole { get { return lstRoles.SelectedItem as AppUserRole; } }

        private void lstRoles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedRole == null) return;
            filling = true;
            for (int i = 0; i < allRights.Count; i++)
                clbRights.SetItemChecked(i, SelectedRole.AppUserRights.GetItemById(allRights[i].AppRightId) != null);
            filling = false;
        }

        private void clbRights_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (filling || SelectedRole == null) return;
            AppUserRights rights = SelectedRole.AppUserRights;
            // ItemCheck fires before the box changes, so e.NewValue is the state being set. An
            // uncheck finds the role's own link by right id to remove it.
            if (e.NewValue == CheckState.Checked) rights.DBAdd(allRights[e.Index]);
            else rights.DBRemove(rights.GetItemById(allRights[e.Index].AppRightId));
        }

        private void btnClose_Click(object sender, EventArgs e) { this.Close(); }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.lstRoles = new ListBox { Name = "lstRoles", DisplayMember = "DisplayName", Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(150, 212) };
            this.lstRoles.SelectedIndexChanged += new EventHandler(this.lstRoles_SelectedIndexChanged);
            this.clbRights = new CheckedListBox { Name = "clbRights", CheckOnClick = true, Location = new System.Drawing.Point(180, 12), Size = new System.Drawing.Size(250, 212) };
            this.clbRights.ItemCheck += new ItemCheckEventHandler(this.clbRights_ItemCheck);
            this.btnClose = new Button { Name = "btnClose", Text = "Close", Tag = "/T", Location = new System.Drawing.Point(355, 232), Size = new System.Drawing.Size(75, 23), UseVisualStyleBackColor = true };
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.Controls.AddRange(new Control[] { lstRoles, clbRights, btnClose });
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(442, 267);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "frmRoleRights";
            this.Tag = "/T";
            this.Text = "Role Rights";
            this.ResumeLayout(false);
        }
    }
}
