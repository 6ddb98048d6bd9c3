/*
 * Shows a DataTable in the grid through its DefaultView, narrowing rows with the filter expression
 * of a FilterCriteriaSet. The table is stored by LoadData or PreloadData. When the criteria set
 * raises FilteringRequested, the grid refilters: FilterRows rebinds to the view, applies the
 * RowFilter and an optional sort, and records the visible row count in Counter.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Datos.WTNT.Util;
using System.Reflection;
namespace Datos.WTNT.Controls
{
    [
        System.Runtime.InteropServices.ComVisible(false)
    ]
    public class WTDVDataGridView : WTDataBoundDataGridViewBase
    {

        #region " Variables "

        /// hold a managed reference to the current DataView 
        protected virtual DataView DV { get; set; }

        /// <summary>
        /// Reads the grid's DataSource back as a DataView, which yields null while the source is
        /// unset or of another type. Writing it rebinds the grid.
        /// </summary>
        protected virtual DataView DS
        {
            get { return DataSource as DataView; }
            set { DataSource = value; }
        }

        /// <summary>
        /// This is the full set of data to be filtered.
        /// </summary>
        public virtual DataTable DT
        {
            get { return _DT; }
            set
            {
                // The reference check makes reassigning the same table a no-op, so DV keeps the
                // view it already holds.
                if (!ReferenceEquals(_DT, value))
                {
                    _DT = value;
                    if (value == null)
                    {
                        DV = null;
                    }
                    else
                    {
                        // Only DV changes here. The grid is not rebound until LoadData or
                        // FilterRows copies DV into DS.
                        DV = _DT.DefaultView;
                    }
                }
            }
        }
        private DataTable _DT;

        /// <summary>
        /// Looks at all available criteria to filter the DT with.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public virtual FilterCriteriaSet CriteriaSet { get; set; }

        /// <summary>
        /// The sort expression applied to the filtered view.
        /// </summary>
        public virtual string SortBy { get; set; }

        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region " Methods "

        /// <summary>
        /// Initializes a new instance of the <see cref="WTDVDataGridView">WTDataGridView</see> class.
        /// </summary>
        public WTDVDataGridView() : base()
        {
            this.ColumnHeadersVisible = true;
            MultiSelect = false;
            this.SortBy = "";
            this.InitializeInstance();
        }

        private void InitializeInstance()
        {
            this.InitializeInstance(new FilterCriteriaSet());
        }

        protected void InitializeInstance(FilterCriteriaSet criteriaSet)
        {
            CriteriaSet = criteriaSet;
            CriteriaSet.FilteringRequested += CriteriaSet_FilteringRequested;
        }

        protected virtual void CriteriaSet_FilteringRequested(object sender, EventArgs e)
        {
            this.Counter = Filter(new Predicate<DataGridViewRow>(rowVisible));
        }
        protected virtual bool rowVisible(DataGridViewRow dgr)
        {
            return true;
        }

        #endregion
        #region " Overrides "

        /// <summary>
        /// Filters the rows by setting the RowFilter expression.
        /// </summary>
        protected override int FilterRows(Predicate<DataGridViewRow> rowVisible)
        {
            // While filtering is suspended, the last count is returned and the view is left as it
            // is.
            if (!this.DataFilterSuspended)
            {
                // Rebinding to DV first makes the filter and sort below act on the current table's
                // view. With no table loaded, the count resets to zero.
                DS = DV;
                if (DS == null)
                {
                    Counter = 0;
                    return Counter;
                }

                // The position hooks bracket both the filter and the sort, so a subclass can keep
                // its current row across the change.
                this.SaveDataListPosition();
                log.Debug("Filtering data using expression:'{0}'", CriteriaSet.DataViewFilter);
                OnFiltering();
                SetRowFilter(CriteriaSet.DataViewFilter);
                if (this.SortBy.Length > 0)
                    DS.Sort = this.SortBy;
                this.RestoreDataListPosition();
                // For example, a 50-row table whose filter matches 12 rows leaves Counter at 12.
                Counter = DS.Count;
                log.Debug("Filtered {0} rows", Counter);
                return Counter;
            }
            return Counter;

        }

        public void SetRowFilter(string rowFilter)
        {
            // DataView rejects a malformed filter expression with an exception, which is rewrapped
            // here with the expression text. With no view bound, the call does nothing.
            try
            {
                if (DS != null)
                {
                    DS.RowFilter = rowFilter;
                }
            }
            catch (Exception ex)
            {
                throw new WTDataException(string.Format("Error while setting RowFilter for DataView: '{0}'", rowFilter), ex);
            }

        }
        protected virtual void SaveDataListPosition()
        {
        }
        protected virtual void RestoreDataListPosition()
        {
        }

        /// <summary>
        /// Synchronizes the <see cref="DataTable">DataTable</see> with the grid.
        /// </summary>
        /// <param name="dt">The datatable returned from the database</param>
        public virtual void LoadData(DataTable dt)
        {
            DT = dt;
            DS = DV;
            // The count already reflects any RowFilter left on the table's DefaultView. A null
            // table gives 0.
            this.Counter = (this.DV != null) ? DV.Count : 0;

        }

        public virtual void PreloadData(DataTable dt)
        {
            // Stores the table and its view without rebinding the grid or updating Counter, so the
            // rows appear on the next filter.
            DT = dt;
        }
        #endregion
    }
}
