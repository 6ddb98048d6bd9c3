/*
 * Grid base that maps rows to key values through ValueMember and moves the selection one visible
 * row at a time. SelectedValue reads and sets the selection by key through each row's bound
 * DataRowView, so the grid must be bound to DataRowView items. goNext and goPrev also call
 * SetCurrentCellBySelection and scroll so that a neighbouring row stays in view. Columns are not
 * generated from the data source, so they have to be defined by subclasses or callers.
 */
using System;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.WTNT.Controls;
using System.Data;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Controls
{    
    [ComVisible(false)]
    public abstract class WTDataBoundDataGridViewBase : WTDataGridView
    {
        /// <summary>
        /// Column name looked up in each row's DataRowView for SelectedValue, so it must be set
        /// before that property is used.
        /// </summary>
        public string ValueMember { get; set; }

        public virtual object SelectedValue {
         get
            {
                if (!IsItemSelected()) { return null; }
                return (SelectedRows[0].DataBoundItem as DataRowView)[ValueMember];
            }
         set
            {
                foreach (DataGridViewRow row in Rows)
                {
                    // Matches with Equals on the boxed value, so the types must agree: an int 5
                    // does not match a long 5. The first match wins, and no match leaves the
                    // selection unchanged.
                    if ((row.DataBoundItem as DataRowView)[ValueMember].Equals(value))
                    {
                        SetCurrentCellBySelection(row);
                        break;
                    }
                }
            }
        }

       
        public WTDataBoundDataGridViewBase() 
        { 
            AutoGenerateColumns = false; 
        }

        public virtual void LoadData(WTDataProvider wtdp) { }

        public void goNext()
        {
            int rowNo = 0;
            if (Rows.Count > 0)
            {
                if (SelectedRows.Count > 0)
                {
                    // GetNextRow returns -1 when no visible row follows, so on the last row the
                    // selection stays where it is.
                    rowNo = Rows.GetNextRow(SelectedRows[0].Index, DataGridViewElementStates.Visible);
                    if (rowNo > -1 && rowNo < Rows.Count)
                    {
                        SelectedRows[0].Selected = false;
                        Rows[rowNo].Selected = true;
                        SetCurrentCellBySelection(Rows[rowNo]);
                    }
                    // Target top row that keeps the selection one row above the last fully shown
                    // row. With selection 12 and 10 rows shown this gives 4, and the grid scrolls
                    // only when its current top is above 4.
                    int scrollRow = SelectedRows[0].Index - DisplayedRowCount(false) + 2;
                    if ((FirstDisplayedScrollingRowIndex < scrollRow) &&
                       (scrollRow >= 0) &&
                       (scrollRow <= Rows.Count - 1))
                    {
                        FirstDisplayedScrollingRowIndex = scrollRow;
                    }
                }
                else
                {
                    // With nothing selected, the first row is selected without moving the current
                    // cell or scrolling.
                    Rows[0].Selected = true;
                }
            }
        }

        public void goPrev()
        {
            int rowNo = 0;
            if (Rows.Count > 0)
            {
                if (SelectedRows.Count > 0)
                {
                    rowNo = Rows.GetPreviousRow(SelectedRows[0].Index, DataGridViewElementStates.Visible);
                    if (rowNo > -1 && rowNo < Rows.Count)
                    {
                        SelectedRows[0].Selected = false;
                        Rows[rowNo].Selected = true;
                        SetCurrentCellBySelection(Rows[rowNo]);
                    }
                    // Scrolls when the row above the selection is hidden above the top, making
                    // that row the top one: selection 5 with top 5 sets the top to 4.
                    if ((SelectedRows[0].Index - 1 < FirstDisplayedScrollingRowIndex) &&
                       (SelectedRows[0].Index > 0))
                    {
                        FirstDisplayedScrollingRowIndex = SelectedRows[0].Index - 1;
                    }
                }
                else
                {
                    Rows[0].Selected = true;
                }
            }
        }
    }
}
