using System;
using System.Windows.Forms;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Meant for a using block. The constructor saves the current cursor and shows the wait cursor,
    /// and Dispose puts the saved cursor back.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WaitingCursor:IDisposable
    {
        Control Ctrl;
        Cursor cursor;

        /// <summary>
        /// Cambia el cursor de Windows confirmar cursor.Current o, en caso de pasar como argumento un control, el cursor.Windows de dicho control, a WaitCursor.
        /// </summary>
        /// <param name="ctrl">Control al que se le cambia el cursor.</param>
        public WaitingCursor(Control ctrl=null)
        {
            Ctrl = ctrl;
            if (ctrl == null)
            {
                cursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
            }
            else
            {
                cursor = ctrl.Cursor;
                ctrl.Cursor = Cursors.WaitCursor;
                ctrl.UseWaitCursor = true;
            }
            // DoEvents lets the new cursor paint before the caller's work blocks the message loop.
            // It also runs any other pending messages.
            Application.DoEvents();
        }

        /// <summary>
        /// Devuelve el cursor anterior para el objeto que lo tuviese.
        /// </summary>
        public void Dispose()
        {
            if (Ctrl == null)
                Cursor.Current = cursor;
            else
            {
                Ctrl.Cursor = cursor;
                Ctrl.UseWaitCursor = false;
            }
            Application.DoEvents();
        }
    }
}
