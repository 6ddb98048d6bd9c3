namespace Datos.WTNT.Controls
{
    /// <summary>The criteria set of a WTDGVCriteriaSetDataGridView (the rows the user selects from).</summary>
    public class DGVSelectionCriteriaSet : FilterCriteriaSet
    {
    }
}
