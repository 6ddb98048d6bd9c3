/*
 * Grid cell style whose constructor sets alignment, the Windows system colours for normal and
 * selected cells, no wrapping, and a fixed font.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Controls
{
    [ComVisible(false)]
    public class WTDataGridViewCellStyle: DataGridViewCellStyle
    {
        /// <summary>
        /// Sets several defaults that are considered best for Wildtracker.
        /// </summary>
        public WTDataGridViewCellStyle()
            : base()
        {
            Alignment = DataGridViewContentAlignment.MiddleLeft;
            BackColor = SystemColors.Window;
            // The font is 8.25 points, with GraphicsUnit.Point and a character set byte of 0.
            Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ForeColor = SystemColors.ControlText;
            SelectionBackColor = SystemColors.Highlight;
            SelectionForeColor = SystemColors.HighlightText;
            WrapMode = DataGridViewTriState.False;
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

        }
    }
}
