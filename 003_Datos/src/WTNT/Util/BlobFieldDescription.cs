/*
 * Describes a named BLOB field whose width and height are assigned in twips but stored and
 * returned in pixels. The constructor measures the screen's DPI through a temporary form and keeps
 * per-axis twips-per-pixel ratios. The Width and Height setters divide by these ratios, so the
 * ratios must be set before either size is assigned.
 */
using System;

using Datos.WTNT.Util;
using System.Drawing;

namespace Datos.WTNT.Util
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public struct BlobFieldDescription
	{
		/// <summary>
		/// Facility to convert TWIPS to pixels
		/// </summary>
		public float HeightTwipsPerPixel;
		public float WidthTwipsPerPixel;

		private int _Width;
		public int Width
		{
			get
			{
				return _Width;
			}
			set
			{
				// At 96 DPI the ratio is 1440/96 = 15, so assigning 1500 stores 100.
				// Convert.ToInt32 rounds, so assigning 1510 stores 101.
				_Width = Convert.ToInt32(value / WidthTwipsPerPixel);				
			}
		}

		private int _Height;
		public int Height
		{
			get
			{
				return _Height;
			}
			set
			{
				_Height = Convert.ToInt32(value / HeightTwipsPerPixel);				
			}
		}

		private string _Name;
		public string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				_Name = value;
			}
		}

		public BlobFieldDescription(string name)
		{
			_Name = name;
			_Width = 0;
			_Height = 0;
			//Using constant value 1440 twips per inch
			//Using the same approach as in http://msdn.microsoft.com/en-us/library/ms770761%28v=VS.90%29.aspx
			System.Windows.Forms.Form f = new System.Windows.Forms.Form();
			Graphics g = f.CreateGraphics();
			this.HeightTwipsPerPixel = 1440 / g.DpiY;
			this.WidthTwipsPerPixel = 1440 / g.DpiX;
			f.Close();
			f.Dispose();
		}

	}
}
