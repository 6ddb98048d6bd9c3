/*
 * Represents one NC program file record and the file it stands for on disk. The disk path is built
 * from the machine path configured for the folder's machine and the object type, plus RelDir and
 * the file name. Revisioned files carry a "-NNN" suffix before the extension. CopyFile,
 * MakeFileRevisioned and MakeFileUnrevisioned rename, copy or move the real file and keep FileName
 * and Revision in step with it. Each file operation is recorded in FileOperationsTrace and in the
 * log.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;
using Datos.ZendaVia.Tools;


namespace Datos.ZendaVia.WTEntities
{
	[DBTable("NCObjectsFiles", KeyName="Nr")]
	[ComVisible(false)]
    public class NCObjectFile : RevisionedEntity
    {
		private static readonly Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		[DBFieldInt]
		public int NCFolderNr { get; set; }

		public ITraceble FileOperationsTrace;

		private NCFolder _ncFolder;
		public NCFolder ncFolder
		{
			get
			{
				return GetForeignRelation<NCFolder>(WTDP, NCFolderNr, ref _ncFolder);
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
		public int NCObjectTypeNr { get; set; }

		private NCObjectTypeBase _ncObjectType;
		public NCObjectTypeBase ncObjectType
		{
			get
			{
				return GetForeignRelation<NCObjectTypeBase>(WTDP, NCObjectTypeNr, ref _ncObjectType);
			}
			set
			{
				_ncObjectType = value;
			}
		}

		public String NCObjectTypeCaption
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
		public string FileName { get; set; }

		/// <summary>
		/// When the object type has a default extension that differs from FileName's own, the whole
		/// FileName is treated as the stem and the default extension is appended. Example: default
		/// "nc" and FileName "part.001" give "part.001" and ".nc". FileName "part.NC" gives "part"
		/// and ".NC".
		/// </summary>
		public void ParseFileName(out string FileNameWOExtension, out string Extension)
		{
			Extension = Path.GetExtension(FileName);
			if (DefFileExt.Length > 0)
			{
				if (!DefFileExt.Equals(Extension.TrimStart('.'), StringComparison.OrdinalIgnoreCase) && !DefFileExt.Equals(Extension, StringComparison.OrdinalIgnoreCase))
				{
					Extension = DefFileExt.StartsWith(".") ? DefFileExt : "." + DefFileExt;
					FileNameWOExtension = FileName;
					return;
				}
			}
			FileNameWOExtension = Path.GetFileNameWithoutExtension(FileName);
		}

		public string FullFileName
		{
			get
			{
				string f, e;
				ParseFileName(out f, out e);
				return f + e;
			}
		}

		/// <summary>
		/// Falls back to the type's default extension only when the name has none.
		/// </summary>
		private string NCFileExtension(string _NCFileName)
		{
			string ncFileExtension = Path.GetExtension(_NCFileName);
			if (ncFileExtension == "" & DefFileExt != "")
				ncFileExtension = "." + DefFileExt;
			return ncFileExtension;
		}

		public string FileNameBase
		{
			// Strips a trailing "-NNN" revision suffix from the stem when the three characters
			// parse as a number. For example, "part-007" with ".nc" becomes "part.nc", while
			// "part-abc" is kept unchanged.
			get
			{
				string f, e;
				ParseFileName(out f, out e);
				{
					try
					{
						if (f.Length >= 4 && f[f.Length - 4] == '-')
						{
							Convert.ToInt32(f.Substring(f.Length  - 3, 3));
							return f.Substring(0, f.Length - 4) + e;
						}
					}
					catch (FormatException)
					{
					}
					return f + e;
				}
			}
		}

		/// <summary>
		/// Builds on the unrevisioned base name and pads the revision to at least three digits. For
		/// example, "part.nc" at revision 7 gives "part-007.nc".
		/// </summary>
		public string GetRevisionedFileName(int revision)
		{
			string fn = FileNameBase;
			string fnext = NCFileExtension(fn);
			return String.Format("{0}-{1:000}{2}", 
				Path.GetFileNameWithoutExtension(fn), revision, fnext);			
		}

		/// <summary>
		/// True exactly when FileNameBase removed a "-NNN" suffix.
		/// </summary>
		public Boolean IsFileRevisioned { get { return FullFileName != FileNameBase; } }

		private string DefFileExt
		{
			get { return ncObjectType == null ? "" : ncObjectType.FileExtension??""; }
		}

		[DBFieldString]
		public String RelDir { get; set; }

		[DBFieldNullableLong()]
		public int? ToolListNr { get; set; }
		private ToolListBase _toolList;
		public ToolListBase toolList
		{
			get { return GetForeignRelation<ToolListBase>(WTDP, ToolListNr, ref _toolList); }
		}

		public INTERNAL_SERVER_TYPE InternalServerType
		{
			get
			{
				if (ncObjectType != null)
					return ncObjectType.InternalServerType;
				else
					return INTERNAL_SERVER_TYPE.UNDEFINED;
			}
		}

		public bool IsWZL
		{
			get
			{
				return InternalServerType == INTERNAL_SERVER_TYPE.WZL;
			}
		}

		/// <summary>
		/// Adds a trailing separator only to a non-empty RelDir, so an empty RelDir adds nothing to
		/// the path.
		/// </summary>
		public String RelDirSlashed
		{
			get
			{
				String t = RelDir ?? "";
				if (t.Length > 0 && !t.EndsWith("" + Path.DirectorySeparatorChar))
					return RelDir + Path.DirectorySeparatorChar;
				else
					return t;
			}
		}

		[DBFieldString]
		public string Comment { get; set; }

		[DBFieldDateTime()]
		public DateTime? DateInserted { get; set; }

		[DBFieldString]
		public string UserIDInserted { get; set; }

		[DBFieldDateTime()]
		public DateTime? DateModified { get; set; }

		[DBFieldString]
		public string UserIDModified { get; set; }

		[DBFieldDateTime()]
		public DateTime? DateUsed { get; set; }

		[DBFieldString]
		public string UserIDUsed { get; set; }

		/// <summary>
		/// Current revision number.
		/// </summary>
		[DBFieldInt(DefaultValue = 1)]
		public int Revision { get; set; }

		private string _DefaultFileDir;
		public String DefaultFileDir
		{
			get
			{
				// The directory is cached once it is non-empty. It is looked up again while it is
				// empty and a provider exists.
				if (string.IsNullOrEmpty(_DefaultFileDir) && WTDP != null)
					_DefaultFileDir = GetDefaultFileDir();
				return _DefaultFileDir ?? "";
			}
		}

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


		private string GetDefaultFileDir()
		{
			// Without a matching machine path, the directory is a lone separator. Otherwise a
			// trailing separator is ensured. For example, "D:\NC" with RelDir "Mill" and "p.nc"
			// gives "D:\NC\Mill\p.nc".
			NCMachinePath ncmp = NCMachinePath.GetMachinePathByMachineAndObjectType(WTDP, ncFolder.NCMachineNr, NCObjectTypeNr);
			if (ncmp == null)
				return "" + Path.DirectorySeparatorChar;
			else
				return ncmp.FilePath + (ncmp.FilePath.EndsWith("" + Path.DirectorySeparatorChar) ? "" : "" + Path.DirectorySeparatorChar);
		}

		public bool OTRevisioned
		{
			get { return ncObjectType.EnableRCTool; }
		}

		public string Status
		{
			get
			{
				if (OTRevisioned)
				{
					// Shows only the upper-cased first letter of the last revision state's name.
					return GetRevisionStateName(GetLastRevisionState())[0].ToString().ToUpper();
				}
				else 
					return "";
			}
		}
		public string Version
		{
			get
			{
				// Always three digits; a Revision of 0 or less is shown as "001".
				if (OTRevisioned)
					return (Revision > 0 ? Revision : 1).ToString("000");
				else 
					return "";
			}
		}

		public string DisplayName
		{
			get
			{
				// WZL files are shown by their tool list identifier instead of the file name.
				return IsWZL ? toolList.Ident : FileName;
			}
		}

		public DateTime RealFileDate
		{
			get
			{
				// DateTime.MinValue for a missing file, so CheckFileChanged then reports no
				// change.
				return File.Exists(FullFilePath) ? File.GetLastWriteTime(FullFilePath) : DateTime.MinValue;
			}
		}

		public bool IsWritable(bool UserHasWriteVerb, bool ProLicense)
		{
			// With revision control on for the type, both this file and its folder must be in Edit
			// state. Write permission and the license are required in every case.
			Boolean bRevisionStateOK = 
				!ncObjectType.EnableRCTool || 
				RCState == RevisionStates.Edit && ncFolder.RCState == RevisionStates.Edit;
			return (bRevisionStateOK && UserHasWriteVerb) && ProLicense;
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

		#region methods of class RevisionedEntity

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
			return (ncFolder != null) ? ncFolder.Name : "";
		}

		public override string GetRevisionsTableName()
		{
			return (new NCObjectFileRevision()).GetTableName();
		}

		/// <summary>
		/// Revision records are tied to this entity through the NCObjectsFilesNr field.
		/// </summary>
		public override RevisionBase GetRevisionInstance(WTDataProvider wtdp, int nr)
		{
			return new NCObjectFileRevision(wtdp, nr);
		}

		#endregion

		public override bool HasCascaded()
		{
			return false;
		}

		/// <summary>
		/// Throws unconditionally; HasCascaded reports false for this entity.
		/// </summary>
		public override OleDbCommand GetCascadedCommand()
        {
            throw new WTEntityException("Error! NCObjectFile: the method " +
                "must not be ever called!");
        }

		public void CopyFile()
		{
			log.Debug(string.Format("Copying the file {0}", FullFileName));

			// WZL entries have no file on disk, so only the revision counter advances.
			if (IsWZL)
			{
				Revision++;
				return;
			}

			if (!File.Exists(GetFilePath(FullFileName)))
				throw new FileNotFoundException("File not found", GetFilePath(FullFileName));
			// Picks the next revision whose file does not exist yet, so File.Copy never meets an
			// existing target. Example: FileName "part-002.nc" at Revision 2 with part-003 free is
			// copied to "part-003.nc". FileName then points at that copy. The record itself is not
			// saved here.
			UpdateRevisionNumber(false);
			string fileNameFull = GetFilePath(FullFileName);
			string fileToCopy = GetFilePath(GetRevisionedFileName(Revision));
			log.Debug("Performing file copy operation from {0} to {1}", fileNameFull, fileToCopy);
			File.Copy(fileNameFull, fileToCopy);
			FileOperationsTrace.Add("File '{0}' copied to '{1}'", fileNameFull, fileToCopy);
			FileName = GetRevisionedFileName(Revision);
			FileOperationsTrace.Add("NCObjectFile: Filename changed to '{0}'", FileName);
			log.Debug("FileName updated, now is {0}", FileName);
		}

		/// <summary>
		/// Revision 0 is first raised to 1. The loop then advances until no file with that revision
		/// exists. With tryWithCurrentRevisionToo, the current number is tested before any
		/// increment. Example: at Revision 1 with part-001 absent it stays 1, while without the
		/// flag and with part-002 present it ends at 3.
		/// </summary>
		private void UpdateRevisionNumber(bool tryWithCurrentRevisionToo)
		{
			int oldRev = Revision;
			while (Revision == 0)
			{
				// Revision = 0 means that any revision was never raised and
				// the next revision number is -001
				Revision++;
			}
			do
			{
				if (!tryWithCurrentRevisionToo)
					Revision++;
				tryWithCurrentRevisionToo = false;
			} while (File.Exists(GetFilePath(GetRevisionedFileName(Revision))));
			FileOperationsTrace.Add("NCObjectFile: Revision changed from {0} to {1}", 
				oldRev, Revision);
			log.Debug("Revision raised from {0} to {1}", oldRev, Revision);
		}

		public void MakeFileRevisioned()
		{
			log.Debug("Requesting MakeFileRevisioned operation...");

			if (IsFileRevisioned)
			{
				log.Debug("   ...skipped as already revisioned");
				return;
			}

			// The current revision may be reused here, since the base file is about to be renamed
			// rather than copied.
			UpdateRevisionNumber(true);
			FileName = GetRevisionedFileName(Revision);

			// FileName has already been switched, so FileNameBase now strips the new suffix and
			// yields the original unrevisioned path.
			string oldFileName = GetFilePath(FileNameBase);

			if (IsWZL || !File.Exists(oldFileName))
				log.Debug("   ...skipped as WZL={0} and {1} file {2}", IsWZL, oldFileName, File.Exists(oldFileName) ? "exists" : "doesn't exist");				
			else 
			{
                string newFileName = GetFilePath(FullFileName);

                log.Debug("Performing file move operation from {0} to {1}", oldFileName, newFileName);
                File.Move(oldFileName, newFileName);

                FileOperationsTrace.Add("File '{0}' moved to '{1}'", oldFileName, 
					newFileName);
			}
			// The record is saved whether or not a file was moved.
			DBUpdate();
		}

		public void MakeFileUnrevisioned()
		{
			log.Debug("Requesting MakeFileUnrevisioned operation");

			if (!IsFileRevisioned)
			{
				log.Debug("   ...skipped as already unrevisioned");
				return;
			}

			string oldFileName, newFileName;
			oldFileName = GetFilePath(FileNameBase);

			// Refuses to overwrite an existing unrevisioned file with the revisioned one.
			if (!IsWZL && File.Exists(oldFileName))
			{
				log.Debug("   ...skipped as WZL={0} and {1} file {2}", IsWZL, oldFileName, File.Exists(oldFileName) ? "exists" : "doesn't exist");
				throw new WTOperationDeniedException(string.Format(
					"The target file {0} already exists", 
					GetFilePath(FileNameBase)), FileNameBase);
			}

			newFileName = GetFilePath(FullFileName);
			if (IsWZL || !File.Exists(newFileName))
				log.Debug("   ...skipped as WZL={0} and {1} file {2}", IsWZL, newFileName, File.Exists(newFileName) ? "exists" : "doesn't exist");
			else
			{
				log.Debug("Performing file move operation from {0} to {1}", newFileName, oldFileName);
				File.Move(newFileName, oldFileName);
				FileOperationsTrace.Add("File '{0}' moved to '{1}'", 
					newFileName, oldFileName);
			}
			// FileNameBase is read while FileName still has its suffix, so this drops the "-NNN"
			// part.
			FileName = FileNameBase;            
			FileOperationsTrace.Add("NCObjectFile: Filename changed to '{0}'", 
				FileName);
			DBUpdate();
		}

		public void ChModFile(bool rw)
		{
			string fileName = GetFilePath(FullFileName);
            File.SetAttributes(fileName, 
				rw ? FileAttributes.Normal : FileAttributes.ReadOnly);

			FileOperationsTrace.Add(
				"File {0}: file mode changed from Normal to ReadOnly", fileName);
		}


        /// <summary>
        /// The base return value is discarded, and callers always get 0.
        /// </summary>
        public override long DBInsert(out int affected)
        {
			base.DBInsert(out affected);
			return 0;
		}

		/// <summary>
		/// Inserts a new NCObjectFile with all specifications from this instance.
		/// This should always be called after a change took place in the properties
		/// Nr or NCObjectTypeNr
		/// </summary>
		public void SwitchToNewEntity()
		{
			int affected = 0;
			log.Debug("Inserting/switching to a new record...");
            // Both timestamps are set to the same moment for the new record.
            DateInserted = DateModified = DateTime.Now;
			DBInsert(out affected);
			log.Debug("Succesfully inserted {0} record(s)", affected);
		}

		public DialogResult CheckFileChanged(string Message, DateTime BufferFileDate)
		{
			// Only a disk file newer than the buffered date counts as changed. With a message the
			// user confirms via Yes/No, with "<1>" replaced by the full path. Without one the
			// answer is Yes, and an unchanged file gives No.
			if (RealFileDate > BufferFileDate)
			{
				if (!string.IsNullOrEmpty(Message))
	                return MessageBox.Show(Message.Replace("<1>", FullFilePath), Application.ProductName
    	                , MessageBoxButtons.YesNo);
				else
					return DialogResult.Yes;
			}
			return DialogResult.No;
		}

		/// <summary>
		/// The modification date comes from the file's last write time, or the current time if the
		/// file is missing. That date and the user are stamped on every record that resolves to
		/// this exact path.
		/// </summary>
		public static void SetAllModified(WTDataProvider wtdp, string withFileName, string byUser)
		{
			string fn = Path.GetFileName(withFileName);
			string modifiedUser = byUser;
			DateTime fileDate = DateTime.Now;
			if (File.Exists(withFileName))
				fileDate = File.GetLastWriteTime(withFileName);
			NCOFMultiUse filesWithPath = new NCOFMultiUse(wtdp, withFileName);

			filesWithPath.Load();
			foreach (NCObjectFile of in filesWithPath)
			{
				of.DateModified = fileDate;
				of.UserIDModified = modifiedUser;
				of.DBUpdate();
			}				
		}

		public void SetFileNameDefault()
		{
			// Derives the name from the folder's name, internal key or number depending on the
			// type. Any other type clears FileName.
			switch (ncObjectType.FileNameType)
			{
			case FILENAME_TYPE.ID:
				FileName = ncFolder.Name;
				break;
			case FILENAME_TYPE.INTERNAL_KEY:
				FileName = "" + ncFolder.Nr;
				break;
			case FILENAME_TYPE.NUMBER:
				FileName = "" + ncFolder.No;
				break;
			default:
				FileName = "";
				break;
			}
		}
    }

}
