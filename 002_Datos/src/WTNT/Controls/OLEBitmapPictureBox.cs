/*
 * Shows an image stored as an OLE object blob. The bytes go through OLEHelper.GetBitmapFromOLE,
 * the extracted bytes are read from a MemoryStream into a Bitmap, and that Bitmap becomes the
 * PictureBox Image.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Datos.WTNT.Util;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Controls
{
    [ComVisible(false)]
    public class OLEBitmapPictureBox : PictureBox
    {
        #region Private fields
        private IContainer components;
        #endregion

        public OLEBitmapPictureBox()
        {
            InitializeComponent();
        }

        #region Methods
        /// <summary>
        /// Returns false instead of throwing on any failure. Image is assigned as the last step, so
        /// a failed call leaves the current picture in place.
        /// </summary>
        public bool SetImageFromOLEBitmap(byte[] OLEObj)
        {
            try
            {
                MemoryStream imgMS = new MemoryStream(OLEHelper.GetBitmapFromOLE(OLEObj));
                this.Image = (Image)(new Bitmap(imgMS));
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
