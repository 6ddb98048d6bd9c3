// Stand-in for the DAO engine of the DAO COM interop (DAO.DBEngine, DAO.DBEngineClass): opens a database file,
// which is a SQLite file in this world (.mde/.mdb), through Mono.Data.Sqlite. Only the members the code calls.
namespace DAO
{
	public interface DBEngine
	{
		/// <summary>Jet workgroup file and default login; SQLite has no workgroup security, so they are only kept.</summary>
		string SystemDB { get; set; }
		string DefaultUser { get; set; }
		string DefaultPassword { get; set; }

		Database OpenDatabase(string Name);
	}

	public class DBEngineClass : DBEngine
	{
		public string SystemDB { get; set; }
		public string DefaultUser { get; set; }
		public string DefaultPassword { get; set; }

		public Database OpenDatabase(string Name)
		{
			return new Database(Name);
		}
	}
}
