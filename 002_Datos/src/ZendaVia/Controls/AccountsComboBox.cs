/*
 * Fills a combo box with every row of the Accounts table, shown by Caption, valued by Nr and
 * sorted by Caption.
 */
using System.Windows.Forms;

using Datos.WTNT.Controls;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.Controls
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class AccountsComboBox : CriterionComboBox
    {
        #region Constantes

        private const string AccountsQuery = "SELECT Nr, Caption, AccountTypeNr FROM Accounts ORDER BY Caption;";

        #endregion Constantes

        #region Constructores

        public AccountsComboBox()
        {
        }

        #endregion Constructores

        #region Metodos Publicos

        public override void LoadData(WTDataProvider wtdp)
        {
            // Establecemos los datos de la comboBox
            //
            DisplayMember = "Caption";
            ValueMember = "Nr";
            // The display and value members are set first so the table binds with them;
            // AccountTypeNr stays in the table but is neither shown nor used as the value.
            DataSource = wtdp.OpenDataTable(AccountsQuery);
        }

        #endregion Metodos Publicos

    }

}
