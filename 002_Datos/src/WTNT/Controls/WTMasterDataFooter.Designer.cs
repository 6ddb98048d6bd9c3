using Datos.WTNT.Util;
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Datos.WTNT.Controls
{
	public partial class WTMasterDataFooter : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private void InitializeComponent()
		{
			this.btnPrev = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnSWin = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			//btnPrev
			//
			this.btnPrev.Image = Datos.WTNT.Util.img16x16.btnPrev;
			this.btnPrev.Location = new System.Drawing.Point(3, 4);
			this.btnPrev.Name = "btnPrev";
			this.btnPrev.Size = new System.Drawing.Size(23, 23);
			this.btnPrev.TabIndex = 0;
			this.btnPrev.Tag = "/L1";
			this.btnPrev.UseVisualStyleBackColor = true;
			this.btnPrev.Click += btnPrev_Click;
			//
			//btnNext
			//
			this.btnNext.Image = Datos.WTNT.Util.img16x16.btnNext;
			this.btnNext.Location = new System.Drawing.Point(26, 4);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(23, 23);
			this.btnNext.TabIndex = 1;
			this.btnNext.Tag = "/L1";
			this.btnNext.UseVisualStyleBackColor = true;
			this.btnNext.Click += btnNext_Click;
			//
			//btnSWin
			//
			this.btnSWin.Image = Datos.WTNT.Util.img16x16.btnSWin;
			this.btnSWin.Location = new System.Drawing.Point(49, 4);
			this.btnSWin.Name = "btnSWin";
			this.btnSWin.Size = new System.Drawing.Size(23, 23);
			this.btnSWin.TabIndex = 3;
			this.btnSWin.Tag = "/L1";
			this.btnSWin.UseVisualStyleBackColor = true;
			this.btnSWin.Click += btnSWin_Click;
			//
			//btnHelp
			//
			this.btnHelp.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnHelp.BackgroundImage = Datos.WTNT.Util.img16x16.btnHelp;
			this.btnHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
			this.btnHelp.Location = new System.Drawing.Point(596, 3);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(23, 23);
			this.btnHelp.TabIndex = 2;
			this.btnHelp.Tag = "";
			this.btnHelp.UseVisualStyleBackColor = false;
			this.btnHelp.Click += btnHelp_Click;
			//
			//WTMasterDataFooter
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(Convert.ToInt32(Convert.ToByte(195)), Convert.ToInt32(Convert.ToByte(218)), Convert.ToInt32(Convert.ToByte(249)));
			this.Controls.Add(this.btnPrev);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnSWin);
			this.Name = "WTMasterDataFooter";
			this.Size = new System.Drawing.Size(625, 30);
			this.Paint += WTMasterDataFooter_Paint;
			this.Layout += WTMasterDataFooter_Layout;
			this.ResumeLayout(false);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		public System.Windows.Forms.Button btnHelp;
		public System.Windows.Forms.Button btnPrev;
		public System.Windows.Forms.Button btnNext;
		public System.Windows.Forms.Button btnSWin;
	}
}
