/*
 * Models a database record for a file that belongs to a folder and an object type, and keeps that
 * record in step with the matching file on disk. The on-disk path is built from the machine path
 * looked up for the folder's machine and type, then the relative directory, then the parsed file
 * name. Revisioning works by adding or removing a three-digit "-NNN" suffix before the extension,
 * and each rename or copy is noted in FileOperationsTrace. OperationTrace collects those notes.
 * NCObjectFiles lists the records of one folder, and NCOFMultiUse loads every record whose full
 * path matches a given file.
 */
using System;
using System.Data.Common;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using Datos.WTNT.Util;
using System.Collections.Generic;
using Datos.ZendaVia.WTEntities;
using System.ComponentModel;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("NCObjectsFiles", KeyName = "Nr")]
    public class NCObjectFile : RevisionedEntity
    {
        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Created by the two-argument constructor. CopyFile, UpdateRevisionNumber,
        /// MakeFileRevisioned, MakeFileUnrevisioned and ChModFile append their messages to it.
        /// </summary>
        public ITraceble FileOperationsTrace;

        private int _NCFolderNr;
        private NCFolder _ncFolder;

        private int _NCObjectTypeNr;
        private NCObjectTypeBase _ncObjectType;

        private string _FileName;
        private string _RelDir;
        private int? _ToolListNr;
        private ToolListBase _toolList;
        private string _Comment;
        private DateTime? _DateInserted;
        private string _UserIDInserted;
        private DateTime? _DateModified;
        private string _UserIDModified;
        private DateTime? _DateUsed;
        private string _UserIDUsed;
        private int _Revision;

        /// <summary>
        /// Cache for DefaultFileDir. It is filled on first use and looked up again only while it is
        /// still null or empty.
        /// </summary>
        private string _DefaultFileDir;

        [DBFieldInt]
        public int NCFolderNr
        {
            get
            {
                return _NCFolderNr;
            }
            set
            {
                _NCFolderNr = value;
                OnPropertyChanged("NCFolderNr");
            }
        }
        /// <summary>
        /// Resolved from NCFolderNr through GetForeignRelation, with _ncFolder passed by ref.
        /// GetDefaultFileDir, IsWritable and SetFileNameDefault dereference the result without a
        /// null check.
        /// </summary>
        public NCFolder ncFolder
        {
            get
            {
                return GetForeignRelation(WTDP, NCFolderNr, ref _ncFolder);
            }
        }
        public string NCFolderDescript
        {
            get
            {
                if (ncFolder != null)
                    return ncFolder.Descript1;
                else
                    return "";
            }
        }

        [DBFieldInt]
        public int NCObjectTypeNr
        {
            get
            {
                return _NCObjectTypeNr;
            }
            set
            {
                _NCObjectTypeNr = value;
                OnPropertyChanged("NCObjectTypeNr");
            }
        }
        public NCObjectTypeBase ncObjectType
        {
            get
            {
                return GetForeignRelation(WTDP, NCObjectTypeNr, ref _ncObjectType);
            }
            // Sets only the cached reference. NCObjectTypeNr is left unchanged, and so is the
            // value stored in the database.
            set
            {
                _ncObjectType = value;
            }
        }
        public string NCObjectTypeCaption
        {
            get
            {
                if (ncObjectType != null)
                    return ncObjectType.Caption;
                else
                    return "";
            }
        }


        [DBFieldString]
        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
                OnPropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Splits FileName into base and extension against the type's default extension. With
        /// default "nc", "part.NC" gives "part" and ".NC", because the check ignores case.
        /// "part.txt" gives "part.txt" and ".nc": the wrong extension stays inside the name and the
        /// default one is appended. With no default extension, Path's ordinary split is used.
        /// </summary>
        public void ParseFileName(out string FileNameWOExtension, out string Extension)
        {
            Extension = Path.GetExtension(FileName);
            if ( DefFileExt.Length > 0 )
            {
                if (!DefFileExt.Equals(Extension.TrimStart('.'), StringComparison.OrdinalIgnoreCase) &&
                    !DefFileExt.Equals(Extension, StringComparison.OrdinalIgnoreCase))
                {
                    Extension = (DefFileExt.StartsWith(".") ? DefFileExt : "." + DefFileExt);
                    FileNameWOExtension = FileName;
                    return;
                }
            }
            FileNameWOExtension = Path.GetFileNameWithoutExtension(FileName);
            return;
        }

        /// <summary>
        /// Rebuilds the name from ParseFileName, so a file whose extension is not the type's
        /// default gets that default appended, as in "part.txt.nc".
        /// </summary>
        public string FullFileName
        {
            get
            {
                ParseFileName(out string FileNameWOExtension, out string Extension);
                return FileNameWOExtension + Extension;
            }
        }

        /// <summary>
        /// Returns the name's own extension, or "." plus the type's default when the name has none.
        /// For example, "part" with default "nc" gives ".nc".
        /// </summary>
        private string NCFileExtension(string _NCFileName)
        {
            string Extension = Path.GetExtension(_NCFileName);
            if (Extension == "" & DefFileExt != "")
                Extension = "." + DefFileExt;

            return Extension;
        }

        /// <summary>
        /// Strips a trailing revision suffix made of "-" and three characters that int.Parse
        /// accepts. "part-003" with ".nc" gives "part.nc". For "part-abc", int.Parse throws a
        /// FormatException, which is caught, so the name is returned unchanged.
        /// </summary>
        public string FileNameBase
        {

            get
            {
                ParseFileName(out string FileNameWOExtension, out string Extension);
                try
                {
                    if (FileNameWOExtension.Length >= 4 && FileNameWOExtension[FileNameWOExtension.Length - 4] == '-')
                    {
                        int.Parse(FileNameWOExtension.Substring(FileNameWOExtension.Length - 3, 3));
                        return FileNameWOExtension.Substring(0, FileNameWOExtension.Length - 4) + Extension;
                    }
                }
                catch (FormatException) { }

                return FileNameWOExtension + Extension;
            }
        }

        /// <summary>
        /// Always starts from the unrevisioned base, so calling it on "part-003.nc" with revision 4
        /// gives "part-004.nc", not "part-003-004.nc". The revision is zero-padded to at least
        /// three digits.
        /// </summary>
        public string GetRevisionedFileName(int revision)
        {
            var file = FileNameBase;
            return $"{Path.GetFileNameWithoutExtension(file)}-{revision:000}{NCFileExtension(file)}";
        }
        /// <summary>
        /// True exactly when FileNameBase removed a revision suffix, because only then does it
        /// differ from FullFileName.
        /// </summary>
        public bool IsFileRevisioned
        {
            get
            {
                return FullFileName != FileNameBase;
            }
        }
        /// <summary>
        /// Empty when the object type cannot be resolved or has no extension. ParseFileName and
        /// NCFileExtension treat an empty value as "keep the name's own extension".
        /// </summary>
        private string DefFileExt
        {
            get
            {
                return (ncObjectType?.FileExtension ?? "") ;
            }
        }


        [DBFieldString]
        public string RelDir
        {
            get
            {
                return _RelDir;
            }
            set
            {
                _RelDir = value;
                OnPropertyChanged("RelDir");
            }
        }

        [DBFieldNullableLong(DefaultValue = null)]
        public int? ToolListNr
        {
            get
            {
                return _ToolListNr;
            }
            set
            {
                _ToolListNr = value;
                OnPropertyChanged("ToolListNr");
            }
        }
        public ToolListBase toolList
        {
            get
            {
                return GetForeignRelation(WTDP, ToolListNr, ref _toolList);
            }
        }

        /// <summary>
        /// Falls back to UNDEFINED when there is no object type. IsWZL, and through it every disk
        /// operation in this class, depends on this value.
        /// </summary>
        public INTERNAL_SERVER_TYPE InternalServerType
        {
            get
            {
                return (ncObjectType != null ? ncObjectType.InternalServerType : INTERNAL_SERVER_TYPE.UNDEFINED);
            }
        }
        public bool IsWZL
        {
            get
            {
                return (InternalServerType == INTERNAL_SERVER_TYPE.WZL);
            }
        }
        /// <summary>
        /// Ensures a non-empty RelDir ends with the platform directory separator, so GetFilePath
        /// can concatenate without checks. An empty or null RelDir gives "".
        /// </summary>
        public string RelDirSlashed
        {
            get
            {
                return ((RelDir ?? "").Length > 0 ? (RelDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? RelDir : RelDir + Path.DirectorySeparatorChar) : "");
            }
        }

        [DBFieldString]
        public string Comment
        {
            get
            {
                return _Comment;
            }
            set
            {
                _Comment = value;
                OnPropertyChanged("Comment");
            }
        }

        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? DateInserted
        {
            get
            {
                return _DateInserted;
            }
            set
            {
                _DateInserted = value;
                OnPropertyChanged("DateInserted");
            }
        }

        [DBFieldString]
        public string UserIDInserted
        {
            get
            {
                return _UserIDInserted;
            }
            set
            {
                _UserIDInserted = value;
                OnPropertyChanged("UserIDInserted");
            }
        }

        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? DateModified
        {
            get
            {
                return _DateModified;
            }
            set
            {
                _DateModified = value;
                OnPropertyChanged("DateModified");
            }
        }

        [DBFieldString]
        public string UserIDModified
        {
            get
            {
                return _UserIDModified;
            }
            set
            {
                _UserIDModified = value;
                OnPropertyChanged("UserIDModified");
            }
        }

        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? DateUsed
        {
            get
            {
                return _DateUsed;
            }
            set
            {
                _DateUsed = value;
                OnPropertyChanged("DateUsed");
            }
        }

        [DBFieldString]
        public string UserIDUsed
        {
            get
            {
                return _UserIDUsed;
            }
            set
            {
                _UserIDUsed = value;
                OnPropertyChanged("UserIDUsed");
            }
        }

        /// <summary>
        /// New records start at revision 1. UpdateRevisionNumber and Version still treat 0 as
        /// "before revision 1".
        /// </summary>
        [DBFieldInt(DefaultValue = 1)]
        public int Revision
        {
            get
            {
                return _Revision;
            }
            set
            {
                _Revision = value;
                OnPropertyChanged("Revision");
            }
        }

        /// <summary>
        /// A WTDP that is still null leaves the cache empty, so a later call retries the lookup.
        /// Without a data provider the result is "".
        /// </summary>
        public string DefaultFileDir
        {
            get { 
                if(_DefaultFileDir == null || _DefaultFileDir == "")
                {
                    if(WTDP != null)
                        _DefaultFileDir = GetDefaultFileDir(); 
                }
                return _DefaultFileDir ?? "";
            }
        }

        /// <summary>
        /// Plain concatenation of the base directory, the slashed relative directory and the name.
        /// The name is used exactly as passed, so callers pick either the current or the revisioned
        /// form.
        /// </summary>
        public string GetFilePath(string fileName)
        {
            return DefaultFileDir + RelDirSlashed + fileName;
        }

        public string FullFilePath
        {
            get
            {
                return GetFilePath(FullFileName);
            }
        }

        /// <summary>
        /// Looks up the machine path for this folder's machine and this object type. If none
        /// exists, the result is the bare directory separator. Otherwise a trailing separator is
        /// added when the path lacks one.
        /// </summary>
        private string GetDefaultFileDir()
        {
            NCMachinePath MainPath = NCMachinePath.GetMachinePathByMachineAndObjectType(WTDP, ncFolder.NCMachineNr, NCObjectTypeNr);
            return (MainPath == null ? Path.DirectorySeparatorChar.ToString() : MainPath.FilePath + (MainPath.FilePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? "" : Path.DirectorySeparatorChar.ToString()));
        }

        /// <summary>
        /// Dereferences ncObjectType without a null check, so Status, Version and IsWritable need a
        /// resolvable type.
        /// </summary>
        public bool OTRevisioned
        {
            get {
                return ncObjectType.EnableRCTool; 
            }
        }

        /// <summary>
        /// Gives the first letter, upper-cased, of the name of the last revision state. It is empty
        /// when the type does not use revision control.
        /// </summary>
        public string Status
        {
            get
            {
                return (OTRevisioned ? GetRevisionStateName(GetLastRevisionState()).Substring(0, 1).ToUpper() : "");
            }
        }
        
        /// <summary>
        /// Formats Revision as three digits and shows 0 or negative revisions as "001", so revision
        /// 7 displays as "007".
        /// </summary>
        public string Version
        {
            get
            {
                return (OTRevisioned ? (Revision > 0 ? Revision : 1).ToString("000") : "");
            }
        }

        /// <summary>
        /// WZL entries show the identifier of their tool list rather than a file name, since they
        /// have no file on disk.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return IsWZL ? toolList.Ident : FileName;
            }
        }

        /// <summary>
        /// DateTime.MinValue stands for "no file". CheckFileChanged therefore never reports a
        /// missing file as changed.
        /// </summary>
        public DateTime RealFileDate
        {
            get
            {
                return File.Exists(FullFilePath) ? File.GetLastWriteTime(FullFilePath) : DateTime.MinValue;
            }
        }

        /// <summary>
        /// Under revision control, both this file and its folder must be in the Edit state.
        /// Whatever the type, the user also needs the write verb, and then the result follows the
        /// licence flag.
        /// </summary>
        public bool IsWritable(bool UserHasWriteVerb, bool ProLicense)
        {
            bool editable = ncObjectType.EnableRCTool ? (RCState == RevisionStates.Edit && ncFolder.RCState == RevisionStates.Edit) : true;
            if (editable && UserHasWriteVerb)
                return ProLicense;
            else
                return false;
        }

        public NCObjectFile()
        {
        }

        public NCObjectFile(WTDataProvider wtdp, long activeNr)
            : base(wtdp, activeNr)
        {
            EntityName = "NCObjectFile";
            FileOperationsTrace = new OperationTrace();
        }

        public override string GetRevisionEntityFieldName()
        {
            return "NCObjectsFilesNr";
        }

        public override string GetRevisionEntityName()
        {
            return "NCObjectFile";
        }

        public override string GetRevisionEntityDescription()
        {
            if (ncFolder != null)
                return ncFolder.Name;
            else
                return "";
        }

        /// <summary>
        /// Builds a throwaway NCObjectFileRevision only to read its table name.
        /// </summary>
        public override string GetRevisionsTableName()
        {
            return new NCObjectFileRevision().GetTableName();
        }

        public override RevisionBase GetRevisionInstance(WTDataProvider wtdp, int nr)
        {
            return new NCObjectFileRevision(wtdp, nr);
        }

        public override bool HasCascaded()
        {
            return false;
        }

        /// <summary>
        /// HasCascaded returns false, so callers that check it first never reach this method.
        /// Calling it directly always throws.
        /// </summary>
        public override DbCommand GetCascadedCommand()
        {
            throw new WTEntityException("Error! NCObjectFile: the method must not be ever called!");
        }

        /// <summary>
        /// Keeps the current file and creates a copy under the next free revision number, then
        /// points FileName at the copy. Nothing is written to the database here, so the caller must
        /// persist the change.
        /// </summary>
        public void CopyFile()
        {
            log.Debug(string.Format("Copying the file {0}", FullFileName));
            if (IsWZL)
            {
                // WZL entries have no disk file, so only the counter advances.
                Revision += 1;
                return;
            }
            if (!File.Exists(GetFilePath(FullFileName)))
                throw new FileNotFoundException("File not found", GetFilePath(FullFileName));

            // The number is raised before the copy so that the target name does not yet exist,
            // since File.Copy without overwrite throws on an existing target.
            UpdateRevisionNumber(false);
            string sourceFile = GetFilePath(FullFileName);
            string targetFile = GetFilePath(GetRevisionedFileName(Revision));
            log.Debug("Performing file copy operation from {0} to {1}", sourceFile, targetFile);
            File.Copy(sourceFile, targetFile);
            FileOperationsTrace.Add("File '{0}' copied to '{1}'", sourceFile, targetFile);
            FileName = GetRevisionedFileName(Revision);
            FileOperationsTrace.Add("NCObjectFile: Filename changed to '{0}'", FileName);
            log.Debug("FileName updated, now is {0}", FileName);
        }

        /// <summary>
        /// Picks the lowest revision whose revisioned file is free, starting from the current
        /// revision or the one after it. For example, Revision 0 with tryWithCurrentRevisionToo
        /// true starts at 1, and if "part-001.nc" exists it moves to 2. Revision 3 with false
        /// starts at 4.
        /// </summary>
        private void UpdateRevisionNumber(bool tryWithCurrentRevisionToo)
        {
            int oldRevision = Revision;
            // Treats 0 as "not yet numbered", so the first revision handed out is never "-000".
            if (Revision == 0)
                Revision += 1;
            if (!tryWithCurrentRevisionToo)
                Revision += 1;
            while (File.Exists(GetFilePath(GetRevisionedFileName(Revision))))
                Revision += 1;

            FileOperationsTrace.Add("NCObjectFile: Revision changed from {0} to {1}", oldRevision, Revision);
            log.Debug(string.Format("Revision raised from {0} to {1}", oldRevision, Revision));
        }

        /// <summary>
        /// Renames the plain file to its revisioned name and saves the record. If the record is
        /// already revisioned, nothing happens.
        /// </summary>
        public void MakeFileRevisioned()
        {
            log.Debug("Requesting MakeFileRevisioned operation...");
            if (IsFileRevisioned)
            {
                log.Debug("   ...skipped as already revisioned");
                return;
            }
            // Passing true allows the current revision number to be reused when its file is free.
            UpdateRevisionNumber(true);
            FileName = GetRevisionedFileName(Revision);
            // FileName already carries the suffix here, but FileNameBase strips it, so this still
            // resolves to the original path.
            string baseFile = GetFilePath(FileNameBase);
            if (!IsWZL && File.Exists(baseFile))
            {
                string revisionedFile = GetFilePath(FullFileName);
                log.Debug(string.Format("Performing file move operation from {0} to {1}", baseFile, revisionedFile));
                File.Move(baseFile, revisionedFile);
                FileOperationsTrace.Add("File '{0}' moved to '{1}'", baseFile, revisionedFile);
            }
            else
                log.Debug(string.Format("   ...skipped as WZL={0} and {1} file {2}", IsWZL, baseFile, File.Exists(baseFile) ? "exists" : "doesn't exist"));
            DBUpdate();
        }

        /// <summary>
        /// Reverses MakeFileRevisioned. It moves the revisioned file back to the plain name and
        /// saves the record, while Revision keeps its value.
        /// </summary>
        public void MakeFileUnrevisioned()
        {
            log.Debug("Requesting MakeFileUnrevisioned operation");
            if (!IsFileRevisioned)
            {
                log.Debug("   ...skipped as already unrevisioned");
                return;
            }
            // The move is refused with WTOperationDeniedException when the plain file already
            // exists, so an existing file is never overwritten.
            string baseFile = GetFilePath(FileNameBase);
            if (!IsWZL && File.Exists(baseFile))
            {
                log.Debug(string.Format("   ...skipped as WZL={0} and {1} file {2}", IsWZL, baseFile, File.Exists(baseFile) ? "exists" : "doesn't exist"));
                throw new WTOperationDeniedException(string.Format("The target file {0} already exists", GetFilePath(FileNameBase)), FileNameBase);
            }
            string revisionedFile = GetFilePath(FullFileName);
            if (!IsWZL && File.Exists(revisionedFile))
            {
                log.Debug(string.Format("Performing file move operation from {0} to {1}", revisionedFile, baseFile));
                File.Move(revisionedFile, baseFile);
                FileOperationsTrace.Add("File '{0}' moved to '{1}'", revisionedFile, baseFile);
            }
            else
                log.Debug(string.Format("   ...skipped as WZL={0} and {1} file {2}", IsWZL, revisionedFile, File.Exists(revisionedFile) ? "exists" : "doesn't exist"));
            // The record is renamed even when no disk file was moved, for example for WZL entries
            // or a missing revisioned file.
            FileName = FileNameBase;
            FileOperationsTrace.Add("NCObjectFile: Filename changed to '{0}'", FileName);
            DBUpdate();
        }

        /// <summary>
        /// With rw true the attributes are reset to Normal, and with false the file becomes
        /// ReadOnly. Any exception is caught and only logged, so callers never see a failure.
        /// </summary>
        public void ChModFile(bool rw)
        {
            string filePath = GetFilePath(FullFileName);
            try
            {
                File.SetAttributes(filePath, rw ? FileAttributes.Normal : FileAttributes.ReadOnly);
                FileOperationsTrace.Add("File {0}: file mode changed from Normal to ReadOnly", filePath);
            }
            catch
            {
                log.Error("File {0}: attributes could not be changed", filePath);
            }
        }

        public override long DBInsert(out int affected)
        {
            return base.DBInsert(out affected);
        }

        /// <summary>
        /// Gives DateInserted and DateModified the same timestamp, then inserts the record through
        /// DBInsert.
        /// </summary>
        public void SwitchToNewEntity()
        {
            int affected = 0;
            log.Debug("Inserting/switching to a new record...");
            DateInserted = DateModified = DateTime.Now;
            DBInsert(out affected);
            log.Debug(string.Format("Succesfully inserted {0} record(s)", affected));
        }

        /// <summary>
        /// Compares the file's last write time on disk with BufferFileDate. If the disk file is
        /// newer and a message is given, a Yes/No box asks the user, with "&lt;1&gt;" replaced by
        /// the full path. Without a message the answer is Yes. If the file is not newer the answer
        /// is No.
        /// </summary>
        public DialogResult CheckFileChanged(string Message, DateTime BufferFileDate)
        {
            if (RealFileDate > BufferFileDate)
            {
                if (!string.IsNullOrEmpty(Message))
                    return MessageBox.Show(Message.Replace("<1>", FullFilePath), Application.ProductName, MessageBoxButtons.YesNo);
                return DialogResult.Yes;
            }
            return DialogResult.No;
        }

        /// <summary>
        /// Marks every record that points at the given file as modified by byUser.
        /// </summary>
        public static void SetAllModified(WTDataProvider wtdp, string withFileName, string byUser)
        {
            string user = byUser;
            DateTime fileDate = DateTime.Now;
            // The file's own write time is used when the file exists, and the current time
            // otherwise.
            if (File.Exists(withFileName))
                fileDate = File.GetLastWriteTime(withFileName);

            NCOFMultiUse files = new NCOFMultiUse(wtdp, withFileName);
            files.Load();
            foreach (NCObjectFile file in files)
            {
                file.DateModified = fileDate;
                file.UserIDModified = user;
                file.DBUpdate();
            }
        }

        /// <summary>
        /// Derives the default name from the folder according to the type's naming rule. An unknown
        /// rule clears the name.
        /// </summary>
        public void SetFileNameDefault()
        {
            switch (ncObjectType.FileNameType)
            {
                case FILENAME_TYPE.NCFName:
                    FileName = ncFolder.Name;
                    break;
                case FILENAME_TYPE.Autonum:
                    FileName = ncFolder.Nr.ToString();
                    break;
                case FILENAME_TYPE.NPMachine:
                    FileName = ncFolder.No.ToString();
                    break;
                default:
                    FileName = "";
                    break;
            }
        }
    }

    /// <summary>
    /// A list of formatted messages that serves as the ITraceble sink for file operations.
    /// </summary>
    public class OperationTrace : List<string>, ITraceble
    {
        private char separator = '\n';

       
        public void Init()
        {
            this.Clear(); ;
        }
        /// <summary>
        /// trace is passed to string.Format even when no arguments are given, so literal braces in
        /// it must be doubled.
        /// </summary>
        public void Add(string trace, params object[] args)
        {
            base.Add(string.Format(trace, args));
        }
        /// <summary>
        /// Ends every entry with the separator, so two entries "a" and "b" give "a\nb\n". An empty
        /// trace gives "".
        /// </summary>
        public string Text
        {
            get
            {
                string txt = "";
                foreach (string s in this)
                {
                    txt = txt + s + separator;
                }
                return txt; 
            }
        }
    }

    /// <summary>
    /// ParentId holds the folder number passed to the constructor, cast to int.
    /// </summary>
    public class NCObjectFiles : ForeignEntitiesList<NCObjectFile>
    {
        public NCObjectFiles(WTDataProvider wtdp, long NCFolderNr)
            : base(wtdp, (int)NCFolderNr)
        {
        }
        /// <summary>
        /// Selects the mapped fields plus the key column for rows of this folder, ordered by the
        /// key.
        /// </summary>
        protected override string GetQuery()
        {
            WTEntity obj = GetItemInstance();
            return string.Format(
                "SELECT {1}, {2} FROM {0} WHERE (NCFolderNr={3}) ORDER BY {4};",
                obj.TableName,
                obj.DBMeta.GetFieldsAsString("", false, false),
                obj.GetKeyName(),
                ParentId,
                obj.KeyName
                );
        }
        /// <summary>
        /// After the base removal, the rows of this folder are also deleted with a parameterised
        /// DELETE.
        /// </summary>
        public override void DBRemoveAll()
        {
            base.DBRemoveAll();
            WTDP.ExecuteNonQuery("DELETE FROM NCObjectsFiles WHERE NCFolderNr=@NCFolderNr;", new string[] { "NCFolderNr" }, new object[] { ParentId });
        }
    }

    /// <summary>
    /// Loads every record stored under a given full path, which may belong to several folders.
    /// </summary>
    public class NCOFMultiUse : EntitiesList<NCObjectFile>
    {
        string fullFileName;

        public NCOFMultiUse(WTDataProvider wtdp, string FullFileName)
            : base(wtdp)
        {
            fullFileName = FullFileName;
        }
        protected override string GetQuery()
        {
            return WTDP.GetQuery.S_NCOFMultiUse(fullFileName);
        }
        /// <summary>
        /// The provider query may return more rows than needed. Any record whose FullFilePath is
        /// not equal to the requested path, compared case-insensitively, is then removed. Computing
        /// FullFilePath may look up each record's default directory.
        /// </summary>
        public override void Load()
        {
            base.Load();
            RemoveAll(f => !f.FullFilePath.Equals(fullFileName, StringComparison.OrdinalIgnoreCase));
        }
    }


}
