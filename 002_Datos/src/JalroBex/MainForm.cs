using System;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Microsoft.VisualBasic.CompilerServices;

namespace JalroBex
{
	/// <summary>
	/// The dialog of WT-MakeList: Form1Init imports the file named on the command line; import shows the list header
	/// here for editing, and OK writes the ToolLists row (or finds the existing one) that import then fills.
	/// </summary>
	public class MainForm : Form
	{
		private WTLanguage wtlang;
		public Button btnOK;
		private Button btnCancel;
		private TextBox txtIdent, txtDescript, txtMachineNr, txtMachineName, txtMaterial, txtWho, txtNCP, txtOrder;

		public MainForm ( ref WTLanguage wtlang )
		{
			this.wtlang = wtlang;
			InitializeComponent ();
			wtlang.Translate ( modmain.WTLANG_ID, this.Name, this, true );
		}

		private void InitializeComponent ()
		{
			this.Name = "MainForm";
			this.Text = "WT-MakeList";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new System.Drawing.Size ( 400, 280 );
			txtIdent = AddRow ( "Ident", "Tool list", 0 );
			txtDescript = AddRow ( "Descript", "Description", 1 );
			txtMachineNr = AddRow ( "MachineNr", "Machine Nr", 2 );
			txtMachineName = AddRow ( "MachineName", "Machine", 3 );
			txtMaterial = AddRow ( "Material", "Material", 4 );
			txtMaterial.ReadOnly = true;
			txtWho = AddRow ( "Who", "Who", 5 );
			txtNCP = AddRow ( "NCP", "NC program", 6 );
			txtOrder = AddRow ( "Order", "Order", 7 );
			btnOK = new Button { Name = "btnOK", Text = "OK", Left = 220, Top = 245 };
			btnOK.Click += btnOK_Click;
			btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Left = 305, Top = 245, DialogResult = DialogResult.Cancel };
			this.Controls.Add ( btnOK );
			this.Controls.Add ( btnCancel );
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
		}

		private TextBox AddRow ( string name, string caption, int row )
		{
			this.Controls.Add ( new Label { Name = "lbl" + name, Text = caption, Left = 12, Top = 15 + row * 28, Width = 100 } );
			var box = new TextBox { Name = "txt" + name, Left = 120, Top = 12 + row * 28, Width = 268 };
			this.Controls.Add ( box );
			return box;
		}

		/// <summary>
		/// Takes the import file from the command line (its first argument), reads WT-MakeList.cfg, opens LanriNor.mde
		/// and imports the file.
		/// </summary>
		public void Form1Init ()
		{
			object maxArgs = null;
			object[] args = ( object[] ) modmain.BefZeileAbrufen ( ref maxArgs );
			modmain.ImpFile = modmain.ZahlArgs > 0 ? Conversions.ToString ( args[ 1 ] ) : "";
			modmain.INTERACT = true;
			modmain.GetCfgSettings ();
			modmain.getkonf ();
			if ( modmain.PATH_OK )
			{
				modmain.import ( ref modmain.ImpFile );
			}
		}

		/// <summary>
		/// Shows the header read from the file and looks up its material: by DATOS material code, else by norm value.
		/// </summary>
		public void PopulateControls ()
		{
			if ( ! string.IsNullOrEmpty ( modmain.DATOSMaterialCode ) )
			{
				modmain.MaterialClassNr = ToNr ( modmain.GetMat ( modmain.DATOSMaterialCode, "MATCLASSNR" ) );
				modmain.MaterialNr = ToNr ( modmain.GetMat ( modmain.DATOSMaterialCode, "NR" ) );
			}
			else if ( ! string.IsNullOrEmpty ( modmain.MaterialNormValue ) )
			{
				string norm = string.IsNullOrEmpty ( modmain.MaterialNorm ) ? modmain.GetMaterialNorm1 () : modmain.MaterialNorm;
				modmain.MaterialClassNr = ToNr ( modmain.GetMatValueFromNormValue ( norm, modmain.MaterialNormValue, "MATCLASSNR" ) );
				modmain.MaterialNr = ToNr ( modmain.GetMatValueFromNormValue ( norm, modmain.MaterialNormValue, "NR" ) );
			}

			txtIdent.Text = modmain.L_ID;
			txtDescript.Text = modmain.ToolListsDescript;
			txtMachineNr.Text = modmain.MachineNR;
			txtMachineName.Text = modmain.MachineName;
			txtMaterial.Text = string.IsNullOrEmpty ( modmain.DATOSMaterialCode ) ? modmain.MaterialNormValue : modmain.DATOSMaterialCode;
			txtWho.Text = modmain.ToolListsWho;
			txtNCP.Text = modmain.ToolListsNCP;
			txtOrder.Text = modmain.ToolListsOrder;
		}

		private static int? ToNr ( object value )
		{
			return value == null ? ( int? ) null : Convert.ToInt32 ( value );
		}

		/// <summary>
		/// Takes the edited header, creates the list or, when it exists, asks (QuietMode OVERWRITE/APPEND answers instead):
		/// Overwrite removes its lines, Add keeps them, Cancel closes the dialog with Cancel and the import stops.
		/// </summary>
		public void btnOK_Click ( object sender, EventArgs e )
		{
			modmain.L_ID = txtIdent.Text;
			modmain.ToolListsDescript = txtDescript.Text;
			modmain.MachineNR = txtMachineNr.Text;
			modmain.MachineName = txtMachineName.Text;
			modmain.ToolListsWho = txtWho.Text;
			modmain.ToolListsNCP = txtNCP.Text;
			modmain.ToolListsOrder = txtOrder.Text;

			WTDataProvider wtdp = modmain.WTDP;
			string sign = TempSettings.GetInstance ().UserName;
			object nr = wtdp.ExecuteScalar ( wtdp.GetCommand ( "SELECT Nr FROM ToolLists WHERE Ident = @Ident;", new[] { "@Ident" }, new object[] { modmain.L_ID } ) );
			if ( nr == null || nr is DBNull )
			{
				wtdp.ExecuteNonQuery ( "INSERT INTO ToolLists (Ident, GDate, GSign) VALUES (@Ident, @GDate, @GSign);", new[] { "@Ident", "@GDate", "@GSign" }, new object[] { modmain.L_ID, DateTime.Now, sign } );
			}
			else
			{
				int answer = modmain.QuietMode == "OVERWRITE" ? 0 : modmain.QuietMode == "APPEND" ? 1 : -1;
				if ( answer == -1 )
				{
					var question = new QuestionBox ( ref wtlang );
					question.ShowDialog ();
					answer = question.result;
				}

				if ( answer != 0 && answer != 1 )
				{
					this.DialogResult = DialogResult.Cancel;
					return;
				}

				if ( answer == 0 )
				{
					wtdp.ExecuteNonQuery ( "DELETE FROM ToolList WHERE ToolListNr = @Nr;", new[] { "@Nr" }, new[] { nr } );
				}
			}

			object machineNr = modmain.MachineNR == "" ? DBNull.Value : ( object ) Convert.ToInt32 ( modmain.MachineNR );
			wtdp.ExecuteNonQuery ( "UPDATE ToolLists SET Descript = @Descript, MachineNr = @MachineNr, MatClassNr = @MatClassNr, MaterialNr = @MaterialNr, Who = @Who, NCP = @NCP, [Order] = @Order, MDate = @MDate, MSign = @MSign WHERE Ident = @Ident;",
				new[] { "@Descript", "@MachineNr", "@MatClassNr", "@MaterialNr", "@Who", "@NCP", "@Order", "@MDate", "@MSign", "@Ident" },
				new[] { modmain.ToolListsDescript, machineNr, ( object ) modmain.MaterialClassNr ?? DBNull.Value, ( object ) modmain.MaterialNr ?? DBNull.Value, modmain.ToolListsWho, modmain.ToolListsNCP, modmain.ToolListsOrder, DateTime.Now, sign, modmain.L_ID } );
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>Shows the dialog (after the import file was not found) until the user closes it.</summary>
		public void show_dialog ()
		{
			this.ShowDialog ();
		}
	}
}
