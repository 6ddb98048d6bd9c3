/*
 * Keeps one column's value filter in each header cell and builds the grid's row filter from all of
 * them. A click in the arrow zone lists the column's values, and choosing one stores a condition
 * in the cell and rewrites the RowFilter of the DataView. GetFilter and RemoveFilter walk the
 * grid's columns to join or clear these per-cell conditions. Filtering needs the grid to be bound
 * to a DataView, either directly or through a BindingSource.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Datos.WTNT.Controls
{
    /// <summary>
    /// Column header cell with an auto filter (WTDataGridView.AutoFilter): a click on the arrow at its right edge lists
    /// "(All)" and the distinct values of the column; choosing a value shows only the rows with that value. The
    /// filters of all columns together are the RowFilter of the grid's DataView.
    /// </summary>
    public class WTDataGridViewAFColumnHeaderCell : DataGridViewColumnHeaderCell
    {
        /// <summary>
        /// Width in pixels of the zone at the header's right edge; Paint puts the arrow in it, and
        /// OnMouseDown opens the menu only for clicks inside it.
        /// </summary>
        private const int ButtonWidth = 16;

        /// <summary>The condition of this column, e.g. "[Name] = 'x'"; empty when the column does not filter.</summary>
        private string filter = "";

        /// <summary>
        /// Copies the settings of the replaced cell but not a filter condition, so a cell made by
        /// Clone starts unfiltered.
        /// </summary>
        public WTDataGridViewAFColumnHeaderCell(DataGridViewColumnHeaderCell oldHeaderCell)
        {
            ContextMenuStrip = oldHeaderCell.ContextMenuStrip;
            ErrorText = oldHeaderCell.ErrorText;
            Tag = oldHeaderCell.Tag;
            ToolTipText = oldHeaderCell.ToolTipText;
            Value = oldHeaderCell.Value;
            ValueType = oldHeaderCell.ValueType;
            if (oldHeaderCell.HasStyle) Style = oldHeaderCell.Style;
        }

        public override object Clone()
        {
            return new WTDataGridViewAFColumnHeaderCell(this);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates dataGridViewElementState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            // An 8 px wide, 4 px high triangle that starts 4 px into the zone; for a cell spanning
            // x 100 to 200, it runs from 188 to 196 with its tip at 192.
            int x = cellBounds.Right - ButtonWidth + 4, y = cellBounds.Top + cellBounds.Height / 2 - 2;
            graphics.FillPolygon(filter.Length > 0 ? Brushes.Blue : Brushes.Black, new[] { new Point(x, y), new Point(x + 8, y), new Point(x + 4, y + 4) });
        }

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            var view = GetView(DataGridView);
            var column = OwningColumn;
            // Clicks left of the zone, unbound columns and grids without a DataView keep the
            // normal header behaviour.
            if (view == null || column == null || column.DataPropertyName.Length == 0 || e.X < column.Width - ButtonWidth)
            {
                base.OnMouseDown(e);
                return;
            }
            var menu = new ContextMenuStrip();
            menu.Items.Add("(All)", null, (s, a) => SetFilter(""));
            // Values come from every row of the underlying table rather than the rows the view
            // shows, so other columns' filters do not shorten the list; DBNull values are skipped,
            // so there is no null entry.
            foreach (object v in view.Table.Rows.Cast<DataRow>().Select(r => r[column.DataPropertyName]).Where(v => v != DBNull.Value).Distinct().OrderBy(v => v))
            {
                // Each menu item captures its own value for its handler.
                object val = v;
                menu.Items.Add(Convert.ToString(val), null, (s, a) => SetFilter(string.Format("[{0}] = {1}", column.DataPropertyName, Literal(val))));
            }
            // Opens the menu at the click's x position, just below the header row.
            menu.Show(DataGridView, DataGridView.GetCellDisplayRectangle(ColumnIndex, -1, false).Left + e.X, DataGridView.ColumnHeadersHeight);
        }

        private static string Literal(object value)
        {
            // Embedded quotes are doubled, so O'Neil becomes 'O''Neil'; dates get the #MM/dd/yyyy#
            // form of DataView expressions, and other values use invariant culture, so a decimal
            // separator is always a point.
            if (value is string) return "'" + ((string)value).Replace("'", "''") + "'";
            if (value is DateTime) return "#" + ((DateTime)value).ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "#";
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        private void SetFilter(string condition)
        {
            filter = condition;
            // Rebuilds the whole RowFilter from all columns, so a choice in one column keeps the
            // conditions of the others.
            GetView(DataGridView).RowFilter = GetFilter(DataGridView);
            DataGridView.InvalidateCell(this);
        }

        private static DataView GetView(DataGridView dgv)
        {
            var source = dgv.DataSource as BindingSource;
            return source != null ? source.List as DataView : dgv.DataSource as DataView;
        }

        /// <summary>The auto filter of the grid: the conditions of its filtered columns joined with AND.</summary>
        public static string GetFilter(DataGridView dgv)
        {
            // Joins the non-empty conditions in column order; with no filtered column the result
            // is "".
            return string.Join(" AND ", dgv.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderCell as WTDataGridViewAFColumnHeaderCell)
                .Where(h => h != null && h.filter.Length > 0).Select(h => h.filter));
        }

        /// <summary>Shows all rows again.</summary>
        public static void RemoveFilter(DataGridView dgv)
        {
            // Every cell's condition is cleared first, so a later GetFilter cannot bring an old
            // condition back.
            foreach (DataGridViewColumn c in dgv.Columns)
                if (c.HeaderCell is WTDataGridViewAFColumnHeaderCell) ((WTDataGridViewAFColumnHeaderCell)c.HeaderCell).filter = "";
            var view = GetView(dgv);
            if (view != null) view.RowFilter = "";
        }
    }
}
