/*
 * A typed text box whose value is plain text: Parse returns the Text property unchanged, so any
 * input, including an empty box, is a valid string value.
 */
using System.Windows.Forms;

using Datos.WTNT.Util;

namespace Datos.WTNT.Controls
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StringTypeTextBox: TypedTextBox<string>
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

        public StringTypeTextBox()
        {
        }

        protected override  object Parse()
        {
           return Text;
        }
    }
}
