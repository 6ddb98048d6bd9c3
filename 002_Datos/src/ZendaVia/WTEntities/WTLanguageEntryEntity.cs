/*
 * Represents one row of the Translations table, keyed by the string Key, and moves such rows
 * between the database and text. Import reads lines of five fields (key, application, object,
 * name, caption) separated by commas or equals signs, builds each entry through
 * WTLanguageEntryFactory and inserts it; an optional sixth field names an existing key whose
 * caption, tooltip and help context id are copied instead. GetFormattedLine goes the other way,
 * filling a template with the entry's fields, and lookup helpers test whether a key exists and
 * find a key by caption.
 */
using System;
using DAT = Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    using Datos.WTNT.Util;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A translation entry of a language.
    /// </summary>
    [ComVisible(false)]
    [DAT.DBTable("Translations", KeyName="Key")]
    public class WTLanguageEntryEntity : WTDataBoundWithNoAutoKey, IComparable
    {
        static private readonly Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Chooses the ordering CompareTo uses; the Key value has its own branch and every other
        /// value falls to the default branch.
        /// </summary>
        public CompareLanguageEntriesBy CompareBy;

        [DAT.DBFieldString("[Key]", Selectable=false)]
        public string Key { get; set; }
        [DAT.DBFieldString]
        public string Application { get; set; }
        [DAT.DBFieldString("[Object]", DefaultValue="")]
        public string Object { get; set; }
        [DAT.DBFieldString]
        public string Name { get; set; }
        [DAT.DBFieldString]
        public string Caption { get; set; }
        [DAT.DBFieldString]
        public string ToolTip { get; set; }
        [DAT.DBFieldInt]
        public int HelpContextId { get; set; }

        public WTLanguageEntryEntity() : base()
        {
        }

        public WTLanguageEntryEntity(WTDataProvider wtdp) : base(wtdp)
        {
        }

        public WTLanguageEntryEntity(WTDataProvider wtdp, string key) : base(wtdp)
        {
            Key = key;
        }

        /// <summary>
		/// Initializes an instance with the data extracted from the data row as the parameter
		/// </summary>
		/// <param name="dr"></param>
		public WTLanguageEntryEntity(System.Data.DataRow dr)
        {
            Key = WTDataProvider.GetFieldValueAsString(dr, "Key");
            Application = WTDataProvider.GetFieldValueAsString(dr, "Application");
            Object = WTDataProvider.GetFieldValueAsString(dr, "Object");
            Name = WTDataProvider.GetFieldValueAsString(dr, "Name");
            Caption = WTDataProvider.GetFieldValueAsString(dr, "Caption");
            ToolTip = WTDataProvider.GetFieldValueAsString(dr, "ToolTip");
            HelpContextId = WTDataProvider.GetFieldValueAsInt(dr, "HelpContextId");
        }

        /// <summary>
        /// Gets the name of the database table from which instances of this class are retrieved
        /// </summary>
        /// <returns></returns>
        public override string GetTableName()
        {
            return "Translations";
        }

        /// <summary>
        /// Gets the key field name of the database table from which instances of this class are retrieved
        /// </summary>
        /// <returns></returns>
        public override string GetKeyName()
        {
            return "Key";
        }

        /// <summary>
        /// Public method that serves for quick initialization of the properties.
        /// </summary>
        /// <param name="_key"></param>
        /// <param name="_app"></param>
        /// <param name="_obj"></param>
        /// <param name="_name"></param>
        /// <param name="_caption"></param>
        /// <param name="_tooltip"></param>
        /// <param name="_helpcontextid"></param>
        public void Initialize(string _key, string _app, string _obj, string _name, string _caption, string _tooltip, int _helpcontextid)
        {
            Key = _key;
            Application = _app;
            Object = _obj;
            Name = _name;
            Caption = _caption;
            ToolTip = _tooltip;
            HelpContextId = _helpcontextid;
        }

        /// <summary>
		/// Public ToString method used for debug
		/// </summary>
		/// <returns>A formatted ToString string</returns>
		public override string ToString()
        {
            string fmtStr = @"{0} instance: Key, Application, Object, Name, Caption, ToolTip, HelpContextId:
                           {1}, {2}, {3}, {4}, {5}, {6}, {7}";
            return String.Format(fmtStr, this.GetType().Name, Key, Application, Object, Name, Caption, ToolTip, HelpContextId);
        }

        /// <summary>
		/// Checks if the instance's Key property is set and corresponds to an existing item in the database
		/// </summary>
		/// <returns>true if the item exists in the database, false otherwise</returns>
		public override bool Exists()
        {
            // Counts rows with this key; single quotes in Key are doubled inside the literal, e.g.
            // it's becomes it''s, and a null Key is looked up as an empty key.
            using (WTDataSet ds = WTDP.OpenDataset(String.Format("SELECT COUNT([{0}]) AS records FROM {1} WHERE [Key]='{2}';", KeyName, TableName, (Key ?? "").Replace("'", "''"))))
            {
                return (ds.GetFieldValueAsInt("records") > 0);
            }
        }

        private string PreprocessField(string fld, bool ACM)
        {
            if (!ACM)
            {
                return fld;
            }

            // In compatibility mode each double quote is doubled, e.g. say "hi" becomes say
            // ""hi""; a null field then throws NullReferenceException.
            return fld.Replace(@"""", @"""""");
        }

        public virtual string GetFormattedLine(string format, bool AccessCompatibilityMode)
        {
            // Placeholders are replaced in this order and later passes also scan text inserted
            // earlier, so a caption containing %Name would receive the Name value. Outside
            // compatibility mode a null field just deletes its placeholder, as Replace with a null
            // value removes matches.
            format = format.Replace("%Caption", PreprocessField(Caption, AccessCompatibilityMode));
            format = format.Replace("%ToolTip", PreprocessField(ToolTip, AccessCompatibilityMode));
            format = format.Replace("%Key", PreprocessField(Key, AccessCompatibilityMode));
            format = format.Replace("%Application", PreprocessField(Application, AccessCompatibilityMode));
            format = format.Replace("%Object", PreprocessField(Object, AccessCompatibilityMode));
            format = format.Replace("%Name", PreprocessField(Name, AccessCompatibilityMode));
            // The help id goes in as a plain number and is never quote-escaped.
            format = format.Replace("%HelpContextID", HelpContextId.ToString());

            return format;
        }

        public static void ImportEntriesFromStream(TextReader tr)
        {
            // i counts only non-empty lines handled, so the line number logged on failure skips
            // blank lines.
            int i = 0;
            try
            {
                string line;
                while ((line = tr.ReadLine()) != null)
                {
                    if (line.Trim() == "")
                    {
                        log.Debug("Skipping an empty line");
                    }
                    else
                    {
                        log.Debug(string.Format("Processing({1}): {0}", line, i + 1));
                        ProcessLine(line);
                        i++;
                    }
                }
                log.Info(string.Format("Parsing of the file has been succesfully finished. {0} lines succesfully processed", i));
            }
            catch (Exception e)
            {
                // Any exception, including one from a malformed line, ends the import here and is
                // only logged, not passed to the caller.
                log.Error(string.Format("An error has occured. Stopping on processing of {0} line. Root cause:", i + 1), e);
            }
            finally
            {
                // The reader is closed in every case, so the caller must not use it afterwards.
                tr.Close();
            }
        }
        private static WTLanguageEntryEntity ProcessLine(string line)
        {
            // The entry is built on the factory's shared provider and then inserted.
            return GetInstanceFromLine(WTLanguageEntryFactory.GetWTLanguageEntryInstance(), line, true);
        }

        public static WTLanguageEntryEntity GetInstanceFromLine(WTLanguageEntryEntity wtle, string line, bool insertNewEntry)
        {
            // Commas and equals signs both separate fields and empty pieces are dropped, so
            // "K1,App,Obj,Btn=Save" gives five parts; a comma inside a caption splits it further,
            // and fewer than five parts throws IndexOutOfRangeException outside the try.
            string[] parts = line.Trim().Split(new char[] { ',', '=' }, StringSplitOptions.RemoveEmptyEntries);
            // Five-field lines get no tooltip text and a help context id of 0.
            wtle.Initialize(parts[0].Trim(), parts[1].Trim(), parts[2].Trim(), parts[3].Trim(), parts[4].Trim(), "", 0);
            try
            {
                if (parts.Length == 6) // see if the new caption corresponds to an existing key
                {
                    // With a sixth part, e.g. "K1,App,Obj,Btn=Save,K0", the entry is keyed K0 so
                    // FillData can load that row, then re-initialized as K1 keeping K0's caption,
                    // tooltip and help id; the fifth field's caption is dropped.
                    wtle.Key = parts[5].Trim();
                    wtle.FillData(false);
                    wtle.Initialize(parts[0].Trim(), parts[1].Trim(), parts[2].Trim(), parts[3].Trim(), wtle.Caption, wtle.ToolTip, wtle.HelpContextId);
                }
                if (insertNewEntry)
                {
                    wtle.DBInsert();
                }
            }
            catch (WTRecordNotFoundException)
            {
                // If FillData finds no row, the entry is returned without being inserted and still
                // carries the sixth field as its Key.
                log.Error(String.Format(@"Error! Source
{0}
          is not found!", line));
            }
            return wtle;
        }

        public static string GetFirstKeyByCaption(WTDataProvider wtdp, string caption)
        {
            string translationKey = "";
            // LIKE makes % and _ in the caption act as wildcards; quotes are doubled, and ORDER BY
            // [Key] puts the smallest matching key first, which is the value read below.
            using (WTDataSet dsTranslations = wtdp.OpenDataset(@"SELECT DISTINCT [Key], Application, [Object], Name, Caption, ToolTip, HelpContextId FROM Translations WHERE Caption LIKE '" + (caption ?? "").Replace("'", "''") + @"' ORDER BY [Key];"))
            {
                translationKey = dsTranslations.GetFieldValueAsString("Key");
            }
            return translationKey;
        }

        public int CompareTo(object obj)
        {
            WTLanguageEntryEntity target = (WTLanguageEntryEntity)obj;

            switch (CompareBy)
            {
                case CompareLanguageEntriesBy.Key:
                    // Only keys are compared here, and a null Key on this entry throws
                    // NullReferenceException.
                    return Key.CompareTo(target.Key);

                default:
                    return ((this.Key.CompareTo(target.Key)) << 6)
                           + ((this.Application.CompareTo(target.Application)) << 5)
                           + ((this.Object.CompareTo(target.Object)) << 4)
                           + ((this.Name.CompareTo(target.Name)) << 3)
                           + ((this.Caption.CompareTo(target.Caption)) << 2)
                           + ((this.ToolTip.CompareTo(target.ToolTip)) << 1)
                           + (this.HelpContextId.CompareTo(target.HelpContextId));
            }
        }
    }
}
