using System.Runtime.InteropServices;
using Datos.WTNT.Controls;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.Controls;

/// <summary>
/// Lists RCStates, returning their ID as the selected value.
/// </summary>
[ComVisible(false)]
public class StatesComboBox : CriterionComboBox
{
    /// <summary>
    /// How to get the initialization data (SQL query).
    /// </summary>
    protected virtual string RCStatesQuery => "SELECT ID, Name FROM RCStates ORDER BY ID;";

    #region CONSTRUCTORS

    /// <summary>
    /// Constructor.
    /// </summary>
    public StatesComboBox()
    {
    }

    #endregion

    /// <summary>
    /// Populates de ComboBox with the data in RCStates.
    /// </summary>
    /// <param name="wtdp"></param>
    public override void LoadData(WTDataProvider wtdp)
    {
        // The column names must match those selected by RCStatesQuery; they are set before
        // DataSource so the binding can use them at once.
        DisplayMember = "Name";
        ValueMember = "ID";

        // Rows are ordered by ID, not by Name, so the list follows the state order.
        DataSource = wtdp.OpenDataTable(RCStatesQuery);

        AppUserSelectionOperationsEnabled = true;
    }
}
