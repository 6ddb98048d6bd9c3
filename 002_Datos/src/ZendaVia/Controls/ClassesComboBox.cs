/*
 * Fills a combo box with the Classes table, showing Name, using Nr as the value and sorting by
 * Name.
 */
using System.Windows.Forms;
using Datos.WTNT.Controls;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.Controls
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ClassesComboBox : CriterionComboBox
    {

        #region Constantes

        private const string ClassesQuery = "SELECT Nr, Name FROM Classes ORDER BY Name;";

        #endregion Constantes

        #region Constructores

        public ClassesComboBox()
        {
        }

        #endregion Constructores

        #region Metodos Publicos

        public override void LoadData(WTDataProvider wtdp)
        {
            // Establecemos los datos de la comboBox
            //
            DisplayMember = "Name";
            ValueMember = "Nr";
            DataSource = wtdp.OpenDataTable(ClassesQuery);

            // The base-class flag is switched on after the table is bound; AccountsComboBox and
            // CatalogsComboBox never set it in LoadData.
            AppUserSelectionOperationsEnabled = true;

        }

        #endregion Metodos Publicos

    }

}
