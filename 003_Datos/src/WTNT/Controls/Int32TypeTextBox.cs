/*
 * An Int32 text box that starts as "0", right-aligned, and parses Text with int.Parse; Text and
 * TextAlign are redeclared with DefaultValue attributes matching those constructor values, so the
 * designer does not serialize them when unchanged.
 */
using System.Windows.Forms;
using System.ComponentModel;

using System.Runtime.InteropServices;

namespace Datos.WTNT.Controls
{
    [ComVisibleAttribute(false)]
    public class Int32TypeTextBox : TypedTextBox<int>
	{
        #region Constructors
        public Int32TypeTextBox () : base()
		{
            this.Text="0";
            this.TextAlign = HorizontalAlignment.Right;
		}
		#endregion

        #region Properties
        [DefaultValue(typeof(string), "0")]
		new public string Text
		{
			get {return base.Text;}
			set {base.Text=value;}
		}

        [DefaultValue(typeof(HorizontalAlignment), "Right")]
        new public HorizontalAlignment TextAlign {
            get { return base.TextAlign;}
            set { base.TextAlign = value;}
        }

        #endregion 

        #region Methods
        protected override object Parse() {
            // Throws FormatException on empty or non-numeric text.
            return int.Parse(Text);
        }
        #endregion


    }
}
