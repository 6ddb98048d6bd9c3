/*
 * Keeps a table of named storage locations, each with a display name and a physical path, arranged
 * under five group rows. DataPathHelper.InitAll builds that tree by setting the file-server
 * placeholder and then calling Init on each group and each child. Each Init either adopts the
 * stored row or picks a new key, then applies a localized caption, fills a default path and saves.
 * Default shared paths are written with the placeholder, and RealPath swaps it for the current
 * file-server path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Data source paths with display names. 
    /// Physical path and thier presentation name used in Settings and Explorer
    /// </summary>
    [DBTable("DataPaths", KeyName = "Nr")]
    public class DataPaths : WTDataBoundWithNumNoAutoKey
    {
        /// <summary>
        /// Plain field, not a database column; when true, Init leaves an empty DataPath empty
        /// instead of filling a default.
        /// </summary>
        public bool DontSetPathOnInit = false;

        [DBFieldInt]
        public long Nr { get; set; }
        public int NrAsInt => (int)Nr;
        /// <summary>
        /// Key of the group row this entry sits under; left null for the five group rows
        /// themselves.
        /// </summary>
        [DBFieldNullableLong]
        public int? UpNr { get; set; }
        [DBFieldInt]
        public int Pos { get; set; }
        [DBFieldString]
        public string DPName { get; set; }
        [DBFieldBool]
        public bool IsDataPath { get; set; }
        [DBFieldString]
        public string DisplayName { get; set; }
        [DBFieldString]
        public string DataPath { get; set; }
        /// <summary>
        /// Set only for per-workstation entries; lookups then also match on this id, so each
        /// workstation keeps its own row.
        /// </summary>
        [DBFieldNullableLong]
        public int? WorkstationId { get; set; }

        public DataPaths() { }

        public DataPaths(WTDataProvider _wtdp, int _activeNr) : base(_wtdp) => Nr = _activeNr;

        /// <summary>
        /// Returns null when no row matches; otherwise builds an entity from the Nr of the first
        /// row returned and fills it from the database.
        /// </summary>
        public static DataPaths GetDataPathByName(WTDataProvider wtdp, string dpName, long? workstationId = null)
        {
            string qry;
            string[] prmNames;
            object[] prmValues;
            // Without a workstation id the query matches on name alone, so a row of that name is
            // found whatever its workstation.
            if (workstationId == null)
            {
                qry = "SELECT Nr FROM DataPaths WHERE DPName = @dpName";
                prmNames = new string[] { "@dpName" };
                prmValues = new object[] { dpName };
            }
            else
            {
                qry = "SELECT Nr FROM DataPaths WHERE DPName = @dpName AND WorkstationId = @wksId";
                prmNames = new string[] { "@dpName", "@wksId" };
                prmValues = new object[] { dpName, workstationId };
            }
            using(WTDataSet wts = wtdp.OpenDataset(qry, prmNames, prmValues))
            {
                if (wts.IsEmpty())
                    return null;
                DataPaths dp = new DataPaths(wtdp, wts.GetFieldValueAsInt(nameof(Nr)));
                dp.FillData(true);
                return dp;
            }
        }

        public DataPaths Init()
        {
            // A found row supplies key, display name and path, so values already stored survive a
            // repeated Init.
            var storedDp = WorkstationId != null
                         ? GetDataPathByName(WTDP, this.DPName, workstationId: WorkstationId)
                         : GetDataPathByName(WTDP, this.DPName);
            if (storedDp != null)
            {
                Nr = storedDp.Nr;
                DisplayName = storedDp.DisplayName;
                DataPath = storedDp.DataPath;
            }
            else
            {
                // No stored row: the key is assigned here as one above the value GetLastKey
                // returns, and the display name starts as DPName.
                Nr = GetLastKey(null, false, null, null, false) + 1;
                DisplayName = DPName;
            }

            // A non-empty localized caption replaces the display name, even one read from the
            // stored row.
            string wtlDisplayName = WTLanguage.GetInstance("DB", false).GetEntry(nameof(DataPaths), DPName, true).Caption;
            if (!string.IsNullOrEmpty(wtlDisplayName))
                this.DisplayName = wtlDisplayName;

            // Default paths may contain the file-server placeholder, which RealPath resolves
            // before saving; e.g. PartsJPG becomes the file-server path followed by JPG\.
            if (string.IsNullOrEmpty(DataPath) && !DontSetPathOnInit)
                DataPath = DataPathHelper.RealPath(DataPathHelper.GetDefaultPath(DPName));

            DBUpdateOrInsert();
            return this;
        }

        public override int DBUpdate()
        {
            // The registry copy written here is what DBFileServerPath compares against to decide
            // whether its cached value is stale.
            WTDataPaths.SetRegistry(DPName, DataPath);
            return base.DBUpdate();
        }

    }

    /// <summary>
    /// Contains all settings for data paths working with <see cref="DataPaths"/>
    /// </summary>
    public static class DataPathHelper
    {
        public const string FSPDPName = "FileServerPath";

        /// <summary>
        /// Bracketed placeholder, e.g. [FileServerPath] or the localized caption in brackets; null
        /// until InitAll runs, and GetDefaultPath and RealPath rely on it.
        /// </summary>
        public static string FileServerPH;

        private static string fsp;
        public static string DBFileServerPath
        {
            get
            {
                // Reloads when nothing is cached or the registry value no longer equals the cache;
                // with no database row, the default (current directory plus a backslash) is used.
                if(string.IsNullOrEmpty(fsp) || fsp != WTDataPaths.GetRegistry(FSPDPName))
                {
                    DataPaths dbDp = DataPaths.GetDataPathByName(WTDataProvider.GetDefaultInstance(), FSPDPName);
                    if (dbDp == null)
                        fsp = GetDefaultPath(FSPDPName);
                    else
                        fsp = dbDp.DataPath;
                }
                return fsp;
            }
        }

        public static void InitAll(int workstationId)
        {
            // The localized caption, or the plain entry name when it is empty, is wrapped in
            // brackets; this must happen before any Init because default paths are built from it.
            var fspLangEntry = WTLanguage.GetDefaultInstance().GetEntry("DB", "DataPaths", FSPDPName);
            if (!string.IsNullOrEmpty(fspLangEntry.Caption))
                FileServerPH = fspLangEntry.Caption;
            else
                FileServerPH = FSPDPName;
            FileServerPH = $"[{FileServerPH}]";

            WTDataProvider wtdp = WTDataProvider.GetDefaultInstance();
            DataPaths dp1, dp2, dp3, dp4, dp5;
            // Group rows are initialized first so their keys exist before the child rows below use
            // them as UpNr.
            dp1 = new DataPaths() { WTDP = wtdp, Pos = 1, DPName = "General" }.Init();
            dp2 = new DataPaths() { WTDP = wtdp, Pos = 2, DPName = "Parts" }.Init();
            dp3 = new DataPaths() { WTDP = wtdp, Pos = 3, DPName = "Tools" }.Init();
            dp4 = new DataPaths() { WTDP = wtdp, Pos = 4, DPName = "Lists" }.Init();
            dp5 = new DataPaths() { WTDP = wtdp, Pos = 5, DPName = "Local" }.Init();

            // Rows under Local carry the workstation id, so each workstation gets its own Export,
            // Temp and LocalUserReports rows.
            var dps = new DataPaths[]
                {
                    new DataPaths()
                        { 
                            WTDP = wtdp,  UpNr = dp1.NrAsInt, Pos = 1, DPName = "FileServerPath"
                        },
                    new DataPaths()
                        { 
                            WTDP = wtdp,  UpNr = dp1.NrAsInt, Pos = 2, DPName = "DefUserReports", DontSetPathOnInit = true
                        },
                    new DataPaths()
                        { 
                            WTDP = wtdp,  UpNr = dp1.NrAsInt, Pos = 3, DPName = "PresetDefs" 
                        },
                    new DataPaths()
                        { 
                            WTDP = wtdp,  UpNr = dp1.NrAsInt, Pos = 4, DPName = "Catalogs" 
                        },
                    new DataPaths()
                        {
                            WTDP = wtdp, UpNr = dp2.NrAsInt, Pos = 1, DPName = "PartsLink" 
                        },
                    new DataPaths()
                        {
                            WTDP = wtdp, UpNr = dp2.NrAsInt, Pos = 2, DPName = "PartsJPG" 
                        },
                    new DataPaths()
                        {
                            WTDP = wtdp, UpNr = dp2.NrAsInt, Pos = 3, DPName = "Parts3D" 
                        },
                    new DataPaths()
                        {
                            WTDP = wtdp, UpNr = dp3.NrAsInt, Pos = 1, DPName = "ToolsLink" 
                        },
                    new DataPaths()
                        {
                            WTDP = wtdp, UpNr = dp3.NrAsInt, Pos = 2, DPName = "ToolsJPG" 
                        },
                    new DataPaths()
                        {
                            WTDP = wtdp, UpNr = dp3.NrAsInt, Pos = 3, DPName = "Tools3D"
                        },
                    new DataPaths()
                        {
                            WTDP = wtdp, UpNr = dp4.NrAsInt, Pos = 1, DPName = "ListsLink" 
                        },
                    new DataPaths()
                        {
                            WTDP = wtdp, UpNr = dp5.NrAsInt, Pos = 1, DPName = "Export", WorkstationId = workstationId 
                        },
                    new DataPaths()
                        {
                            WTDP = wtdp, UpNr = dp5.NrAsInt, Pos = 2, DPName = "Temp", WorkstationId = workstationId 
                        },
                    new DataPaths()
                        { 
                            WTDP = wtdp,  UpNr = dp5.NrAsInt, Pos = 3, DPName = "LocalUserReports", WorkstationId = workstationId, DontSetPathOnInit = true
                        },
                };
            // Only child rows are flagged as data paths; the five group rows keep IsDataPath
            // false.
            foreach(DataPaths dp in dps)
            {
                dp.IsDataPath = true;
                dp.Init();
            }
        }

        /// <summary>
        /// Entries under the file server start with the placeholder so they follow the root
        /// RealPath substitutes; local entries return absolute folders, unknown names an empty
        /// string.
        /// </summary>
        public static string GetDefaultPath(string DPName)
        {
            switch (DPName)
            {
                case FSPDPName:
                    // The root itself cannot use the placeholder, so it defaults to the current
                    // directory.
                    return WTIO.CurrentDir + @"\";
                case "DefUserReports":
                    return string.Empty;
                case "PresetDefs":
                    return FileServerPH + @"Presetting\";
                case "Catalogs":
                    return FileServerPH;
                case "PartsLink":
                    return FileServerPH + @"Docs\";
                case "PartsJPG":
                    return FileServerPH + @"JPG\";
                case "Parts3D":
                    return FileServerPH + @"3D\";
                case "ToolsLink":
                    return FileServerPH + @"Docs\";
                case "ToolsJPG":
                    return FileServerPH + @"JPG\";
                case "Tools3D":
                    return FileServerPH + @"3D\";
                case "ListsLink":
                    return FileServerPH + @"Docs\";
                case "Export":
                    return System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\";
                case "Temp":
                     return Path.GetTempPath();
                case "LocalUserReports":
                    return GetDefaultPath("DefUserReports");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// A new list on every read; the names match the workstation-specific rows created in
        /// InitAll.
        /// </summary>
        public static List<string> LocalDataPathNames => new List<string>() { "Export", "Temp", "LocalUserReports" };

        /// <summary>
        /// Escaping is needed because the brackets are pattern characters; matching ignores case
        /// and the evaluator result is inserted literally, e.g. [fileserverpath]3D\ becomes the
        /// file-server path plus 3D\.
        /// </summary>
        public static string RealPath(string path) =>
            Regex.Replace(path, Regex.Escape(FileServerPH), _ => DBFileServerPath, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    }
}
