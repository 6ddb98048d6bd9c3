/*
 * An integer text box that starts as "0", right-aligned, and parses Text with int.Parse. Text and
 * TextAlign are redeclared with DefaultValue attributes matching the constructor values, so the
 * designer does not serialize them when unchanged. Dispose frees the components container if one
 * was created.
 */
using System.Windows.Forms;
using System.ComponentModel;

using System.Runtime.InteropServices;

namespace Datos.WTNT.Controls
{
    [ComVisibleAttribute(false)]
    public class IntTypeTextBox : TypedTextBox<int>
	{
        #region Fields
        private System.ComponentModel.IContainer components = null;
        #endregion
        
        #region Constructors
        public IntTypeTextBox () : base()
		{
            this.Text="0";
            this.TextAlign = HorizontalAlignment.Right;
		}
		#endregion

        #region Properties
        [DefaultValue(typeof(string), "0")]
        public new string Text {
            get { return base.Text;}
            set { base.Text = value;}
        }

        [DefaultValue(typeof(HorizontalAlignment), "Right")]
        public new HorizontalAlignment TextAlign {
            get { return base.TextAlign;}
            set { base.TextAlign = value;}
        }

        #endregion 

        #region Methods
        protected override object Parse() {
            // Throws FormatException on empty or non-numeric text and OverflowException beyond the
            // Int32 range, e.g. "2147483648".
            return int.Parse(Text);
        }
        #endregion

        #region Destructor
        protected override void Dispose(bool disposing)
        {
            // components is set only by InitializeComponent; while it is null, only the base
            // control is disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion



    }
}
