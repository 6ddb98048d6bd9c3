/*
 * Keeps track of which optional modules are licensed. A singleton loads (Lic, DisplayName) rows
 * from the Licenses table and renames every row whose code matches a known module. IsAvailable
 * finds a module's row by that name and re-verifies its code. A code is valid when the reversed
 * MD5 of "lic#" plus the code equals the value stored for a licType. GetClipboardLicenses reads
 * codes pasted between the header and footer lines. Each code line must start with PastePreTxt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Datos.WTNT.Util {
    /// <summary>
    /// Main instance to be used in the whole app. Returns license status and also status of all licenses.
    /// </summary>
    /// <remarks>This is a singleton</remarks>
    public class ModuleLicense {
        /// <summary>
        /// With LicenseVersion 130 this is "DA205 130 "; pasted code lines must begin with it once
        /// leading spaces and '&gt;' characters are trimmed.
        /// </summary>
        public static string PastePreTxt {
            get {
                return "DA205 " + LicenseVersion.ToString() + " ";
            }
        }
        public const int LicenseVersion = 130;
        public const string PasteHeader = "--- Beginning of License Information ---";
        public const string PasteFooter = "--- End of License Information ---";

        private DataTable available;
        private DataView availView;
        /// <summary>
        /// Expected rhc result for each module; every licType member has an entry, so the indexer
        /// in CheckCode(licType, string) finds a value for each defined member.
        /// </summary>
        private static Dictionary<licType, string> Licenses = new Dictionary<licType, string>
        {
            { licType.LanriNor_2012, "F8E6373778B33D6671666A6EACDBC443" },
            { licType.CNC_Archive_2012, "BE57AC75E302FD05D942F6D5F7B50216" },
            { licType.Logistics, "BFE51B64DD8B3CB0320CEE1B75FCAFCE" },
            { licType.CNC_Module, "DE35DEF9DFE3D8034FBB8DADAE24376D" },
            { licType.RCTool, "ED3C08887296C815416BA10B3CBFD96D" },
            { licType.Presetting, "4BF8C79934B57FF42FC6599F1A513A45" },
            { licType.MEM, "EDCF9D4F27DEBB3226CCADF5DF7807DF" },
            { licType.Reporting, "1CCA081DEC0023D2F006FDC4A39C3A26" },
            { licType.Process, "B106FF02233AC9E96FC9B1FD6E615CCD" }
        };

        static ModuleLicense instance;

        public enum licType {
            LanriNor_2012,
            CNC_Archive_2012,
            Logistics,
            CNC_Module,
            RCTool,
            Presetting,
            MEM,
            Reporting,
            Process
        }
        WTDataProvider wtdp;
        
        /// <summary>
        /// Creates the instance on first use; the constructor queries the database through refresh.
        /// </summary>
        private static ModuleLicense getInstance() {
            if (instance == null) {
                instance = new ModuleLicense();
            }
            return instance;
        }

        private ModuleLicense() {
            refresh();
        }

        /// <summary>
        /// Prefixes "lic#", computes the MD5 string and reverses it; the result is what the
        /// Licenses values are compared with.
        /// </summary>
        private static string rhc(string lc) {
            return StringExtensions.Reverse(Hashing.ComputeMD5ForString("lic#" + lc));
        }

        private void refresh() {
            wtdp = WTDataProvider.GetDefaultInstance();
            string sqlString = "SELECT Lic, DisplayName FROM Licenses WHERE HLID = '{0}' ORDER BY DisplayName";
            // The argument supplies eight '0' characters for the HLID placeholder.
            available = wtdp.OpenDataTable(sqlString, new string('0', 8));
            // A result of more than 1000 rows is replaced by a query that matches no row
            // (True=False), leaving an empty table with the same two columns.
            if (available.Rows.Count > 1000)
            {
                available = wtdp.OpenDataTable("SELECT Lic, DisplayName FROM Licenses WHERE True=False");
            }
            foreach (DataRow dr in available.Rows) {
                // A matching row gets the enum name with underscores turned into spaces, e.g.
                // CNC_Archive_2012 becomes "CNC Archive 2012"; rows with no match keep their
                // stored DisplayName.
                string modulname = GetModuleName(dr["Lic"].ToString());
                if (!string.IsNullOrEmpty(modulname)) {
                    dr["DisplayName"] = modulname;
                }
            }

            // Replaced on every refresh; IsAvailable works on this view.
            availView = new DataView(available);
        }

        public static bool IsAvailable(licType lt) {
            var view = getInstance().availView;
            // Uses the same underscore-to-space form as GetModuleName, so it finds rows renamed in
            // refresh. The filter stays set on the shared view after the call.
            string filter = string.Format("[DisplayName] = '{0}'", lt.ToString().Replace("_", " "));
            view.RowFilter = filter;
            // view[0][0] is the Lic value of the first matching row; only that row is re-hashed,
            // so a name match with a code for another module returns false.
            return ((view.Count > 0) && CheckCode(lt, view[0][0].ToString()));
        }

        public static DataTable GetAllAvailableDT() {
            // Returns the shared table itself, including the DisplayName changes made in refresh.
            return getInstance().available;
        }

        public static void Refresh() {
            // Reloads the table and rebuilds the view on the existing instance.
            getInstance().refresh();
        }
        
        public static bool CheckCode(string lc) {
            // True if the code hashes to the value of any module.
            return Licenses.ContainsValue(rhc(lc));
        }

        public static bool CheckCode(licType lt, string lc) {
            // True only if the code hashes to the value stored for this particular module.
            return (rhc(lc) == Licenses[lt]);
        }

        public static string GetModuleName(string lc) {
            string codeToTest = rhc(lc);
            // Linear scan of all modules; returns an empty string when no module matches.
            foreach (var pair in Licenses) {
                if (codeToTest == pair.Value) {
                    return pair.Key.ToString().Replace("_", " ");
                }
            }
            return string.Empty;
        }

        public static Dictionary<string, string> GetClipboardLicenses(bool ignoreIllegals = false) {
            string clipboardContent = Clipboard.GetText();
            bool start = false;
            Dictionary<string, string> rslt = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(clipboardContent)) {
                int startIndex = clipboardContent.IndexOf(PasteHeader);
                // Takes the last footer so that the text spans from the first header to the last
                // footer. Without a footer, LastIndexOf gives -1 and endIndex becomes 33 (-1 plus
                // the 34-character footer length). Parsing then goes on only if the header starts
                // before index 33.
                int endIndex = clipboardContent.LastIndexOf(PasteFooter) + PasteFooter.Length;
                if ((startIndex >= 0) && (endIndex > startIndex)) {
                    string lines = clipboardContent.Substring(startIndex, endIndex - startIndex);
                    // Splits only on Environment.NewLine; lines joined by some other line break
                    // stay together as one line.
                    var allLines = lines.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var line in allLines) {
                        // The header line sets start and the footer line clears it before the test
                        // below, so the footer line itself is never parsed.
                        if (line.Contains(PasteHeader)) {
                            start = true;
                        }
                        if (line.Contains(PasteFooter)) {
                            start = false;
                        }
                        if (start) {
                            string cleaned = line.TrimStart(new char[] { ' ', '>' });
                            if (cleaned.StartsWith(PastePreTxt)) {
                                cleaned = cleaned.Substring(PastePreTxt.Length);
                                // Each space-separated token after the prefix is treated as one
                                // code; a code seen twice is added once.
                                foreach (var o in cleaned.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
                                    if (ignoreIllegals || CheckCode(o.Trim())) {
                                        if (!rslt.ContainsKey(o.Trim())) {
                                            rslt.Add(o.Trim(), GetModuleName(o.Trim()));
                                        }
                                    }
                                    else {
                                        // A single invalid token aborts the whole parse unless
                                        // ignoreIllegals is true; codes collected so far are not
                                        // returned.
                                        throw new WTIllegalLicenseException();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return rslt;
        }
    }
}
