/*
 * Turns the inherited DataViewFilter into an SQL WHERE clause, so the same criteria that filter a
 * grid view can also restrict a database query.
 */
using Datos.WTNT.Controls;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Controls
{    
    [ComVisible(false)]
    public class DGVQueryCriteriaSet : DGVSelectionCriteriaSet
    {
        #region public properties
        public virtual string Query
        {
            get
            {
                // An empty filter yields an empty string, so callers can always append Query
                // without getting a bare WHERE.
                if (DataViewFilter.Length > 0)
                {
                    return " WHERE " + DataViewFilter;
                }
                else
                {
                    return "";
                }
            }
        }
        #endregion public properties
    }
}
