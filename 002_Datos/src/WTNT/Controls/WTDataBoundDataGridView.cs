/*
 * A data-bound grid without column headers whose selected entity is the object bound to the first
 * selected row.
 */
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.WTNT.Controls;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Controls
{    
    /// <summary>
    /// This is some generic implementation of WTDataGridView supporting data binding
    /// </summary>    
    [ComVisible(false)]
    public class WTDataBoundDataGridView : WTDataBoundDataGridViewBase
    {
        public WTDataBoundDataGridView()
        {
            ColumnHeadersVisible = false;
        }

        public virtual WTDataBound SelectedWTDataBoundEntity
        {
            get 
            {
                // Null when no row is selected, and the explicit cast throws InvalidCastException
                // if the bound item is not a WTDataBound.
                if (SelectedRows.Count > 0) { return (WTDataBound)SelectedRows[0].DataBoundItem; }
                return null;
            }
        }
    }
}
