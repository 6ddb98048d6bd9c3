using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Datos.WTNT.Controls
{
    /// <summary>
    /// TextBox control for I4/Int32 entries.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IntTypeTextBox : TypedTextBox<int>
    {
        private System.ComponentModel.IContainer components;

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
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public IntTypeTextBox()
        {
            // Starting at "0" keeps Parse working before the user types, and matches the
            // DefaultValue on Text.
            this.Text = "0";
            this.TextAlign = HorizontalAlignment.Right;
        }
        /// <summary>
        /// Hiding do to ExporttedProperty visible false.
        /// </summary>
        [DefaultValue(typeof(String), "0")]
        public new String Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
        /// <summary>
        /// Hiding do to ExporttedProperty visible false.
        /// </summary>
        [DefaultValue(typeof(HorizontalAlignment), "Right")]
        public new HorizontalAlignment TextAlign
        {
            get
            {
                return base.TextAlign;
            }
            set
            {
                base.TextAlign = value;
            }
        }
        /// <summary>
        /// Concrete Parse() implementation for I4/Int32.
        /// </summary>
        /// <returns>
        /// An object of type Int32, ready for unboxing.
        /// </returns>
        protected override object Parse()
        {
            // Int32.Parse throws on empty, non-numeric or out-of-range text such as "2147483648";
            // no fallback value is returned.
            return Int32.Parse(this.Text);
        }
    }//class
}//NS
