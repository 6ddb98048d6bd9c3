/*
 * Holds a filter string and raises a filtering request, with null arguments, only when an
 * assignment changes the stored value.
 */
namespace Datos.WTNT.Controls
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class StringFilterCriteriaSet :FilterCriteriaSet
    {
        private string _Filter;

        public string Filter
        {
            get { return _Filter; }
            set { if (this._Filter != value) { this._Filter = value; this.OnFilteringRequested(null); } }
        }
    }
}
