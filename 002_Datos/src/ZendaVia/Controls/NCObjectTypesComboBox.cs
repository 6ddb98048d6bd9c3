/*
 * Fills a combo box with the object types granted to the current user through roles, sorted by
 * Caption. It also keeps a map from type number to InternalServerType, so the current selection
 * can be checked without another query.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Datos.WTNT.Controls;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.Controls
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class NCObjectTypesComboBox : CriterionComboBox
    {

        #region Constantes

        /// <summary>
        /// The derived table's GROUP BY gives each type number once, which the later ToDictionary
        /// needs, because a repeated key would throw.
        /// </summary>
        private const string NCObjectTypesQuery =
            "SELECT NCObjectTypes.Nr AS NCObjectTypesNr, NCObjectTypes.Caption & ' - ' & NCObjectTypes.Descript AS TypeName, InternalServerType " +
            "FROM NCObjectTypes INNER JOIN [SELECT NCRoleObjectTypes.NCObjectTypeNr FROM (AppUserRoles " +
            "INNER JOIN NCRoleObjectTypes ON AppUserRoles.UserRoleId = NCRoleObjectTypes.UserRoleId) " +
            "INNER JOIN AppUserRoleLinks ON AppUserRoles.UserRoleId = AppUserRoleLinks.UserRoleId " +
            "WHERE (((AppUserRoleLinks.AppUserId)={0})) GROUP BY NCRoleObjectTypes.NCObjectTypeNr]. " +
            "AS AppUserObjectTypes ON NCObjectTypes.Nr = AppUserObjectTypes.NCObjectTypeNr ORDER BY NCObjectTypes.Caption;";

        #endregion Constantes

        #region Atributos

        /// <summary>
        /// Built in LoadData and null until then.
        /// </summary>
        private Dictionary<int, short> InternalType;

        #endregion Atributos

        #region Constructores

        public NCObjectTypesComboBox()
        {
        }

        #endregion Constructores

        #region Metodos Publicos

        public override void LoadData(WTDataProvider wtdp)
        {
            // Establecemos los datos de la comboBox
            //
            DisplayMember = "TypeName";
            ValueMember = "NCObjectTypesNr";
            DataSource = wtdp.OpenDataTable(string.Format(NCObjectTypesQuery, ZendaViaApplication.appUser.AppUserId));
            
            // Inicializamos la estructura de internal types
            InternalType = (DataSource as DataTable).AsEnumerable().ToDictionary(row => row.Field<int>("NCObjectTypesNr"), row => row.Field<short>("InternalServerType"));

        }

        #endregion Metodos Publicos

        #region Propiedades

        public bool ToolListTypeIsSelected
        {
            // LoadData must run first and an item must be selected, or the lookup or the cast of
            // SelectedValue throws; the result is true only when the mapped value equals 2.
            get { return this.InternalType[(int)this.SelectedValue] == 2; }
        }

        #endregion
    }

}
