/*
 * A base dialog for search forms. A subclass supplies SelectedValue, and ChangeData sets
 * DialogResult to OK, then raises DataChanged carrying that value. NextOrPrevClicked and
 * SelectClicked are raised by subclasses through the protected On methods. Quit hides or closes
 * the form depending on HideOnQuit. The static gTS and AppUserSel are read once from GetInstance
 * and shared by every instance of this class and its subclasses.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.WTNT.Controls
{
   [ComVisible(false)]
   public class WTSearchFormBase : WTForm
   {
		#region "Events"

		public event EventHandler<SearchValueEventArgs<object>> DataChanged;
		protected void OnDataChanged(SearchValueEventArgs<object> e) {
			// Copying the delegate to a local before the null check stops a handler removed
			// between the check and the call from causing a NullReferenceException.
			var eventHandler = DataChanged;
			if (eventHandler != null) eventHandler(this, e);
		}

		public event EventHandler<SearchValueEventArgs<object>> NextOrPrevClicked;
		protected void OnNextOrPrevClicked(SearchValueEventArgs<object> e) {
			var eventHandler = NextOrPrevClicked;
			if (eventHandler != null) eventHandler(this, e);
		}

		public event EventHandler<SearchValueEventArgs<object>> SelectClicked;
		protected void OnSelectClicked(SearchValueEventArgs<object> e) {
			var eventHandler = SelectClicked;
			if (eventHandler != null) eventHandler(this, e);
		}
		#endregion

		public bool HideOnQuit{get;set;}
		/// <summary>
		/// The base returns null, so ChangeData in a subclass that does not override this reports
		/// null.
		/// </summary>
		protected virtual object SelectedValue{get{return null;}}

		protected static WTNT.Util.TempSettings gTS=WTNT.Util.TempSettings.GetInstance();
		protected static WTNT.Util.AppUserSelections AppUserSel=WTNT.Util.AppUserSelections.GetInstance();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public WTSearchFormBase()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public WTSearchFormBase(WTDataProvider wtdp, WTLanguage wtl):base(wtdp,wtl)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
		}

		public WTSearchFormBase(ICaller _caller, WTDataProvider wtdp, WTLanguage wtl):base(_caller, wtdp, wtl)
		{
			InitializeComponent();
		}
		protected virtual void ChangeData() {
			// On a form shown with ShowDialog, setting DialogResult ends the modal loop once
			// control returns to it. DataChanged handlers still run first, while the form is open.
			DialogResult = DialogResult.OK;
			OnDataChanged(new SearchValueEventArgs<object>(SelectedValue));
		}
		#region "Misc. Methods"
		protected void Quit()
		{
			// Hide keeps the instance and its state for reuse, while Close on a non-modal form
			// also disposes it.
			if (HideOnQuit)Hide();
			else Close();			
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.SuspendLayout();
			// 
			// WTSearchFormBase
			// 
			this.ClientSize = new System.Drawing.Size(355, 248);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WTSearchFormBase";
			this.Tag = "/T";
			this.ResumeLayout(false);

		}
		#endregion

   }
}
