/*
 * Fills a combo box with only the machines that the logged-in user reaches through roles. The user
 * is read from ZendaViaApplication.appUser on each call, and each machine is shown as "Name -
 * Descript" and valued by Nr.
 */
using System.Windows.Forms;

using Datos.WTNT.Controls;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.Controls
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class NCMachinesComboBox : CriterionComboBox
    {
        #region Constantes

        /// <summary>
        /// Access SQL: the bracketed derived table joins the user's role links to the role
        /// machines, and its GROUP BY yields each machine number once even when several roles grant
        /// it. {0} takes the user id, and no ORDER BY is given.
        /// </summary>
        private const string NCMachineQuery =
            "SELECT NCMachines.Nr, NCMachines.Name & ' - ' & NCMachines.Descript AS MachineName FROM NCMachines " +
            "INNER JOIN [SELECT NCRoleMachines.NCMachineNr FROM (AppUserRoles " +
            "INNER JOIN NCRoleMachines ON AppUserRoles.UserRoleId = NCRoleMachines.UserRoleId) " +
            "INNER JOIN AppUserRoleLinks ON AppUserRoles.UserRoleId = AppUserRoleLinks.UserRoleId " +
		    "WHERE (((AppUserRoleLinks.AppUserId)={0})) GROUP BY NCRoleMachines.NCMachineNr]. " +
            "AS AppUserMachines ON NCMachines.Nr = AppUserMachines.NCMachineNr;";

        #endregion Constantes


        #region Constructores

        public NCMachinesComboBox()
        {
        }

        #endregion Constructores

        #region Metodos Publicos

        public override void LoadData(WTDataProvider wtdp)
        {
            // Establecemos los datos de la comboBox
            //
            DisplayMember = "MachineName";
            ValueMember = "Nr";
            DataSource = wtdp.OpenDataTable(string.Format(NCMachineQuery, ZendaViaApplication.appUser.AppUserId));

            AppUserSelectionOperationsEnabled = true;

        }

        #endregion Metodos Publicos

    }

}
