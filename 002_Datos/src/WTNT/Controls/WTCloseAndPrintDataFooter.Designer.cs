using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Datos.WTNT.Controls
{
	[DesignerAttribute("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(IDesigner))]
	[System.Runtime.InteropServices.ComVisible(false)]
	public partial class WTCloseAndPrintDataFooter : UserControl
	{

		//UserControl overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		private IContainer components;

		public Button btn_Print;
		public Button btn_Close;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			this.btn_Print = new System.Windows.Forms.Button();
			this.btn_Close = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			//btn_Print
			//
			this.btn_Print.Anchor = ((AnchorStyles) (AnchorStyles.Bottom | AnchorStyles.Left));
			this.btn_Print.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.btn_Print.Image = (System.Drawing.Image) (Util.img24x24.btnPrint);
			this.btn_Print.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.btn_Print.Location = new System.Drawing.Point(19, 9);
			this.btn_Print.Name = "btn_Print";
			this.btn_Print.Size = new System.Drawing.Size(30, 30);
			this.btn_Print.TabIndex = 1;
			this.btn_Print.Tag = "/T";
			this.btn_Print.UseVisualStyleBackColor = false;

			this.btn_Print.Click += new global::System.EventHandler(this.btn_Print_Click);
			//
			//btn_Close
			//
			this.btn_Close.Anchor = ((AnchorStyles) (AnchorStyles.Bottom | AnchorStyles.Right));
			this.btn_Close.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.btn_Close.Location = new System.Drawing.Point(230, 13);
			this.btn_Close.Name = "btn_Close";
			this.btn_Close.Size = new System.Drawing.Size(80, 23);
			this.btn_Close.TabIndex = 0;
			this.btn_Close.Tag = "/T";
			this.btn_Close.Text = "Close";
			this.btn_Close.UseVisualStyleBackColor = true;

			this.btn_Close.Click += new global::System.EventHandler(this.btn_Close_Click);
			//
			//WTCloseAndPrintDataFooter
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int) (195)), ((int) (218)), ((int) (249)));
			this.Controls.Add(this.btn_Close);
			this.Controls.Add(this.btn_Print);
			this.Name = "WTCloseAndPrintDataFooter";
			this.Size = new System.Drawing.Size(334, 50);

			this.Paint += new global::System.Windows.Forms.PaintEventHandler(this.WTCloseAndPrintDataFooter_Paint);
			this.ResumeLayout(false);
		}
	}
}
