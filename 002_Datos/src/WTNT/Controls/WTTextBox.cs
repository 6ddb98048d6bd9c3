/*
 * A TextBox whose border defaults to FixedSingle. BorderStyle is redeclared only to carry a
 * DefaultValue of FixedSingle, which matches what the constructor sets.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Datos.WTNT.Controls
{
	[ComVisible(false)]
	public class WTTextBox : System.Windows.Forms.TextBox
	{
        private System.ComponentModel.IContainer components;

        [DefaultValue(typeof(BorderStyle), "FixedSingle")]
        public BorderStyle BorderStyle
        {
            get { return base.BorderStyle; }
            set { base.BorderStyle = value; }
        }

        // disposing
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        // designer
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
           //we don't need anything here
        }

        public WTTextBox()
            : base()
        {
            InitializeComponent();
            // Because this value equals the declared DefaultValue, the designer does not serialize
            // it for new instances.
            BorderStyle = BorderStyle.FixedSingle;
        }
    }
}
