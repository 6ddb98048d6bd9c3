/*
 * Builds a fixed-size modal dialog with a prompt label, one text box and OK and Cancel buttons.
 * The static Show runs it and returns what was typed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Datos.WTNT.Controls
{
    /// <summary>Asks the user for one line of text.</summary>
    public class WTInputBoxForm : Form
    {
        private readonly TextBox txtInput = new TextBox { Location = new Point(12, 32), Width = 300 };

        private WTInputBoxForm(string prompt, string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(324, 96);
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 62) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 62) };
            Controls.AddRange(new Control[] { new Label { Text = prompt, AutoSize = true, Location = new Point(12, 10) }, txtInput, btnOK, btnCancel });
            // Enter presses OK and Escape presses Cancel; each button's DialogResult closes the
            // dialog.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <returns>the text entered, or "" when the user cancels</returns>
        public static string Show(string prompt, string title)
        {
            // The text is read inside the using, before the form is disposed; an empty entry
            // confirmed with OK also returns "", just like Cancel.
            using (var form = new WTInputBoxForm(prompt, title))
                return form.ShowDialog() == DialogResult.OK ? form.txtInput.Text : "";
        }
    }
}
