/*
 * Finds every NCObjectFile record whose resolved full path equals a given file path. GetQuery
 * narrows candidates by file name in SQL. Load then keeps only the records whose FullFilePath
 * matches case-insensitively.
 */
using System.IO;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{

	[ComVisible(false)]
    public class NCOFMultiUse : EntitiesList<NCObjectFile>
    {
		private string fullFileName;
		public NCOFMultiUse(WTDataProvider wtdp, string FullFileName)
            : base(wtdp)
        {
			fullFileName = FullFileName;
        }

		/// <summary>
		/// Doubles single quotes so names containing an apostrophe stay inside the SQL string
		/// literals.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		protected override string GetQuery()
		{
			// The inner joins keep only files whose object type, folder and machine path records
			// exist. A row matches either on its whole FileName, or on FileName as the stem
			// together with FileExtension, which is normalized to a leading dot. For example,
			// "x\part-001.nc" matches FileName 'part-001.nc', or 'part-001' with extension 'nc' or
			// '.nc'.
			return
			@"SELECT NCObjectsFiles.* FROM
				(  (  
						NCObjectsFiles 
						INNER JOIN
							NCObjectTypes 
							ON NCObjectTypes.Nr = NCObjectsFiles.NCObjectTypeNr
					) 
					INNER JOIN
						NCFolders
						ON NCFolders.Nr = NCObjectsFiles.NCFolderNr 
				) 
				INNER JOIN
					NCMachinePath
					ON 
						NCMachinePath.NCObjectTypeNr = NCObjectTypes.Nr
					AND 
						NCMachinePath.NCMachineNr = NCFolders.NCMachineNr
					
			WHERE FileName = '{0}'
			OR (FileName = '{1}' AND 
				IIF(Left(FileExtension,1) = '.', FileExtension, '.' & FileExtension) = '{2}')"
				.FormatWith(EscapeSql(Path.GetFileName(fullFileName)),
				EscapeSql(Path.GetFileNameWithoutExtension(fullFileName)), EscapeSql(Path.GetExtension(fullFileName)));
		}

		public override void Load()
		{
			base.Load();
			// The SQL match ignores directories, so records in other folders are removed here by
			// comparing full paths.
			RemoveAll(f => !f.FullFilePath.Equals(fullFileName, System.StringComparison.OrdinalIgnoreCase));
		}
    }
}
