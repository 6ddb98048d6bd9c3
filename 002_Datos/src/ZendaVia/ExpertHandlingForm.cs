/*
 * Sorts every owner row flagged as an expert into two list boxes, by whether the expert's file is
 * found under the data provider's server path. The form gets a data provider, a language and a
 * parent form. On load it runs the query and loads each expert entity. It then binds two lists of
 * ExpertView items, showing OName and using Nr as the value. Closing this form in any way also
 * closes the parent form.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.ZendaVia
{
	[ComVisible(false)]
	public class ExpertHandlingForm : WTForm
	{
		private Form parentESForm;
		private IContainer components = null;
		private ListBox lboMissing;
		private ListBox lboInstalled;
		private Label lbl_lboMissing;
		private Label lbl_lboInstalled;
		private Button btnOk;

		public ExpertHandlingForm()
		{
			InitializeComponent();
		}

		public ExpertHandlingForm(WTDataProvider _wtDP, WTLanguage _wtLang, Form parent)
			: this() // calls form.ctor();
		{
			this.Initialize(_wtDP, _wtLang);
			parentESForm = parent;
		}

		/// <summary>
		/// Returns early in the designer, so no database query runs there.
		/// </summary>
		private void ExpertHandlingForm_Load(object sender, EventArgs e)
		{
			if ((this.Site != null) && this.Site.DesignMode)
				return;

			WTDataSet wds = WTDP.OpenDataset("SELECT * FROM Owner WHERE (Owner.Expert = True) ORDER BY Owner.Nr");
			ArrayList InstalledExpertsALOwner = new ArrayList();
			ArrayList MissingExpertsALOwner = new ArrayList();
			// Rows arrive in Nr order and both lists keep that order; with no matching rows both
			// lists stay empty.
			foreach (DataRow drOwner in wds.GetRows())
			{
				int ENr = WTDataProvider.GetFieldValueAsInt(drOwner,"Nr");
                WTEntities.Expert expert = new WTEntities.Expert(WTDP, ENr);
				expert.FillData(true);

                if (expert.FindFile(WTDP.ServerPath))
				{
					// These unboxing casts need Nr stored as a 16-bit integer and OName as a
					// string.
					InstalledExpertsALOwner.Add(new ExpertView((short)drOwner["Nr"], (string)drOwner["OName"]));
				}
				else
				{
					MissingExpertsALOwner.Add(new ExpertView((short)drOwner["Nr"], (string)drOwner["OName"]));
				}
			}

			this.lboInstalled.DataSource = InstalledExpertsALOwner;
			this.lboInstalled.DisplayMember = "OName";
			this.lboInstalled.ValueMember = "Nr";

			this.lboMissing.DataSource = MissingExpertsALOwner;
			this.lboMissing.DisplayMember = "OName";
			this.lboMissing.ValueMember = "Nr";
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ExpertHandlingForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			parentESForm.Close();
		}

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
			this.lboMissing = new System.Windows.Forms.ListBox();
			this.lboInstalled = new System.Windows.Forms.ListBox();
			this.lbl_lboMissing = new System.Windows.Forms.Label();
			this.lbl_lboInstalled = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lboMissing.FormattingEnabled = true;
			this.lboMissing.Location = new System.Drawing.Point(9, 40);
			this.lboMissing.Name = "lboMissing";
			this.lboMissing.Size = new System.Drawing.Size(250, 134);
			this.lboMissing.TabIndex = 1;
			this.lboInstalled.FormattingEnabled = true;
			this.lboInstalled.Location = new System.Drawing.Point(9, 219);
			this.lboInstalled.Name = "lboInstalled";
			this.lboInstalled.Size = new System.Drawing.Size(250, 134);
			this.lboInstalled.TabIndex = 3;
			this.lbl_lboMissing.ForeColor = System.Drawing.Color.Blue;
			this.lbl_lboMissing.Location = new System.Drawing.Point(9, 9);
			this.lbl_lboMissing.Name = "lbl_lboMissing";
			this.lbl_lboMissing.Size = new System.Drawing.Size(250, 28);
			this.lbl_lboMissing.TabIndex = 0;
			this.lbl_lboMissing.Tag = "/T";
			this.lbl_lboMissing.Text = "Auf der Festplatte nicht vorhandene, aber lieferbare Experten";
			this.lbl_lboInstalled.ForeColor = System.Drawing.Color.Blue;
			this.lbl_lboInstalled.Location = new System.Drawing.Point(9, 188);
			this.lbl_lboInstalled.Name = "lbl_lboInstalled";
			this.lbl_lboInstalled.Size = new System.Drawing.Size(250, 28);
			this.lbl_lboInstalled.TabIndex = 2;
			this.lbl_lboInstalled.Tag = "/T";
			this.lbl_lboInstalled.Text = "Auf der Festplatte bereits vorhandene Experten";
			this.btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.btnOk.Location = new System.Drawing.Point(165, 359);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(94, 23);
			this.btnOk.TabIndex = 4;
			this.btnOk.Tag = "/T";
			this.btnOk.Text = "Schliessen";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(272, 392);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lbl_lboInstalled);
			this.Controls.Add(this.lbl_lboMissing);
			this.Controls.Add(this.lboInstalled);
			this.Controls.Add(this.lboMissing);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "ExpertHandlingForm";
			this.Tag = "/T";
			this.Text = "Expert Handling";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ExpertHandlingForm_FormClosed);
			this.Load += new System.EventHandler(this.ExpertHandlingForm_Load);
			this.ResumeLayout(false);
		}
	}

	internal class ExpertView
	{
		private int _Nr;
		public int Nr
		{
			get { return _Nr; }
			set {_Nr = value;}
		}     
		private string _OName;
		public string OName
		{
			get { return _OName; }
			set { _OName = value; }
		}

		internal ExpertView(short nr, string oname)
		{
			_Nr = nr;
			_OName = oname;
		}
	}
}
