// Stand-in for AxWTCOMPLib.AxWTComp, the ActiveX host (AxHost) of the WTCOMPLib drawing component: a plain control
// (no AxHost) that keeps the BLOB in a WTCompClass, runs actions on it, shows it drawn at its size, and keeps the
// dirty mark.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WTCOMPLib;

namespace AxWTCOMPLib
{
    public class AxWTComp : Control, ISupportInitialize
    {
        private readonly WTCompClass comp = new WTCompClass();
        private bool dirty;

        /// <summary>The ActiveX state of the designer: kept, not used.</summary>
        public AxHost.State OcxState { get; set; }

        public object value
        {
            get { return comp.value; }
            set { comp.value = value; Invalidate(); }
        }

        public void run(WTComp_Action action)
        {
            action.run(comp);
            Invalidate();
        }

        /// <summary>Shows the drawing in a window of its own.</summary>
        public void showMainWindow()
        {
            var form = new Form { Text = "WTComp", ClientSize = new Size(400, 300) };
            form.Controls.Add(new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, Image = WTComp_ActionClass.Render(comp.value, 0, 0) });
            form.Show();
        }

        public bool isDirty() { return dirty; }

        public void markAsChanged(bool changed) { dirty = changed; }

        public void BeginInit() { }

        public void EndInit() { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (comp.value == null || ClientSize.Width <= 0 || ClientSize.Height <= 0) return;
            using (var bmp = WTComp_ActionClass.Render(comp.value, ClientSize.Width, ClientSize.Height))
                e.Graphics.DrawImage(bmp, 0, 0);
        }
    }
}
