using System;
using System.Drawing;
using System.Windows.Forms;

namespace Datos.WTNT.Controls
{
    /// <summary>
    /// Header bar of a master data form (the counterpart of WTMasterDataFooter): the New, Save, Copy, Delete, Print
    /// and Close buttons raise the matching events; lblSearchBy heads the search controls a form adds to the bar.
    /// </summary>
    public class WTMasterDataHeader : UserControl
    {
        public Button btnNew, btnSave, btnCopy, btnDelete, btnPrint, btnClose;
        public Label lblSearchBy;

        public event EventHandler NewButtonClick, SaveButtonClick, CopyButtonClick, DeleteButtonClick, PrintButtonClick, CloseButtonClick;

        public WTMasterDataHeader()
        {
            btnNew = AddButton("btnNew", Util.img16x16.btnNew, 0, (s, e) => Raise(NewButtonClick, e));
            btnSave = AddButton("btnSave", Util.img16x16.btnSave, 1, (s, e) => Raise(SaveButtonClick, e));
            btnCopy = AddButton("btnCopy", null, 2, (s, e) => Raise(CopyButtonClick, e));
            btnDelete = AddButton("btnDelete", Util.img16x16.btnDel, 3, (s, e) => Raise(DeleteButtonClick, e));
            btnPrint = AddButton("btnPrint", Util.img16x16.btnPrint, 4, (s, e) => Raise(PrintButtonClick, e));
            btnClose = AddButton("btnClose", null, 5, (s, e) => Raise(CloseButtonClick, e));
            btnCopy.Text = "C";
            btnClose.Text = "X";
            Layout += (s, e) => btnClose.Left = Width - btnClose.Width - 7;   // 7 px from the right at each layout, as the footer keeps Help (under Mono an anchor drifts when the form scales)
            lblSearchBy = new Label { Name = "lblSearchBy", AutoSize = true, Location = new Point(124, 9), Text = "Search by:" };   // right of the buttons: the form's search controls lie below them
            Controls.Add(lblSearchBy);
            BackColor = Color.FromArgb(195, 218, 249);
            Size = new Size(625, 74);
        }

        private Button AddButton(string name, Image image, int pos, EventHandler click)
        {
            var b = new Button { Name = name, Image = image, Location = new Point(3 + 23 * pos, 4), Size = new Size(23, 23), TabIndex = pos };
            b.Click += click;
            Controls.Add(b);
            return b;
        }

        private void Raise(EventHandler handler, EventArgs e)
        {
            if (handler != null) handler(this, e);
        }

        /// <summary>The actions on the record shown (Save, Copy, Delete, Print) follow the form's enabled state.</summary>
        public void EnableCurrentDataActions(bool enabled)
        {
            btnSave.Enabled = btnCopy.Enabled = btnDelete.Enabled = btnPrint.Enabled = enabled;
        }
    }
}
