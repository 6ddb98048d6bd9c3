using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using Datos.WTNT.Util;

namespace Datos.WTNT.Controls
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class OwnerDrawnWTComboBox : WTComboBox
	{
		#region Properties

		/// <summary>
		/// Get or set the draw mode.  Only DrawMode.OwnerDrawVariable mode is supported for OwnerDrawnComboBox
		/// </summary>
		public new DrawMode DrawMode {
			get {
				return base.DrawMode;
			}
			set {
				if(value == DrawMode.OwnerDrawVariable) {
					base.DrawMode = value;
				}
				else {
					throw new WTWrongArgumentsException("Only DrawMode.OwnerDrawVariable mode is supported for OwnerDrawnComboBox");
				}
			}
		}

		/// <summary>
		/// Get or set the ComboBox sipaly style.  ComboBoxStyle.Simple mode is not supported for OwnerDrawnComboBox.
		/// </summary>
		public new ComboBoxStyle DropDownStyle {
			get {
				return base.DropDownStyle;
			}
			set {
				if(value != ComboBoxStyle.Simple) {
					base.DropDownStyle = value;
				}
				else {
					throw new WTWrongArgumentsException("ComboBoxStyle.Simple mode is not supported for OwnerDrawnComboBox");
				}
			}
		}

		/// <summary>The dropped-down state of the combobox.  </summary>
		public override bool IsDroppedDown {
			get {
				return _isDroppedDown;
			}
			set {
				// Close the pop-up only on a real change from open to closed while it is still
				// shown.
				if(this._isDroppedDown && value == false && this.popupControl.IsDropDown) {
					popupControl.Close();
				}
				_isDroppedDown = value;
				if(this._isDroppedDown) {
					controlHost.Control.Width = DropDownWidth > 0 ? DropDownWidth : this.Width;
					// An empty list still gets a fixed 15-pixel height so the pop-up has a visible
					// body.
					if(listBox.Items.Count == 0) {
						listBox.Height = 15;
					}
					else {
						// MaxDropDownItems of zero means no row limit; otherwise show at most that
						// many rows. With 20 items and a limit of 8, 8 rows are measured.
						int rowCount = (MaxDropDownItems == 0) ? listBox.Items.Count : Math.Min(MaxDropDownItems, listBox.Items.Count);
						int rowsHeight = 0;
						using (var g = this.CreateGraphics()) {
							// Rows are sized with the default style, not each row's own style, so
							// rows with larger fonts can overflow the computed height.
							rowsHeight = GetItemHeight(g, DropDownItemStyle.Default) * rowCount + 3;
						}
						// DropDownHeight caps the total only when positive. With 18-pixel rows, 8
						// rows give 147, and a cap of 100 gives 100.
						rowsHeight = DropDownHeight > 0 ? Math.Min(rowsHeight, DropDownHeight) : rowsHeight;
						// The 3 pixels added above are taken off again, so the list box gets the
						// row height alone.
						listBox.Height = rowsHeight - 3;
					}
					popupControl.Show(this, this.CalculateDropPosition(), ToolStripDropDownDirection.BelowRight);
				}
				Invalidate();
				if(this._isDroppedDown) {
					OnDroppedDown(this, EventArgs.Empty);
				}
			}
		}

		private static readonly Logger log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

		#endregion

		#region Constructors

		public OwnerDrawnWTComboBox()
		{
			this.DrawItem += OwnerDrawnWTComboBox_DrawItem;
			this.MeasureItem += OwnerDrawnWTComboBox_MeasureItem;
			// Setting the base property directly avoids the new setter, which would throw for any
			// other mode.
			base.DrawMode = DrawMode.OwnerDrawVariable;
			base.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Calculate the item height
		/// </summary>
		void OwnerDrawnWTComboBox_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			e.ItemHeight = GetItemHeight(e.Graphics, GetDropDownItemStyle(e.Index));
		}

		/// <summary>
		/// Return the item height for specified style and graphics context.
		/// </summary>
		/// <param name="g">Graphics context</param>
		/// <param name="style">Item text style</param>
		/// <returns>Row height</returns>
		protected virtual int GetItemHeight(Graphics g, DropDownItemStyle style)
		{
			// The float font height is rounded to whole pixels before the row padding is added.
			return Convert.ToInt32(style.GetHeight(g)) + RowPadding;
		}

		/// <summary>
		/// The default implementation always return DropDownItemStyle.Default.
		/// </summary>
		/// <returns>Item text style for specified row.</returns>
		public virtual DropDownItemStyle GetDropDownItemStyle(int rowIndex)
		{
			return DropDownItemStyle.Default;
		}

		/// <summary>
		/// Draw the row
		/// </summary>
		protected virtual void DrawItemProc(object sender, DrawItemEventArgs e)
		{
			DropDownItemStyle style = this.GetDropDownItemStyle(e.Index);
			e.DrawBackground();
			// FilterItemOnProperty reads DisplayMember from the item, so bound objects show that
			// property instead of their type name.
			string text = Convert.ToString(FilterItemOnProperty(Items[e.Index], DisplayMember));
			e.Graphics.DrawString(text,
				style.Font,
				style.Brush,
				new RectangleF(e.Bounds.X + (ColumnPadding / 2),
							   e.Bounds.Y + (RowPadding / 2),
							   e.Bounds.Width - (RowPadding / 2) - (ColumnPadding / 2),
							   e.Bounds.Height),
				ItemStringFormat);
			e.DrawFocusRectangle();
		}

		void OwnerDrawnWTComboBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			DrawItemProc(sender, e);
		}

		#endregion
	}
}
