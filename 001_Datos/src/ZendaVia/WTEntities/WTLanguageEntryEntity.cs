/*
 * WTLanguageEntryEntity is one row of the Translations table, keyed by a string Key that is not
 * generated. It can be filled from a DataRow, checked for existence, and formatted into a text
 * line. Import reads a text stream line by line. For each line, the factory creates an entity
 * bound to the provider last given to WTLanguageEntryFactory.Initialize. The line is then parsed,
 * optionally merged with an existing entry, and inserted. WTLanguageEntryFactory.Initialize has to
 * run before importing, because until then the factory hands out entities with a null provider.
 */
using Datos.WTNT.Util;
using System;
using System.Reflection;
using System.IO;
using System.Data;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("Translations", KeyName = "Key")]
    public class WTLanguageEntryEntity : WTDataBoundWithNoAutoKey, System.IComparable
    {
        // WTLanguageEntryEntity specific functionality

        [DBFieldString("[Key]", Selectable = false)]
        public String Key { get; set; }
        [DBFieldString()]
        public String Application { get; set; }
        /// <summary>
        /// Object defaults to an empty string. Key and Object are written in brackets in the SQL
        /// because both are reserved words.
        /// </summary>
        [DBFieldString("[Object]", DefaultValue="")]
        public String Object { get; set; }
        [DBFieldString]
        public String Name { get; set; }
        [DBFieldString]
        public String Caption { get; set; }
        [DBFieldString]
        public String ToolTip { get; set; }
        [DBFieldInt]
        public int HelpContextId { get; set; }

        public WTLanguageEntryEntity() { }
        public WTLanguageEntryEntity(WTDataProvider wtdp) : base(wtdp) { }
        public WTLanguageEntryEntity(WTDataProvider wtdp, String key) : base(wtdp) { Key = key; }
        /// <summary>
        /// This constructor sets no provider, so the entity can be read and formatted, but it has
        /// nothing to run database calls through.
        /// </summary>
        public WTLanguageEntryEntity(DataRow dr)
        {
            Key = WTDataProvider.GetFieldValueAsString(dr, "Key");
            Application = WTDataProvider.GetFieldValueAsString(dr, "Application");
            Object = WTDataProvider.GetFieldValueAsString(dr, "Object");
            Name = WTDataProvider.GetFieldValueAsString(dr, "Name");
            Caption = WTDataProvider.GetFieldValueAsString(dr, "Caption");
            ToolTip = WTDataProvider.GetFieldValueAsString(dr, "ToolTip");
            HelpContextId = WTDataProvider.GetFieldValueAsInt(dr, "HelpContextId");
        }

        #region System methods
        override public String GetTableName()
        {
            return "Translations";
        }

        override public String GetKeyName()
        {
            return "Key";
        }

        #endregion

        /// <summary>
        /// Initialize overwrites all seven fields at once. The import code uses it both for the
        /// parsed values and for the merge with a loaded source.
        /// </summary>
        public void Initialize(String _key, String _app, String _obj, String _name, String _caption, String _tooltip, int _helpcontextid)
        {
            Key = _key;
            Application = _app;
            Object = _obj;
            Name = _name;
            Caption = _caption;
            ToolTip = _tooltip;
            HelpContextId = _helpcontextid;
        }

        override public String ToString()
        {
            return String.Format(@"{0} instance: Key, Application, Object, Name, Caption, ToolTip, HelpContextId:
                           {1}, {2}, {3}, {4}, {5}, {6}, {7}",
                                    GetType().Name,
                                    Key,
                                    Application,
                                    Object,
                                    Name,
                                    Caption,
                                    ToolTip,
                                    HelpContextId);
        }

        #region AddOn methods
        public override bool Exists()
        {
            // Single quotes in the key are doubled so the key stays inside the SQL literal; a null
            // key is searched as an empty string.
            using (WTDataSet wtds = WTDP.OpenDataset(String.Format("SELECT COUNT([{0}]) AS records FROM {1} WHERE [Key]='{2}';", KeyName, TableName, (Key ?? "").Replace("'", "''")), (System.Data.Common.DbConnection)null, (System.Data.Common.DbTransaction)null))
            {
                int t = wtds.GetFieldValueAsInt("records");
                return t > 0;
            }
        }
        #endregion AddOn methods

        #region Format and export methods
        private string PreprocessField(string fld, bool ACM)
        {
            // In access compatibility mode each double quote is doubled, for example say "hi"
            // becomes say ""hi"". In that mode a null field would throw.
            if (ACM)
                return fld.Replace("\"", "\"\"");
            return fld;
        }

        /// <summary>
        /// The placeholders are replaced in a fixed order, and the help id placeholder is spelled
        /// %HelpContextID. Outside compatibility mode, a null field removes its placeholder because
        /// String.Replace treats a null replacement as empty.
        /// </summary>
        public virtual string GetFormattedLine(string format, bool AccessCompatibilityMode)
        {
            format = format.Replace("%Caption", PreprocessField(Caption, AccessCompatibilityMode));
            format = format.Replace("%ToolTip", PreprocessField(ToolTip, AccessCompatibilityMode));
            format = format.Replace("%Key", PreprocessField(Key, AccessCompatibilityMode));
            format = format.Replace("%Application", PreprocessField(Application, AccessCompatibilityMode));
            format = format.Replace("%Object", PreprocessField(Object, AccessCompatibilityMode));
            format = format.Replace("%Name", PreprocessField(Name, AccessCompatibilityMode));
            format = format.Replace("%HelpContextID", HelpContextId.ToString());

            return format;
        }
        #endregion Format and export methods



        #region Import methods
        /// <summary>
        /// Reads new Lanrinor(WT) language library entries from TextReader tr and stores them 
        /// into the database. Each non-empty line holds key, application, object, name and caption,
        /// delimited by ',' or '=', optionally followed by the key of an existing entry to copy from.
        /// </summary>
        /// <param name="tr">a TextReader instance to read data from</param>
        /// 
        public static void ImportEntriesFromStream(TextReader tr)
        {
            // cnt counts only the non-empty lines that were processed, so cnt + 1 in the messages
            // is the position of the current non-empty line.
            int cnt = 0;

            try
            {
                String l;

                // Blank or whitespace-only lines are skipped and not counted.
                while ((l = tr.ReadLine()) != null)
                {
                    if (l.Trim() == "")
                    {
                        log.Debug("Skipping an empty line");
                        continue;
                    }
                    log.Debug(String.Format("Processing({1}): {0}", l, cnt + 1));
                    ProcessLine(l);
                    cnt++;
                }
                log.Info(String.Format("Parsing of the file has been succesfully finished. {0} lines succesfully processed", cnt));
            }
            catch (Exception e)
            {
                // Any exception, including a line with too few fields, stops the import and is
                // only logged; nothing is thrown to the caller. Lines processed before the failure
                // stay inserted.
                log.Error(String.Format("An error has occured. Stopping on processing of {0} line. Root cause:", cnt + 1), e);
            }
            finally
            {
                // The reader is closed in every case, so the caller cannot keep using it
                // afterwards.
                tr.Close();
            }
        }

        private static WTLanguageEntryEntity ProcessLine(String line)
        {
            // The entity gets the provider the factory was last initialized with.
            WTLanguageEntryEntity wtlee = WTLanguageEntryFactory.GetWTLanguageEntryInstance();

            return GetInstanceFromLine(wtlee, line, true);
        }

        /// <summary>
        /// Destroys the previous key and caption and replaces them with new.
        /// Saves the enty to the database
        /// </summary>
        /// <param name="wtle">The WT Language entry to be updated</param>
        /// <param name="line">line to be parsed</param>
        /// <returns>
        /// WTLanguageEnrtyEntity
        /// </returns>
        public static WTLanguageEntryEntity GetInstanceFromLine(WTLanguageEntryEntity wtle, string line, bool insertNewEntry)
        {
            // first split the data line by 
            string[] lineSplitRes = line.Trim().Split(new char[] { ',', '=' }, StringSplitOptions.RemoveEmptyEntries);

            // Empty pieces are dropped before indexing, so "a,,b" yields two pieces. Fewer than
            // five pieces throws here, outside the try block, and so ends the whole import.
            wtle.Initialize(lineSplitRes[0].Trim(), lineSplitRes[1].Trim(), lineSplitRes[2].Trim(), lineSplitRes[3].Trim(), lineSplitRes[4].Trim(), "", 0);
            try
            {
                // If 6th key is present then it shows our KEY to use for replacement for the record in DB with the same content of Key, App, Object, Name
                if (lineSplitRes.Length == 6)
                {
                    // The sixth field is trimmed like the others. Loading by that key keeps
                    // the source entry's caption, tooltip and help id, then the first four fields
                    // overwrite the key, application, object and name.
                    wtle.Key = lineSplitRes[5].Trim();
                    // Loading by the sixth key replaces all fields with the source row's values.
                    // The parsed caption is then discarded.
                    wtle.FillData();

                    wtle.Initialize(lineSplitRes[0].Trim(), lineSplitRes[1].Trim(), lineSplitRes[2].Trim(), lineSplitRes[3].Trim(), wtle.Caption, wtle.ToolTip, wtle.HelpContextId);
                }

                // With insertNewEntry false, the parsed entity is returned without being saved.
                if (insertNewEntry)
                    wtle.DBInsert();
            }
            catch (WTRecordNotFoundException)
            {
                // When a WTRecordNotFoundException is thrown in this try block, the line is logged
                // and the entity is returned with nothing inserted.
                log.Error(String.Format("Error! Source\n{0}\n          is not found!", line));
            }

            return wtle;
        }

        public static string GetFirstKeyByCaption(WTDataProvider wtdp, string caption)
        {
            string _ret = "";
            // The caption is matched with LIKE, so % and _ in it act as wildcards. Quotes are
            // doubled, and rows are ordered by Key, so the first key alphabetically is the one
            // read.
            using (WTDataSet wtds = wtdp.OpenDataset(String.Format(@"SELECT DISTINCT [Key], Application, [Object], Name, Caption, ToolTip, HelpContextId FROM Translations WHERE Caption LIKE '{0}' ORDER BY [Key];", (caption ?? "").Replace("'", "''")), (System.Data.Common.DbConnection)null, (System.Data.Common.DbTransaction)null))
            {
                _ret = wtds.GetFieldValueAsString("Key");
            }

            return _ret;
        }
        #endregion

        #region IComparable implementation

        public CompareLanguageEntriesBy CompareBy;

        /// <summary>
        /// The cast throws for an argument of another type, and a null Key or field throws on the
        /// comparison.
        /// </summary>
        public int CompareTo(Object obj)
        {
            WTLanguageEntryEntity wtle = (WTLanguageEntryEntity)obj;

            if (CompareBy == CompareLanguageEntriesBy.KeyOnly)
            {
                int _ret = Key.CompareTo(wtle.Key);
                return _ret;
            }
            else
            {
                // In whole mode each field's comparison result is weighted by a power of two, from
                // 64 for Key down to 1 for HelpContextId. The weighted results are summed, and
                // only the sign of the sum is meaningful.
                int _ret = (Key.CompareTo(wtle.Key) << 6) +
                            (Application.CompareTo(wtle.Application) << 5) +
                            (Object.CompareTo(wtle.Object) << 4) +
                            (Name.CompareTo(wtle.Name) << 3) +
                            (Caption.CompareTo(wtle.Caption) << 2) +
                            (ToolTip.CompareTo(wtle.ToolTip) << 1) +
                             HelpContextId.CompareTo(wtle.HelpContextId);
                return _ret;
            }
        }
        #endregion

        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }

    public enum CompareLanguageEntriesBy
    {
        KeyOnly,
        Whole
    }

    /// <summary>
    /// The factory keeps its provider in static fields, so one Initialize call applies to every
    /// entity created afterwards.
    /// </summary>
    public static class WTLanguageEntryFactory
    {
        private static WTDataProvider WTDP;
        private static DBMetaConfigReader DBMetaCfg;

        /// <summary>
        /// Initializes the language entry factory
        /// </summary>
        /// <param name="wtdp">WTDataProvider instance</param>
        /// <param name="mcr">DBMetaConfigReader instance</param>
        public static void Initialize(WTDataProvider wtdp, DBMetaConfigReader mcr)
        {
            WTDP = wtdp;
            DBMetaCfg = mcr;
        }

        /// <summary>
        /// Each call returns a fresh entity with no field values set.
        /// </summary>
        public static WTLanguageEntryEntity GetWTLanguageEntryInstance()
        {
            WTLanguageEntryEntity WTLEE = new WTLanguageEntryEntity(WTDP);
            return WTLEE;
        }
    }
}
