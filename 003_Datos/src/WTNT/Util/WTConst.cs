/*
 * Shared constants: executable, database and catalog file names, registry paths under
 * HKEY_CURRENT_USER\Software\Datos, default user and role identifiers, unit factors and size
 * limits. The struct holds only constants and one static property, so callers use its member names
 * and never need an instance.
 */
namespace Datos.WTNT.Util
{
    public struct WTConst
    {
        public const string LanriNorExeName = "LanriNor.exe";
        public const string LanriNorName = "LanriNor.mde";
        public const string LanriNorDBName = "WTData.mdb";
        public const string LanriNorCatalogName = "WTData";
        public const string WinNCDBName = "WinData.mdb";
        public const string WinNCCatalogName = "WNCData";
        public const string LanriNorSystemDBName = "system.mdw";
        public const string WTLangDBName = "WTLang.mdb";
        public const string WTReportingAppPath = "WT-Reporting\\WT-Reporting.exe";
        public const string WTExpertsAppPath = "WTExperts.exe";
        public const string WTProcessAppPath = "WT-Process.exe";
        public const string WTRCToolApp = "RCTool.exe";
        public const string QuanoLor = "WTxTShape.exe";
        public const string WTDXFGenerator = "WTXPDxfGenerator.exe";
        public const string DBManagerDirName = "DBManager";
        public const string DBManagerAppName = "DBManager.exe";
        public const string WTPresettingTool = "WTPresettingTool.exe";
        public const string WTDBCompact = "WT-DBCompact.exe";
        public const string WTIniFileName = "WTCFG.INI";
        public const string DXFExtension = ".dxf";

        /// <summary>
        /// Relative path that combines the DBManager directory name with the XML file name.
        /// </summary>
        public const string DBMETA_FILE_RELPATH = "DBManager\\LanriNor_dbdef.xml";

        public const string WinNCName = "WinNC.mde";

        /// <summary>
        /// Common prefix of the registry paths that follow.
        /// </summary>
        public const string Datos_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos";
        public const string WTTechnology_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos\\WT-Technology";
        public const string ZendaVia_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos\\WT-Tech";
        public const string WTProcess_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos\\WT-Process";
        public const string WTToolExport_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos\\WT-ToolExport";
        public const string WTToolExportTemp_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos\\WT-ToolExport\\Settings\\Temp";

        public const string LanriNor_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos\\LanriNor";

        public const string WT_Reporting_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos\\WT-Reporting";
        public const string WT_SearchLib_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos\\WT-SearchLib";
        public const string LanriNorApp_RegistryKey = "WTAppPath";
        public const string WinNC_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos\\WinNC";
        public const string WTLicenseMode_RegistryKey = "WTCompactMode";
        public const string WTTemp_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos\\LanriNor\\Settings\\Temp";
        public const string WTAppSettings_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos\\LanriNor\\Settings";
        /// <summary>
        /// The {0} placeholder must be filled in, e.g. with string.Format, before the key is
        /// opened.
        /// </summary>
        public const string WTAppUserSelections_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos\\LanriNor\\Selections\\{0}";
        public const string WTUserSettingsTemp_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos\\LanriNor\\Settings\\Temp";
        /// <summary>
        /// Same {0} placeholder pattern as the selections key.
        /// </summary>
        public const string WTUserSettings_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos\\LanriNor\\Settings\\Users\\{0}";
        /// <summary>
        /// Ends with a backslash so a sub-key name can be appended directly.
        /// </summary>
        public const string WT_DataPaths_RegistryRoot = "HKEY_CURRENT_USER\\Software\\Datos\\LanriNor\\Paths\\";

        public const string DEFAULT_USERID = "Admin";
        public const string DEFAULT_ROLEID = "Admins";
        public const string DEFAULT_UROLEID = "Users";
        /// <summary>
        /// Multiply inches by this to get millimetres, e.g. 2 in × 25.4 = 50.8 mm.
        /// </summary>
        public const float WTmmPerInch = 25.4f;
        /// <summary>
        /// Multiply metres by this to get feet, e.g. 10 m ≈ 32.8 ft.
        /// </summary>
        public const float WTfeetPerMeter = 3.28084f;
        public const int WTOLE_BLOBMaxSize = 256000;

        public const int MAX_CATALOGS = 100;

        private const string WT_RC_KEY_NAME = "RevisionTracking";
        private const string WNC_RC_KEY_NAME = "RevisionTracking";
        public const long OPERATION_TIME_THRESHOLD = 3000;

        public static System.DateTime DATETIME_MIN_VALUE
        {
            get
            {
                // Parsed again on every access with the current culture; since day and month are
                // both 01, either order gives 1 January 1900.
                return System.DateTime.Parse("01.01.1900");
            }
        }
    }

}
