using Datos.ZendaVia.Controls;

namespace Datos.WTToolExport
{
    /// <summary>
    /// The grid of a selection form: its rows come from the query of its criteria set (a
    /// DGVQueryCriteriaSet) each time it is filtered; CurrentNr is the colID of the selected row.
    /// </summary>
    public class WTExportDataGridView : WTDGVMultiQueryDataGridView
    {
    }
}
