using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;



namespace Datos.WTNT.Util
{
    /// <summary>
    /// Fixed at 50 pixels high, since MinimumSize and MaximumSize share that height, while the
    /// width may range from 350 to 600. TopMost keeps the bar above other windows.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ProgressIndicatorForm : Form
    {
        private System.ComponentModel.IContainer components;

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        //'NOTE: The following procedure is required by the Windows Form Designer
        //'It can be modified using the Windows Form Designer.  
        //'Do not modify it using the code editor.
        public ProgressBar prb_Process;
        public ProgressIndicatorForm() : base()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
        }
        private void InitializeComponent()
        {
            this.prb_Process = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            //
            //prb_Process
            //
            this.prb_Process.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prb_Process.Location = new System.Drawing.Point(0, 0);
            this.prb_Process.Name = "prb_Process";
            this.prb_Process.Size = new System.Drawing.Size(342, 23);
            this.prb_Process.TabIndex = 0;
            this.prb_Process.UseWaitCursor = true;
            //
            //ProgressIndicatorForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(342, 23);
            this.Controls.Add(this.prb_Process);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(600, 50);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(350, 50);
            this.Name = "ProgressIndicatorForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.UseWaitCursor = true;
            this.ResumeLayout(false);
        }
    }
}
