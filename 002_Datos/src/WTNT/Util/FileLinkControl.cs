/*
 * Shows a file path either as an underlined link label or, in edit mode, as a text box placed over
 * the same spot. EditMode decides which child is enabled, visible and in front. ToggleEditMode
 * copies the text between the two children, and validation of the control ends editing. Clicking
 * the link opens the file if it exists and otherwise shows an error box. Assigning FileLink trims
 * the path and rebuilds the single link region.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace Datos.WTNT.Util
{
	namespace Controls
	{
		[System.Runtime.InteropServices.ComVisible(false)]
		public class FileLinkControl : System.Windows.Forms.UserControl
		{
			/// <summary>
			/// False shows the link label; true enables the text box for editing.
			/// </summary>
			private bool EditMode;

			public FileLinkControl()
			{
				InitializeComponent();
				EditMode = false;
				UpdateControlVisibility();
				// Text changes on the link label, such as bound values, are passed back through
				// FileLink, so they get a matching link region.
				DataBoundControl.TextChanged += new System.EventHandler(FileLinkControl_TextChanged);
			}

			private void FileLinkControl_TextChanged(object sender, System.EventArgs e)
			{
				FileLink = ((Control) sender).Text;
			}

			private void UpdateControlVisibility()
			{
				this.txtLink.Enabled = EditMode;

				// The text box takes the label's background, so swapping the two does not show as
				// a change of colour.
				txtLink.BackColor = lnkLink.BackColor;
				lnkLink.Visible = !EditMode;
				if (EditMode)
				{
					txtLink.BringToFront();
					lnkLink.SendToBack();
				}
				else
				{
					txtLink.SendToBack();
					lnkLink.BringToFront();
					ShowLine();
				}
			}

			private void ShowLine()
			{
			}

			public Control DataBoundControl
			{
				get { return lnkLink; }
			}

			/// <summary>
			/// Null or empty clears both texts and all link regions. Otherwise the path is trimmed,
			/// so " a.txt " becomes "a.txt", and it fills both controls plus one link from 0 to its
			/// length that carries the path as LinkData.
			/// </summary>
			private void SetLink(string Link)
			{
				if (string.IsNullOrEmpty(Link))
				{
					this.txtLink.Text = this.lnkLink.Text = "";
					this.lnkLink.Links.Clear();
				}
				else
				{
					Link = Link.Trim();
					this.txtLink.Text = Link;
					this.lnkLink.Text = Link;

					this.lnkLink.Links.Clear();
					this.lnkLink.Links.Add(0, Link.Length, Link);
				}
			}

			public string FileLink
			{
				get
				{
					// Reads from whichever child is currently active.
					if (EditMode == false)
						return lnkLink.Text;
					else
						return txtLink.Text;
				}
				set { SetLink(value); }
			}

			public bool IsInEditMode
			{
				get { return EditMode; }
			}

			public bool ToggleEditMode()
			{
				// Leaving edit mode commits the typed text through SetLink, so the label and its
				// link match it.
				if (EditMode == true)
				{
					EditMode = !EditMode;
					SetLink(txtLink.Text);
					UpdateControlVisibility();
				}
				else
				{
					EditMode = !EditMode;
					this.txtLink.Enabled = EditMode;
					UpdateControlVisibility();
					lnkLink.Text = txtLink.Text;
					txtLink.Focus();
				}
				// Returns the new mode, with true meaning the control is now editing.
				return EditMode;
			}

			private void lnkLink_LinkClicked(System.Object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
			{
				// LinkData holds the trimmed path that SetLink stored.
				if (File.Exists(e.Link.LinkData.ToString()))
				{
					System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
				}
				else
				{
					WTForms.ShowErrorMessageBox(String.Format("File '{0}' does not exist.", e.Link.LinkData.ToString()), "LanriNor");
				}
			}

			private void FileLinkControl_Validated(System.Object sender, System.EventArgs e)
			{
				// Validation ends editing and commits the text, as a manual toggle would.
				if (EditMode == true)
				{
					ToggleEditMode();
				}
			}

			private void FileLinkControl_Paint(object sender, PaintEventArgs e)
			{
				// Widths follow the control on every paint; the label is two pixels narrower to
				// match its one-pixel offset.
				this.lnkLink.Width = this.Width - 2;
				this.txtLink.Width = this.Width;
			}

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

			private System.Windows.Forms.LinkLabel lnkLink;
			private Datos.WTNT.Controls.StringTypeTextBox txtLink;

			//NOTE: The following procedure is required by the Windows Form Designer
			//It can be modified using the Windows Form Designer.  
			//Do not modify it using the code editor.
			[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
			{
				this.lnkLink = new System.Windows.Forms.LinkLabel();
				this.txtLink = new Datos.WTNT.Controls.StringTypeTextBox();
				this.SuspendLayout();
				//
				//lnkLink
				//
				this.lnkLink.Anchor = ((AnchorStyles) (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
				this.lnkLink.AutoEllipsis = true;
				this.lnkLink.BackColor = System.Drawing.SystemColors.ControlLight;
				this.lnkLink.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
				this.lnkLink.Location = new System.Drawing.Point(1, 2);
				this.lnkLink.Margin = new System.Windows.Forms.Padding(3);
				this.lnkLink.Name = "lnkLink";
				this.lnkLink.Size = new System.Drawing.Size(84, 15);
				this.lnkLink.TabIndex = 21;
				this.lnkLink.TextAlign = System.Drawing.ContentAlignment.TopRight;

				this.lnkLink.LinkClicked += new global::System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkLink_LinkClicked);
				//
				//txtLink
				//
				this.txtLink.Anchor = ((AnchorStyles) (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
				this.txtLink.BackColor = System.Drawing.SystemColors.ControlLight;
				this.txtLink.DataMember = null;
				this.txtLink.IsForbidden = false;
				this.txtLink.Location = new System.Drawing.Point(0, 0);
				this.txtLink.Name = "txtLink";
				this.txtLink.Size = new System.Drawing.Size(86, 20);
				this.txtLink.TabIndex = 22;
				this.txtLink.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
				this.txtLink.TextChangedProcessing = false;
				//
				//FileLinkControl
				//
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.Controls.Add(this.txtLink);
				this.Controls.Add(this.lnkLink);
				this.Name = "FileLinkControl";
				this.Size = new System.Drawing.Size(86, 20);

				this.Paint += new global::System.Windows.Forms.PaintEventHandler(this.FileLinkControl_Paint);
				this.Validated += new global::System.EventHandler(this.FileLinkControl_Validated);
				this.ResumeLayout(false);
				this.PerformLayout();
			}
		}
	}
}
