using Datos.WTNT.Util;
using System.Windows.Forms;
namespace Datos.WTNT.Controls
{
	public partial class WTTextSearchForm : WTSearchForm
	{
		private System.ComponentModel.IContainer components;

		protected StringTypeTextBox txt_Filter;
		protected System.Windows.Forms.Label lbl_Filter;
		protected System.Windows.Forms.Button btnSearch;
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.txt_Filter = new StringTypeTextBox();
			this.lbl_Filter = new System.Windows.Forms.Label();
			this.btnSearch = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			//btnEsc
			//
			this.btnEsc.Location = new System.Drawing.Point(421, 384);
			//
			//btnOK
			//
			this.btnOK.Location = new System.Drawing.Point(43, 384);
			//
			//btnPrint
			//
			this.btnPrint.Location = new System.Drawing.Point(257, 380);
			//
			//txt_Filter
			//
			this.txt_Filter.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.txt_Filter.DataMember = null;
			this.txt_Filter.IsForbidden = false;
			this.txt_Filter.Location = new System.Drawing.Point(87, 9);
			this.txt_Filter.Name = "txt_Filter";
			this.txt_Filter.Size = new System.Drawing.Size(440, 20);
			this.txt_Filter.TabIndex = 31;
			this.txt_Filter.TextChangedProcessing = false;
			this.txt_Filter.TextChanged += txt_Filter_TextChanged;
			this.txt_Filter.KeyPress += txt_Filter_KeyPress;
			//
			//lbl_Filter
			//
			this.lbl_Filter.AutoSize = true;
			this.lbl_Filter.Location = new System.Drawing.Point(12, 12);
			this.lbl_Filter.Name = "lbl_Filter";
			this.lbl_Filter.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.lbl_Filter.Size = new System.Drawing.Size(69, 13);
			this.lbl_Filter.TabIndex = 30;
			this.lbl_Filter.Tag = "/T";
			this.lbl_Filter.Text = "Bezeichnung";
			this.lbl_Filter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			//btnSearch
			//
			this.btnSearch.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
			this.btnSearch.Location = new System.Drawing.Point(452, 7);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(75, 23);
			this.btnSearch.TabIndex = 32;
			this.btnSearch.Tag = "/T";
			this.btnSearch.Text = "Search";
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Visible = false;
			this.btnSearch.Click += btnSearch_Click;
			//
			//WTTextSearchForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(539, 419);
			this.Controls.Add(this.txt_Filter);
			this.Controls.Add(this.lbl_Filter);
			this.Controls.Add(this.btnSearch);
			this.MinimumSize = new System.Drawing.Size(350, 255);
			this.Name = "WTTextSearchForm";
			this.Text = "WTTextSearchForm";
			this.Load += WTTextSearchForm_Load;
			this.Controls.SetChildIndex(this.btnSearch, 0);
			this.Controls.SetChildIndex(this.btnPrint, 0);
			this.Controls.SetChildIndex(this.lbl_Counter, 0);
			this.Controls.SetChildIndex(this.btnOK, 0);
			this.Controls.SetChildIndex(this.btnEsc, 0);
			this.Controls.SetChildIndex(this.lbl_Filter, 0);
			this.Controls.SetChildIndex(this.txt_Filter, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
