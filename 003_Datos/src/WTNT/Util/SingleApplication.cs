using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Finds other running processes whose main window carries a given title, to switch to the
    /// running instance instead of starting a second one, or to close it.
    /// </summary>
    public static class SingleApplication
    {
        [DllImport("user32")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public static bool IsAlreadyRunning(string windowTitle)
        {
            return OtherInstances(windowTitle).Count > 0;
        }

        public static void SwitchToCurrentInstance(string windowTitle)
        {
            foreach (Process p in OtherInstances(windowTitle))
                SetForegroundWindow(p.MainWindowHandle);
        }

        public static void CloseOtherInstanceWindow(string windowTitle)
        {
            foreach (Process p in OtherInstances(windowTitle))
                p.CloseMainWindow();
        }

        private static List<Process> OtherInstances(string windowTitle)
        {
            List<Process> found = new List<Process>();
            int self = Process.GetCurrentProcess().Id;
            foreach (Process p in Process.GetProcesses())
            {
                if (p.Id != self && MainWindowTitle(p) == windowTitle)
                    found.Add(p);
            }
            return found;
        }

        /// <summary>
        /// A process that has ended or cannot be read meanwhile has no window: "".
        /// </summary>
        private static string MainWindowTitle(Process p)
        {
            try
            {
                return p.MainWindowTitle;
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
