/*
 * A ListBox that holds the WTDataProvider given to Initialize, detaches its data with Unbind, and
 * offers LoadData as an empty virtual hook.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.WTNT.Controls
{
	public class WTListBox : ListBox
	{
		private System.ComponentModel.IContainer components = null;

		protected WTDataProvider WTDP;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}


		public WTListBox() : base()
		{
			InitializeComponent();
		}

		public virtual void Initialize(WTDataProvider wtdp)
		{
			WTDP=wtdp;
		}
		
		public void Unbind()
		{
			this.DataSource=null;
		}

		#region Methods

		/// <summary>
		/// From: http://www.codeproject.com/KB/cs/virtualdatasourceinlist.aspx
		/// </summary>
		public override void Refresh() {
			// The bound list's CurrencyManager is refreshed first so the control re-reads items
			// changed in place, then the base control repaints.
			if (this.DataSource != null)
				((CurrencyManager)BindingContext[this.DataSource]).Refresh();
			base.Refresh();
		}

		public virtual void LoadData(int itemId)
		{
		}

		#endregion
	

		#region Properties
		
		public bool IsItemSelected {
			// False on an empty list or when nothing is selected.
			get { return this.SelectedItem!=null;}
		}

		#endregion
	}
}
