/*
 * Event arguments holding three integers, msg, wParam and lParam, set once by the constructor as
 * public fields.
 */
using System;

namespace Datos.WTNT.Util
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WMEventArgs : EventArgs
    {
        public int msg;
        public int wParam;
        public int lParam;

        public WMEventArgs(int _msg, int _wParam, int _lParam)
        {
            msg = _msg;
            lParam = _lParam;
            wParam = _wParam;
        }
    }
}
