/*
 * Wraps a docked multiline text box for editing a note and remembers the text it started with, so
 * callers can read the current text and ask whether it changed. NoteEditorPopup places the same
 * editor inside a Popup tied to a parent control.
 */
namespace Datos.ZendaVia.Controls
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;

	public class NoteEditorControl : UserControl
	{
		#region FIELDS

		string InitialNoteText;

		public string NoteText { get { return txtNote.Text ?? String.Empty; } }
		/// <summary>
		/// The constructor stores null as an empty string, so InitialNoteText is never null when
		/// this comparison runs.
		/// </summary>
		public bool NoteTextChanged { get { return !InitialNoteText.Equals(txtNote.Text); } }

		#endregion FIELDS

		#region CONSTRUCTORS

		public NoteEditorControl(string InitNoteText)
		{
			InitializeComponent();
			txtNote.Text = InitialNoteText = InitNoteText ?? String.Empty;
		}

		#endregion CONSTRUCTORS

		#region METHODS

		#region FORM EVENTS

        private void NoteEditorControl_Load(object sender, EventArgs e)
        {
			// textbox display at the top, not very nice for existing notes, so we better move the cursor to the end :)
			txtNote.SelectionStart = txtNote.Text.Length;
			// The caret is moved to the end first and then any selection is cleared, which leaves
			// the caret after the last character with nothing highlighted.
			txtNote.DeselectAll();
        }

		#endregion FORM EVENTS

		#region DESIGNER GENERATED

		System.ComponentModel.IContainer components;
		TextBox txtNote;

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
			this.txtNote = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// txtNote
			// 
			this.txtNote.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtNote.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtNote.Location = new System.Drawing.Point(0, 0);
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(280, 150);
			this.txtNote.TabIndex = 0;
			// 
			// NoteEditorControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtNote);
			this.Name = "NoteEditorControl";
			this.Size = new System.Drawing.Size(280, 150);
			this.Load += new System.EventHandler(this.NoteEditorControl_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion DESIGNER GENERATED

		#endregion METHODS
	}

	public class NoteEditorPopup : NoteEditorControl
	{
		#region FIELDS

		public Popup Popup;

		#endregion FIELDS

		#region CONSTRUCTORS

		public NoteEditorPopup(string InitNoteText, Control parent)
			: base(InitNoteText)
        {
            // The popup is built around this editor and the given parent, and is kept in a public
            // field so callers can show or close it.
            Popup = new Popup(this, parent);
		}

		#endregion CONSTRUCTORS
	}
}
