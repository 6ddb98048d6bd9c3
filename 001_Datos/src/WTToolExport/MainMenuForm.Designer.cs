namespace Datos.WTToolExport
{
    partial class MainMenuForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainMenuForm));
            this.gbxTool = new System.Windows.Forms.GroupBox();
            this.txtToolIdent = new Datos.WTNT.Controls.EnterTextBox();
            this.btnTool = new System.Windows.Forms.Button();
            this.gbxToolList = new System.Windows.Forms.GroupBox();
            this.txtToolListName = new Datos.WTNT.Controls.EnterTextBox();
            this.btnToolList = new System.Windows.Forms.Button();
            this.gbxMachine = new System.Windows.Forms.GroupBox();
            this.txtMachine = new Datos.WTNT.Controls.EnterTextBox();
            this.btnMachine = new System.Windows.Forms.Button();
            this.gbxTool.SuspendLayout();
            this.gbxToolList.SuspendLayout();
            this.gbxMachine.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxTool
            // 
            this.gbxTool.Controls.Add(this.txtToolIdent);
            this.gbxTool.Controls.Add(this.btnTool);
            this.gbxTool.Location = new System.Drawing.Point(5, 2);
            this.gbxTool.Name = "gbxTool";
            this.gbxTool.Size = new System.Drawing.Size(120, 150);
            this.gbxTool.TabIndex = 0;
            this.gbxTool.TabStop = false;
            this.gbxTool.Tag = "/T";
            this.gbxTool.Text = "Tools";
            // 
            // txtToolIdent
            // 
            this.txtToolIdent.CausesValidation = false;
            this.txtToolIdent.Location = new System.Drawing.Point(6, 16);
            this.txtToolIdent.Name = "txtToolIdent";
            this.txtToolIdent.Size = new System.Drawing.Size(108, 20);
            this.txtToolIdent.TabIndex = 0;
            this.txtToolIdent.EnterPressed += new System.EventHandler(this.btnTool_Click);
            // 
            // btnTool
            // 
            this.btnTool.Image = new System.Drawing.Bitmap(16, 16) /* "btnTool.Image": MainMenuForm.resx is missing, blank placeholder */;
            this.btnTool.Location = new System.Drawing.Point(6, 39);
            this.btnTool.Name = "btnTool";
            this.btnTool.Size = new System.Drawing.Size(108, 105);
            this.btnTool.TabIndex = 1;
            this.btnTool.UseVisualStyleBackColor = true;
            this.btnTool.Click += new System.EventHandler(this.btnTool_Click);
            // 
            // gbxToolList
            // 
            this.gbxToolList.Controls.Add(this.txtToolListName);
            this.gbxToolList.Controls.Add(this.btnToolList);
            this.gbxToolList.Location = new System.Drawing.Point(131, 2);
            this.gbxToolList.Name = "gbxToolList";
            this.gbxToolList.Size = new System.Drawing.Size(120, 150);
            this.gbxToolList.TabIndex = 1;
            this.gbxToolList.TabStop = false;
            this.gbxToolList.Tag = "/T";
            this.gbxToolList.Text = "Tool Lists";
            // 
            // txtToolListName
            // 
            this.txtToolListName.CausesValidation = false;
            this.txtToolListName.Location = new System.Drawing.Point(6, 16);
            this.txtToolListName.Name = "txtToolListName";
            this.txtToolListName.Size = new System.Drawing.Size(108, 20);
            this.txtToolListName.TabIndex = 0;
            this.txtToolListName.EnterPressed += new System.EventHandler(this.btnToolList_Click);
            // 
            // btnToolList
            // 
            this.btnToolList.Image = new System.Drawing.Bitmap(16, 16) /* "btnToolList.Image": MainMenuForm.resx is missing, blank placeholder */;
            this.btnToolList.Location = new System.Drawing.Point(6, 39);
            this.btnToolList.Name = "btnToolList";
            this.btnToolList.Size = new System.Drawing.Size(108, 105);
            this.btnToolList.TabIndex = 1;
            this.btnToolList.UseVisualStyleBackColor = true;
            this.btnToolList.Click += new System.EventHandler(this.btnToolList_Click);
            // 
            // gbxMachine
            // 
            this.gbxMachine.Controls.Add(this.txtMachine);
            this.gbxMachine.Controls.Add(this.btnMachine);
            this.gbxMachine.Location = new System.Drawing.Point(257, 2);
            this.gbxMachine.Name = "gbxMachine";
            this.gbxMachine.Size = new System.Drawing.Size(120, 150);
            this.gbxMachine.TabIndex = 2;
            this.gbxMachine.TabStop = false;
            this.gbxMachine.Tag = "/T";
            this.gbxMachine.Text = "Machines";
            // 
            // txtMachine
            // 
            this.txtMachine.CausesValidation = false;
            this.txtMachine.Location = new System.Drawing.Point(6, 16);
            this.txtMachine.Name = "txtMachine";
            this.txtMachine.Size = new System.Drawing.Size(108, 20);
            this.txtMachine.TabIndex = 0;
            this.txtMachine.EnterPressed += new System.EventHandler(this.btnMachine_Click);
            // 
            // btnMachine
            // 
            this.btnMachine.Image = new System.Drawing.Bitmap(16, 16) /* "btnMachine.Image": MainMenuForm.resx is missing, blank placeholder */;
            this.btnMachine.Location = new System.Drawing.Point(6, 39);
            this.btnMachine.Name = "btnMachine";
            this.btnMachine.Size = new System.Drawing.Size(108, 105);
            this.btnMachine.TabIndex = 1;
            this.btnMachine.UseVisualStyleBackColor = true;
            this.btnMachine.Click += new System.EventHandler(this.btnMachine_Click);
            // 
            // MainMenuForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(382, 156);
            this.Controls.Add(this.gbxMachine);
            this.Controls.Add(this.gbxToolList);
            this.Controls.Add(this.gbxTool);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = System.Drawing.Icon.FromHandle(new System.Drawing.Bitmap(16, 16).GetHicon()) /* "$this.Icon": MainMenuForm.resx is missing, blank placeholder */;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(388, 184);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(388, 184);
            this.Name = "MainMenuForm";
            this.Tag = "/T";
            this.Text = "OBRETIX-ToolExport";
            this.Load += new System.EventHandler(this.MainMenuForm_Load);
            this.gbxTool.ResumeLayout(false);
            this.gbxTool.PerformLayout();
            this.gbxToolList.ResumeLayout(false);
            this.gbxToolList.PerformLayout();
            this.gbxMachine.ResumeLayout(false);
            this.gbxMachine.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbxTool;
        private Datos.WTNT.Controls.EnterTextBox txtToolIdent;
        private System.Windows.Forms.Button btnTool;
        private System.Windows.Forms.GroupBox gbxToolList;
        private Datos.WTNT.Controls.EnterTextBox txtToolListName;
        private System.Windows.Forms.Button btnToolList;
        private System.Windows.Forms.GroupBox gbxMachine;
        private Datos.WTNT.Controls.EnterTextBox txtMachine;
        private System.Windows.Forms.Button btnMachine;
    }
}
