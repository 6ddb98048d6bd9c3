using System.Runtime.InteropServices;
using Datos.WTNT.Controls;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.Controls;

/// <summary>
/// Lists Machines, returning their Nr as the selected value.
/// </summary>
[ComVisible(false)]
public class MachinesComboBox : CriterionComboBox
{
    /// <summary>
    /// Gets the query to retrieve the machines data to initialize the combobox.
    /// </summary>
    protected virtual string MachinesQuery => "SELECT Nr, Name FROM Machines ORDER BY Name;";

    #region CONSTRUCTORS

    /// <summary>
    /// Constructor.
    /// </summary>
    public MachinesComboBox()
    {
    }
    #endregion

    /// <summary>
    /// Initializes the ComboBox with the data on the machines that are stored in the database.
    /// </summary>
    /// <param name="wtdp"></param>
    public override void LoadData(WTDataProvider wtdp)
    {
        // DisplayMember and ValueMember are set before DataSource, so the binding already knows
        // which columns to show and return when the rows arrive; both names must match the columns
        // selected by MachinesQuery.
        DisplayMember = "Name";
        ValueMember = "Nr";

        // Subclasses change only MachinesQuery, so any override must still return the Nr and Name
        // columns, or the member bindings above will not resolve.
        DataSource = wtdp.OpenDataTable(MachinesQuery);

        // Selection operations are switched on only after the list is bound, so they never run
        // against an empty or half-loaded source.
        AppUserSelectionOperationsEnabled = true;
    }

}

/// <summary>
/// Lists only those machines, which have Tools enabled, returning their Nr as the selected value.
/// </summary>
[ComVisible(false)]
public class ToolsMachinesComboBox : MachinesComboBox
{
    /// <summary>
    /// The SQL query to retrieve only machines with Tools enabled.
    /// </summary>
    protected override string MachinesQuery => "SELECT Nr, Name FROM Machines WHERE NOT DisableTools ORDER BY Name;";
}


/// <summary>
/// Lists only those machines, which have ToolLists enabled, returning their Nr as the selected value.
/// </summary>
[ComVisible(false)]
public class ToolListsMachinesComboBox : MachinesComboBox
{
    /// <summary>
    /// The SQL query to retrieve only machines with ToolLists enabled.
    /// </summary>
    protected override string MachinesQuery => "SELECT Nr, Name FROM Machines WHERE NOT DisableToolLists ORDER BY Name;";
}
