using System;
using System.Windows.Forms;
namespace Datos.WTNT.Controls
{
	public partial class WTSearchForm : WTSearchFormBase
	{
		private System.ComponentModel.IContainer components;

		protected System.Windows.Forms.Button btnEsc;
		protected System.Windows.Forms.Button btnOK;
		protected System.Windows.Forms.Label lbl_Counter;
		protected System.Windows.Forms.Button btnPrint;
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.btnEsc = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.lbl_Counter = new System.Windows.Forms.Label();
			this.btnPrint = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			//btnEsc
			//
			this.btnEsc.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnEsc.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnEsc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
			this.btnEsc.Location = new System.Drawing.Point(366, 369);
			this.btnEsc.Name = "btnEsc";
			this.btnEsc.Size = new System.Drawing.Size(75, 23);
			this.btnEsc.TabIndex = 27;
			this.btnEsc.Tag = "/T";
			this.btnEsc.Text = "btnEsc";
			this.btnEsc.UseVisualStyleBackColor = true;
			this.btnEsc.Click += new System.EventHandler(btn_Cancel_Click);
			//
			//btnOK
			//
			this.btnOK.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
			this.btnOK.Location = new System.Drawing.Point(43, 369);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 26;
			this.btnOK.Tag = "/T";
			this.btnOK.Text = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(btn_OK_Click);
			//
			//lbl_Counter
			//
			this.lbl_Counter.AutoSize = true;
			this.lbl_Counter.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.lbl_Counter.Location = new System.Drawing.Point(12, 33);
			this.lbl_Counter.Name = "lbl_Counter";
			this.lbl_Counter.Size = new System.Drawing.Size(13, 13);
			this.lbl_Counter.TabIndex = 25;
			this.lbl_Counter.Text = "0";
			//
			//btnPrint
			//
			this.btnPrint.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnPrint.Image = Datos.WTNT.Util.img24x24.btnPrint;
			this.btnPrint.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.btnPrint.Location = new System.Drawing.Point(230, 365);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(30, 30);
			this.btnPrint.TabIndex = 28;
			this.btnPrint.Tag = "/T";
			this.btnPrint.UseVisualStyleBackColor = true;
			//
			//WTSearchForm
			//
			this.AcceptButton = btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = btnEsc;
			this.ClientSize = new System.Drawing.Size(484, 404);
			this.Controls.Add(this.btnEsc);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lbl_Counter);
			this.Controls.Add(this.btnPrint);
			this.Name = "WTSearchForm";
			this.Text = "WTSearchForm";
			this.FormClosing += WTSearchForm_FormClosing;
			this.FormClosed += WTSearchForm_FormClosed;
			this.Load += WTSearchForm_Load;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
