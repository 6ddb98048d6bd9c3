using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Datos.WTNT.Util;

namespace Datos.WTNT.Controls {
    public partial class WTMenuForm {
        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>Each form is requered to have a <code>IComponentContainer</code> for storing components.</summary>
        private IContainer components = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        public Label lblAppName;
        public Label lblDBUser2;
        protected GroupBox gbxUserInfo;
        protected Label lblWinUser;
        protected Label lblDBUser;


        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
          this.lblAppName = new System.Windows.Forms.Label();
          this.gbxUserInfo = new System.Windows.Forms.GroupBox();
          this.lblDBUser2 = new System.Windows.Forms.Label();
          this.lblWinUser = new System.Windows.Forms.Label();
          this.lblDBUser = new System.Windows.Forms.Label();
          this.gbxUserInfo.SuspendLayout();
          this.SuspendLayout();
          // 
          // btnHelp
          // 
          this.btnHelp.Location = new System.Drawing.Point(569, 311);
          // 
          // lblAppName
          // 
          this.lblAppName.BackColor = System.Drawing.Color.Transparent;
          this.lblAppName.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.lblAppName.ForeColor = System.Drawing.Color.White;
          this.lblAppName.Location = new System.Drawing.Point(0, 34);
          this.lblAppName.Name = "lblAppName";
          this.lblAppName.Size = new System.Drawing.Size(238, 44);
          this.lblAppName.TabIndex = 0;
          this.lblAppName.Text = "Process";
          this.lblAppName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
          // 
          // gbxUserInfo
          // 
          this.gbxUserInfo.Controls.Add(this.lblDBUser2);
          this.gbxUserInfo.Controls.Add(this.lblWinUser);
          this.gbxUserInfo.Controls.Add(this.lblDBUser);
          this.gbxUserInfo.Location = new System.Drawing.Point(386, 229);
          this.gbxUserInfo.Name = "gbxUserInfo";
          this.gbxUserInfo.Size = new System.Drawing.Size(206, 58);
          this.gbxUserInfo.TabIndex = 9;
          this.gbxUserInfo.TabStop = false;
          // 
          // lblDBUser2
          // 
          this.lblDBUser2.AutoSize = true;
          this.lblDBUser2.Location = new System.Drawing.Point(112, 35);
          this.lblDBUser2.Name = "lblDBUser2";
          this.lblDBUser2.Size = new System.Drawing.Size(0, 13);
          this.lblDBUser2.TabIndex = 3;
          // 
          // lblWinUser
          // 
          this.lblWinUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
          this.lblWinUser.Location = new System.Drawing.Point(9, 16);
          this.lblWinUser.Name = "lblWinUser";
          this.lblWinUser.Size = new System.Drawing.Size(191, 13);
          this.lblWinUser.TabIndex = 2;
          this.lblWinUser.Text = "WG";
          this.lblWinUser.TextAlign = System.Drawing.ContentAlignment.TopCenter;
          // 
          // lblDBUser
          // 
          this.lblDBUser.Location = new System.Drawing.Point(6, 35);
          this.lblDBUser.Name = "lblDBUser";
          this.lblDBUser.Size = new System.Drawing.Size(100, 16);
          this.lblDBUser.TabIndex = 1;
          this.lblDBUser.Tag = "/T";
          this.lblDBUser.Text = "DB-User:";
          this.lblDBUser.TextAlign = System.Drawing.ContentAlignment.TopRight;
          // 
          // WTMenuForm
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.BackgroundImage = global::Datos.WTNT.Util.img.SettingsBG;
          this.ClientSize = new System.Drawing.Size(604, 346);
          this.Controls.Add(this.gbxUserInfo);
          this.Controls.Add(this.lblAppName);
          this.Name = "WTMenuForm";
          this.Text = "WTMenuForm";
          this.Controls.SetChildIndex(this.lblAppName, 0);
          this.Controls.SetChildIndex(this.gbxUserInfo, 0);
          this.Controls.SetChildIndex(this.btnHelp, 0);
          this.Controls.SetChildIndex(this.btnClose, 0);
          this.gbxUserInfo.ResumeLayout(false);
          this.gbxUserInfo.PerformLayout();
          this.ResumeLayout(false);

        }
        #endregion
    }
}
