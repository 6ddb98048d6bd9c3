using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;

namespace Datos.WTNT.Controls
{
	public partial class WTCloseAndPrintDataFooter
	{
		public WTCloseAndPrintDataFooter()
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		#region "Events"
		[Category("Action")]
		[Browsable(true)]
		public event EventHandler CloseButtonClick;
		[Category("Action")]
		[Browsable(true)]
		public event EventHandler PrintButtonClick;
		#endregion

		/// <summary>
		/// True only when the hosting process is named "devenv", so this reports design-time use
		/// regardless of the control's site.
		/// </summary>
		public bool DesignMode
		{
			get { return (Process.GetCurrentProcess().ProcessName == "devenv"); }
		}

		/// <summary>
		/// With no subscriber the click is dropped; the sender passed on is the footer, not the
		/// button.
		/// </summary>
		protected virtual void OnCloseButtonClick(EventArgs e) {
			if (CloseButtonClick != null)
				CloseButtonClick(this,e);
		}

		protected virtual void OnPrintButtonClick(EventArgs e) {
			if (PrintButtonClick != null)
				PrintButtonClick(this, e);
		}

		/// <summary>
		/// Draws a one-pixel border along the top edge, from x 0 to Width-1, so the line ends
		/// inside the client area.
		/// </summary>
		private void WTCloseAndPrintDataFooter_Paint(object sender, PaintEventArgs e)
		{
			//Create pen.
			Pen blackPen = new Pen(Color.Red);

			// Create graphics object for drawing.
			Graphics g = CreateGraphics();

			// Draw the top border line.
			g.DrawLine(new Pen(Color.Black), 0, 0, Width-1, 0);

			// Dispose of the pen.
			blackPen.Dispose();

			// Dispose of the graphics object.          
			g.Dispose();
		}

		private void btn_Close_Click(object sender, System.EventArgs e)
		{
			OnCloseButtonClick(e);
		}

		private void btn_Print_Click(System.Object sender, System.EventArgs e)
		{
			OnPrintButtonClick(e);
		}
	}
}
