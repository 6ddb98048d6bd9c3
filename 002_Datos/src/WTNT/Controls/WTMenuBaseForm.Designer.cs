using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Datos.WTNT.Util;

namespace Datos.WTNT.Controls {

    public partial class WTMenuBaseForm {
        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        private IContainer components = null;

        public Button btnHelp;
        public Button btnClose;

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
          this.btnHelp = new System.Windows.Forms.Button();
          this.btnClose = new System.Windows.Forms.Button();
          this.SuspendLayout();
          // 
          // btnHelp
          // 
          this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
          this.btnHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
          this.btnHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.btnHelp.Image = global::Datos.WTNT.Util.img16x16.btnHelp;
          this.btnHelp.Location = new System.Drawing.Point(569, 314);
          this.btnHelp.Name = "btnHelp";
          this.btnHelp.Size = new System.Drawing.Size(23, 23);
          this.btnHelp.TabIndex = 1;
          this.btnHelp.Tag = "";
          this.btnHelp.UseVisualStyleBackColor = true;
          this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
          // 
          // btnClose
          // 
          this.btnClose.Location = new System.Drawing.Point(441, 314);
          this.btnClose.Name = "btnClose";
          this.btnClose.Size = new System.Drawing.Size(100, 23);
          this.btnClose.TabIndex = 10;
          this.btnClose.Tag = "/T";
          this.btnClose.Text = "Close";
          this.btnClose.UseVisualStyleBackColor = true;
          this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
          // 
          // WTMenuBaseForm
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.ClientSize = new System.Drawing.Size(604, 346);
          this.Controls.Add(this.btnClose);
          this.Controls.Add(this.btnHelp);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
          this.Name = "WTMenuBaseForm";
          this.Text = "WTMenuBaseForm";
          this.ResumeLayout(false);

        }
        #endregion
    }
}
