/*
 * Launches a separate expert program whose file path is given in the constructor. Overriding
 * AppPath makes Launch use that file as the executable and working directory, and makes
 * IsAccessApplication test its extension. The command line passes the database path and a derived
 * data file, ignoring user and culture.
 */
using System;

namespace Datos.WTNT.Util
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class WTExpertAppLauncher:WTAppLauncher
    {
        private string ExpertFileName = null;
        public WTExpertAppLauncher(string dbPath, string expertFileName):base(dbPath)
        {
            this.ExpertFileName = expertFileName;

        }

        /// <summary>
        /// Replaces the base path, which this class never sets, with the expert file name.
        /// </summary>
        override protected string AppPath
        {
            get
            {
                return ExpertFileName;
            }

        }
        public override string CmdLine
        {
            get
            {
                // "C:\d\LanriNor.mde" gives /Database:"C:\d\WTData.mdb". This replace is
                // case-sensitive, and the /Database value is quoted.
                return String.Format(" /Application:\"{0}\" /Instance:{1} /Database:\"{2}\"",DBPath,"WTExperts.NET",DBPath.Replace("LanriNor.mde","WTData.mdb"));
            }
        }
    }
}
