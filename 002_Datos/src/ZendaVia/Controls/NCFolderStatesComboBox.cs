/*
 * Fills a combo box with folder states from NCFolderStati, showing Descript and valued by Nr.
 */
using System.Windows.Forms;

using Datos.WTNT.Controls;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.Controls
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class NCFolderStatesComboBox : CriterionComboBox
    {
        #region Constantes

        /// <summary>
        /// Sorted by the Pos column rather than by text, so the list follows the stored order of
        /// the states, not alphabetical order.
        /// </summary>
        private const string NCFolderStatesQuery = "SELECT Nr, Descript FROM NCFolderStati ORDER BY Pos;";

        #endregion Constantes

        #region Constructores

        public NCFolderStatesComboBox()
        {
        }

        #endregion Constructores

        #region Metodos Publicos

        public override void LoadData(WTDataProvider wtdp)
        {
            // Establecemos los datos de la comboBox
            //
            DisplayMember = "Descript";
            ValueMember = "Nr";
            DataSource = wtdp.OpenDataTable(NCFolderStatesQuery);

            // Enabled after binding, as in the classes box.
            AppUserSelectionOperationsEnabled = true;

        }

        #endregion Metodos Publicos

    }

}
