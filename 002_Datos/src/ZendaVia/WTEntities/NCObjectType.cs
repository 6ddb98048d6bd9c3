/*
 * Maps rows of the NCObjectTypes table onto a data-bound entity whose persisted columns are
 * declared by attributes, with each setter raising a change notification only when the value
 * differs. Enum-typed properties wrap int backing fields, so the columns hold integers while
 * callers work with enum values. A static loader fills a shared ImageList with 16x16 icons from
 * the stored blobs, keyed by record number; NCOTIcons stays null until it runs or is assigned. The
 * entity can insert itself with an optional generated caption and can query or delete
 * NCObjectsFiles rows that reference it, and a list class sorts entities by caption.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Datos.WTNT.Util;


namespace Datos.ZendaVia.WTEntities
{
    [ComVisible(false)]
    [DBTable("NCObjectTypes", KeyName = "Nr")]
    public class NCObjectTypeBase : WTEntity
    {

        #region DBFields

        /// <summary>
        /// Storage stays in the base class; the override exists to attach the column attribute to
        /// Nr.
        /// </summary>
        [DBFieldLong("Nr", Selectable = true, Copyable = false, Autonumber = true)]
        public override long Nr { get { return base.Nr; } set { base.Nr = value; } }

        [DBFieldString]
        public string Caption
        {
            get { return _Caption; }
            set
            {
                // Assigning an equal string raises no notification, since string inequality
                // compares contents.
                if (value != _Caption)
                {
                    _Caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }
        private string _Caption;

        [DBFieldString]
        public string Descript
        {
            get { return _Descript; }
            set
            {
                if (value != _Descript)
                {
                    _Descript = value;
                    OnPropertyChanged("Descript");
                }
            }
        }
        private string _Descript;

        /// <summary>
        /// The column default is given as an enum member, while the property itself is an int so
        /// that it maps straight onto the integer column.
        /// </summary>
        [DBFieldInt(DBFieldName = "ServerAppType", DefaultValue = SERVER_APP_TYPE.Internal)]
        public int ServerAppTypeAsInt
        {
            get { return _ServerAppTypeAsInt; }
            set
            {
                if (value != _ServerAppTypeAsInt)
                {
                    _ServerAppTypeAsInt = value;
                    OnPropertyChanged("ServerAppTypeAsInt");
                }
            }
        }
        private int _ServerAppTypeAsInt;

        /// <summary>
        /// This wrapper has no column attribute and is not persisted on its own; writes go through
        /// ServerAppTypeAsInt, so listeners see "ServerAppTypeAsInt" as the changed name. Any int
        /// casts to the enum, even one with no defined member.
        /// </summary>
        public SERVER_APP_TYPE ServerAppType
        {
            get { return (SERVER_APP_TYPE)this.ServerAppTypeAsInt; }
            set { this.ServerAppTypeAsInt = (int)value; }
        }

        [DBFieldString]
        public string ServerAppName
        {
            get { return _ServerAppName; }
            set
            {
                if (value != _ServerAppName)
                {
                    _ServerAppName = value;
                    OnPropertyChanged("ServerAppName");
                }
            }
        }
        private string _ServerAppName;

        [DBFieldInt(DBFieldName = "InternalServerType", DefaultValue = INTERNAL_SERVER_TYPE.NC_CODE)]
        public int InternalServerTypeAsInt
        {
            get { return _InternalServerTypeAsInt; }
            set
            {
                if (value != _InternalServerTypeAsInt)
                {
                    _InternalServerTypeAsInt = value;
                    OnPropertyChanged("InternalServerTypeAsInt");
                }
            }
        }
        private int _InternalServerTypeAsInt;

        public INTERNAL_SERVER_TYPE InternalServerType
        {
            get { return (INTERNAL_SERVER_TYPE)this.InternalServerTypeAsInt; }
            set { this.InternalServerTypeAsInt = (int)value; }
        }

        [DBFieldString]
        public string FileExtension
        {
            get { return _FileExtension; }
            set
            {
                if (value != _FileExtension)
                {
                    _FileExtension = value;
                    OnPropertyChanged("FileExtension");
                }
            }
        }
        private string _FileExtension;

        [DBFieldInt(DBFieldName = "FileNameType", DefaultValue = FILENAME_TYPE.None)]
        public int FileNameTypeAsInt
        {
            get { return _FileNameTypeAsInt; }
            set
            {
                if (value != _FileNameTypeAsInt)
                {
                    _FileNameTypeAsInt = value;
                    OnPropertyChanged("FileNameTypeAsInt");
                }
            }
        }
        private int _FileNameTypeAsInt;

        public FILENAME_TYPE FileNameType
        {
            get { return (FILENAME_TYPE)this.FileNameTypeAsInt; }
            set { this.FileNameTypeAsInt = (int)value; }
        }

        /// <summary>
        /// Plain flag column, saved independently of FileNameType.
        /// </summary>
        [DBFieldBool]
        public bool FileNameTypeFixed
        {
            get { return _FileNameTypeFixed; }
            set
            {
                if (value != _FileNameTypeFixed)
                {
                    _FileNameTypeFixed = value;
                    OnPropertyChanged("FileNameTypeFixed");
                }
            }
        }
        private bool _FileNameTypeFixed;

        [DBFieldInt]
        public int FileNameLengthMax
        {
            get { return _FileNameLengthMax; }
            set
            {
                if (value != _FileNameLengthMax)
                {
                    _FileNameLengthMax = value;
                    OnPropertyChanged("FileNameLengthMax");
                }
            }
        }
        private int _FileNameLengthMax;

        [DBFieldBool]
        public bool FileNameLengthFixed
        {
            get { return _FileNameLengthFixed; }
            set
            {
                if (value != _FileNameLengthFixed)
                {
                    _FileNameLengthFixed = value;
                    OnPropertyChanged("FileNameLengthFixed");
                }
            }
        }
        private bool _FileNameLengthFixed;

        [DBFieldInt(DBFieldName = "FileFormat", DefaultValue = FILE_FORMAT.Windows)]
        public int FileFormatAsInt
        {
            get { return _FileFormatAsInt; }
            set
            {
                if (value != _FileFormatAsInt)
                {
                    _FileFormatAsInt = value;
                    OnPropertyChanged("FileFormatAsInt");
                }
            }
        }
        private int _FileFormatAsInt;

        public FILE_FORMAT FileFormat
        {
            get { return (FILE_FORMAT)this.FileFormatAsInt; }
            set { this.FileFormatAsInt = (int)value; }
        }

        [DBFieldBool]
        public bool EnableRCTool
        {
            get { return _EnableRCTool; }
            set
            {
                if (value != _EnableRCTool)
                {
                    _EnableRCTool = value;
                    OnPropertyChanged("EnableRCTool");
                }
            }
        }
        private bool _EnableRCTool;

        [DBFieldBLOB]
        public byte[] FileIcon
        {
            get { return _FileIcon; }
            set
            {
                // For arrays the inequality compares references, so a new array with identical
                // bytes still raises a notification, while changing bytes inside the current array
                // raises none.
                if (value != _FileIcon)
                {
                    _FileIcon = value;
                    OnPropertyChanged("FileIcon");
                }
            }
        }
        private byte[] _FileIcon;

        #endregion

        /// <summary>
        /// Shared by every instance and replaced as a whole on each load.
        /// </summary>
        public static ImageList NCOTIcons { get; set; }

        /// <summary>
        /// Each call builds a new ImageList, so images from an earlier load are dropped. Rows come
        /// back ordered by Nr; each non-empty blob is passed through WTComp, converted to PNG at
        /// 16x16, decoded and added under its key.
        /// </summary>
        public static void LoadOTIcons(WTDataProvider wtdp)
        {
            var bp = new WTComp();
            // The converter is configured once, before any blob is handed to it.
            bp.setConfigForBitmaps();

            NCOTIcons = new ImageList();

            var dr = wtdp.OpenDataTable(
                "SELECT Nr, FileIcon FROM NCObjectTypes ORDER BY Nr", new object[0]);
            foreach (DataRow row in dr.Rows)
            {
                var iconData = WTDataProvider.GetFieldValueAsByteArray(row, "FileIcon");
                // A row without an icon gets none.
                if (iconData.Length == 0)
                    continue;
                bp.set_bin_data(iconData);
                // Image.FromStream needs its stream for the image's lifetime, so the image is
                // copied into a new Bitmap, which lets the stream and the decoded image be
                // disposed when the using block ends.
                using (var ms = new MemoryStream(bp.get_png(16, 16, 100)))
                using (var src = Image.FromStream(ms))
                {
                    var ico = new Bitmap(src);
                    // The key is "NCOT" followed by the record number, so record 7 is stored as
                    // "NCOT7"; lookups must build the key the same way.
                    NCOTIcons.Images.Add(
                        "NCOT" + WTDataProvider.GetFieldValueAsInt(row, "Nr").ToString(),
                        ico);
                }
            }

        }

        public NCObjectTypeBase() : base() { }

        public NCObjectTypeBase(WTDataProvider wtdp, long nr) : base(wtdp, nr) { }

        /// <summary>
        /// The insert runs first so that Nr is known. With the flag set and a null or empty
        /// caption, the caption becomes message 33 of the "NC" language set followed by Nr, and a
        /// second write stores it; for Nr 12 the message text is followed by "12". With the default
        /// false the caption is left as given. Nr is returned either way.
        /// </summary>
        public long DBInsert(bool generateCaptionIfEmpty = false)
        {
            base.DBInsert();
            if (generateCaptionIfEmpty)
            {
                // Null and empty both count as empty; a caption of spaces is kept.
                if ((Caption ?? "").Length == 0)
                {
                    Caption = WTLanguage.GetInstance("NC").GetMsg(33) + Nr.ToString();
                    DBUpdate();
                }
            }
            return Nr;
        }

        /// <summary>
        /// True when at least one NCObjectsFiles row carries this type's Nr; TOP 1 keeps the fetch
        /// to a single row.
        /// </summary>
        public bool HasNCObjectFilesAttached
        {
            get
            {
                var wtdp = WTDP;
                return wtdp.OpenDataTable(
                    "SELECT TOP 1 * FROM NCObjectsFiles WHERE NCObjectTypeNr = {0}",
                    new object[] { this.Nr }).Rows.Count > 0;
            }
        }

        /// <summary>
        /// Deletes every NCObjectsFiles row for this type's Nr but leaves the type record itself in
        /// place; the single name and value bind to the one placeholder.
        /// </summary>
        public void RemoveAttachedNCObjectFiles()
        {
            var wtdp = WTDP;
            wtdp.ExecuteNonQuery(
                "DELETE FROM NCObjectsFiles WHERE NCObjectTypeNr=?;",
                new string[] { "ObjectTypeNr" },
                new object[] { this.Nr });
        }
    }

    /// <summary>
    /// Bound list of object types whose default order is by caption.
    /// </summary>
    [ComVisible(false)]
    public class NCObjectTypesList : WTDataBoundList<NCObjectTypeBase>
    {
        public NCObjectTypesList(WTDataProvider wtdp) : base(wtdp) { }

        public override void DefaultSort()
        {
            SortByCaption();
        }

        /// <summary>
        /// Static, so one delegate serves every list; it is created on the first sort.
        /// </summary>
        private static Comparison<NCObjectTypeBase> _cmpCaption;

        public void SortByCaption()
        {
            if (_cmpCaption == null) _cmpCaption = cmp;
            this.Sort(_cmpCaption);
        }

        /// <summary>
        /// Null captions compare as empty, so null and "" tie and both sort before any non-empty
        /// caption; the rest follow string.CompareTo.
        /// </summary>
        private static int cmp(NCObjectTypeBase e1, NCObjectTypeBase e2)
        {
            return (e1.Caption ?? "").CompareTo((e2.Caption ?? ""));
        }
    }
}
