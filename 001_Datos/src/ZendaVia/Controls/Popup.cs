namespace Datos.ZendaVia.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A drop-down that shows a control (the note editor) below the control it is opened from.
    /// </summary>
    public class Popup : ToolStripDropDown
    {
        private readonly Control parent;

        public event EventHandler DropDownClosed;

        public Popup(Control content, Control parent)
        {
            this.parent = parent;
            this.Padding = Padding.Empty;
            this.Font = content.Font; // same font as the content, so that hosting it does not scale it again
            this.Items.Add(new ToolStripControlHost(content) { AutoSize = false, Size = content.Size, Margin = Padding.Empty, Padding = Padding.Empty });
        }

        public new void Show()
        {
            Show(parent, new Point(0, parent.Height));
        }

        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            base.OnClosed(e);
            DropDownClosed?.Invoke(this, e);
        }
    }
}
