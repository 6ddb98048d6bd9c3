/*
 * Starts WT-Reporting.exe from the WT-Reporting subfolder of the database folder and records the
 * command line it used in the current user's registry.
 */
using System.IO;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class WTReportingAppLauncher : WTAppLauncher
    {        
        public WTReportingAppLauncher(string dbpath) : base(dbpath) { }

        /// <summary>
        /// WT-Reporting of the LanriNor installation (its folder holds LanriNor.mde).
        /// </summary>
        public WTReportingAppLauncher() : this(Path.Combine(WTIO.CurrentLanriNorRootDirectory, "LanriNor.mde")) { }

        protected override string AppPath
        {
            get
            {
                return (Path.GetDirectoryName(DBPath) + Path.DirectorySeparatorChar + "WT-Reporting\\WT-Reporting.exe");
            }
        }
      
        public override int LaunchWTApp(string cmdLineBase, string userId, string culture)
        {            
            int result = base.LaunchWTApp(cmdLineBase, userId, culture);

            // Written after the base launch returns, whatever its result, and not updated if the
            // launch throws. The stored text is cmdLineBase, a space, then CmdLine.
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\Datos\\WT-Reporting", "CommandLine", (cmdLineBase + " " + CmdLine));
            return result;
        }
    }
}
