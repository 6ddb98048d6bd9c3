/*
 * Starts an external program through the shell, optionally waits for it, and returns its exit
 * code. The static Launch does the work and turns any failure into a WTApplicationException with
 * the cause inside. An instance holds the program path and CmdLine. LaunchApp appends CmdLine to
 * the caller's base arguments and passes IsAccessApplication, so a path ending in .mdb or .mde
 * gets a "/cmd" prefix. Subclasses can override AppPath and CmdLine to change both the program and
 * its arguments.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Datos.WTNT.Util
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class AppLauncher
    {
        private string _AppPath;

        public AppLauncher() { }
        public AppLauncher(string appPath) { AppPath = appPath; }

        /// <summary>
        /// Protected and virtual so subclasses can take the path from elsewhere; the private setter
        /// is used only by the constructor.
        /// </summary>
        virtual protected string AppPath
        {
            get { return _AppPath; }
            private set { _AppPath = value; }
        }

        static public int Launch(string appPath, string cmdLine, bool waitForExit, bool runAsAccessApp)
        {
            Process process = null;
            try
            {
                string execPath = appPath;

                process = new Process();

                process.StartInfo.UseShellExecute = true;
                process.StartInfo.CreateNoWindow = false;
                process.StartInfo.FileName = execPath;
                process.StartInfo.Arguments = cmdLine;
                //the following line is to ensure necessary dlls are captured
                process.StartInfo.WorkingDirectory = Path.GetDirectoryName(execPath);
                // For example, arguments "a b" become "/cmd a b".
                if (runAsAccessApp) process.StartInfo.Arguments = "/cmd " + process.StartInfo.Arguments;

                process.Start();
                if (waitForExit) { process.WaitForExit(); }
            }
            catch (Exception exc)
            { throw new WTApplicationException("WTAppLauncher: an error has occured, see inner exception for details", exc); }

            // When the caller did not wait and the program is still running, 0 is returned, so 0
            // does not always mean success.
            if (!process.HasExited) { return 0; }
            else { return process.ExitCode; }
        }

        /// <summary>
        /// Waits for the program to exit by default.
        /// </summary>
        virtual public int LaunchApp(string cmdLineBase) { return LaunchApp(cmdLineBase, true); }

        virtual public int LaunchApp(string cmdLineBase, bool waitForExit)
        {
            // The base arguments come first; a null CmdLine concatenates as empty, so "x" becomes
            // "x ".
            return AppLauncher.Launch(this.AppPath, cmdLineBase + " " + this.CmdLine, waitForExit, this.IsAccessApplication);
        }
        protected bool IsAccessApplication
        {
            // The check is case-sensitive, so a path ending in ".MDB" does not count.
            get { return AppPath.EndsWith(".mdb") || AppPath.EndsWith(".mde");}
        }
        public bool AppFileExists { get { return File.Exists(this.AppPath); } }

        public virtual string CmdLine { get; set; }
    }
}
