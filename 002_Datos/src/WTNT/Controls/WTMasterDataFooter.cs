/*
 * A footer strip with previous, next, search-window and help buttons. Each button's click is
 * raised again as an event of the footer, with the footer as sender, so host forms subscribe to
 * the footer instead of to the buttons. Outside design time the three navigation buttons start
 * hidden, and ViewPrevNextControls shows or hides them. On layout the help button is kept near the
 * right edge, and on paint a line is drawn along the top.
 */
using Datos.WTNT.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace Datos.WTNT.Controls
{
	[System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(System.ComponentModel.Design.IDesigner))]
	public partial class WTMasterDataFooter : System.Windows.Forms.UserControl
	{
		public WTMasterDataFooter()
		{
			InitializeComponent();
			// DesignMode here is the property declared below, which checks the process name. At
			// run time previous, next and search-window stay hidden until
			// ViewPrevNextControls(true) is called.
			if (!DesignMode)
				ViewPrevNextControls(false);
		}
		/// <summary>
		/// These are the backing delegates for the explicit events below. The add and remove
		/// accessors combine handlers into them or remove handlers from them. A field with no
		/// subscribers is null, so every raise checks for null first.
		/// </summary>
		private EventHandler helpButtonClick;
		private EventHandler prevButtonClick;
		private EventHandler nextButtonClick;
		private EventHandler sWinButtonClick;

		[System.ComponentModel.Category("Action"), System.ComponentModel.Browsable(true)]
		public event EventHandler HelpButtonClick {
			add { helpButtonClick = (EventHandler)System.Delegate.Combine(helpButtonClick, value); }
			remove { helpButtonClick = (EventHandler)System.Delegate.Remove(helpButtonClick, value); }
		}

		[System.ComponentModel.Category("Action"), System.ComponentModel.Browsable(true)]
		public event EventHandler PrevButtonClick {
			add { prevButtonClick = (EventHandler)System.Delegate.Combine(prevButtonClick, value); }
			remove { prevButtonClick = (EventHandler)System.Delegate.Remove(prevButtonClick, value); }
		}

		[System.ComponentModel.Category("Action"), System.ComponentModel.Browsable(true)]
		public event EventHandler NextButtonClick {
			add { nextButtonClick = (EventHandler)System.Delegate.Combine(nextButtonClick, value); }
			remove { nextButtonClick = (EventHandler)System.Delegate.Remove(nextButtonClick, value); }
		}

		/// <summary>
		/// The search window button: brings the search form of the records back to the front.
		/// </summary>
		[System.ComponentModel.Category("Action"), System.ComponentModel.Browsable(true)]
		public event EventHandler SWinButtonClick {
			add { sWinButtonClick = (EventHandler)System.Delegate.Combine(sWinButtonClick, value); }
			remove { sWinButtonClick = (EventHandler)System.Delegate.Remove(sWinButtonClick, value); }
		}

		/// <summary>
		/// This hides the inherited DesignMode. It is true only when the current process is named
		/// devenv, so it does not depend on the control being sited.
		/// </summary>
		public bool DesignMode {
			get { return System.Diagnostics.Process.GetCurrentProcess().ProcessName == "devenv"; }
		}
		protected virtual void OnHelpButtonClick(EventArgs e)
		{
			if (helpButtonClick != null)
				helpButtonClick(this, e);
		}
		protected virtual void OnPrevButtonClick(EventArgs e)
		{
			if (prevButtonClick != null)
				prevButtonClick(this, e);
		}

		protected virtual void OnNextButtonClick(EventArgs e)
		{
			if (nextButtonClick != null)
				nextButtonClick(this, e);
		}

		/// <summary>
		/// Draws a one-pixel black line across the top edge, from x 0 to Width - 1, as a separator
		/// above the buttons.
		/// </summary>
		private void WTMasterDataFooter_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Pen pen = new Pen(Color.Red);

			Graphics g = this.CreateGraphics();
			g.DrawLine(new Pen(Color.Black), 0, 0, this.Width - 1, 0);
			pen.Dispose();
			g.Dispose();

		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			OnHelpButtonClick(e);
		}
		private void btnPrev_Click(object sender, EventArgs e)
		{
			OnPrevButtonClick(e);
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			OnNextButtonClick(e);
		}

		/// <summary>
		/// Unlike the other three buttons, this click is raised here directly, with no protected
		/// virtual On method that a derived class could override.
		/// </summary>
		private void btnSWin_Click(object sender, EventArgs e)
		{
			if (sWinButtonClick != null)
				sWinButtonClick(this, e);
		}

		/// <summary>
		/// Previous, next and search-window are switched together. The help button stays visible
		/// either way.
		/// </summary>
		public void ViewPrevNextControls(bool Show)
		{
			this.btnPrev.Visible = Show;
			this.btnNext.Visible = Show;
			this.btnSWin.Visible = Show;
		}

		/// <summary>
		/// Example: a footer at Left 0 with width 625 has Right 625, so the 23-pixel help button
		/// gets Left 595 and sits 7 pixels from the edge. Any exception is swallowed.
		/// </summary>
		private void WTMasterDataFooter_Layout(object sender, LayoutEventArgs e)
		{
			try {
				this.btnHelp.Left = this.Right - this.btnHelp.Size.Width - 7;
			} catch {
				//Ignore designer error
			}
		}

	}
}
