/*
 * Holds the font, brush and horizontal alignment for drawing one drop-down item; the constructors
 * chain down to the three-argument one, and the line height comes from the font.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Datos.WTNT.Controls
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class DropDownItemStyle
	{
		#region Properties

		public Font Font { get; set; }
		public Brush Brush { get; set; }
		private Padding Padding { get; set; }

		/// <summary>
		/// The text alignment
		/// </summary>
		public HorizontalAlignment Alignment { get; set; }

		/// <summary>
		/// One shared instance with public setters, so changing its properties changes every caller
		/// that uses Default.
		/// </summary>
		public static readonly DropDownItemStyle Default = new DropDownItemStyle();

		#endregion

		#region Constructors
		public DropDownItemStyle() : this(SystemFonts.DialogFont, SystemBrushes.ControlText) {}
		public DropDownItemStyle(Font font, Brush brush) : this(font, brush, HorizontalAlignment.Left) {}
		public DropDownItemStyle(Font font, Brush brush, HorizontalAlignment alignment)
		{
			Font = font;
			Brush = brush;
			Alignment = alignment;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Uses the font's line spacing in the graphics context's current units.
		/// </summary>
		public float GetHeight(Graphics g)
		{
			return Font.GetHeight(g);
		}

		#endregion
	}
}
