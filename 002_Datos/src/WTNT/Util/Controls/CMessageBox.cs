/*
 * Shows a standard MessageBox whose button captions can be replaced by text set in the BUT_
 * properties. Show installs a CBT hook on the calling thread, and the hook procedure rewrites the
 * buttons when the dialog window is activated. The hook is removed once the modal MessageBox.Show
 * call returns. The hook handle and delegate are static, so all instances share them.
 */
using System;
using System.Windows.Forms;
using Datos.WTNT.Util.Controls;


namespace Datos.WTNT.Util.Controls
{
    [
        System.Runtime.InteropServices.ComVisible(false)
    ]
    public class CMessageBox
    {

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern uint GetCurrentThreadId();


        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int CallNextHookEx(int idHook, int nCode, IntPtr wParam, IntPtr lParam);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool UnhookWindowsHookEx(int idHook);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetDlgItemText(IntPtr hWnd, int nIDDlgItem, string lpString);


        /// <summary>
        /// WH_CBT and HCBT_ACTIVATE are the Win32 values for a computer-based-training hook and its
        /// window-activation notification.
        /// </summary>
        private const long WH_CBT = 5;
        private const long HCBT_ACTIVATE = 5;

        /// <summary>
        /// These are the standard Win32 dialog control IDs of the message box buttons, IDOK through
        /// IDNO. SetDlgItemText uses them to address each button.
        /// </summary>
        private const int ID_BUT_OK = 1;
        private const int ID_BUT_CANCEL = 2;
        private const int ID_BUT_ABORT = 3;
        private const int ID_BUT_RETRY = 4;
        private const int ID_BUT_IGNORE = 5;
        private const int ID_BUT_YES = 6;
        private const int ID_BUT_NO = 7;

        private delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        private static int _hook = 0;
        /// <summary>
        /// Keeping the delegate in a static field stops it from being garbage-collected while
        /// native code holds it as the hook procedure.
        /// </summary>
        private static HookProc dlgHookProc;

        public string BUT_OK { get; set; }
        public string BUT_CANCEL { get; set; }
        public string BUT_ABORT { get; set; }
        public string BUT_RETRY { get; set; }
        public string BUT_IGNORE { get; set; }
        public string BUT_YES { get; set; }
        public string BUT_NO { get; set; }

        public CMessageBox()
        {
        }

        private int DialogHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // Negative codes must be passed on unprocessed, as the hook chain requires.
            if (nCode < 0)
                return CallNextHookEx(_hook, nCode, wParam, lParam);

            // On activation, wParam is the handle of the window being activated. A property left
            // null keeps that button's default caption. An ID the dialog lacks, such as ID_BUT_YES
            // on an OK-only box, simply has no button to change.
            if (nCode == HCBT_ACTIVATE)
            {
                if (BUT_OK != null)
                    SetDlgItemText(wParam, ID_BUT_OK, BUT_OK);

                if (BUT_CANCEL != null)
                    SetDlgItemText(wParam, ID_BUT_CANCEL, BUT_CANCEL);

                if (BUT_ABORT != null)
                    SetDlgItemText(wParam, ID_BUT_ABORT, BUT_ABORT);

                if (BUT_RETRY != null)
                    SetDlgItemText(wParam, ID_BUT_RETRY, BUT_RETRY);

                if (BUT_IGNORE != null)
                    SetDlgItemText(wParam, ID_BUT_IGNORE, BUT_IGNORE);

                if (BUT_YES != null)
                    SetDlgItemText(wParam, ID_BUT_YES, BUT_YES);

                if (BUT_NO != null)
                    SetDlgItemText(wParam, ID_BUT_NO, BUT_NO);
            }

            return CallNextHookEx(_hook, nCode, wParam, lParam);
        }

        public DialogResult Show(string text)
        {
            dlgHookProc = new HookProc(DialogHookProc);
            _hook = SetWindowsHookEx((int)WH_CBT, dlgHookProc, IntPtr.Zero, (int)GetCurrentThreadId());
            // MessageBox.Show blocks until the dialog closes, so the hook stays installed for the
            // dialog's whole lifetime and is removed right after.
            DialogResult result = MessageBox.Show(text);
            UnhookWindowsHookEx(_hook);
            return result;
        }

        public DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            dlgHookProc = new HookProc(DialogHookProc);
            _hook = SetWindowsHookEx((int)WH_CBT, dlgHookProc, IntPtr.Zero, (int)GetCurrentThreadId());
            DialogResult result = MessageBox.Show(text, caption, buttons, icon);
            UnhookWindowsHookEx(_hook);
            return result;
        }
    }

}
