namespace Datos.WTToolExport
{
    partial class SelectionForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectionForm));
            this.chkAutoFilter = new System.Windows.Forms.CheckBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnEsc
            // 
            this.btnEsc.Location = new System.Drawing.Point(624, 612);
            this.btnEsc.Size = new System.Drawing.Size(75, 22);
            this.btnEsc.TabIndex = 26;
            this.btnEsc.Text = "Abort";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(543, 612);
            this.btnOK.Size = new System.Drawing.Size(75, 22);
            this.btnOK.TabIndex = 25;
            this.btnOK.Text = "OK";
            // 
            // lbl_Counter
            // 
            this.lbl_Counter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_Counter.AutoSize = false;
            this.lbl_Counter.Location = new System.Drawing.Point(572, 320);
            this.lbl_Counter.Size = new System.Drawing.Size(127, 13);
            this.lbl_Counter.TabIndex = 29;
            this.lbl_Counter.Text = "0 / 0";
            this.lbl_Counter.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnPrint
            // 
            this.btnPrint.Visible = false;
            // 
            // chkAutoFilter
            // 
            this.chkAutoFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkAutoFilter.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkAutoFilter.AutoSize = true;
            this.chkAutoFilter.Image = new System.Drawing.Bitmap(16, 16) /* "chkAutoFilter.Image": SelectionForm.resx is missing, blank placeholder */;
            this.chkAutoFilter.Location = new System.Drawing.Point(685, 101);
            this.chkAutoFilter.Name = "chkAutoFilter";
            this.chkAutoFilter.Size = new System.Drawing.Size(22, 22);
            this.chkAutoFilter.TabIndex = 28;
            this.chkAutoFilter.Tag = "/T";
            this.chkAutoFilter.UseVisualStyleBackColor = true;
            this.chkAutoFilter.CheckedChanged += new System.EventHandler(this.chkAutoFilter_CheckedChanged);
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearch.Location = new System.Drawing.Point(601, 101);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 27;
            this.btnSearch.Tag = "/T";
            this.btnSearch.Text = "Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // SelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(711, 646);
            this.Controls.Add(this.chkAutoFilter);
            this.Controls.Add(this.btnSearch);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "SelectionForm";
            this.Load += new System.EventHandler(this.SelectionForm_Load);
            this.Controls.SetChildIndex(this.lbl_Counter, 0);
            this.Controls.SetChildIndex(this.btnSearch, 0);
            this.Controls.SetChildIndex(this.chkAutoFilter, 0);
            this.Controls.SetChildIndex(this.btnPrint, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnEsc, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected System.Windows.Forms.CheckBox chkAutoFilter;
        protected System.Windows.Forms.Button btnSearch;
    }
}
