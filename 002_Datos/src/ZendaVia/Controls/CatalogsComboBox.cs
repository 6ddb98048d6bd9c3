/*
 * Fills a combo box with Owner rows, shown by a computed Name and valued by Nr under the alias
 * OwnerNr.
 */
using System.Windows.Forms;
using Datos.WTNT.Controls;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.Controls
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CatalogsComboBox : CriterionComboBox
    {

        #region Constantes

        /// <summary>
        /// Access SQL: for the owner with Nr 0 a leading space is put before OName, in both Name
        /// and the sort key, which places it ahead of names that begin with letters.
        /// </summary>
        private const string CatalogsQuery = "SELECT Owner.Nr AS OwnerNr, IIf([Owner]![Nr]=0,\" \" & [OName],[OName]) AS Name FROM Owner ORDER BY IIf([Owner]![Nr]=0,\" \" & [OName],[OName]);";
        #endregion Constantes

        #region Constructores

        /// <summary>
        /// Constructor
        /// </summary>
        public CatalogsComboBox()
        {
        }

        #endregion Constructores

        #region Metodos Publicos

        public override void LoadData(WTDataProvider wtdp)
        {
            // Establecemos los datos de la comboBox
            //
            DisplayMember = "Name";
            ValueMember = "OwnerNr";
            DataSource = wtdp.OpenDataTable(CatalogsQuery);
        }

        #endregion Metodos Publicos

    }

}
