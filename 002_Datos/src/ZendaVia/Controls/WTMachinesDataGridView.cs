/*
 * Sets up a grid that lists machines sorted by name, using a query set in the constructor; it can
 * report the selected machine number, or 0 when nothing is selected, and can move the selection to
 * a given machine.
 */
using Datos.WTNT.Controls;
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Datos.ZendaVia.Controls
{
  [ComVisible(false)]
  public class WTMachinesDataGridView : WTDGVCriteriaSetDataGridView
  {
    private const string GenericMachinesQuery = @"SELECT Nr, Name, Rem, DisableTools, DisableToolLists FROM Machines ORDER BY Name;";
    private static readonly Datos.WTNT.Util.Logger log = Datos.WTNT.Util.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    public int CurrentMachineNr {
      get {
        if (!IsItemSelected()) {
          return 0;
        }

        return Convert.ToInt32(SelectedValue);
      }
    }

    #region Public constructors
    public WTMachinesDataGridView()
    {
      SQL = GenericMachinesQuery;
    }
    #endregion

    public void SelectMachineInList(int machineNr)
    {
      // The loop does not stop at a match, so with duplicate Nr values the last matching row ends
      // up current; with no match the current cell stays as it was.
      foreach (DataGridViewRow row in Rows)
      {
        // Assumes each row is bound to a DataRowView with an integer Nr column.
        if ((int)(row.DataBoundItem as DataRowView)["Nr"] == machineNr)
        {
          // Uses a visible column because WinForms rejects an invisible cell as CurrentCell.
          CurrentCell = row.Cells[GetFirstVisibleColIndex()];
        }
      }
    }
  }
}
