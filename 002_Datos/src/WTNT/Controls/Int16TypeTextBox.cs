/*
 * Numeric text box for 16-bit integer values: it starts at "0", right-aligned, and turns its text
 * into a short for the typed base class. The Text and TextAlign overrides exist only to declare
 * designer defaults that match the constructor.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Controls
{
    [ComVisible(false)]
    public class Int16TypeTextBox : TypedTextBox<short>
    {
        #region Designer
        private IContainer components;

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

        public Int16TypeTextBox()
            : base()
        {
            Text = "0";
            TextAlign = HorizontalAlignment.Right;
        }

        /// <summary>
        /// Matching the "0" set in the constructor, this lets the designer skip writing Text when
        /// it is unchanged.
        /// </summary>
        [DefaultValue(typeof(System.String), "0")]
        public new string Text {
            get { return base.Text; }
            set { base.Text = value; }
        }

        [DefaultValue(typeof(HorizontalAlignment), "Right")]
        public new HorizontalAlignment TextAlign {
            get { return base.TextAlign; }
            set { base.TextAlign = value; }
        }

        protected override object Parse()
        {
            // Text outside -32768 to 32767 throws OverflowException, and non-numeric text throws
            // FormatException.
            return short.Parse(Text);
        }
    }
}
