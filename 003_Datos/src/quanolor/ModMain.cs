using System;
using System.IO;
using Microsoft.Win32;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Datos.Tests")]

namespace quanolor
{
	/// <summary>
	/// Start of quanolor: <c>quanolor TOOLNR [geo|dxf] [WT folder]</c>. Reads the tool's parts from LanriNor.mde in
	/// the WT folder (registry WTAppPath unless given) and writes its outline there as TOOLNR.geo or TOOLNR.dxf.
	/// </summary>
	internal static class ModMain
	{
		/// <summary>
		/// Step CreateShape has reached; an error reports it.
		/// </summary>
		public static int errorval;
		public static OutType ShapeOutType;
		private static string WTAppPath;
		private static DAO.Database dbWtdata;

		[STAThread]
		internal static int Main(string[] args)
		{
			if (args.Length == 0)
			{
				Console.Error.WriteLine("usage: quanolor TOOLNR [geo|dxf] [WT folder]");
				return 1;
			}
			try
			{
				errorval = 0;
				int toolId = int.Parse(args[0]);
				ShapeOutType = args.Length > 1 ? (OutType)Enum.Parse(typeof(OutType), args[1], true) : OutType.dxf;
				WTAppPath = args.Length > 2 ? args[2] : Convert.ToString(Registry.GetValue("HKEY_CURRENT_USER\\Software\\Datos\\LanriNor", "WTAppPath", ""));
				dbWtdata = new DAO.DBEngineClass().OpenDatabase(Path.Combine(WTAppPath, "LanriNor.mde"));
				ModCatPart.CreateShape(toolId);
				return 0;
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("quanolor: error " + errorval + ": " + ex.Message);
				return 2;
			}
		}

		/// <summary>
		/// Opens a snapshot of the rows of sql on the database.
		/// </summary>
		internal static DAO.Recordset SelectRecordset(string sql)
		{
			return dbWtdata.OpenRecordset(sql, DAO.RecordsetTypeEnum.dbOpenSnapshot, DAO.RecordsetOptionEnum.dbSeeChanges);
		}

		/// <summary>
		/// File the outline of the tool goes to: TOOLNR.geo or TOOLNR.dxf in the WT folder.
		/// </summary>
		internal static string ExportFilePath(int toolId)
		{
			return Path.Combine(WTAppPath, toolId + "." + ShapeOutType);
		}
	}
}
