/*
 * Dialog that edits the track mode of a revision control settings object with three radio buttons.
 * On load, Refresh copies the mode into the buttons. OK runs UpdateDataSource, which calls the
 * virtual UpdateRCSettings to write the choice back, and then closes; Cancel closes without
 * writing. Subclasses extend it by overriding Refresh and UpdateRCSettings and calling the base
 * versions.
 */
using Datos.WTNT.Util;
using Datos.ZendaVia;
using Datos.ZendaVia.WTEntities;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Datos.ZendaVia
{
	[ComVisible(false)]
	public class RCWinNCSettingsForm : WTForm
	{
		private IContainer components = null;
		protected GroupBox gbx_RTMode;
		protected RadioButton rbt_NoMode;
		protected RadioButton rbt_FDAMode;
		protected RadioButton rbt_ISOMode;
		protected Button btn_UserRights;
		protected Button btn_Cancel;
		protected Button btn_OK;

		/// <summary>
		/// The constructors that take settings set this field; the parameterless constructor leaves
		/// it null.
		/// </summary>
		protected RevisionControlSettingsBase RCSettings;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.gbx_RTMode = new System.Windows.Forms.GroupBox();
			this.rbt_NoMode = new System.Windows.Forms.RadioButton();
			this.rbt_FDAMode = new System.Windows.Forms.RadioButton();
			this.rbt_ISOMode = new System.Windows.Forms.RadioButton();
			this.btn_UserRights = new System.Windows.Forms.Button();
			this.btn_Cancel = new System.Windows.Forms.Button();
			this.btn_OK = new System.Windows.Forms.Button();
			this.gbx_RTMode.SuspendLayout();
			this.SuspendLayout();
			this.gbx_RTMode.Controls.Add(this.rbt_NoMode);
			this.gbx_RTMode.Controls.Add(this.rbt_FDAMode);
			this.gbx_RTMode.Controls.Add(this.rbt_ISOMode);
			this.gbx_RTMode.Location = new System.Drawing.Point(11, 9);
			this.gbx_RTMode.Name = "gbx_RTMode";
			this.gbx_RTMode.Size = new System.Drawing.Size(248, 97);
			this.gbx_RTMode.TabIndex = 0;
			this.gbx_RTMode.TabStop = false;
			this.gbx_RTMode.Text = "Revision Tracking Mode";
			this.rbt_NoMode.AutoSize = true;
			this.rbt_NoMode.Location = new System.Drawing.Point(12, 68);
			this.rbt_NoMode.Name = "rbt_NoMode";
			this.rbt_NoMode.Size = new System.Drawing.Size(49, 17);
			this.rbt_NoMode.TabIndex = 2;
			this.rbt_NoMode.TabStop = true;
			this.rbt_NoMode.Text = "none";
			this.rbt_NoMode.UseVisualStyleBackColor = true;
			this.rbt_FDAMode.AutoSize = true;
			this.rbt_FDAMode.Location = new System.Drawing.Point(12, 44);
			this.rbt_FDAMode.Name = "rbt_FDAMode";
			this.rbt_FDAMode.Size = new System.Drawing.Size(76, 17);
			this.rbt_FDAMode.TabIndex = 1;
			this.rbt_FDAMode.TabStop = true;
			this.rbt_FDAMode.Text = "FDA Mode";
			this.rbt_FDAMode.UseVisualStyleBackColor = true;
			this.rbt_ISOMode.AutoSize = true;
			this.rbt_ISOMode.Location = new System.Drawing.Point(12, 20);
			this.rbt_ISOMode.Name = "rbt_ISOMode";
			this.rbt_ISOMode.Size = new System.Drawing.Size(73, 17);
			this.rbt_ISOMode.TabIndex = 0;
			this.rbt_ISOMode.TabStop = true;
			this.rbt_ISOMode.Text = "ISO Mode";
			this.rbt_ISOMode.UseVisualStyleBackColor = true;
			this.btn_UserRights.Location = new System.Drawing.Point(64, 112);
			this.btn_UserRights.Name = "btn_UserRights";
			this.btn_UserRights.Size = new System.Drawing.Size(150, 23);
			this.btn_UserRights.TabIndex = 1;
			this.btn_UserRights.Text = "User Rights";
			this.btn_UserRights.UseVisualStyleBackColor = true;
			this.btn_UserRights.Visible = false;
			this.btn_UserRights.Click += new System.EventHandler(this.btn_UserRights_Click);
			this.btn_Cancel.Location = new System.Drawing.Point(184, 141);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
			this.btn_Cancel.TabIndex = 3;
			this.btn_Cancel.Text = "Cancel";
			this.btn_Cancel.UseVisualStyleBackColor = true;
			this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
			this.btn_OK.Location = new System.Drawing.Point(12, 141);
			this.btn_OK.Name = "btn_OK";
			this.btn_OK.Size = new System.Drawing.Size(75, 23);
			this.btn_OK.TabIndex = 2;
			this.btn_OK.Text = "OK";
			this.btn_OK.UseVisualStyleBackColor = true;
			this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(281, 177);
			this.Controls.Add(this.btn_OK);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_UserRights);
			this.Controls.Add(this.gbx_RTMode);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximumSize = new System.Drawing.Size(287, 205);
			this.MinimumSize = new System.Drawing.Size(287, 205);
			this.Name = "RCWinNCSettingsForm";
			this.Text = "Revision Tracking - Settings";
			this.Load += new System.EventHandler(this.RCWinNCSettingsForm_Load);
			this.gbx_RTMode.ResumeLayout(false);
			this.gbx_RTMode.PerformLayout();
			this.ResumeLayout(false);

		}

		public RCWinNCSettingsForm() : base()
		{
			this.InitializeComponent();
		}

		public RCWinNCSettingsForm(WTDataProvider wtdp, WTLanguage wtlang, RevisionControlSettingsBase rcs) : this()
		{
			this.Initialize(wtdp, wtlang);
			this.RCSettings = rcs;
		}

		public RCWinNCSettingsForm(Caller caller, WTDataProvider wtdp, WTLanguage wtlang, RevisionControlSettingsBase rcs) : this(wtdp, wtlang, rcs)
		{
			this.CallerObject = caller;
		}

		private static RCWinNCSettingsForm instance;

		public static RCWinNCSettingsForm GetInstance(Caller caller, WTDataProvider wtdp, WTLanguage wtlang, RevisionControlSettingsBase rcs)
		{
			if ((instance == null) || (instance.IsDisposed))
			{
				instance = new RCWinNCSettingsForm(caller, wtdp, wtlang, rcs);
			}
			return instance;
		}

		private void RCWinNCSettingsForm_Load(object sender, EventArgs e)
		{
			if ((this.Site != null) && this.Site.DesignMode)
				return;
			// Refresh is virtual, so a subclass's override fills its own controls at this point as
			// well.
			this.Refresh();
		}

		public override void Translate()
		{
			Translator.Translate(this, true, false);
		}

		public override void Refresh()
		{
			this.rbt_FDAMode.Checked = (this.RCSettings.TrackMode == TrackModes.FDA);
			this.rbt_ISOMode.Checked = (this.RCSettings.TrackMode == TrackModes.ISO);
			this.rbt_NoMode.Checked = (this.RCSettings.TrackMode == TrackModes.None);
			base.Refresh();
		}

		protected virtual void UpdateRCSettings()
		{
			// If no button is checked, as when TrackMode matches none of the three, FDA is written
			// back.
			this.RCSettings.TrackMode = this.rbt_NoMode.Checked ? TrackModes.None :
				this.rbt_ISOMode.Checked ? TrackModes.ISO : TrackModes.FDA;
		}

		protected virtual void UpdateDataSource()
		{
			this.UpdateRCSettings();
		}

		private void btn_OK_Click(object sender, EventArgs e)
		{
			this.btn_Apply_Click(sender, e);
			this.Close();
		}

		private void btn_Apply_Click(object sender, EventArgs e)
		{
			this.UpdateDataSource();
		}

		private void btn_Cancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// The button starts hidden; once shown, it opens the user list modally over this dialog.
		/// </summary>
		private void btn_UserRights_Click(object sender, EventArgs e)
		{
			frmAppUsers f = new frmAppUsers(WTDP);
			f.ShowDialog();
		}
	}
}
