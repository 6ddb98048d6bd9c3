/*
 * Edits one material record in a Windows Forms window, binding each text box and the class combo
 * to a Material entity through BindingFormats, and keeps one shared instance of the form.
 * GetInstance creates or reuses that instance and reloads only when a different material number is
 * asked for. LoadData fetches the entity and clears it when filling fails, which hides the content
 * panel. Saving, adding and deleting also update the grid of an optional MaterialForm held in
 * callerForm. The search button opens a MaterialForm, and its choice comes back through
 * EditMaterialForm_MaterialFormCaller, which saves, reloads and then applies any picked class
 * number.
 */
using System;
using Microsoft.VisualBasic;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.WTNT.Controls;
using Datos.ZendaVia.Controls;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class EditMaterialForm : WTEntityForm, INewDataApplicable
	{

		#region Class variables

		/// <summary>
		/// Shared instance handed out by GetInstance; FormClosing sets it back to null, so the next
		/// call builds a fresh form.
		/// </summary>
		private static EditMaterialForm instance;
		private static readonly Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		#endregion

		#region Class properties

		/// <summary>
		/// Optional list form whose grid rows follow this editor's saves, adds and deletes; if it
		/// is hidden when this form closes, it is closed as well.
		/// </summary>
		public MaterialForm callerForm = null;
		/// <summary>
		/// Assigned only by btnSearchMaterials_Click, with the MaterialForm that was opened for
		/// searching.
		/// </summary>
		public MaterialForm mf = null;

		#endregion

		#region Controls

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnSearchMaterials;
		private System.Windows.Forms.TextBox txt_StNr;
		private System.Windows.Forms.TextBox txt_DIN;
		private System.Windows.Forms.TextBox txt_AFNOR;
		private System.Windows.Forms.TextBox txt_BS;
		private System.Windows.Forms.TextBox txt_JIS;
		private System.Windows.Forms.TextBox txt_SS;
		private System.Windows.Forms.TextBox txt_GOST;
		private System.Windows.Forms.TextBox txt_UNS;
		private System.Windows.Forms.TextBox txt_USA;
		private System.Windows.Forms.TextBox txt_User;
		private System.Windows.Forms.Label lblStNr;
		private System.Windows.Forms.Label lblDIN;
		private System.Windows.Forms.Label lblAFNOR;
		private System.Windows.Forms.Label lblBS;
		private System.Windows.Forms.Label lblJIS;
		private System.Windows.Forms.Label lblSS;
		private System.Windows.Forms.Label lblGOST;
		private System.Windows.Forms.Label lblUNS;
		private System.Windows.Forms.Label lblANSI;
		private System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.TextBox txt_UNI;
		private System.Windows.Forms.Label lblUNI;
		private System.Windows.Forms.Panel pnl_Content;
		private Datos.ZendaVia.Controls.MatClassesComboBox cboClassNr;
		private System.Windows.Forms.TextBox txt_Quality;
		private System.Windows.Forms.Label lblMatClass;
		private System.Windows.Forms.Label lblQuality;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.TextBox txt_Description;
		private System.Windows.Forms.TextBox txt_Nr;

		#endregion

		#region WTForm overriden properties

		protected override string ReportTreeLocation
		{
			get { return @"8-Admin\Materials"; }
		}

		public override WTDataBound CurrentEntity
		{
			get
			{
				return base.CurrentEntity;
			}
			// The content panel is visible only while an entity is loaded, so a null material
			// shows an empty window instead of stale values; the null check covers any assignment
			// made before the panel exists.
			set
			{
				base.CurrentEntity = value;
				if (this.pnl_Content != null)
					this.pnl_Content.Visible = (value != null);
			}
		}

		#endregion

		#region Form Instance

		internal Material CurrentMaterial
		{
			get { return (Material)CurrentEntity; }
			set { CurrentEntity = value; }
		}

		public static EditMaterialForm GetInstance(WTDataProvider wtdp)
		{
			return EditMaterialForm.GetInstance(wtdp, 0);
		}

		/// <summary>
		/// The form is rebuilt only if it was never created or has been disposed. It is reloaded
		/// only if the loaded number differs: calling twice with 42 loads once, and
		/// GetInstance(wtdp) with nothing loaded runs LoadData(0), which leaves the editor empty.
		/// </summary>
		public static EditMaterialForm GetInstance(WTDataProvider wtdp, int newMatNr)
		{
			if (instance == null || instance.IsDisposed)
			{
				instance = new EditMaterialForm(new DummyCaller(), wtdp);
			}

			if (instance.CurrentMaterial == null || instance.CurrentMaterial.Nr != newMatNr)
			{
				instance.LoadData(newMatNr);
			}

			return instance;
		}

		#endregion

		#region Constructors

		public EditMaterialForm()
		{
			this.Initialize();
		}

		private EditMaterialForm(Caller _caller, WTDataProvider _wtDP) :
			base(_caller, _wtDP)
		{
			this.Initialize();
		}

		#endregion

		#region Form Setup

		private void Initialize()
		{
			this.InitializeComponent();

			// Starting with no entity keeps the content panel hidden until a material is loaded.
			CurrentEntity = null;

			// EditMaterialForm_BindingFormats
			this.BindingFormats = new BindingFormat[]{
				new BindingFormat("StNr", this.txt_StNr),
				new BindingFormat("Quality", this.txt_Quality),
				new BindingFormat("DIN", this.txt_DIN),
				new BindingFormat("AFNOR", this.txt_AFNOR),
				new BindingFormat("BS", this.txt_BS),
				new BindingFormat("JIS", this.txt_JIS),
				new BindingFormat("SS", this.txt_SS),
				new BindingFormat("GOST", this.txt_GOST),
				new BindingFormat("UNS", this.txt_UNS),
				new BindingFormat("USA", this.txt_USA),
				new BindingFormat("User", this.txt_User),
				new BindingFormat("Description", this.txt_Description),
				new BindingFormat("UNI", this.txt_UNI),
				new BindingFormat("MatClassNrAsInt", this.cboClassNr),
				new BindingFormat("Nr", this.txt_Nr)
			};


			// WTMasterDataHeader
			base.wtMasterDataHeader.lblSearchBy.Text = "Search in:";
			base.wtMasterDataHeader.btnCopy.Visible = false;

			this.Text = WTLang.GetEntry(this.Name, this.Name).Caption;
		}

		protected override WTDataBound GetEntityInstance()
		{
			//Neuen Datensatz anlegen.
			Material newMat = new Material(WTDP, 0);
			// A new material starts with number 0 and an empty description.
			newMat.Description = "";
			//'The new material has to get the first existing material class in order to satisfy the constraints
			newMat.MatClassNr = MatClass.GetMinNr(WTDP);
			return newMat;
		}

		#endregion


		#region refreshContent

		public void refreshContent(int matNr)
		{
			this.SaveDataBySaveButton();
			// Pending edits are saved before the switch, so they are not lost when another
			// material is loaded.
			this.LoadData(matNr);
		}

		#endregion

		/// <summary>
		/// Lädt die Daten eines einzelnen Materials oder erstellt eine neue Instanz
		/// </summary>
		public override void LoadData(int matNr)
		{
			// Number 0 means no material. Any other number is filled from the data provider; a
			// WTDataBoundException clears the entity and is logged only at debug level, so an
			// unknown number leaves the editor empty. Other exceptions reach the caller. Refresh
			// runs in both cases.
			if (matNr == 0)
			{
				CurrentMaterial = null;
			}
			else
			{
				// 1) Lade Data
				CurrentMaterial = new Material(WTDP, matNr);
				try
				{
					CurrentMaterial.FillData(true);
				}
				catch (Datos.WTNT.Util.WTDataBoundException ex)
				{
					CurrentMaterial = null;
					log.Debug("An error happens when filling CurrentMaterial. Resetting CurrentMaterial.", ex);
				}
			}
			Refresh();
		}

		private void EditMaterialForm_Load(object sender, EventArgs e)
		{
			// The class combo gets its data source on Load, before Refresh redraws the bound
			// values.
			this.cboClassNr.InitializeDataSource(WTDP);

			Refresh();
		}

		#region SetMatClassNr

		public void SetMatClassNr(int? matClassNr)
		{
			// Ignored while no material is loaded; the value is widened to the entity's long class
			// number.
			if (CurrentMaterial != null)
				this.CurrentMaterial.MatClassNr = Convert.ToInt64(matClassNr);
		}

		#endregion

		protected override bool SaveData(bool ignoreEntityChanged)
		{
			bool saveResult = base.SaveData(ignoreEntityChanged);

			// The caller's grid row, keyed by NrAsInt, is updated only after the base save
			// succeeds; a failed save leaves the list unchanged.
			if (saveResult == true)
			{
				if (callerForm != null)
				{
					callerForm.update_DGV_rowValues(CurrentMaterial.NrAsInt, CurrentMaterial);
					callerForm.Refresh();
				}
			}
			return saveResult;
		}

		protected override bool SaveData()
		{
			// The parameterless save always passes true for ignoreEntityChanged.
			return this.SaveData(true);
		}

		#region  btnSearchMaterials_Click

		private void btnSearchMaterials_Click(object sender, EventArgs e)
		{
			// Saves first, then opens the shared MaterialForm in classification-select mode with
			// preview. The caller object routes the user's choice back to Update below, and the
			// form is registered in ChildForms before it is shown.
			this.SaveDataBySaveButton();
			mf = MaterialForm.GetInstance(WTDP, WTLang);
			mf.RequestedMode = SelectMaterialFormMode.SelectClassification;
			mf.PreviewFormMode = MaterialFormPreviewMode.SelectAndPreview;

			mf.CallerObject = new EditMaterialForm_MaterialFormCaller(this);

			// this window has been redesigned for the new tabbed UI, so close any existing copy rather then opening a second copy
			SingleApplication.CloseOtherInstanceWindow(mf.Text);

			ChildForms.Add(mf);

			mf.Show();
			mf.Activate();
		}

		#endregion

		#region getNewMaterialDescription

		private string getNewMaterialDescription()
		{
			string editChar = WTLang.GetEntry("ZENDAVIA", "Msg", "002", true).Caption;
			string blank = " ";
			int newNr = MaterialBase.GetInstance(WTDP).GetMaxNr() + 1;
			return (editChar + blank + newNr.ToString());
		}

		#endregion

		#region EditMaterialForm_FormClosing

		private void EditMaterialForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Runs only while the shared instance is set: saves unless the user cancelled, then
			// clears the instance.
			if (instance != null)
			{
				if (!this.IsCancelled)
				{
					SaveDataBySaveButton();
				}

				instance = null;

				if (callerForm != null)
				{
					if (!callerForm.Visible)
						callerForm.Close();
				}
			}
		}

		#endregion

		#region AddNewEntity

		protected override void AddNewEntity(WTDataBound newEntity)
		{
			// The current material is saved before the base class creates the new one; the grid
			// row is then added for whatever CurrentMaterial is after the base call.
			SaveDataBySaveButton();
			base.AddNewEntity(newEntity);
			if (callerForm != null)
			{
				callerForm.add_DGV_DataRow(CurrentMaterial.NrAsInt, CurrentMaterial);
			}
		}

		protected override void DeleteData()
		{
			// NrAsInt is read for the grid removal before the base delete runs.
			if (callerForm != null)
			{
				callerForm.delete_DGV_DataRow(CurrentMaterial.NrAsInt);
			}
			base.DeleteData();
		}

		#endregion

		#region ShowNext/ShowPrev...

		private void btnNext_Click(object sender, EventArgs e)
		{
			this.mf.ShowNextSearchEntry();
		}

		private void btnPrev_Click(object sender, EventArgs e)
		{
			this.mf.ShowPrevSearchEntry();
		}

		#endregion

		#region ApplyNewData

		public void ApplyNewData(string newID)
		{
			int iNewID;
			// Null, empty or non-numeric IDs are ignored, so "17" loads material 17 and "abc" does
			// nothing; load errors are logged as warnings and not rethrown.
			if (newID != null && newID != "" && int.TryParse(newID, out iNewID))
			{
				try
				{
					this.LoadData(iNewID);
				}
				catch (Exception ex)
				{
					log.Warn(string.Format("An error while applying new Material's ID {0} has occured", newID), ex);
				}
			}
		}

		#endregion

		#region Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the content panel sits at y=75, just below the 74-pixel header, and
		/// ends above the footer at y=332; the window is fixed at 580x390.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnSearchMaterials = new System.Windows.Forms.Button();
			this.txt_StNr = new System.Windows.Forms.TextBox();
			this.txt_DIN = new System.Windows.Forms.TextBox();
			this.txt_AFNOR = new System.Windows.Forms.TextBox();
			this.txt_BS = new System.Windows.Forms.TextBox();
			this.txt_JIS = new System.Windows.Forms.TextBox();
			this.txt_SS = new System.Windows.Forms.TextBox();
			this.txt_GOST = new System.Windows.Forms.TextBox();
			this.txt_UNS = new System.Windows.Forms.TextBox();
			this.txt_USA = new System.Windows.Forms.TextBox();
			this.txt_User = new System.Windows.Forms.TextBox();
			this.lblStNr = new System.Windows.Forms.Label();
			this.lblDIN = new System.Windows.Forms.Label();
			this.lblAFNOR = new System.Windows.Forms.Label();
			this.lblBS = new System.Windows.Forms.Label();
			this.lblJIS = new System.Windows.Forms.Label();
			this.lblSS = new System.Windows.Forms.Label();
			this.lblGOST = new System.Windows.Forms.Label();
			this.lblUNS = new System.Windows.Forms.Label();
			this.lblANSI = new System.Windows.Forms.Label();
			this.lblUser = new System.Windows.Forms.Label();
			this.txt_UNI = new System.Windows.Forms.TextBox();
			this.lblUNI = new System.Windows.Forms.Label();
			this.pnl_Content = new System.Windows.Forms.Panel();
			this.txt_Nr = new System.Windows.Forms.TextBox();
			this.cboClassNr = new Datos.ZendaVia.Controls.MatClassesComboBox();
			this.txt_Quality = new System.Windows.Forms.TextBox();
			this.lblMatClass = new System.Windows.Forms.Label();
			this.lblQuality = new System.Windows.Forms.Label();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txt_Description = new System.Windows.Forms.TextBox();
			this.wtMasterDataHeader.SuspendLayout();
			this.pnl_Content.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlRCStatusColor
			// 
			this.pnlRCStatusColor.Size = new System.Drawing.Size(574, 362);
			// 
			// wtMasterDataFooter
			// 
			this.wtMasterDataFooter.Location = new System.Drawing.Point(0, 332);
			this.wtMasterDataFooter.Size = new System.Drawing.Size(574, 30);
			this.wtMasterDataFooter.TabIndex = 2;
			// 
			// wtMasterDataHeader
			// 
			this.wtMasterDataHeader.Controls.Add(this.btnSearchMaterials);
			this.wtMasterDataHeader.Size = new System.Drawing.Size(574, 74);
			// 
			// btnSearchMaterials
			// 
			this.btnSearchMaterials.BackColor = System.Drawing.SystemColors.Control;
			this.btnSearchMaterials.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSearchMaterials.Location = new System.Drawing.Point(18, 36);
			this.btnSearchMaterials.Name = "btnSearchMaterials";
			this.btnSearchMaterials.Size = new System.Drawing.Size(100, 23);
			this.btnSearchMaterials.TabIndex = 0;
			this.btnSearchMaterials.Tag = "/T";
			this.btnSearchMaterials.Text = "Materials";
			this.btnSearchMaterials.UseVisualStyleBackColor = true;
			this.btnSearchMaterials.Click += new System.EventHandler(this.btnSearchMaterials_Click);
			// 
			// txt_StNr
			// 
			this.txt_StNr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt_StNr.Location = new System.Drawing.Point(405, 11);
			this.txt_StNr.Margin = new System.Windows.Forms.Padding(0);
			this.txt_StNr.Name = "txt_StNr";
			this.txt_StNr.Size = new System.Drawing.Size(150, 20);
			this.txt_StNr.TabIndex = 7;
			// 
			// txt_DIN
			// 
			this.txt_DIN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt_DIN.Location = new System.Drawing.Point(405, 30);
			this.txt_DIN.Margin = new System.Windows.Forms.Padding(0);
			this.txt_DIN.Name = "txt_DIN";
			this.txt_DIN.Size = new System.Drawing.Size(150, 20);
			this.txt_DIN.TabIndex = 9;
			// 
			// txt_AFNOR
			// 
			this.txt_AFNOR.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt_AFNOR.Location = new System.Drawing.Point(405, 49);
			this.txt_AFNOR.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
			this.txt_AFNOR.Name = "txt_AFNOR";
			this.txt_AFNOR.Size = new System.Drawing.Size(150, 20);
			this.txt_AFNOR.TabIndex = 11;
			// 
			// txt_BS
			// 
			this.txt_BS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt_BS.Location = new System.Drawing.Point(405, 73);
			this.txt_BS.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.txt_BS.Name = "txt_BS";
			this.txt_BS.Size = new System.Drawing.Size(150, 20);
			this.txt_BS.TabIndex = 13;
			// 
			// txt_JIS
			// 
			this.txt_JIS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt_JIS.Location = new System.Drawing.Point(405, 111);
			this.txt_JIS.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
			this.txt_JIS.Name = "txt_JIS";
			this.txt_JIS.Size = new System.Drawing.Size(150, 20);
			this.txt_JIS.TabIndex = 17;
			// 
			// txt_SS
			// 
			this.txt_SS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt_SS.Location = new System.Drawing.Point(405, 135);
			this.txt_SS.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.txt_SS.Name = "txt_SS";
			this.txt_SS.Size = new System.Drawing.Size(150, 20);
			this.txt_SS.TabIndex = 19;
			// 
			// txt_GOST
			// 
			this.txt_GOST.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt_GOST.Location = new System.Drawing.Point(405, 154);
			this.txt_GOST.Margin = new System.Windows.Forms.Padding(0);
			this.txt_GOST.Name = "txt_GOST";
			this.txt_GOST.Size = new System.Drawing.Size(150, 20);
			this.txt_GOST.TabIndex = 21;
			// 
			// txt_UNS
			// 
			this.txt_UNS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt_UNS.Location = new System.Drawing.Point(405, 173);
			this.txt_UNS.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
			this.txt_UNS.Name = "txt_UNS";
			this.txt_UNS.Size = new System.Drawing.Size(150, 20);
			this.txt_UNS.TabIndex = 23;
			// 
			// txt_USA
			// 
			this.txt_USA.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt_USA.Location = new System.Drawing.Point(405, 197);
			this.txt_USA.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.txt_USA.Name = "txt_USA";
			this.txt_USA.Size = new System.Drawing.Size(150, 20);
			this.txt_USA.TabIndex = 25;
			// 
			// txt_User
			// 
			this.txt_User.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt_User.Location = new System.Drawing.Point(405, 216);
			this.txt_User.Margin = new System.Windows.Forms.Padding(0);
			this.txt_User.Name = "txt_User";
			this.txt_User.Size = new System.Drawing.Size(150, 20);
			this.txt_User.TabIndex = 27;
			// 
			// lblStNr
			// 
			this.lblStNr.Location = new System.Drawing.Point(326, 14);
			this.lblStNr.Name = "lblStNr";
			this.lblStNr.Size = new System.Drawing.Size(75, 13);
			this.lblStNr.TabIndex = 6;
			this.lblStNr.Tag = "/T";
			this.lblStNr.Text = "StNr";
			this.lblStNr.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblDIN
			// 
			this.lblDIN.Location = new System.Drawing.Point(326, 33);
			this.lblDIN.Name = "lblDIN";
			this.lblDIN.Size = new System.Drawing.Size(75, 13);
			this.lblDIN.TabIndex = 8;
			this.lblDIN.Tag = "/T";
			this.lblDIN.Text = "DIN";
			this.lblDIN.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblAFNOR
			// 
			this.lblAFNOR.Location = new System.Drawing.Point(326, 52);
			this.lblAFNOR.Name = "lblAFNOR";
			this.lblAFNOR.Size = new System.Drawing.Size(75, 13);
			this.lblAFNOR.TabIndex = 10;
			this.lblAFNOR.Tag = "/T";
			this.lblAFNOR.Text = "AFNOR";
			this.lblAFNOR.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblBS
			// 
			this.lblBS.Location = new System.Drawing.Point(326, 76);
			this.lblBS.Name = "lblBS";
			this.lblBS.Size = new System.Drawing.Size(75, 13);
			this.lblBS.TabIndex = 12;
			this.lblBS.Tag = "/T";
			this.lblBS.Text = "BS";
			this.lblBS.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblJIS
			// 
			this.lblJIS.Location = new System.Drawing.Point(326, 114);
			this.lblJIS.Name = "lblJIS";
			this.lblJIS.Size = new System.Drawing.Size(75, 13);
			this.lblJIS.TabIndex = 16;
			this.lblJIS.Tag = "/T";
			this.lblJIS.Text = "JIS";
			this.lblJIS.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblSS
			// 
			this.lblSS.Location = new System.Drawing.Point(326, 138);
			this.lblSS.Name = "lblSS";
			this.lblSS.Size = new System.Drawing.Size(75, 13);
			this.lblSS.TabIndex = 18;
			this.lblSS.Tag = "/T";
			this.lblSS.Text = "SS";
			this.lblSS.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblGOST
			// 
			this.lblGOST.Location = new System.Drawing.Point(326, 157);
			this.lblGOST.Name = "lblGOST";
			this.lblGOST.Size = new System.Drawing.Size(75, 13);
			this.lblGOST.TabIndex = 20;
			this.lblGOST.Tag = "/T";
			this.lblGOST.Text = "GOST";
			this.lblGOST.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblUNS
			// 
			this.lblUNS.Location = new System.Drawing.Point(326, 176);
			this.lblUNS.Name = "lblUNS";
			this.lblUNS.Size = new System.Drawing.Size(75, 13);
			this.lblUNS.TabIndex = 22;
			this.lblUNS.Tag = "/T";
			this.lblUNS.Text = "UNS";
			this.lblUNS.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblANSI
			// 
			this.lblANSI.Location = new System.Drawing.Point(326, 200);
			this.lblANSI.Name = "lblANSI";
			this.lblANSI.Size = new System.Drawing.Size(75, 13);
			this.lblANSI.TabIndex = 24;
			this.lblANSI.Tag = "/T";
			this.lblANSI.Text = "ANSI";
			this.lblANSI.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblUser
			// 
			this.lblUser.Location = new System.Drawing.Point(222, 219);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(179, 13);
			this.lblUser.TabIndex = 26;
			this.lblUser.Tag = "/T";
			this.lblUser.Text = "User";
			this.lblUser.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// txt_UNI
			// 
			this.txt_UNI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt_UNI.Location = new System.Drawing.Point(405, 92);
			this.txt_UNI.Margin = new System.Windows.Forms.Padding(0);
			this.txt_UNI.Name = "txt_UNI";
			this.txt_UNI.Size = new System.Drawing.Size(150, 20);
			this.txt_UNI.TabIndex = 15;
			// 
			// lblUNI
			// 
			this.lblUNI.Location = new System.Drawing.Point(326, 95);
			this.lblUNI.Name = "lblUNI";
			this.lblUNI.Size = new System.Drawing.Size(75, 13);
			this.lblUNI.TabIndex = 14;
			this.lblUNI.Tag = "/T";
			this.lblUNI.Text = "UNI";
			this.lblUNI.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// pnl_Content
			// 
			this.pnl_Content.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pnl_Content.Controls.Add(this.txt_Nr);
			this.pnl_Content.Controls.Add(this.cboClassNr);
			this.pnl_Content.Controls.Add(this.txt_JIS);
			this.pnl_Content.Controls.Add(this.txt_Quality);
			this.pnl_Content.Controls.Add(this.lblUNI);
			this.pnl_Content.Controls.Add(this.lblMatClass);
			this.pnl_Content.Controls.Add(this.txt_User);
			this.pnl_Content.Controls.Add(this.lblQuality);
			this.pnl_Content.Controls.Add(this.txt_UNI);
			this.pnl_Content.Controls.Add(this.lblDescription);
			this.pnl_Content.Controls.Add(this.lblUser);
			this.pnl_Content.Controls.Add(this.txt_Description);
			this.pnl_Content.Controls.Add(this.lblANSI);
			this.pnl_Content.Controls.Add(this.txt_StNr);
			this.pnl_Content.Controls.Add(this.lblUNS);
			this.pnl_Content.Controls.Add(this.txt_DIN);
			this.pnl_Content.Controls.Add(this.lblGOST);
			this.pnl_Content.Controls.Add(this.txt_AFNOR);
			this.pnl_Content.Controls.Add(this.lblSS);
			this.pnl_Content.Controls.Add(this.txt_BS);
			this.pnl_Content.Controls.Add(this.lblJIS);
			this.pnl_Content.Controls.Add(this.txt_SS);
			this.pnl_Content.Controls.Add(this.lblBS);
			this.pnl_Content.Controls.Add(this.txt_GOST);
			this.pnl_Content.Controls.Add(this.lblAFNOR);
			this.pnl_Content.Controls.Add(this.txt_UNS);
			this.pnl_Content.Controls.Add(this.lblDIN);
			this.pnl_Content.Controls.Add(this.txt_USA);
			this.pnl_Content.Controls.Add(this.lblStNr);
			this.pnl_Content.Location = new System.Drawing.Point(0, 75);
			this.pnl_Content.Name = "pnl_Content";
			this.pnl_Content.Size = new System.Drawing.Size(574, 256);
			this.pnl_Content.TabIndex = 0;
			// 
			// txt_Nr
			// 
			this.txt_Nr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.txt_Nr.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.txt_Nr.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txt_Nr.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.txt_Nr.Location = new System.Drawing.Point(12, 229);
			this.txt_Nr.MaxLength = 5;
			this.txt_Nr.Name = "txt_Nr";
			this.txt_Nr.ReadOnly = true;
			this.txt_Nr.Size = new System.Drawing.Size(52, 13);
			this.txt_Nr.TabIndex = 28;
			// 
			// cboClassNr
			// 
			this.cboClassNr.FormattingEnabled = true;
			this.cboClassNr.Location = new System.Drawing.Point(115, 51);
			this.cboClassNr.Margin = new System.Windows.Forms.Padding(0);
			this.cboClassNr.Name = "cboClassNr";
			this.cboClassNr.Size = new System.Drawing.Size(200, 21);
			this.cboClassNr.TabIndex = 5;
			// 
			// txt_Quality
			// 
			this.txt_Quality.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt_Quality.Location = new System.Drawing.Point(115, 30);
			this.txt_Quality.Margin = new System.Windows.Forms.Padding(0);
			this.txt_Quality.Name = "txt_Quality";
			this.txt_Quality.Size = new System.Drawing.Size(150, 20);
			this.txt_Quality.TabIndex = 3;
			// 
			// lblMatClass
			// 
			this.lblMatClass.Location = new System.Drawing.Point(12, 54);
			this.lblMatClass.Name = "lblMatClass";
			this.lblMatClass.Size = new System.Drawing.Size(100, 13);
			this.lblMatClass.TabIndex = 4;
			this.lblMatClass.Tag = "/T";
			this.lblMatClass.Text = "Material class";
			this.lblMatClass.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblQuality
			// 
			this.lblQuality.Location = new System.Drawing.Point(12, 33);
			this.lblQuality.Name = "lblQuality";
			this.lblQuality.Size = new System.Drawing.Size(100, 13);
			this.lblQuality.TabIndex = 2;
			this.lblQuality.Tag = "/T";
			this.lblQuality.Text = "Quality";
			this.lblQuality.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(12, 14);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(100, 13);
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Tag = "/T";
			this.lblDescription.Text = "Description";
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// txt_Description
			// 
			this.txt_Description.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt_Description.Location = new System.Drawing.Point(115, 11);
			this.txt_Description.Margin = new System.Windows.Forms.Padding(0);
			this.txt_Description.Name = "txt_Description";
			this.txt_Description.Size = new System.Drawing.Size(150, 20);
			this.txt_Description.TabIndex = 1;
			// 
			// EditMaterialForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(574, 362);
			this.Controls.Add(this.pnl_Content);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximumSize = new System.Drawing.Size(580, 390);
			this.MinimumSize = new System.Drawing.Size(580, 390);
			this.Name = "EditMaterialForm";
			this.Tag = "/T";
			this.Text = "EditMaterialForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditMaterialForm_FormClosing);
			this.Load += new System.EventHandler(this.EditMaterialForm_Load);
			this.Controls.SetChildIndex(this.pnlRCStatusColor, 0);
			this.Controls.SetChildIndex(this.pnl_Content, 0);
			this.Controls.SetChildIndex(this.wtMasterDataFooter, 0);
			this.Controls.SetChildIndex(this.wtMasterDataHeader, 0);
			this.wtMasterDataHeader.ResumeLayout(false);
			this.wtMasterDataHeader.PerformLayout();
			this.pnl_Content.ResumeLayout(false);
			this.pnl_Content.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

	}

	/// <summary>
	/// Receives the result of the MaterialForm opened by the search button and passes it to the
	/// EditMaterialForm it was created with.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class EditMaterialForm_MaterialFormCaller : Caller
	{
		public EditMaterialForm_MaterialFormCaller(object parentForm) 
			: base(parentForm)
		{
		}

		public override void Update(object result)
		{
			EditMaterialForm parent = (EditMaterialForm)this.Parent;
			int? matNr = ((MaterialFormResult)result).MatNr;
			//'Aktuelle Instanz des Materials anzeigen...
			if (matNr != null)
				parent.refreshContent(matNr.Value);

			// The class number is applied after any reload, so it lands on the newly loaded
			// material and the load does not overwrite it.
			int? matClassNr = ((MaterialFormResult)result).ClassNr;
			if (matClassNr != null)
				parent.SetMatClassNr(matClassNr);
		}
	}

}
