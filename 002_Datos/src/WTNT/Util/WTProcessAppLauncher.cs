/*
 * Starts WT-Process.exe from the database folder, with the database path and the user on its
 * command line.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class WTProcessAppLauncher : WTAppLauncher
    {
        public WTProcessAppLauncher(string dbpath) : base(dbpath) { }

        public override int LaunchWTApp(string mode, string userId, string culture)
        {
            // The mode is passed as "/mode:" plus its value, so "edit" gives "/mode:edit". The
            // culture is not passed on.
            return base.LaunchWTApp("/mode:" + mode, userId, "", false);
        }

        protected override string AppPath
        {
            get
            {
                return (Path.GetDirectoryName(DBPath) + Path.DirectorySeparatorChar + "WT-Process.exe");
            }
        }

        public override string CmdLine
        {
            get
            {
                return String.Format(" /dbpath:\"{0}\" /user:{1}", DBPath, UserID);
            }
        }
    }
}
