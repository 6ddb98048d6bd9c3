using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.Controls
{
  [ComVisible(false)]
	public class MatClassesComboBox : ComboBox
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
	    
		public MatClassesComboBox() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void InitializeDataSource(WTDataProvider wtdp)
		{
			ArrayList dmcList = FillDMCList(wtdp.OpenDataset(
				"SELECT Nr, DMC, Description, Quality FROM MatClasses ORDER BY MatClasses.DMC; ").GetDefaultTable());
			// Cleared before the members are changed, so the old list is not rebound with the new
			// members.
			this.DataSource = null;
			this.DisplayMember = "Text";
			this.ValueMember = "Nr";
			this.DataSource = dmcList;
		}
		
		private ArrayList FillDMCList(DataTable dtMatClasses)
		{
			ArrayList tempList = new ArrayList();
			
			//einen Index für jede Spalte:
			int NrIndex = dtMatClasses.Columns.IndexOf("Nr");
			int DMCIndex = dtMatClasses.Columns.IndexOf("DMC");
			int DescriptionIndex = dtMatClasses.Columns.IndexOf("Description");
			int QualityIndex = dtMatClasses.Columns.IndexOf("Quality");			
			// Leading blank entry with Nr 0 lets the user choose no material class.
			// GetSelectedValue also reports 0 for it.
			tempList.Add( new DMCView( 0 , String.Empty, String.Empty, String.Empty ) );
						
			//die Daten-Zeilen füllen:
			foreach (DataRow drLoop in dtMatClasses.Rows)
			{
				// The casts need Nr to be int and the text columns to hold strings. A DBNull in
				// any column throws InvalidCastException.
				tempList.Add(new DMCView(
								(int) drLoop.ItemArray[NrIndex],
								(string) drLoop.ItemArray[DMCIndex],
								(string) drLoop.ItemArray[DescriptionIndex],
								(string) drLoop.ItemArray[QualityIndex])
							);
			}
					
			return tempList;
		}
		
		public int GetSelectedValue()
		{
      // Accepts either a DMCView item or a plain int. No selection gives 0, the same as the blank
      // entry.
      if (this.SelectedValue != null)
      {
        if (this.SelectedValue is DMCView)
          return ((DMCView)this.SelectedValue).Nr;
        else
          return (int)this.SelectedValue;
      }
      return 0;
		}
		
		public void SetSelectedValue(int matClassNr)
		{
			// Passing 0 selects the blank entry.
			this.SelectedValue = matClassNr;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
