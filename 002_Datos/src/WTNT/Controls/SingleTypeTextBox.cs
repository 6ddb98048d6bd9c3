/*
 * A text box for float values that starts as a right-aligned "0" and turns its text into a float
 * through Single.Parse when the TypedTextBox base asks for a parsed value.
 */
using System;
using System.Windows.Forms;
using Datos.WTNT.Util;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Controls
{
    /// <summary>
    /// A basic Box for entering values of type float.  
    /// </summary>
    [ComVisible(false)]
    public class SingleTypeTextBox : TypedTextBox<float>
    {
        private IContainer components;

        public SingleTypeTextBox() { Text = "0"; TextAlign = HorizontalAlignment.Right; }

        #region Properties
        /// <summary>
        /// Text and TextAlign are redeclared only to carry DefaultValue attributes that match the
        /// constructor, so the designer treats "0" and Right as defaults.
        /// </summary>
        [DefaultValue(typeof(String), "0")]
        public new string Text { get { return base.Text; } set { base.Text = value; } }

        [DefaultValue(typeof(HorizontalAlignment), "Right")]
        public new HorizontalAlignment TextAlign { get { return base.TextAlign; } set { base.TextAlign = value; } }
        #endregion

        protected override object Parse()
        {
            // Uses the current culture, and text that is not a number, such as "abc", throws
            // FormatException.
            return Single.Parse(Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
