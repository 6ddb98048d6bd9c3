/*
 * Extends the standard grid with row filtering by predicate, optional filter headers on every
 * column, and a visible-row counter. Filter runs FilterRows inside a waiting cursor and suspended
 * layout, raises Filtering before rows are touched and FilteringCompleted after, and times the
 * pass against a one-second threshold. Counter is set by the parameterless Filter and reset to
 * zero whenever the data source changes. AutoFilter is applied once a data source exists, and
 * re-applied when the binding context changes, so setting it before binding still takes effect
 * later.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Datos.WTNT.Controls;
using Datos.WTNT.Util;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Datos.WTNT.Controls
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [Designer(typeof(System.Windows.Forms.Design.ControlDesigner))]
    public class WTDataGridView : System.Windows.Forms.DataGridView
    {

        #region Properties
        // -----------------  Counter -----------------
        private int _Counter = 0;
        /// <summary>
        /// Holds the last count stored by the parameterless Filter; Filter with a predicate returns
        /// its count without storing it here.
        /// </summary>
        public int Counter
        {
            get
            {
                //numero de filas visibles actuales
                return _Counter;
            }

            set
            {
                // CounterChanged fires only on a real change, so the constructor's assignment of 0
                // over the initial 0 raises nothing.
                if (_Counter != value)
                {
                    _Counter = value;
                    OnCounterChanged();
                }
            }
        }

        // -----------------  AutoFilter -----------------
        private bool _AutoFilter = false;
        public bool AutoFilter
        {
            get
            {
                return _AutoFilter;
            }
            // The field is stored before the DataSource check, so a value set on an unbound grid
            // is kept and applied later when BindingContextChanged reassigns it.
            set
            {
                string cap = string.Empty;

                _AutoFilter = value;
                if (DataSource == null)
                {
                    return;
                }

                if (AutoFilter)
                {
                    //convertir cada columna en WTDataGridViewAFColumnHeaderCell
                    foreach (DataGridViewColumn c in this.Columns)
                    {
                        // The style is set on the existing header cell before that cell is passed
                        // to the new filter header's constructor.
                        c.HeaderCell.Style.WrapMode = DataGridViewTriState.False;
                        c.HeaderCell = new WTDataGridViewAFColumnHeaderCell(c.HeaderCell);

                    }
                }
                else
                {
                    foreach (DataGridViewColumn c in this.Columns)
                    {
                        // HeaderText is read and written through the column's header cell, so it
                        // is saved before the cell is replaced and restored afterwards; otherwise
                        // the new plain header would show no caption.
                        cap = c.HeaderText;
                        c.HeaderCell = new DataGridViewColumnHeaderCell();
                        c.HeaderCell.Style.WrapMode = DataGridViewTriState.False;
                        c.HeaderText = cap;
                    }

                    // Turning the filter headers off also clears any filter they applied, so no
                    // hidden rows stay behind without a header to clear them.
                    if (DataFiltered)
                    {
                        WTDataGridViewAFColumnHeaderCell.RemoveFilter(this);
                    }

                }

            }

        }

        private bool _DataFiltered = false;
        //para saber si el grid está filtrado externamente
        public bool DataFiltered
        {
            get { return _DataFiltered; }
            private set { _DataFiltered = value; }
        }

        #endregion

        #region LowPerformanceMode

        /// <summary>
        /// Starts as true here and again in the constructor, and OnLowPerformanceDetected returns
        /// at once while it is true, so LowPerformanceDetected can be raised only after a caller
        /// sets this to false.
        /// </summary>
        public bool IsLowPerformanceMode = true;

        //chequeo del tiempo de filtrado
        protected const long FILTERING_TIME_THRESHOLD = 1000; //msecs
        private Datos.WTNT.Util.WTStopWatch sw;

        public event EventHandler LowPerformanceDetected;
        protected virtual void OnLowPerformanceDetected()
        {
            if (IsLowPerformanceMode) return; //solo la primera vez

            // The flag is set only when someone is subscribed, so with no handler a later slow
            // filter is still checked again.
            if ((LowPerformanceDetected != null))
            {
                IsLowPerformanceMode = true;
                LowPerformanceDetected(this, null);
            }
        }

        #endregion

        #region Events

        public event EventHandler FilteringCompleted;
        protected virtual void OnFilteringCompleted()
        {
            if ((FilteringCompleted != null))
            {
                FilteringCompleted(this, null);
            }
        }

        public event EventHandler CounterChanged;
        protected virtual void OnCounterChanged()
        {
            if ((CounterChanged != null))
            {
                CounterChanged(this, null);
            }
        }

        #endregion

        #region Constructor
        public WTDataGridView() : base()
        {
            // Together with the field initializer, this leaves the low-performance check blocked
            // until a caller sets IsLowPerformanceMode to false.
            IsLowPerformanceMode = true;
            Counter = 0;

            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.BackgroundColor = System.Drawing.SystemColors.Window;
            this.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
            this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DefaultCellStyle = new WTDataGridViewCellStyle();
            this.RowHeadersVisible = false;
            this.RowsDefaultCellStyle = new WTDataGridViewCellStyle();
            this.RowTemplate.Height = 16;
            this.RowTemplate.Resizable = DataGridViewTriState.False;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.ShowCellToolTips = false;

            // Runs after the default appearance is set, and attaches the binding-context and
            // binding-complete handlers.
            InitializeComponent();

            this.VerticalScrollBar.VisibleChanged += new EventHandler(VerticalScrollBar_VisibleChanged);
            this.DataSourceChanged += new EventHandler(WTDataGridView_DataSourceChanged);

            sw = Datos.WTNT.Util.WTStopWatch.GetWTStopWatch(this.GetType(), "DataGridView.Filter performance measurment");

            // capture KeyDown
            this.KeyDown += new KeyEventHandler(WTDataGridView_KeyDown);
        }
        #endregion

        #region Key handlers
        //Generalize the DoubleClick event
        private void WTDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                EnterPressed();
            }
        }
        /// <summary>
        /// Virtual so a subclass can give Enter another meaning; by default, pressing Enter does
        /// the same as a double click, reaching DoubleClick handlers.
        /// </summary>
        protected virtual void EnterPressed()
        {
            OnDoubleClick(EventArgs.Empty);
        }
        #endregion

        #region private methods

        private void WTDataGridView_DataSourceChanged(object sender, System.EventArgs e)
        {
            Counter = 0;
        }

        private void VerticalScrollBar_VisibleChanged(object sender, System.EventArgs e)
        {
            // Whenever the vertical scroll bar appears or disappears, PadRight is recomputed from
            // VerticalScrollBarWidth.
            PadRight = VerticalScrollBarWidth;
        }


        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // WTDataGridView
            // 
            this.BindingContextChanged += new System.EventHandler(this.WTDataGridView_BindingContextChanged);
            this.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.WTDataGridView_DataBindingComplete);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Shrinking and then restoring the height by one pixel produces two size changes, forcing
        /// a relayout and repaint with no net change in size.
        /// </summary>
        protected virtual void ForceResize()
        {
            //Hack to force visual refresh and avoid undesired
            //effects of some GDI bugs.

            this.Height = this.Height - 1;
            this.Height = this.Height + 1;
        }
        protected int PadRight = 0;

        protected void WTDataGridView_BindingContextChanged(object sender, EventArgs e)
        {
            if (this.DataSource == null)
            {
                return;
            }

            //configura los headers personalizados, según _AutoFilter
            AutoFilter = AutoFilter;
            
        }

        private void WTDataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Marked as filtered only while filter headers are on and GetFilter gives a non-empty
            // string; with AutoFilter off this is always false.
            this.DataFiltered = (AutoFilter && !string.IsNullOrEmpty(WTDataGridViewAFColumnHeaderCell.GetFilter(this)));
        }

        #endregion

        #region external filter

        //metodo que verificar si el item actual (seleccionado) aún es visible..
        public bool IsItemSelected()
        {
            if (this.CurrentRow != null)
                return this.CurrentRow.Selected;
            else
                return false;
        }


        //Criterio por defecto
        public static bool DummyRowCriteria(DataGridViewRow row)
        {
            return true;
        }
        

        /// <summary>
        /// Filtra filas según criterio
        /// </summary>
        /// <param name="rowVisible">Ej de uso: Function(row) getValue(row.DataGridView,row.Index,"cuenta")>0</param>
        /// <returns>Count of visible rows</returns>
        public virtual int Filter(Predicate<DataGridViewRow> rowVisible)
        {
            int retValue;

            // The waiting cursor is disposed after the finally block, so it stays until layout has
            // been resumed and the forced resize is done.
            using (WaitingCursor wc = new WaitingCursor(this))
            {
                try
                {
                    this.SuspendLayout();

                    sw.StartWatch(false);
                    retValue = FilterRows(rowVisible);
                    // FilteringCompleted is raised before the watch is stopped, so time spent in
                    // its handlers counts toward the threshold.
                    OnFilteringCompleted();

                    if (sw.StopWatch(false) > FILTERING_TIME_THRESHOLD)
                    {
                        OnLowPerformanceDetected();
                    }

                    return retValue;
                }
#pragma warning disable
                catch (Exception err)
                {
                    Datos.WTNT.Util.WTDebug.Exception2Console(err);
                    // On any exception the error goes to the console and 0 is returned, and the
                    // finally block still resumes layout and forces a resize.
                    return 0;
                }
#pragma warning restore
                finally
                {
                    this.ResumeLayout();
                    this.ForceResize();
                }
            }
        }

        /// <summary>
        /// The suspend flags are plain booleans, not counters: two Suspend calls are undone by a
        /// single Resume.
        /// </summary>
        protected bool DataFilterSuspended = false;
        public void SuspendDataFilter()
        {
            DataFilterSuspended = true;
        }
        public void ResumeDataFilter()
        {
            DataFilterSuspended = false;
        }

        protected bool DataLoadSuspended = false;
        public void SuspendDataLoad()
        {
            DataLoadSuspended = true;
        }
        public void ResumeDataLoad()
        {
            DataLoadSuspended = false;
        }
        public void SuspendDataOperations()
        {
            SuspendDataLoad();
            SuspendDataFilter();
        }

        public void ResumeDataOperations()
        {
            ResumeDataLoad();
            ResumeDataFilter();
        }
        /// <summary>
        /// Simple filter operation, shows all available rows
        /// </summary>
        /// <returns>Total rows count</returns>
        public virtual int Filter()
        {
            // Every row passes DummyRowCriteria, so all rows are made visible and Counter becomes
            // the total row count, e.g. 120 for a 120-row source.
            Counter = Filter(new Predicate<DataGridViewRow>(DummyRowCriteria));
            return Counter;
        }


        //filtering operation notification
        public event EventHandler Filtering;

        protected void OnFiltering()
        {
            EventHandler e = this.Filtering;
            if (e != null)
            {
                e(this, new EventArgs());
            }
        }


        /// <summary>
        /// Returns how many rows the predicate left visible. While filtering is suspended it
        /// changes nothing and returns the rows that are already visible.
        /// </summary>
        protected virtual int FilterRows(Predicate<DataGridViewRow> rowVisible)
        {
            int visibleRows = 0;

            if (this.DataFilterSuspended == true)
            {
                visibleRows = this.Rows.GetRowCount(DataGridViewElementStates.Visible);
                return visibleRows;
            }

            //siempre deseleccionar primero
            //si la fila/celda actual no es visible.
            if (IsItemSelected() && !rowVisible(this.CurrentRow))
            {
                // The current cell and selection are cleared before any row's visibility is
                // changed, so a row is never hidden while it still holds the current cell.
                this.CurrentCell = null;
                this.ClearSelection();
            }


            OnFiltering();

            foreach (DataGridViewRow row in Rows)
            {
                // Every row is evaluated, including rows that were hidden before, so a row that
                // now passes the predicate is shown again.
                row.Visible = rowVisible(row);

                if (row.Visible)
                {
                    visibleRows += 1;
                }
            }

            return visibleRows;
        }

        /// <summary>
        /// Scans rows in index order whether visible or not, returning the first match or null.
        /// </summary>
        public DataGridViewRow GetFirstRow(Predicate<DataGridViewRow> rowCriteria)
        {
            foreach (DataGridViewRow row in Rows)
            {
                if (rowCriteria(row) == true)
                    return row;
            }

            return null;
        }

        #endregion

        #region translations
        public void MakeColumnsTranslatable()
        {
            foreach (DataGridViewColumn dc in this.Columns)
            {
                // Overwrites any earlier Tag on every column with the same marker.
                dc.Tag = "/T";
            }
        }
        #endregion

        #region current cell & row methods
        protected int VerticalScrollBarWidth
        {
            get
            {
                if (this.VerticalScrollBar.Visible == false)
                {
                    // Keeps a 6-pixel margin even with no scroll bar; with a 17-pixel bar the
                    // result is 23.
                    return 6;
                }
                return this.VerticalScrollBar.Width + 6;
            }
        }

        public int GetFirstVisibleColIndex()
        {
            // Columns are walked in index order, not by DisplayIndex, so after reordering the
            // result may not be the leftmost column on screen.
            foreach (DataGridViewColumn column in this.Columns)
            {
                if (column.Visible)
                {
                    return column.Index;
                }
            }

            return -1;
        }
        public DataGridViewCell GetFirstVisibleCell()
        {

            int firstRowIndex = this.Rows.GetFirstRow(DataGridViewElementStates.Visible);
            int firstColIndex = GetFirstVisibleColIndex();

            // Null when no row or no column is visible, since either lookup then returns -1.
            if (firstRowIndex > -1 && firstColIndex > -1)
                return this[firstColIndex, firstRowIndex];
            else
                return null;
        }

        /// <summary>
        /// Needs at least one selected row when no row is passed, and a visible column, or the
        /// indexing throws.
        /// </summary>
        public void SetCurrentCellBySelection(DataGridViewRow selectedRow = null)
        {
            if (selectedRow == null)
            {
                selectedRow = SelectedRows[0];
            }
            this.CurrentCell = selectedRow.Cells[GetFirstVisibleColIndex()];
        }

        public void SetSelectedByCurrentCell(DataGridViewCell currentCell = null)
        {
            if (currentCell == null)
            {
                currentCell = this.CurrentCell;
            }
            // Clears other selected rows first, so afterwards only the row holding the current
            // cell is selected.
            this.ClearSelection();

            currentCell.OwningRow.Selected = true;
            this.CurrentCell = currentCell;
        }

        public void DisplayCurrentCell()
        {
            // Scrolls the grid so the current cell becomes the top-left displayed cell.
            this.FirstDisplayedCell = this.CurrentCell;
        }
        #endregion



    }

}
