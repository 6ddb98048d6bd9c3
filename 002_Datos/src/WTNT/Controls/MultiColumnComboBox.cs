/*
 * Draws a combo box dropdown as a row of columns, one per named property of each bound item, using
 * ';'-separated name and width lists. The lists are parsed only when DataSource changes, so
 * ColumnNames and ColumnWidths must be set before DataSource is assigned. That same handler finds
 * the ValueMember column and sizes DropDownWidth from the summed widths. DrawItemProc then lays
 * the columns out left to right from the parsed widths, and in AllCells mode MeasureItem can widen
 * them to fit the measured text. The pen and brush made in the constructor are released in
 * Dispose.
 */
using Datos.WTNT.Util;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Datos.WTNT.Controls
{
	[ComVisible(false)]
	public class MultiColumnComboBox : OwnerDrawnWTComboBox
	{
		private const char ColSplitSeparator = ';';

		/// <summary>
		/// Draws the column separators; created once in the constructor and released in Dispose.
		/// </summary>
		private Pen linePen;

		/// <summary>
		/// Takes its colour from ForeColor when the control is constructed; used only for items
		/// drawn while no columns are defined.
		/// </summary>
		private SolidBrush foreColorBrush;

		/// <summary>
		/// Sum of the parsed ColumnWidths, reset on each parse and read by CalculateTotalWidth.
		/// </summary>
		private float TotalColumnsWidth;

		private float[] columnWidths;

		private string[] columnNames;

		/// <summary>
		/// Index into columnNames of the column matching ValueMember, or -1 for none; DrawItemProc
		/// draws that column with a separate font.
		/// </summary>
		private int valueMemberColumnIndex;

		private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		[Category("Data")]
		[Description("Semicolon separated list of properties of DataSource displayed in dropdown, overrides DisplayMember value.")]
		public string ColumnNames
		{
			get;
			set;
		}

		[Category("Layout")]
		[Description("Semicolon separated list of widths of dropdown columns for displayed properties of DataSource. Must correspond to provided ColumnNames. Ex: 5.5;12;50;")]
		public string ColumnWidths
		{
			get;
			set;
		}

		[Description("If true, display ValueMember column in bold.")]
		[Category("Appearance")]
		public bool DisplayValueMemberAsBold
		{
			get;
			set;
		}

		[Description("Gets or sets the mode by which the column automatically adjusts its width. Only AllCells, and Fill enumeration values are supported. Default is Fill mode, means using of explicitly provided ColumnWidths.")]
		[Category("Appearance")]
		public DataGridViewAutoSizeColumnsMode AutoSizeColumnsMode
		{
			get;
			set;
		}

		[Category("Appearance")]
		[Description("If true, dividing separators between columns are displayed")]
		[DefaultValue(true)]
		public bool DisplayColumnSeparator
		{
			get;
			set;
		}

		/// <summary>
		/// Starts with empty column arrays, so DrawItemProc takes its single-string path until a
		/// data source is bound with ColumnNames and ColumnWidths set.
		/// </summary>
		public MultiColumnComboBox()
		{
			linePen = new Pen(SystemColors.GrayText);
			columnWidths = new float[0];
			columnNames = new string[0];
			valueMemberColumnIndex = -1;
			base.MeasureItem += MultiColumnComboBox_MeasureItem;
			base.DroppedDown += MultiColumnComboBox_DroppedDown;
			base.ValueMemberChanged += MultiColumnComboBox_ValueMemberChanged;
			base.DataSourceChanged += MultiColumnComboBox_DataSourceChanged;
			ColumnNames = "";
			ColumnWidths = "";
			DisplayValueMemberAsBold = false;
			AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			DisplayColumnSeparator = true;
			foreColorBrush = new SolidBrush(base.ForeColor);
		}

		/// <summary>
		/// Re-parses the columns and resizes the dropdown whenever the bound data changes; an
		/// ArgumentException from a name and width count mismatch surfaces from here to the code
		/// that set DataSource.
		/// </summary>
		private void MultiColumnComboBox_DataSourceChanged(object sender, EventArgs e)
		{
			InitializeColumns();
			if (DisplayValueMemberAsBold)
			{
				InitializeValueMemberColumn();
			}
			base.DropDownWidth = (int)CalculateTotalWidth();
		}

		/// <summary>
		/// Finds the value member column again only when bold display is on; otherwise
		/// valueMemberColumnIndex keeps its last value.
		/// </summary>
		private void MultiColumnComboBox_ValueMemberChanged(object sender, EventArgs e)
		{
			if (DisplayValueMemberAsBold)
			{
				InitializeValueMemberColumn();
			}
		}

		private void MultiColumnComboBox_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			// In AllCells mode each column grows to the widest text measured so far and never
			// shrinks; Fill mode keeps the parsed widths.
			if (AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.AllCells)
			{
				int num = 0;
				while (true)
				{
					if (num >= columnNames.Length)
					{
						break;
					}
					string text = Convert.ToString(FilterItemOnProperty(base.Items[e.Index], columnNames[num]));
					SizeF sizeF = e.Graphics.MeasureString(text, base.Font);
					columnWidths[num] = Math.Max(columnWidths[num], sizeF.Width);
					num++;
				}
			}
			// Every item is given the full dropdown width, so each row spans all columns.
			e.ItemWidth = base.DropDownWidth;
		}

		private void MultiColumnComboBox_DroppedDown(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Both strings must be non-empty, or the arrays from construction or an earlier parse are
		/// kept. Example: "5.5;12;50;" gives widths 5.5, 12 and 50 with a total of 67.5, and the
		/// trailing separator is dropped by RemoveEmptyEntries. Convert.ToSingle parses with the
		/// invariant culture.
		/// </summary>
		private void InitializeColumns()
		{
			TotalColumnsWidth = 0f;
			if (ColumnNames.Length > 0 && ColumnWidths.Length > 0)
			{
				char[] separator = new char[1]
				{
					';'
				};
				columnNames = ColumnNames.Split(separator, StringSplitOptions.RemoveEmptyEntries);
				char[] separator2 = new char[1]
				{
					';'
				};
				string[] array = ColumnWidths.Split(separator2, StringSplitOptions.RemoveEmptyEntries);
				if (array.Length == columnNames.Length)
				{
					columnWidths = new float[array.Length];
					for (int i = 0; i < array.Length; i++)
					{
						columnWidths[i] = Convert.ToSingle(array[i], CultureInfo.InvariantCulture);
						TotalColumnsWidth += columnWidths[i];
					}
				}
				else
				{
					throw new ArgumentException("Number of column widths set by ColumnWidths property doesn't correspond with number of column names set by ColumnNames property");
				}
			}
		}

		/// <summary>
		/// Compares case-insensitively under the current UI culture; the first matching name wins,
		/// and no match leaves the index unchanged.
		/// </summary>
		private void InitializeValueMemberColumn()
		{
			int num = 0;
			string[] array = columnNames;
			foreach (string text in array)
			{
				if (string.Compare(text, base.ValueMember, ignoreCase: true, CultureInfo.CurrentUICulture) == 0)
				{
					valueMemberColumnIndex = num;
					break;
				}
				num++;
			}
		}

		/// <summary>
		/// Adds the vertical scroll bar width unless the bound list fits within MaxDropDownItems.
		/// Example: 5 items with MaxDropDownItems 8 give TotalColumnsWidth alone, while 20 items
		/// add SystemInformation.VerticalScrollBarWidth. A data source that is neither IList nor
		/// IListSource always gets the extra width.
		/// </summary>
		private float CalculateTotalWidth()
		{
			int num = SystemInformation.VerticalScrollBarWidth;
			if (base.DataSource is IList && (base.DataSource as IList).Count <= base.MaxDropDownItems)
			{
				num = 0;
			}
			if (base.DataSource is IListSource && (base.DataSource as IListSource).GetList().Count <= base.MaxDropDownItems)
			{
				num = 0;
			}
			return TotalColumnsWidth + (float)num;
		}

		/// <summary>
		/// Places each column at a running x offset and truncates widths to whole pixels. Example:
		/// widths 5.5;12;50 with ColumnPadding 4 give x positions 2, 11 and 27 with widths 5, 12
		/// and 50, and separators at x 9 and 25 after the first two columns.
		/// </summary>
		protected override void DrawItemProc(object sender, DrawItemEventArgs e)
		{
			DropDownItemStyle dropDownItemStyle = GetDropDownItemStyle(e.Index);
			e.DrawBackground();
			Rectangle bounds = e.Bounds;
			int num = 0;
			// With no parsed columns, the whole item text is drawn in one cell with the brush made
			// at construction.
			if (columnNames.Length == 0)
			{
				bounds.X = base.ColumnPadding / 2;
				bounds.Y += base.RowPadding / 2;
				bounds.Width -= base.ColumnPadding;
				e.Graphics.DrawString(Convert.ToString(base.Items[e.Index]), base.Font, foreColorBrush, bounds, ItemStringFormat);
				return;
			}
			bounds.Y += base.RowPadding / 2;
			for (int i = 0; i < columnNames.Length; i++)
			{
				object obj = FilterItemOnProperty(base.Items[e.Index], columnNames[i]);
				// Property values are converted to their string form here.
				string text = Convert.ToString(obj);
				bounds.X = num + base.ColumnPadding / 2;
				bounds.Width = (int)columnWidths[i];
				num += bounds.Width + base.ColumnPadding;
				// A new font is built and disposed each time this cell is drawn; it is regular
				// unless bold display is on.
				if (i == valueMemberColumnIndex)
				{
					using (Font font = new Font(dropDownItemStyle.Font, (!DisplayValueMemberAsBold) ? FontStyle.Regular : FontStyle.Bold))
					{
						e.Graphics.DrawString(text, font, dropDownItemStyle.Brush, bounds, ItemStringFormat);
					}
				}
				else
				{
					e.Graphics.DrawString(text, dropDownItemStyle.Font, dropDownItemStyle.Brush, bounds, ItemStringFormat);
				}
				if (DisplayColumnSeparator && i < columnNames.Length - 1)
				{
					// The line runs from the top of the padded row to the bottom of the text
					// rectangle, and only between columns.
					e.Graphics.DrawLine(linePen, num, bounds.Top - base.RowPadding / 2, num, bounds.Bottom);
				}
			}
		}

		/// <summary>
		/// Releases the pen and brush from the constructor before the base control does its own
		/// cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (linePen != null)
			{
				linePen.Dispose();
			}
			if (foreColorBrush != null)
			{
				foreColorBrush.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
