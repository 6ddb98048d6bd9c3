using System;
using System.Drawing;
using System.Windows.Forms;

namespace Datos.WTNT.Controls
{
    /// <summary>
    /// Combo box of the WTNT forms: its list drops down in a pop-up of its own (popupControl hosting listBox, which
    /// shows the items drawn by the combo box) when a subclass opens it through IsDroppedDown; with ReadOnly set no
    /// text can be typed in, an item is only chosen from the list.
    /// </summary>
    public class WTComboBox : ComboBox
    {
        protected ToolStripDropDown popupControl;
        protected ToolStripControlHost controlHost;
        protected ListBox listBox;
        protected bool _isDroppedDown;

        /// <summary>Raised when the list has dropped down.</summary>
        public new event EventHandler DroppedDown;

        public bool ReadOnly { get; set; }

        private int dropDownWidth;

        /// <summary>Width of the drop-down list; 0 = as wide as the box.</summary>
        public new int DropDownWidth
        {
            get { return dropDownWidth; }
            set
            {
                dropDownWidth = value;
                if (value > 0) base.DropDownWidth = value;
            }
        }

        /// <summary>Space added to the width of an item's text, in pixels.</summary>
        public int ColumnPadding { get; set; }

        /// <summary>Space added to the height of an item's text, in pixels.</summary>
        public int RowPadding { get; set; }

        public StringFormat ItemStringFormat { get; set; } = new StringFormat(StringFormatFlags.NoWrap);

        public ButtonBorderStyle TextAreaBorderStyle { get; set; } = ButtonBorderStyle.Solid;

        public WTComboBox()
        {
            listBox = new ListBox { BorderStyle = BorderStyle.None, DrawMode = DrawMode.OwnerDrawVariable, IntegralHeight = false };
            listBox.DrawItem += (sender, e) => OnDrawItem(e);
            listBox.MeasureItem += (sender, e) => OnMeasureItem(e);
            listBox.Click += (sender, e) => { SelectedIndex = listBox.SelectedIndex; popupControl.Close(); };
            controlHost = new ToolStripControlHost(listBox) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
            popupControl = new ToolStripDropDown { Padding = Padding.Empty };
            popupControl.Items.Add(controlHost);
            popupControl.Closed += (sender, e) => { _isDroppedDown = false; Invalidate(); };
        }

        /// <summary>Whether the list is dropped down; the plain combo box drops down its own list.</summary>
        public virtual bool IsDroppedDown
        {
            get { return _isDroppedDown; }
            set
            {
                _isDroppedDown = value;
                base.DroppedDown = value;
                if (value) OnDroppedDown(this, EventArgs.Empty);
            }
        }

        protected virtual void OnDroppedDown(object sender, EventArgs e)
        {
            if (DroppedDown != null) DroppedDown(sender, e);
        }

        /// <summary>Where the pop-up list shows: under the combo box.</summary>
        protected Point CalculateDropPosition()
        {
            return new Point(0, Height);
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            if (_isDroppedDown) return;
            listBox.Items.Clear();
            foreach (object item in Items) listBox.Items.Add(item);
            listBox.SelectedIndex = SelectedIndex;
            IsDroppedDown = true;
            // A subclass showing the pop-up list closes the combo box's own list.
            if (popupControl.Visible) base.DroppedDown = false;
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            if (!popupControl.Visible) _isDroppedDown = false;
        }

        /// <summary>Items are drawn; the empty text area (no item selected, index -1) is not an item.</summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index >= 0) base.OnDrawItem(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (ReadOnly) e.Handled = true;
            base.OnKeyPress(e);
        }
    }
}
