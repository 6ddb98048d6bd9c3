/*
 * Dialog that creates a user role from a typed name and description, refusing any name whose
 * normalized form already exists.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Datos.WTNT.Controls;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;
using Datos.ZendaVia.Controls;

namespace Datos.ZendaVia
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class frmRolesAdd : ZendaViaForm
    {
        public frmRolesAdd()
            : base()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            Initialize();
        }

        public frmRolesAdd(WTDataProvider wtdp)
            : base(wtdp)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            Initialize();
        }

        private void Initialize()
        {
            InitializeComponent();

            //
            // Language Messages
            //
            WTLangHelper.AddMsg(MsgId.ExRoleAlreadyExists, "There already exists a User Role stored as \"<1>\"");
         }


        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty name does nothing and the dialog stays open, because btnOK has no
            // DialogResult of its own.
            if (this.txtRoleName.Text != "")
            {
                // Builds the normalized key, so "Shop Floor" becomes "shop_floor" and names that
                // differ only in case, or in spaces versus underscores, count as duplicates.
                string RoleName = txtRoleName.Text.Replace(" ", "_").ToLower();

                if (AppUserRole.GetRoleByName(WTDP, RoleName ) == null)
                {
                    AppUserRole role = new AppUserRole() { 
                        WTDP = this.WTDP, 
                        UserRole = RoleName, 
                        DisplayName = txtRoleName.Text,
                        Description = this.txtDescription.Text,
                        };
                    role.DBInsert();
                    // Closes the dialog with OK only after the insert; the name as typed is kept
                    // as DisplayName.
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show(WTLangHelper.GetMsg(MsgId.ExRoleAlreadyExists).Replace("<1>",RoleName )); 
                }
            }



        }
    }
}
