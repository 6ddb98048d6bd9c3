using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace JalroBex
{
	[Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public partial class QuestionBox : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		//Form overrides dispose to clean up the component list.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		//Required by the Windows Form Designer
		private System.Windows.Forms.Button _btnOverwrite;
		internal virtual System.Windows.Forms.Button btnOverwrite
		{
			get
			{
				return _btnOverwrite;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = this.OverwriteButton_Click;
				if (_btnOverwrite != null)
				{
					_btnOverwrite.Click -= eventHandler;
				}
				_btnOverwrite = value;
				if (_btnOverwrite != null)
				{
					_btnOverwrite.Click += eventHandler;
				}
			}
		}
		private System.Windows.Forms.Button _btnCancel;
		internal virtual System.Windows.Forms.Button btnCancel
		{
			get
			{
				return _btnCancel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = this.AbortButton_Click;
				if (_btnCancel != null)
				{
					_btnCancel.Click -= eventHandler;
				}
				_btnCancel = value;
				if (_btnCancel != null)
				{
					_btnCancel.Click += eventHandler;
				}
			}
		}
		private System.Windows.Forms.Button _btnAdd;
		internal virtual System.Windows.Forms.Button btnAdd
		{
			get
			{
				return _btnAdd;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = this.AddButton_Click;
				if (_btnAdd != null)
				{
					_btnAdd.Click -= eventHandler;
				}
				_btnAdd = value;
				if (_btnAdd != null)
				{
					_btnAdd.Click += eventHandler;
				}
			}
		}
		private System.Windows.Forms.Label _txtQuestion;
		internal virtual System.Windows.Forms.Label txtQuestion
		{
			get
			{
				return _txtQuestion;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_txtQuestion = value;
			}
		}

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.btnOverwrite = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.txtQuestion = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			//btnOverwrite
			//
			this.btnOverwrite.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnOverwrite.Location = new System.Drawing.Point(41, 73);
			this.btnOverwrite.Name = "btnOverwrite";
			this.btnOverwrite.Size = new System.Drawing.Size(125, 25);
			this.btnOverwrite.TabIndex = 0;
			this.btnOverwrite.Tag = "/T";
			this.btnOverwrite.Text = "Overwrite";
			//
			//btnCancel
			//
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(303, 73);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(125, 25);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Tag = "/T";
			this.btnCancel.Text = "Cancel";
			//
			//btnAdd
			//
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnAdd.Location = new System.Drawing.Point(172, 73);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(125, 25);
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Tag = "/T";
			this.btnAdd.Text = "Add";
			this.btnAdd.UseVisualStyleBackColor = true;
			//
			//txtQuestion
			//
			this.txtQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtQuestion.Location = new System.Drawing.Point(12, 18);
			this.txtQuestion.Name = "txtQuestion";
			this.txtQuestion.Size = new System.Drawing.Size(414, 44);
			this.txtQuestion.TabIndex = 2;
			this.txtQuestion.Tag = "/T";
			this.txtQuestion.Text = "question";
			//
			//QuestionBox
			//
			this.AcceptButton = this.btnOverwrite;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(440, 110);
			this.Controls.Add(this.txtQuestion);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOverwrite);
			this.Controls.Add(this.btnAdd);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QuestionBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Tag = "/T";
			this.Text = "WT-MakeList";
			this.ResumeLayout(false);
		}
	}
}
