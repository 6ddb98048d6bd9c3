#pragma warning disable 1591 

namespace Datos.ZendaVia
{
    using System.Windows.Forms;
    using Datos.WTNT.Controls;

    public partial class SelectOwnerForm : Datos.WTNT.Controls.WTSearchForm
    {

        override public WTDataBoundDataGridViewBase dgv_Entities
        { get { return this.dgv_Owners; } set { dgv_Owners = (OwnersDataGridView)value; } }
        override protected object SelectedValue {
            get { return dgv_Owners.SelectedOwner.Nr; }
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            WTNT.Controls.WTDataGridViewCellStyle dataGridViewCellStyle1 = new WTNT.Controls.WTDataGridViewCellStyle();
            WTNT.Controls.WTDataGridViewCellStyle dataGridViewCellStyle2 = new WTNT.Controls.WTDataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectOwnerForm));
            this.dgv_Owners = new OwnersDataGridView();
            this._Desription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._ReleaseDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lbl_Copyright = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Owners)).BeginInit();
            this.SuspendLayout();
            this.btnEsc.Location = new System.Drawing.Point(234, 178);
            this.btnEsc.TabIndex = 3;
            this.btnOK.Location = new System.Drawing.Point(45, 178);
            this.btnOK.TabIndex = 1;
            this.lbl_Counter.Location = new System.Drawing.Point(325, 171);
            this.lbl_Counter.TabIndex = 4;
            this.lbl_Counter.Visible = false;
            this.btnPrint.Location = new System.Drawing.Point(165, 174);
            this.btnPrint.TabIndex = 2;
            this.btnPrint.Visible = false;
            // 
            // dgv_Owners
            // 
            this.dgv_Owners.AllowUserToAddRows = false;
            this.dgv_Owners.AllowUserToDeleteRows = false;
            this.dgv_Owners.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.dgv_Owners.AutoFilter = false;
            this.dgv_Owners.AutoGenerateColumns = false;
            this.dgv_Owners.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv_Owners.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
            this.dgv_Owners.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Owners.ColumnHeadersVisible = false;
            this.dgv_Owners.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._Desription,
            this._ReleaseDescription});
            this.dgv_Owners.Counter = 0;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_Owners.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_Owners.Location = new System.Drawing.Point(2, 2);
            this.dgv_Owners.Name = "dgv_Owners";
            this.dgv_Owners.RowHeadersVisible = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_Owners.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_Owners.RowTemplate.Height = 16;
            this.dgv_Owners.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_Owners.SelectedValue = null;
            this.dgv_Owners.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Owners.ShowCellToolTips = false;
            this.dgv_Owners.Size = new System.Drawing.Size(348, 166);
            this.dgv_Owners.TabIndex = 0;
            this.dgv_Owners.ValueMember = null;
            // 
            // _Desription
            // 
            this._Desription.DataPropertyName = "Description";
            this._Desription.HeaderText = "Description";
            this._Desription.Name = "_Desription";
            this._Desription.Width = 174;
            // 
            // _ReleaseDescription
            // 
            this._ReleaseDescription.DataPropertyName = "ReleaseDescription";
            this._ReleaseDescription.HeaderText = "ReleaseDescription";
            this._ReleaseDescription.Name = "_ReleaseDescription";
            this._ReleaseDescription.Width = 174;
            // 
            // lbl_Copyright
            // 
            this.lbl_Copyright.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lbl_Copyright.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lbl_Copyright.Location = new System.Drawing.Point(12, 215);
            this.lbl_Copyright.Name = "lbl_Copyright";
            this.lbl_Copyright.Size = new System.Drawing.Size(322, 82);
            this.lbl_Copyright.TabIndex = 5;
            this.lbl_Copyright.Tag = "/T";
            this.lbl_Copyright.Text = ""; // SelectOwnerForm.resx (lbl_Copyright.Text) is missing: blank placeholder
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(350, 297);
            this.Controls.Add(this.dgv_Owners);
            this.Controls.Add(this.lbl_Copyright);
            this.Name = "SelectOwnerForm";
            this.Text = "Select Owner";
            this.Controls.SetChildIndex(this.btnEsc, 0);
            this.Controls.SetChildIndex(this.btnPrint, 0);
            this.Controls.SetChildIndex(this.lbl_Copyright, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.lbl_Counter, 0);
            this.Controls.SetChildIndex(this.dgv_Owners, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Owners)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private OwnersDataGridView dgv_Owners;
        private System.Windows.Forms.Label lbl_Copyright;
        private DataGridViewTextBoxColumn _Desription;
        private DataGridViewTextBoxColumn _ReleaseDescription;
    }
}

#pragma warning restore 1591 
