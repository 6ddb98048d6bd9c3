/*
 * Provides grid views whose rows come from running an SQL query, plus criteria sets that build
 * that query. Each criteria set's Query property picks a query template from the criteria that
 * hold values, then fills the template's {0} slot with either the base class's query or its
 * DataViewFilter. When the grid filters, FilterRows clears the current data and reads
 * CriteriaSet's Query. It opens a DataTable for that text through the default data provider, then
 * reapplies the sort and restores the list position. Subclasses of the grid add read-only
 * accessors that return the selected row's key as an integer.
 */
using System;
using Datos.WTNT.Util;
using Datos.WTNT.Controls;
using System.Reflection;
using System.Windows.Forms;

namespace Datos.ZendaVia.Controls
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTDGVMultiQueryDataGridView : Datos.WTNT.Controls.WTDGVCriteriaSetDataGridView
    {
        private static readonly Logger log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public WTDGVMultiQueryDataGridView()
        {
        }

        protected override int FilterRows(Predicate<DataGridViewRow> rowVisible)
        {
            // Take the current row count first, so that a call made while filtering is suspended
            // still returns the size of the data already loaded. If DS is null, the count is 0.
            Counter = DS != null ? DS.Count : 0;
            if (!DataFilterSuspended)
            {
                // Drop the old data source before reloading, so the grid does not keep showing
                // stale rows while the new query runs.
                DS = null;
                SaveDataListPosition();
                OnFiltering();
                // The SQL text comes from the criteria set's Query override, so the criteria set
                // attached to the grid decides which template is run.
                LoadData((CriteriaSet as DGVQueryCriteriaSet).Query);
                // The reloaded DS does not keep the earlier sort, so SortBy is applied again
                // whenever it is not empty.
                if (SortBy.Length > 0) DS.Sort = SortBy;
                // Restored only after the sort, so the saved position is looked up in the final
                // row order.
                RestoreDataListPosition();
                Counter = DS.Count;
                log.Debug("Filtered {0} rows", Counter);
            }
            return Counter;
        }

        /// <summary>
        /// Runs the query on the default data provider's instance and passes the resulting
        /// DataTable to the LoadData overload that takes a table.
        /// </summary>
        public virtual void LoadData(string query)
        {
            LoadData(WTNT.Util.WTDataProvider.GetDefaultInstance().OpenDataTable(query));
        }

        /// <summary>
        /// Does nothing, so loading through a provider has no effect on these grids. Rows arrive
        /// only through the query path that FilterRows drives.
        /// </summary>
        public override void LoadData(WTNT.Util.WTDataProvider wtdp)
        {
            return;
        }

    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTToolListsDataGridView : WTDGVMultiQueryDataGridView
    {
        public int CurrentToolListNr
        {
            // Returns 0 when no item is selected. Otherwise it converts the selected row's colID
            // cell to an int.
            get { return !IsItemSelected() ? 0 : Convert.ToInt32(this.CurrentRow.Cells["colID"].Value); }
        }

    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class ToolListsCriteriaSet : Datos.WTNT.Controls.DGVQueryCriteriaSet
    {
        public override string Query
        {
            get
            {
                // The base query text is inserted at the {0} placeholder of the tool-list
                // template.
                return string.Format(Datos.ZendaVia.Controls.Search.SQLQueries.ToolLists, base.Query);
            }
        }

    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class ToolListsForActiveToolCriteriaSet : Datos.WTNT.Controls.DGVQueryCriteriaSet
    {
        public override string Query
        {
            get
            {
                // A non-empty DataViewFilter is inserted with a leading space. An empty one
                // inserts nothing, which leaves the template unchanged.
                return string.Format(Datos.ZendaVia.Controls.Search.SQLQueries.ToolListsForActiveTool,
                    DataViewFilter.Length > 0 ? " " + DataViewFilter : "");
            }
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class ToolListSelectionCriteriaSet : Datos.WTNT.Controls.DGVQueryCriteriaSet
    {
        private static readonly Logger log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public override string Query
        {
            get
            {
                // RCState counts only when it is both present and has a value. A criterion that is
                // present but empty behaves as if it were absent.
                bool withRC = this.Contains("RCState") ? this["RCState"].HasValue : false;
                string querypattern;
                if (withRC)
                {
                    log.Debug("Searching TL by RC");
                    querypattern = Datos.ZendaVia.Controls.Search.SQLQueries.ToolListsByRCState;
                }
                else
                {
                    log.Debug("Searching TL without RC");
                    querypattern = Datos.ZendaVia.Controls.Search.SQLQueries.ToolLists;
                }
                return string.Format(querypattern, base.Query);
            }
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTToolsDataGridView : WTDGVMultiQueryDataGridView
    {
        public int CurrentToolNr
        {
            // Returns 0 when nothing is selected. Otherwise it returns the selected row's colNr
            // cell as an int.
            get { return !IsItemSelected() ? 0 : Convert.ToInt32(this.CurrentRow.Cells["colNr"].Value); }
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class ToolSelectionCriteriaSet : Datos.WTNT.Controls.DGVQueryCriteriaSet
    {
        private static readonly Logger log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public override string Query
        {
            get
            {
                // RCState and MatClassNr each count only when present and holding a value. This
                // gives four combinations, and each maps to its own template below.
                bool withRC = this.Contains("RCState") ? this["RCState"].HasValue : false;
                bool withMatClass = this.Contains("MatClassNr") ? this["MatClassNr"].HasValue : false;

                string querypattern;
                // The combined case is checked first. Otherwise a set with both values would match
                // the single-criterion branches.
                if (withRC && withMatClass)
                {
                    log.Debug("Searching by RC & MatClass");
                    querypattern = Datos.ZendaVia.Controls.Search.SQLQueries.ToolsByMatClassAndRCState;
                }
                else if (withRC)
                {
                    log.Debug("Searching by RC");
                    querypattern = Datos.ZendaVia.Controls.Search.SQLQueries.ToolsByRCState;
                }
                else if (withMatClass)
                {
                    log.Debug("Searching by MatClass");
                    querypattern = Datos.ZendaVia.Controls.Search.SQLQueries.ToolsByMatClass;
                }
                else
                {
                    log.Debug("Searching without RC and MatClass");
                    querypattern = Datos.ZendaVia.Controls.Search.SQLQueries.Tools;
                }
                return string.Format(querypattern, base.Query);
            }
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class ToolForActivePartCriteriaSet : Datos.WTNT.Controls.DGVQueryCriteriaSet
    {
        public override string Query
        {
            get
            {
                return string.Format(Datos.ZendaVia.Controls.Search.SQLQueries.ToolsForActivePart,
                    DataViewFilter.Length > 0 ? " " + DataViewFilter : "");
            }
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTPartsDataGridView : WTDGVMultiQueryDataGridView
    {

        public int CurrentPartID
        {
            // Returns 0 when nothing is selected. Otherwise it returns the colID cell of the
            // current row as an int.
            get { return !IsItemSelected() ? 0 : Convert.ToInt32(this.CurrentRow.Cells["colID"].Value); }
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class PartSelectionCriteriaSet : Datos.WTNT.Controls.DGVQueryCriteriaSet
    {
        public override string Query
        {
            // Fills the parts template's {0} slot with the base query.
            get { return string.Format(Datos.ZendaVia.Controls.Search.SQLQueries.Parts, base.Query); }
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class PartByGroupCriteriaSet : Datos.WTNT.Controls.DGVQueryCriteriaSet
    {

        private static readonly Logger log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public override string Query
        {
            get
            {
                bool withRC = this.Contains("RCState") ? this["RCState"].HasValue : false;
                bool withAccount = this.Contains("AccountNr") ? this["AccountNr"].HasValue : false;
                // An absent AccountTypeNr counts as 0. Only the value 1 selects the on-stock
                // templates, so 0 or any other value leads to the not-on-stock ones.
                int accounttype = !this.Contains("AccountTypeNr") ? 0 : (this["AccountTypeNr"] as IntValueCriterion).Value;
                string querypattern;
                // For example, RCState and AccountNr both set with AccountTypeNr 1 gives
                // PartsOfGroupByRCAndOnStock. The same set with AccountTypeNr absent gives
                // PartsOfGroupByRCAndNotOnStock.
                if (withRC)
                {
                    if (withAccount)
                    {
                        if (accounttype == 1) // on stock
                            querypattern = Datos.ZendaVia.Controls.Search.SQLQueries.PartsOfGroupByRCAndOnStock;
                        else // not on stock
                            querypattern = Datos.ZendaVia.Controls.Search.SQLQueries.PartsOfGroupByRCAndNotOnStock;
                    }
                    else // no account
                    {
                        // Without an account value, AccountTypeNr is ignored.
                        querypattern = Datos.ZendaVia.Controls.Search.SQLQueries.PartsOfGroupByRCAndAllAccounts;
                    }
                }
                else
                {
                    if (withAccount)
                    {
                        if (accounttype == 1) // on stock
                            querypattern = Datos.ZendaVia.Controls.Search.SQLQueries.PartsOfGroupByNoRCAndOnStock;
                        else // not on stock
                            querypattern = Datos.ZendaVia.Controls.Search.SQLQueries.PartsOfGroupByNoRCAndNotOnStock;
                    }
                    else // no account
                    {
                        // With neither RCState nor an account value, the owner-parts template is
                        // used.
                        querypattern = Datos.ZendaVia.Controls.Search.SQLQueries.PartsOfOwner;
                    }
                }

                return string.Format(querypattern, base.Query);
            }
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class MachinesForToolsCriteriaSet : Datos.WTNT.Controls.DGVQueryCriteriaSet
    {
        public override string Query
        {
            get
            {
                // The filter is joined with a leading " AND ", unlike the single space used by the
                // other filter-based sets. An empty filter adds nothing.
                return string.Format(Datos.ZendaVia.Controls.Search.SQLQueries.MachinesForTools,
                   DataViewFilter.Length > 0 ? " AND " + DataViewFilter : "");
            }
        }
    }
}
