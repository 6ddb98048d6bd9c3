/*
 * Named size record for a stored image that takes its width and height in twips and keeps them in
 * screen pixels. The pixel ratio comes from the screen DPI, read once in the constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Wildtracker description of a Blob image for creating csv and zpl files.
    /// </summary>
    [ComVisible(false)]
    public struct BlobFieldDescription
    {
        private int _Width;
        public int Width {
            get { return _Width; }
            // Example: at 96 DPI a pixel is 15 twips, so setting 1440 stores 96. Convert.ToInt32
            // rounds halves to even.
            set { _Width = Convert.ToInt32(value / WidthTwipsPerPixel); }
        }

        private int _Height;
        public int Height {
            get { return _Height; }
            set { _Height = Convert.ToInt32(value / HeightTwipsPerPixel); }
        }
        private String _Name;
        public String Name {
            get { return _Name; }
            set { _Name = value; }
        }
        public float HeightTwipsPerPixel;
        public float WidthTwipsPerPixel;

        public BlobFieldDescription(String name)
        {
            _Name = name;
            _Width = 0;
            _Height = 0;
            // Get DPI to calculate desc.width in Twips per px
            System.Windows.Forms.Form frm = new System.Windows.Forms.Form();
            System.Drawing.Graphics g = frm.CreateGraphics();
            HeightTwipsPerPixel = 1440 / g.DpiY;
            WidthTwipsPerPixel = 1440 / g.DpiX;
            frm.Close();
            frm.Dispose();
        }
    }
}
