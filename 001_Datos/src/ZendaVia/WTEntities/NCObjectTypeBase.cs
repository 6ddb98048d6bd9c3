/*
 * NCObjectTypeBase maps a row of NCObjectTypes, keyed by an autonumbered Nr. It holds a caption, a
 * description, server application settings, file naming and format rules, and an icon blob. Every
 * mapped setter raises a property change only when the value actually differs. Enum-valued
 * settings are stored as ints, and typed wrappers cast to and from them. A static image list holds
 * all type icons and is loaded lazily from the default provider on first read. NCObjectTypesList
 * holds these entities and sorts them by caption by default.
 */
using System;
using Datos.WTNT.Util;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("NCObjectTypes", KeyName="Nr")]
    public class NCObjectTypeBase : WTEntity
    {
        #region Properties
        /// <summary>
        /// Nr is overridden only to attach the Autonumber mapping, so the database assigns it on
        /// insert. Both accessors simply pass through to the base.
        /// </summary>
        [DBFieldLong("Nr", Selectable = true, Copyable = false, Autonumber = true)]
        public override Int64 Nr
        {
            set
            {
                base.Nr = value;
            }
            get
            {
                return base.Nr;
            }
        }

        private String _Caption;
        [DBFieldString()]
        public String Caption
        {
            set
            {
                // Checking for a real change keeps a repeated assignment of the same string from
                // raising a change notification; the other setters follow the same rule.
                if (value != _Caption)
                {
                    _Caption = value;
                    OnPropertyChanged("Caption");
                }
            }
            get
            {
                return _Caption;
            }
        }

        private String _Descript;
        [DBFieldString()]
        public String Descript
        {
            set
            {
                if (value != _Descript)
                {
                    _Descript = value;
                    OnPropertyChanged("Descript");
                }
            }
            get
            {
                return _Descript;
            }
        }

        private int _ServerAppTypeAsInt;
        /// <summary>
        /// The int property maps to the column ServerAppType, and its default is the Internal enum
        /// member.
        /// </summary>
        [DBFieldInt(DBFieldName = "ServerAppType", DefaultValue = (int)SERVER_APP_TYPE.Internal)]
        public int ServerAppTypeAsInt
        {
            set
            {
                if (value != _ServerAppTypeAsInt)
                {
                    _ServerAppTypeAsInt = value;
                    OnPropertyChanged("ServerAppTypeAsInt");
                }
            }
            get
            {
                return _ServerAppTypeAsInt;
            }
        }
        /// <summary>
        /// ServerAppType is not mapped itself. Setting it goes through ServerAppTypeAsInt, so the
        /// change is reported under the name "ServerAppTypeAsInt". An int with no matching enum
        /// member still casts back without error.
        /// </summary>
        public SERVER_APP_TYPE ServerAppType
        {
            set
            {
                ServerAppTypeAsInt = (int)value;
            }
            get
            {
                return (SERVER_APP_TYPE)ServerAppTypeAsInt;
            }
        }

        private String _ServerAppName;
        [DBFieldString()]
        public String ServerAppName
        {
            set
            {
                if (value != _ServerAppName)
                {
                    _ServerAppName = value;
                    OnPropertyChanged("ServerAppName");
                }
            }
            get
            {
                return _ServerAppName;
            }
        }

        private int _InternalServerTypeAsInt;
        /// <summary>
        /// The int is stored in the column InternalServerType, with NC_CODE as its default.
        /// </summary>
        [DBFieldInt(DBFieldName = "InternalServerType", DefaultValue = (int)INTERNAL_SERVER_TYPE.NC_CODE)]
        public int InternalServerTypeAsInt
        {
            set
            {
                if (value != _InternalServerTypeAsInt)
                {
                    _InternalServerTypeAsInt = value;
                    OnPropertyChanged("InternalServerTypeAsInt");
                }
            }
            get
            {
                return _InternalServerTypeAsInt;
            }
        }
        /// <summary>
        /// InternalServerType is an unmapped typed view of the int property above, so its
        /// notifications carry the int property's name.
        /// </summary>
        public INTERNAL_SERVER_TYPE InternalServerType
        {
            set
            {
                InternalServerTypeAsInt = (int)value;
            }
            get
            {
                return (INTERNAL_SERVER_TYPE)InternalServerTypeAsInt;
            }
        }

        private String _FileExtension;
        [DBFieldString()]
        public String FileExtension
        {
            set
            {
                if (value != _FileExtension)
                {
                    _FileExtension = value;
                    OnPropertyChanged("FileExtension");
                }
            }
            get
            {
                return _FileExtension;
            }
        }

        private int _FileNameTypeAsInt;
        /// <summary>
        /// The int is stored in the column FileNameType, with None as its default.
        /// </summary>
        [DBFieldInt(DBFieldName = "FileNameType", DefaultValue = (int)FILENAME_TYPE.None)]
        public int FileNameTypeAsInt
        {
            set
            {
                if (value != _FileNameTypeAsInt)
                {
                    _FileNameTypeAsInt = value;
                    OnPropertyChanged("FileNameTypeAsInt");
                }
            }
            get
            {
                return _FileNameTypeAsInt;
            }
        }
        /// <summary>
        /// FileNameType wraps the int property in the same way as the other enum views.
        /// </summary>
        public FILENAME_TYPE FileNameType
        {
            set
            {
                FileNameTypeAsInt = (int)value;
            }
            get
            {
                return (FILENAME_TYPE)FileNameTypeAsInt;
            }
        }

        private Boolean _FileNameTypeFixed;
        [DBFieldBool()]
        public Boolean FileNameTypeFixed
        {
            set
            {
                if (value != _FileNameTypeFixed)
                {
                    _FileNameTypeFixed = value;
                    OnPropertyChanged("FileNameTypeFixed");
                }
            }
            get
            {
                return _FileNameTypeFixed;
            }
        }

        private int _FileNameLengthMax;
        /// <summary>
        /// Nothing here validates the value; zero or a negative number is stored as given.
        /// </summary>
        [DBFieldInt()]
        public int FileNameLengthMax
        {
            set
            {
                if (value != _FileNameLengthMax)
                {
                    _FileNameLengthMax = value;
                    OnPropertyChanged("FileNameLengthMax");
                }
            }
            get
            {
                return _FileNameLengthMax;
            }
        }

        private Boolean _FileNameLengthFixed;
        [DBFieldBool()]
        public Boolean FileNameLengthFixed
        {
            set
            {
                if (value != _FileNameLengthFixed)
                {
                    _FileNameLengthFixed = value;
                    OnPropertyChanged("FileNameLengthFixed");
                }
            }
            get
            {
                return _FileNameLengthFixed;
            }
        }

        private int _FileFormatAsInt;
        /// <summary>
        /// The int is stored in the column FileFormat, with Windows as its default.
        /// </summary>
        [DBFieldInt(DBFieldName = "FileFormat", DefaultValue = (int)FILE_FORMAT.Windows)]
        public int FileFormatAsInt
        {
            set
            {
                if (value != _FileFormatAsInt)
                {
                    _FileFormatAsInt = value;
                    OnPropertyChanged("FileFormatAsInt");
                }
            }
            get
            {
                return _FileFormatAsInt;
            }
        }
        /// <summary>
        /// FileFormat is a typed view over FileFormatAsInt.
        /// </summary>
        public FILE_FORMAT FileFormat
        {
            set
            {
                FileFormatAsInt = (int)value;
            }
            get
            {
                return (FILE_FORMAT)FileFormatAsInt;
            }
        }

        private Boolean _EnableRCTool;
        [DBFieldBool()]
        public Boolean EnableRCTool { get { return _EnableRCTool; } set { if (value != _EnableRCTool) { _EnableRCTool = value; OnPropertyChanged("EnableRCTool"); } } }

        private byte[] _FileIcon;
        /// <summary>
        /// Arrays are compared by reference here, so assigning a new array with the same bytes
        /// still counts as a change and raises the notification.
        /// </summary>
        [DBFieldBLOB()]
        public byte[] FileIcon { get { return _FileIcon; } set { if (value != _FileIcon) { _FileIcon = value; OnPropertyChanged("FileIcon"); } } }

        /// <summary>
        /// The image list is static, so every instance and every provider share one icon set.
        /// </summary>
        private static ImageList _NCOTIcons;
        public static ImageList NCOTIcons { 
            get {
                    // The first read loads the icons through the default provider. After that the
                    // cached list is returned until the setter replaces it.
                    if (_NCOTIcons == null)
                        LoadOTIcons(WTDataProvider.GetDefaultInstance());
                    return _NCOTIcons;
                }
            set { _NCOTIcons = value; } }
        #endregion

        #region Statics & Colections

        /// <summary>
        /// The list is assigned before it is filled, so the getter can see a partly filled list if
        /// a later row throws.
        /// </summary>
        public static void LoadOTIcons(WTDataProvider wtdp)
        {
            WTComp wtcb = new WTComp();
            wtcb.setConfigForBitmaps();
            // Replacing NCOTIcons drops the earlier list. Reloading rebuilds every icon from the
            // database.
            NCOTIcons = new ImageList();

            System.Data.DataTable dt = wtdp.OpenDataTable( "SELECT Nr, FileIcon FROM NCObjectTypes ORDER BY Nr");
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                byte[] iconData = WTDataProvider.GetFieldValueAsByteArray(dr, "FileIcon");
                if (iconData == null || iconData.Length == 0)
                    continue;
                wtcb.set_bin_data(iconData);
                // Every icon is converted to a 16x16 PNG. Rows without an icon are skipped; an
                // invalid blob throws, and the whole load stops partway through.
                using (MemoryStream ms = new MemoryStream(wtcb.get_png(16, 16, 100)))
                {
                    Image newIcon;
                    // The image is copied into a new Bitmap so it does not depend on the stream,
                    // which is disposed when the using block ends.
                    using (Image src = Image.FromStream(ms))
                        newIcon = new Bitmap(src);
                    // Icons are keyed by "NCOT" plus the type number. Example: type 7 becomes
                    // "NCOT7".
                    NCOTIcons.Images.Add("NCOT" + WTDataProvider.GetFieldValueAsInt(dr, "Nr").ToString(), newIcon);
                }
            }
        }
        #endregion

        #region Constructors

        public NCObjectTypeBase() { }
        /// <summary>
        /// The provider and number are passed to the base, which is what WTDP and Nr rely on in the
        /// queries below.
        /// </summary>
        public NCObjectTypeBase(WTDataProvider wtdp, Int64 nr) : base(wtdp, nr) { }

        #endregion

        #region WTEntity methods

        /// <summary>
        /// With no argument, a call to DBInsert() binds to the inherited parameterless method under
        /// C# overload rules, not to this one. Caption generation therefore needs an explicit true.
        /// </summary>
        public Int64 DBInsert( bool generateCaptionIfEmpty = false)
        {
            // The insert has to come first, because Nr is assigned by the database and the
            // generated caption uses it.
            base.DBInsert();
            if( generateCaptionIfEmpty)
            {
                if ((this.Caption ?? "").Length == 0)
                {
                    // The caption is message 33 of the "NC" set with Nr appended and no separator,
                    // so a type with Nr 12 gets that text followed by "12". A second write then
                    // stores it.
                    Caption = WTLanguage.GetInstance("NC").GetMsg(33) + Nr;
                    this.DBUpdate();
                }
            }
            // Nr is returned, not the result of the base insert.
            return Nr;
        }

        #endregion

        /// <summary>
        /// check If there is at least one file attached to this Object Type
        /// </summary>
        public bool HasNCObjectFilesAttached
        {
            get
            {
                // A database query runs on every read, and only the existence of a row matters.
                return WTDP.OpenDataTable( "SELECT TOP 1 * FROM NCObjectsFiles WHERE NCObjectTypeNr = {0}", Nr ).Rows.Count > 0;
            }
        }

        /// <summary>
        /// removes all the files of this NCObjectType in NCObjectFiles table
        /// </summary>
        public void RemoveAttachedNCObjectFiles()
        {
            // Nr is passed as a bound parameter rather than formatted into the SQL text.
            WTDP.ExecuteNonQuery(@"DELETE FROM NCObjectsFiles WHERE NCObjectTypeNr=@ObjectTypeNr;",
                                                new String[] { "ObjectTypeNr" },
                                                new Object[] { Nr },
                                                null, null);
        }
    }

    /// <summary>
    /// NCObjectTypesList is a bound list of type entities whose default order is by caption.
    /// </summary>
    public class NCObjectTypesList : WTDataBoundList<NCObjectTypeBase>
    {
        public NCObjectTypesList(WTDataProvider wtdp) : base(wtdp) { }

        public override void DefaultSort()
        {
            SortByCaption();
        }

        public void SortByCaption()
        {
            // A null caption is compared as an empty string, so types without a caption sort
            // first. String.CompareTo uses the current culture.
            Sort( (e1, e2) => (e1.Caption ?? "").CompareTo(e2.Caption ?? "")  );
        }
    }
}
