/*
 * A data grid view keeps a filter string, and each change reruns Filter with the row predicate and
 * stores its result in Counter.
 */
using System.Windows.Forms;
using Datos.WTNT.Controls;

namespace Datos.WTNT.Controls
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class WTStringFilteredDataGridView : WTDataBoundDataGridView, IStringFiltered
    {
        private string _filter;
        public virtual string filter {
            get { return _filter; }
            set { if (_filter != value) { _filter = value; Counter = Filter(rowVisible); } }
        }
        /// <summary>
        /// The backing field starts null, so assigning "" counts as a change and runs a first
        /// Filter pass at construction.
        /// </summary>
        public WTStringFilteredDataGridView() { filter = ""; }
        /// <summary>
        /// The base predicate shows every row.
        /// </summary>
        virtual protected bool rowVisible(DataGridViewRow dgr) { return true;}

    }
}
