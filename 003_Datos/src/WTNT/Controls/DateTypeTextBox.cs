/*
 * A text box typed for DateTime whose Parse reads the current Text with DateTime.Parse; Dispose
 * frees the components container when one exists, then disposes the base control.
 */
using System;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Controls
{
    [ComVisibleAttribute(false)]
    public class DateTypeTextBox : TypedTextBox<DateTime>
	{
        #region Fields
        private System.ComponentModel.IContainer components = null;
        #endregion
        
        #region Constructors
        public DateTypeTextBox () : base()
		{
		}
		#endregion

        #region Properties
        #endregion 

        #region Methods
        protected override object Parse() {
            // DateTime.Parse follows the current culture and throws FormatException on empty or
            // unreadable text.
            return DateTime.Parse(Text);
        }
        #endregion

        #region Destructor
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code
private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion



    }
}
