/*
 * A text box meant for whole numbers that starts as "0", right-aligned, and turns its text into an
 * int by parsing.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Datos.WTNT.Controls
{
	[ComVisible(false)]
    public class Int32TypeTextBox : TypedTextBox<Int32> {
        public Int32TypeTextBox() {
            Text = "0";
            TextAlign = HorizontalAlignment.Right;
        }

        /// <summary>
        /// Matches the constructor's "0", so the designer treats "0" as the default and does not
        /// save it as a change.
        /// </summary>
        [DefaultValue(typeof(string), "0")]
        public new string Text {
            get {                
                return base.Text;
            }
            set {
                base.Text = value;
            }
        }

        [DefaultValue(typeof(HorizontalAlignment), "Right")]
        public new HorizontalAlignment TextAlign {
            get {
                return base.TextAlign;
            }
            set {
                base.TextAlign = value;
            }
        }

        /// <summary>
        /// int.Parse throws on empty text, non-digits or values out of range such as "2147483648".
        /// </summary>
        protected override object Parse() {
            return int.Parse(Text);
        }
	} //Int32TypeTextBox
}
