/*
 * Sets up a grid that lists groups together with their owner's description and name, sorted by
 * Name1, by giving the query to SQL in the constructor; CurrentGroupID reads the colID cell of the
 * current row, or returns 0 when nothing is selected.
 */
using Datos.WTNT.Controls;
using System;
using System.Runtime.InteropServices;

namespace Datos.ZendaVia.Controls
{
  [ComVisible(false)]
  public class WTGroupsDataGridView : WTDGVCriteriaSetDataGridView
  {
    /// <summary>
    /// The inner join leaves out any group whose OwnerNr matches no Owner row.
    /// </summary>
    private const string GenericGroupsQuery = @"SELECT Groups.ID, Groups.Name1, Groups.Name2, Groups.Rem1, Groups.Rem2, Groups.OwnerNr, Active, UpperGroup, Owner.Description AS OwnerDescription, Owner.OName AS OName FROM Owner INNER JOIN Groups ON Owner.Nr = Groups.OwnerNr ORDER BY Name1;";

    private static readonly Datos.WTNT.Util.Logger log = Datos.WTNT.Util.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    public int CurrentGroupID {
      get {
        if (!IsItemSelected()) {
          return 0;
        }

        return Convert.ToInt32(CurrentRow.Cells["colID"].Value);
      }
    }

    #region Public constructors
    public WTGroupsDataGridView()
    {
      SQL = GenericGroupsQuery;
    }
    #endregion
  }
}
