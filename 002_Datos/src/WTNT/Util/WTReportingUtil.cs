using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using Microsoft.Win32; // to access the regitry
using System.Data.SqlClient;
using System.Runtime.InteropServices;


namespace Datos.WTNT.Util
{
    [
        System.Runtime.InteropServices.ComVisible(false)
    ]
    public static class WTReportingUtil
    {
        public const string StiReportExt = ".mrt";
        public const string StiCompRepExt = ".dll";


        /// <summary>
        /// The command line that will run WT-Reporting.exe from our app
        /// </summary>
        /// <param name="dbpath">The full path to the WCF.mdb file</param>
        /// <returns>The command string that will be embedded into the Process command line</returns>
        public static string GetWTReportingCmdLine(string dbpath, string cfgBase, string userId, string culture)
        {
            // Only dbpath is quoted. cfgBase is inserted raw, and culture and userId break apart
            // if they contain spaces. For example, dbpath C:\Data\WCF.mdb, cfgBase B, culture
            // en-US and user 7 give ` /dbpath:"C:\Data\WCF.mdb" B /culture:en-US /user:7`.
            string cmd = " /dbpath:\"" + dbpath + "\"";
            cmd += " " + cfgBase;
            cmd += " /culture:" + culture;
            cmd += " /user:" + userId;
            return cmd;

        }
        /// <summary>
        /// For example, C:\Data\WCF.mdb gives C:\Data\WT-Reporting\WT-Reporting.exe.
        /// </summary>
        public static string GetWTReportingAppPath(string dbpath)
        {
            // the reporting application lives in the WT-Reporting folder beside the database
            return Path.GetDirectoryName(dbpath) + Path.DirectorySeparatorChar + "WT-Reporting" + Path.DirectorySeparatorChar +
                   "WT-Reporting.exe";
        }

        public static void LaunchWTReportingApp(string dbpath, string cfgBase, string userId, string culture)
        {
            // Call the semi-autonomous WT-Reporting submodule
            Process WTReportingProc = null;
            try
            {
                string WTRepApp = GetWTReportingAppPath(dbpath);
                // run this procedure
                WTReportingProc = new Process();
                // The working directory is the executable's folder, so relative paths used by the
                // tool resolve there.
                WTReportingProc.StartInfo.WorkingDirectory = Path.GetDirectoryName(WTRepApp);
                WTReportingProc.StartInfo.FileName = WTRepApp;
                WTReportingProc.StartInfo.Arguments = GetWTReportingCmdLine(dbpath, cfgBase, userId, culture);
                WTReportingProc.StartInfo.CreateNoWindow = false;
                WTReportingProc.Start();
                // Blocks the calling thread until the reporting tool exits.
                WTReportingProc.WaitForExit();


            }
            catch (Exception ex)
            {
                throw ex;

            }
        }

        /// <summary>
        /// Returns the path to the User Reports - for LanriNor
        /// </summary>
        /// <returns></returns>
        public static string UserReportsPath()
        {
            // No exception text is passed, so a configured but missing folder is returned without
            // complaint.
            return UserReportsPath("");
        }

        public static string UserReportsPath(string ExceptionText)
        {
            return uReportsPath(hostApp.LanriNor, ExceptionText);
        }

        /// <summary>
        /// Returns the path to the User Reports - for WinNC
        /// </summary>
        /// <param name="ExceptionText"></param>
        /// <returns></returns>
        public static string NCUserReportsPath(string ExceptionText)
        {
            return uReportsPath(hostApp.WinNC, ExceptionText);
        }

        public static string uReportsPath(hostApp hApp, string ExceptionText)
        {
            string SubK = @"HKEY_CURRENT_USER\Software\Datos\LanriNor";
            const string AppendToTool = "WTRUserReports";

            string sReg = SubK;
            if (hApp == hostApp.WinNC)
            {
                sReg = @"HKEY_CURRENT_USER\Software\Datos\WinNC";
            }

            // A missing key gives null and a missing value gives "". Convert.ToString turns null
            // into an empty string, so RepDir is never null.
            string RepDir = Convert.ToString(Microsoft.Win32.Registry.GetValue(sReg, AppendToTool, ""));
            RepDir = RepDir.Trim();

            // only complain about a missing directory when the caller supplies an exception text
            if ((ExceptionText != string.Empty) && (!RepDir.Equals("") && !Directory.Exists(RepDir)))
                throw new Exception(ExceptionText);


            // An empty result means no folder is configured.
            return RepDir;


        }

        public static string StandardReportsPath(string PathToStartFrom)
        {
            // For example, C:\App gives C:\App\WT-Reporting\reports. A trailing separator on the
            // input is kept, doubling the backslash.
            return PathToStartFrom + @"\WT-Reporting\reports";
        }
    }

    [
        System.Runtime.InteropServices.ComVisible(false)
    ]
    public class RegistryFlag
    {
        protected string KeyName;
        protected string ValueName;

        /// <summary>
        /// keyname must be a full path starting with a root key name such as HKEY_CURRENT_USER, as
        /// Registry.SetValue and GetValue expect.
        /// </summary>
        public RegistryFlag(string keyname, string valuename)
        {
            KeyName = keyname;
            ValueName = valuename;
        }

        public virtual void SetFlag()
        {
            Microsoft.Win32.Registry.SetValue(KeyName, ValueName, 1, RegistryValueKind.DWord);
        }
        public virtual void DropFlag()
        {
            Microsoft.Win32.Registry.SetValue(KeyName, ValueName, 0, RegistryValueKind.DWord);
        }
        public virtual bool FlagExists()
        {
            // Only a DWORD value of 1 counts as set. A missing key or value, a 0, or any
            // non-integer value reads as false.
            object value = Microsoft.Win32.Registry.GetValue(KeyName, ValueName, 0);
            return (value is int) && (((int)value) == 1);
        }

    }
}
