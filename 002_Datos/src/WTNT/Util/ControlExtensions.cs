/*
 * Flashes a control's background in ErrorColor for BlinkDuration milliseconds, then restores the
 * original colour.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public static class ControlExtensions
    {
        public static Color ErrorColor = Color.Pink;
        public static int BlinkDuration = 500;

        public static void Blink(this Control tb)
        {
            Color orgColor = tb.BackColor;
            tb.BackColor = ErrorColor;
            tb.Refresh();
            // Sleep blocks the calling UI thread, so the Refresh calls are needed to paint each
            // colour right away.
            Thread.Sleep(BlinkDuration);
            tb.BackColor = orgColor;
            tb.Refresh();
        }
    }
}
