using System;
using System.Reflection;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.IO;

using Datos.WTNT.Util;

#pragma warning disable 1591                 //disable warning: no document for publicly visible type X

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Second-view geometry that maps onto the PartPic's metafile2 fields with the axes swapped, so
    /// origin and size read Z as the horizontal axis and X as the vertical one, the same way
    /// metafile1 does.
    /// </summary>
    public class PartPicMetafileGeometry2 : PartPicMetafileGeometry
    {
        /// <summary>
        /// Holds no state of its own: every property reads and writes straight through to the
        /// parent PartPic.
        /// </summary>
        public PartPicMetafileGeometry2(PartPic parentPartPic) : base(parentPartPic) { }

        //PROPERTIES

        public override float OriginX { get { return ParentPartPic.Ref2Z; } set { ParentPartPic.Ref2Z = value; } } //follow the Z convention consistent with MetafileGeometry1.OriginX == Ref1X

        /// <summary>
        /// OriginY is backed by Ref2X, so setting it raises the parent's Ref2X change notification,
        /// not Ref2Z.
        /// </summary>
        public override float OriginY { get { return ParentPartPic.Ref2X; } set { ParentPartPic.Ref2X = value; } }  //follow the X convetion consistent with MetafileGeometry1.OriginY == Ref1Z

        public override float Width { get { return ParentPartPic.Size2Z; } set { ParentPartPic.Size2Z = value; } }  //follow the Z convention consistent with MetafileGeometry1.Width == Size1Z

        /// <summary>
        /// Height is backed by Size2X, so a caller that swaps the axes on its side will swap them
        /// back here.
        /// </summary>
        public override float Height { get { return ParentPartPic.Size2X; } set { ParentPartPic.Size2X = value; } }  //follow the X convention consistent with MetafileGeometry1.Height == Size1X
    }

    /// <summary>
    /// Holds only the key, the names and the owner columns, so that listing pictures never loads
    /// the BLOB columns.
    /// </summary>
    [DBTable("PartPics", KeyName = "ID")]
    public class PartPicBase : FKOwner
    {
        ///<summary> Part picture's name1 (uppercase normalized) </summary>  
        [DBFieldString(Copyable = false)]
        public string Name1
        {
            get { return _Name1; }
            // Setting the same value again raises no change notification.
            set { if (value != _Name1) { _Name1 = value; OnPropertyChanged("Name1"); } }
        }
        private string _Name1;

        /// <summary>
        /// Name is an alias for Name1, so setting either one updates the other and raises a "Name1"
        /// notification.
        /// </summary>
        public override string Name { get { return Name1; } set { Name1 = value; } } //make it virtual for inheritance proper functioning  //exception serialization

        ///<summary> Part picture's name2 </summary>  
        [DBFieldString]
        public string Name2
        {
            get { return _Name2; }
            set { if (value != _Name2) { _Name2 = value; OnPropertyChanged("Name2"); } }
        }
        private string _Name2;


        /// <summary>
        /// Every constructor starts the names as empty strings rather than null, so comparisons and
        /// formatting further on never see null.
        /// </summary>
        public PartPicBase() { InitializeInstance(); }

        public PartPicBase(WTDataProvider wtdp) : base(wtdp) { InitializeInstance(); }

        public PartPicBase(WTDataProvider wtdp, int id) : base(wtdp, id) { InitializeInstance(); }

        private void InitializeInstance()
        {
            Name1 = "";
            Name2 = "";
        }

        /// <summary>
        /// The base fills its own columns first; the names then come from the row's "Name1" and
        /// "Name2" columns.
        /// </summary>
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            base.FillDataFromWTDataSet(dr);
            Name1 = WTDataProvider.GetFieldValueAsString(dr, "Name1");
            Name2 = WTDataProvider.GetFieldValueAsString(dr, "Name2");
        }

        public override string ToString()
        {
            return String.Format("{0}, Name1='{1}', Name2='{2}', OName='{3}'", base.ToString(), Name1, Name2, base.OName); 
        }

        /// <summary>
        /// Sorted by Name1 and then Name2; the inner join leaves out any picture whose OwnerNr
        /// matches no Owner row.
        /// </summary>
        public override string GetSelectAllQuery()
        {
            return "SELECT PartPics.ID, PartPics.Name1, PartPics.Name2, PartPics.Nr As Nr, Owner.Nr AS OwnerNr, Owner.OName AS OName "
                 + "FROM Owner INNER JOIN PartPics ON Owner.Nr = PartPics.OwnerNr ORDER BY Name1, Name2;";
        }
    }

    /// <remarks> 
    /// (2013-09-26): PartPic attribute MDate allows NULLs.  
    /// </remarks>
    [DBTable("PartPics", KeyName = "ID")]
    public class PartPic : PartPicBase, IUpdatableFromCat, IHasBLOBMember
    {
        /// <summary>
        /// The logger is keyed on the declaring type, here PartPic.
        /// </summary>
        private static Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        ///<summary> Part picture's associated DXF (CAD) file </summary>  
        [DBFieldString]
        public string DXFFullFileName
        {
            get { return _DXFFullFileName; }
            set { if (value != _DXFFullFileName) { _DXFFullFileName = value; OnPropertyChanged("DXFFullFileName"); } }
        }
        private string _DXFFullFileName;

        ///<summary> Part picture's modified date (set manually, if necessary) </summary>  
        [DBFieldDateTime(DefaultValue = null)]
        public DateTime MDate
        {
            get { return _MDate; }
            set { if (value != _MDate) { _MDate = value; OnPropertyChanged("MDate"); } }
        }
        private DateTime _MDate;

        ///<summary> Part picture's detail ColorDraft components in binary format. If not available stores binary comp ColorDraft. Can be null in db. </summary>  
        [DBFieldBLOB]
        public byte[] PicDetail { get; set; }

        ///<summary> Part picture's ColorDraft1 components in binary format. Can be null in db </summary>  
        [DBFieldBLOB]
        public byte[] PicDraft1 { get; set; }

        ///<summary> Part picture's ColorDraftOrtho components in binary format. Can be null in db </summary>  
        [DBFieldBLOB]
        public byte[] PicDraft2 { get; set; }


        ///<summary> Part picture's metafile1 origin X (ref1X) </summary>
        [DBFieldFloat]
        public float Ref1X
        {
            get { return _Ref1X; }
            set { if (value != _Ref1X) { _Ref1X = value; OnPropertyChanged("Ref1X"); } }
        }
        private float _Ref1X;

        ///<summary> Part picture's metafile1 origin Z (ref1Z) </summary>
        [DBFieldFloat]
        public float Ref1Z
        {
            get { return _Ref1Z; }
            set { if (value != _Ref1Z) { _Ref1Z = value; OnPropertyChanged("Ref1Z"); } }
        }
        private float _Ref1Z;

        ///<summary> Part picture's metafile1 size X (size1X) </summary>
        [DBFieldFloat]
        public float Size1X
        {
            get { return _Size1X; }
            set { if (value != _Size1X) { _Size1X = value; OnPropertyChanged("Size1X"); } }
        }
        private float _Size1X;

        ///<summary> Part picture's metafile1 size Z (size1Z) </summary>
        [DBFieldFloat]
        public float Size1Z
        {
            get { return _Size1Z; }
            set { if (value != _Size1Z) { _Size1Z = value; OnPropertyChanged("Size1Z"); } }
        }
        private float _Size1Z;

        ///<summary> Part picture's metafile2 origin X (ref2X) </summary>
        [DBFieldFloat]
        public float Ref2X
        {
            get { return _Ref2X; }
            set { if (value != _Ref2X) { _Ref2X = value; OnPropertyChanged("Ref2X"); } }
        }
        private float _Ref2X;
        ///<summary> Part picture's metafile2 origin Z (ref2Z) </summary>
        [DBFieldFloat]
        public float Ref2Z
        {
            get { return _Ref2Z; }
            set { if (value != _Ref2Z) { _Ref2Z = value; OnPropertyChanged("Ref2Z"); } }
        }
        private float _Ref2Z;

        ///<summary> Part picture's metafile2 size X (size2X) </summary>
        [DBFieldFloat]
        public float Size2X
        {
            get { return _Size2X; }
            set { if (value != _Size2X) { _Size2X = value; OnPropertyChanged("Size2X"); } }
        }
        private float _Size2X;
        ///<summary> Part picture's metafile2 size Z (size2Z) </summary>
        [DBFieldFloat]
        public float Size2Z
        {
            get { return _Size2Z; }
            set { if (value != _Size2Z) { _Size2Z = value; OnPropertyChanged("Size2Z"); } }
        }
        private float _Size2Z;

        ///<summary> Part picture's metafile1 reference X length (RefLength1) </summary>
        [DBFieldFloat]
        public float RefLength1
        {
            get { return _RefLength1; }
            set { if (value != _RefLength1) { _RefLength1 = value; OnPropertyChanged("RefLength1"); } }
        }
        private float _RefLength1;

        ///<summary> Part picture's metafile1 reference Z length (RefLength2) </summary>
        [DBFieldFloat]
        public float RefLength2
        {
            get { return _RefLength2; }
            set { if (value != _RefLength2) { _RefLength2 = value; OnPropertyChanged("RefLength2"); } }
        }
        private float _RefLength2;

        #region WTComp Export Misc Stuff (not DB)

        /// <summary>
        /// Created on first read and bound to this PartPic, so its values are always the live
        /// Ref1/Size1 fields; a value assigned through the setter replaces it.
        /// </summary>
        public PartPicMetafileGeometry MetafileGeometry1 
        { 
            get { if (_MetafileGeometry1 == null)  _MetafileGeometry1 = new PartPicMetafileGeometry(this);  return _MetafileGeometry1; } 
            set { _MetafileGeometry1 = value; } 
        }
        private PartPicMetafileGeometry _MetafileGeometry1;

        /// <summary>
        /// Created lazily as the axis-swapped metafile2 view over this PartPic.
        /// </summary>
        public PartPicMetafileGeometry2 MetafileGeometry2
        {
            get { if (_MetafileGeometry2 == null) _MetafileGeometry2 = new PartPicMetafileGeometry2(this); return _MetafileGeometry2; }
            set { _MetafileGeometry2 = value; }
        }
        private PartPicMetafileGeometry2 _MetafileGeometry2;
        #endregion

        public PartPic(WTDataProvider wtdp) : base(wtdp) { }

        public PartPic(WTDataProvider wtdp, int id) : base(wtdp, id) { }

        protected override int NewNameLangId
        {
            get { return 10000; }
        }

        public override string ToString()
        {
            return String.Format("{0}, MDate={1}'", base.ToString(), MDate);
        }

        public string GetDXFExportDefaultFilename()
        {
            // Only an empty string counts as unset; a null DXFFullFileName is returned as it is.
            // If the name is empty, the default is the export folder plus Name1 plus ".dxf", for
            // example Name1 "P100" gives <Export>\P100.dxf.
            return DXFFullFileName != "" ? DXFFullFileName : Path.Combine(WTDataPaths.Export, Name1) + ".dxf";
        }

        public override void SetNewKeys(Nullable<short> masterOwnerNr)
        {
            base.SetNewKeys(masterOwnerNr);
            // The timestamp is taken when new keys are assigned, that is when a new record is
            // created.
            MDate = DateTime.Now; //new instances fill it here. Existing pictures get their MDate upon WTComp change m/g.
        }

        /// <summary>
        /// Uses WTComp.xml from the current LanriNor root directory as the export configuration.
        /// </summary>
        public void ExportDXF(string dxfFile) { ExportDXF(dxfFile, Path.Combine(WTIO.CurrentLanriNorRootDirectory, "WTComp.xml")); } //LanriNor specific

        public void ExportDXF(string dxfFile, string wtCompXMLCfgLocation)
        {
            // The target directory is checked before any conversion work, so a wrong path fails
            // with DirectoryNotFoundException and not with a wrapped export error.
            if (!Directory.Exists(Path.GetDirectoryName(dxfFile))) throw new DirectoryNotFoundException(String.Format("ExportDXF: Directory is not found for {0}", dxfFile));

            try
            {
                WTComp c = new WTComp();
                // Only the first view, PicDraft1 with MetafileGeometry1, is exported. The
                // configuration must be set before the binary data is loaded and written.
                c.set_config_by_view(WTCompViewType.DXF1, MetafileGeometry1);
                c.set_bin_data(PicDraft1); 
                c.write_dxf(dxfFile, wtCompXMLCfgLocation, MetafileGeometry1);
            }
            catch (Exception ex)
            {
                // Any export failure is rethrown as WTEntityException, with the original exception
                // kept as the inner exception.
                throw new WTEntityException(String.Format("An error has happened while exporting WTComp object PicDraft1 to DXF file {0}", dxfFile), ex);
            }
        }

        public void OpenDXF() //LanriNor specific
        {
            string dxfFile = GetDXFExportDefaultFilename();
            string appDXFOpenWith = "";

            // A missing file is looked up again by its bare file name in the export folder, and it
            // is exported there only if it is not found.
            if (dxfFile == "" || !File.Exists(dxfFile)) 
            {
                dxfFile = Path.Combine(WTDataPaths.Export, Path.GetFileName(dxfFile));
                if (!File.Exists(dxfFile))
                {
                    try { ExportDXF(dxfFile); }
                    catch (Exception ex) { throw ex; }
                }
            }

            // If reading the ini setting fails with WTINIFileException, the value stays empty and
            // the file is opened directly.
            try { appDXFOpenWith = WTApplication.IniFile.ReadValue("DXFOpenWith"); }
            catch (WTINIFileException) { }

            if (appDXFOpenWith != "")
            {
                // With a configured application, the DXF path is passed to it as the argument.
                GenericAppLauncher ap = new GenericAppLauncher(appDXFOpenWith);  //for DXF AutoCAD type of exports
                ap.LaunchApp(dxfFile);
            }
            else
            {
                // Without one, the DXF file itself is launched, so the shell's file association
                // picks the program.
                GenericAppLauncher ap1 = new GenericAppLauncher(dxfFile);
                ap1.LaunchApp("");
            }
        }

        //LanriNor access-level interface stuff

        protected override void FillDataFromWTDataSet(WTDataSet wtds)
        {
            // Only the first row of the default table is used.
            FillDataFromWTDataSet(wtds.GetDefaultTable().Rows[0]);
        }

        public override void FillDataFromWTDataSet(DataRow dr)    //ToolExport "host" fct
        {
            base.FillDataFromWTDataSet(dr);  
            DXFFullFileName = WTDataProvider.GetFieldValueAsString(dr, "DXFFullFileName");
            MDate = WTDataProvider.GetFieldValueAsDateTime(dr, "MDate");
            PicDetail = WTDataProvider.GetFieldValueAsByteArray(dr, "PicDetail");
            PicDraft1 = WTDataProvider.GetFieldValueAsByteArray(dr, "PicDraft1");
            PicDraft2 = WTDataProvider.GetFieldValueAsByteArray(dr, "PicDraft2");

            // Values are rounded to 5 decimals before conversion to float. For example, 12.3456789
            // becomes 12.34568, so the change-check setters do not fire on float noise.
            Ref1X = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Ref1X"), 5));
            Ref1Z = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Ref1Z"), 5));
            RefLength1 = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "RefLength1"), 5));
            RefLength2 = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "RefLength2"), 5));
            Size1X = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Size1X"), 5));
            Size1Z = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Size1Z"), 5));
            Ref2X = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Ref2X"), 5));
            Ref2Z = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Ref2Z"), 5));
            Size2X = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Size2X"), 5));
            Size2Z = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Size2Z"), 5));
            // OName is taken from the owner object after the base fill, not from the row.
            OName = owner.OName;

        }

        public WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
        {
            return new PartPic(wtdp, keyvalue);
        }

        /// <summary> 
        /// Mandatory implementer of interface method IUpdatableFromCat, needed for replacing local picture data with
        /// catalog data. LanriNor
        /// </summary>
        /// <param name="dr"></param>
        public void FillDataFromCatalog(DataRow dr)
        {
            FillDataFromWTDataSet(dr);
        }

        /// <summary> ReplaceFromCat picture at the individual atomic level, since picture table has many BLOBs (without using 
        /// Entity system/PartPics/ID ..., encapsulate the atomic updates here...
        /// Mandatory implementer of interface method IUpdatableFromCat (so be NEVER omitted). Not really nec (since the FK which is the key here can be
        /// replaced through UpdateFromCat itself, but may be used for consistency).
        /// </summary>
        /// <param name="dr"></param>
        public void ReplaceDataFromCatalog(DataRow dr)
        {
            // Unlike FillDataFromWTDataSet, this sets only the names and the picture columns.
            // Keys, owner and the base class fields keep their local values.
            Name1 = WTDataProvider.GetFieldValueAsString(dr, "Name1");      
            Name2 = WTDataProvider.GetFieldValueAsString(dr, "Name2");
            DXFFullFileName = WTDataProvider.GetFieldValueAsString(dr, "DXFFullFileName");
            MDate = WTDataProvider.GetFieldValueAsDateTime(dr, "MDate");
            PicDetail = WTDataProvider.GetFieldValueAsByteArray(dr, "PicDetail");
            PicDraft1 = WTDataProvider.GetFieldValueAsByteArray(dr, "PicDraft1");
            PicDraft2 = WTDataProvider.GetFieldValueAsByteArray(dr, "PicDraft2");

            Ref1X = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Ref1X"), 5));
            Ref1Z = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Ref1Z"), 5));
            RefLength1 = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "RefLength1"), 5));
            RefLength2 = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "RefLength2"), 5));
            Size1X = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Size1X"), 5));
            Size1Z = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Size1Z"), 5));
            Ref2X = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Ref2X"), 5));
            Ref2Z = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Ref2Z"), 5));
            Size2X = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Size2X"), 5));
            Size2Z = Convert.ToSingle(Math.Round(WTDataProvider.GetFieldValueAsFloat(dr, "Size2Z"), 5));
        }


        //STATIC UTILITY FUNCTIONS

        /// <summary> By LanriNor design the MDate (m/g time stamp) of WTComp PicDraft1 BLOB is added to the DB table. So this value has
        /// to be updated separatedly in the event the PicDraft1 BLOBs are changed in m/g tool/SR edit.
        /// However this is not enough to make the change persistent to home company database, thus the responsibility
        /// to guarantee consistency is on the caller of this method!!!! Example: in AssLineUI.edtWTCompModified() any attached PartPic
        /// BLOBs are returned to the catalog.
        /// </summary>
        /// <param name="mDate"></param>
        /// <param name="ownerNr"></param>
        /// <returns></returns>
        public static int UpdateMDateForOwnerPartPics(Nullable<DateTime> mDate, int ownerNr)
        {
            // Sets MDate on every picture of the owner in one statement. The return value is the
            // number of affected rows, and 0 means the owner has no pictures.
            string query = "UPDATE PartPics SET MDate=@MDate WHERE OwnerNr=@OwnerNr;";

            // The command is built with WTDataBound's provider but executed on the default
            // instance, so both must point to the same database.
            return WTDataProvider.GetDefaultInstance().ExecuteNonQuery( //the DEFAULT database for LanriNor toolexport program ...
                   WTDataBound.GetWTDataProvider().GetCommand(query, new string[] { "@MDate", "@OwnerNr" }, new object[] { mDate, ownerNr }, false));
        }

    }


    public class AllPartPics : WTDataBoundList<PartPicBase>
    {
        public AllPartPics(WTDataProvider wtdp) : base(wtdp) { }

        protected override string GetQuery()
        {
            return "SELECT PartPics.ID, PartPics.Name1, PartPics.Name2, PartPics.Nr As Nr, Owner.Nr AS OwnerNr, Owner.OName AS OName "
                 + "FROM Owner INNER JOIN PartPics ON Owner.Nr = PartPics.OwnerNr ORDER BY Name1, Name2;";
        }

        public PartPicBase GetItemByID(int id)
        {
            foreach (PartPicBase o in this)
            {
                if (o.ID == id) return o;
            }
            return null;
        }

    }

}
