// Stand-in for DAO.Database of the DAO COM interop: an open SQLite file (Mono.Data.Sqlite). Only the members the code calls.
using System.IO;
using Mono.Data.Sqlite;

namespace DAO
{
	public class Database
	{
		internal readonly SqliteConnection Connection;

		/// <summary>Opens an existing file (a missing one is an error, as with Jet); backslash paths are taken as they are written.</summary>
		internal Database(string name)
		{
			Connection = new SqliteConnection("Data Source=" + name.Replace('\\', Path.DirectorySeparatorChar) + ";FailIfMissing=True");
			Connection.Open();
		}

		/// <summary>Dynaset and snapshot alike: the rows are read at once; a dynaset writes back through Edit/AddNew/Update.</summary>
		public Recordset OpenRecordset(string Name, RecordsetTypeEnum Type, RecordsetOptionEnum Options)
		{
			return new Recordset(Connection, Name);
		}
	}
}
