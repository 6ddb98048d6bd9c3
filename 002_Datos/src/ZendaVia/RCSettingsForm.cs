/*
 * Extends the revision tracking settings dialog with check boxes for tool components, tool
 * assemblies, tool lists and automated print output. The base constructor creates the inherited
 * controls, and only then does this InitializeComponent move and resize them, so that order must
 * hold. Refresh and UpdateRCSettings copy the four flags between the check boxes and RCSettings,
 * cast to RevisionControlSettings. Each then calls the base version, which handles the track mode.
 */
using Datos.WTNT.Util;
using Datos.ZendaVia;
using Datos.ZendaVia.WTEntities;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Datos.ZendaVia
{
	[ComVisible(false)]
	public class RCSettingsForm : RCWinNCSettingsForm
	{
		private IContainer components = null;
		private GroupBox gbx_RTOnFor;
		private GroupBox gbx_Autodoc;
		private CheckBox chk_Toollists;
		private CheckBox chk_Tools;
		private CheckBox chk_Parts;
		private Button btnPath;
		/// <summary>
		/// The Autodoc group, this box and the Path button all start disabled, so AutoDoc is shown
		/// and written back but cannot be edited here.
		/// </summary>
		private CheckBox chk_Autodoc;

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
			this.gbx_RTOnFor = new System.Windows.Forms.GroupBox();
			this.chk_Toollists = new System.Windows.Forms.CheckBox();
			this.chk_Tools = new System.Windows.Forms.CheckBox();
			this.chk_Parts = new System.Windows.Forms.CheckBox();
			this.gbx_Autodoc = new System.Windows.Forms.GroupBox();
			this.btnPath = new System.Windows.Forms.Button();
			this.chk_Autodoc = new System.Windows.Forms.CheckBox();
			this.gbx_RTMode.SuspendLayout();
			this.gbx_RTOnFor.SuspendLayout();
			this.gbx_Autodoc.SuspendLayout();
			this.SuspendLayout();
			this.gbx_RTMode.Location = new System.Drawing.Point(230, 12);
			this.gbx_RTMode.Size = new System.Drawing.Size(195, 97);
			this.rbt_NoMode.Location = new System.Drawing.Point(17, 68);
			this.rbt_FDAMode.Location = new System.Drawing.Point(17, 44);
			this.rbt_ISOMode.Location = new System.Drawing.Point(17, 20);
			this.btn_UserRights.Location = new System.Drawing.Point(240, 139);
			this.btn_UserRights.Size = new System.Drawing.Size(173, 23);
			this.btn_UserRights.TabIndex = 3;
			this.btn_Cancel.Location = new System.Drawing.Point(328, 168);
			this.btn_Cancel.Size = new System.Drawing.Size(85, 23);
			this.btn_Cancel.TabIndex = 5;
			this.btn_OK.Location = new System.Drawing.Point(240, 168);
			this.btn_OK.Size = new System.Drawing.Size(85, 23);
			this.btn_OK.TabIndex = 4;
			this.gbx_RTOnFor.Controls.Add(this.chk_Toollists);
			this.gbx_RTOnFor.Controls.Add(this.chk_Tools);
			this.gbx_RTOnFor.Controls.Add(this.chk_Parts);
			this.gbx_RTOnFor.Location = new System.Drawing.Point(5, 12);
			this.gbx_RTOnFor.Name = "gbx_RTOnFor";
			this.gbx_RTOnFor.Size = new System.Drawing.Size(221, 97);
			this.gbx_RTOnFor.TabIndex = 0;
			this.gbx_RTOnFor.TabStop = false;
			this.gbx_RTOnFor.Text = "Tracking switched on for:";
			this.chk_Toollists.AutoSize = true;
			this.chk_Toollists.Location = new System.Drawing.Point(17, 69);
			this.chk_Toollists.Name = "chk_Toollists";
			this.chk_Toollists.Size = new System.Drawing.Size(71, 17);
			this.chk_Toollists.TabIndex = 2;
			this.chk_Toollists.Text = "Tool Lists";
			this.chk_Toollists.UseVisualStyleBackColor = true;
			this.chk_Tools.AutoSize = true;
			this.chk_Tools.Location = new System.Drawing.Point(17, 45);
			this.chk_Tools.Name = "chk_Tools";
			this.chk_Tools.Size = new System.Drawing.Size(102, 17);
			this.chk_Tools.TabIndex = 1;
			this.chk_Tools.Text = "Tool Assemblies";
			this.chk_Tools.UseVisualStyleBackColor = true;
			this.chk_Parts.AutoSize = true;
			this.chk_Parts.Location = new System.Drawing.Point(17, 21);
			this.chk_Parts.Name = "chk_Parts";
			this.chk_Parts.Size = new System.Drawing.Size(109, 17);
			this.chk_Parts.TabIndex = 0;
			this.chk_Parts.Text = "Tool Components";
			this.chk_Parts.UseVisualStyleBackColor = true;
			this.gbx_Autodoc.Controls.Add(this.btnPath);
			this.gbx_Autodoc.Controls.Add(this.chk_Autodoc);
			this.gbx_Autodoc.Enabled = false;
			this.gbx_Autodoc.Location = new System.Drawing.Point(5, 115);
			this.gbx_Autodoc.Name = "gbx_Autodoc";
			this.gbx_Autodoc.Size = new System.Drawing.Size(221, 76);
			this.gbx_Autodoc.TabIndex = 2;
			this.gbx_Autodoc.TabStop = false;
			this.gbx_Autodoc.Text = "Autodocument ToolLists";
			this.btnPath.Enabled = false;
			this.btnPath.Location = new System.Drawing.Point(45, 42);
			this.btnPath.Name = "btnPath";
			this.btnPath.Size = new System.Drawing.Size(75, 23);
			this.btnPath.TabIndex = 1;
			this.btnPath.Text = "Path...";
			this.btnPath.UseVisualStyleBackColor = true;
			this.chk_Autodoc.AutoSize = true;
			this.chk_Autodoc.Enabled = false;
			this.chk_Autodoc.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Window;
			this.chk_Autodoc.Location = new System.Drawing.Point(17, 21);
			this.chk_Autodoc.Name = "chk_Autodoc";
			this.chk_Autodoc.Size = new System.Drawing.Size(196, 17);
			this.chk_Autodoc.TabIndex = 0;
			this.chk_Autodoc.Text = "Automated print output for Tool Lists";
			this.chk_Autodoc.UseVisualStyleBackColor = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(431, 207);
			this.Controls.Add(this.gbx_Autodoc);
			this.Controls.Add(this.gbx_RTOnFor);
			this.MaximumSize = new System.Drawing.Size(437, 235);
			this.MinimumSize = new System.Drawing.Size(437, 235);
			this.Name = "RCSettingsForm";
			this.Controls.SetChildIndex(this.btn_UserRights, 0);
			this.Controls.SetChildIndex(this.btn_Cancel, 0);
			this.Controls.SetChildIndex(this.gbx_RTOnFor, 0);
			this.Controls.SetChildIndex(this.gbx_RTMode, 0);
			this.Controls.SetChildIndex(this.btn_OK, 0);
			this.Controls.SetChildIndex(this.gbx_Autodoc, 0);
			this.gbx_RTMode.ResumeLayout(false);
			this.gbx_RTMode.PerformLayout();
			this.gbx_RTOnFor.ResumeLayout(false);
			this.gbx_RTOnFor.PerformLayout();
			this.gbx_Autodoc.ResumeLayout(false);
			this.gbx_Autodoc.PerformLayout();
			this.ResumeLayout(false);
		}

		public RCSettingsForm()
		{
			InitializeComponent();
		}

		public RCSettingsForm(WTDataProvider wtdp, WTLanguage wtlang, RevisionControlSettings rcs) : base(wtdp, wtlang, rcs)
		{
			InitializeComponent();
		}

		public RCSettingsForm(Caller caller, WTDataProvider wtdp, WTLanguage wtlang, RevisionControlSettings rcs) : this(wtdp, wtlang, rcs)
		{
			this.CallerObject = caller;
		}

		/// <summary>
		/// This is separate from the base class's cached instance, so each class keeps its own
		/// window.
		/// </summary>
		private static RCSettingsForm instance;

		/// <summary>
		/// Returns the cached form until it is disposed, and ignores the arguments of later calls
		/// while it lives.
		/// </summary>
		public static RCSettingsForm GetInstance(Caller caller, WTDataProvider wtdp, WTLanguage wtlang, RevisionControlSettings rcs)
		{
			if ((instance == null) || (instance.IsDisposed))
			{
				instance = new RCSettingsForm(caller, wtdp, wtlang, rcs);
			}
			return instance;
		}

		public override void Refresh()
		{
			this.chk_Parts.Checked = ((RevisionControlSettings)this.RCSettings).TrackParts;
			this.chk_Tools.Checked = ((RevisionControlSettings)this.RCSettings).TrackTools;
			this.chk_Toollists.Checked = ((RevisionControlSettings)this.RCSettings).TrackToolLists;
			this.chk_Autodoc.Checked = ((RevisionControlSettings)this.RCSettings).AutoDoc;
			base.Refresh();
		}

		protected override void UpdateRCSettings()
		{
			((RevisionControlSettings)this.RCSettings).TrackParts = this.chk_Parts.Checked;
			((RevisionControlSettings)this.RCSettings).TrackTools = this.chk_Tools.Checked;
			((RevisionControlSettings)this.RCSettings).TrackToolLists = this.chk_Toollists.Checked;
			((RevisionControlSettings)this.RCSettings).AutoDoc = this.chk_Autodoc.Checked;
			base.UpdateRCSettings();
		}
	}
}
