/*
 * Starts WTPresettingTool.exe from the database folder, passing on its command line the tool list
 * number and the preset file name part given to the constructor.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class WTPresettingAppLauncher : WTAppLauncher
    {
        /// <summary>
        /// The defaults of 0 and "" give "-l 0" and a preset file name of "WTPS-.xml".
        /// </summary>
        private int ToolListNr { get; set; }
        private string PresetFileDef { get; set; }

        public WTPresettingAppLauncher(string dbpath, int toolListNr = 0, string presetFileDef = "")
            : base(dbpath)
        {	
            ToolListNr = toolListNr;
            PresetFileDef = presetFileDef;
        }

        protected override string AppPath
        {
            get
            {
                return (Path.GetDirectoryName(DBPath) + Path.DirectorySeparatorChar + "WTPresettingTool.exe");
            }
        }
        // takes nr of Toollist as parameter 
        public override string CmdLine
        {
            get
            {
                // With toolListNr 5 and presetFileDef "A" this gives -l 5 -PresetFormat
                // "WTPS-A.xml" -LanriNorAppPath followed by the quoted DBPath folder.
                return (String.Format(" -l {0} -PresetFormat \"WTPS-{1}.xml\" -LanriNorAppPath \"{2}\"",
                    ToolListNr,
                    PresetFileDef,
                    Path.GetDirectoryName(DBPath))
                    );
            }
        }
        public override int LaunchWTApp(string cmdLineBase)
        {
            // Forwards to the four-argument base overload with empty user and culture and false,
            // so only cmdLineBase varies per call.
            return LaunchWTApp(cmdLineBase, "", "", false);
        }
    }
}
