// Stand-in for the Jet database engine (msjet40) under the OLE DB provider Microsoft.Jet.OLEDB.4.0, ADO and ADOX:
// a .mdb/.mde/.cat/.pri file is a SQLite file (Mono.Data.Sqlite). Opening follows Jet's rules (file must exist, workgroup
// account), table links are kept as Jet keeps them (rows of MSysObjects), and the Jet SQL goes through JetSql.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace ADODB
{
	/// <summary>An error raised where Jet raises one, with Jet's HRESULT.</summary>
	public class JetException : Exception
	{
		public const int E_FAIL = -2147467259, DB_SEC_E_AUTH_FAILED = -2147217843, DB_E_PARAMNOTOPTIONAL = -2147217904;
		public int ErrorCode { get; }
		public JetException(string message, int errorCode, Exception inner = null) : base(message, inner) { ErrorCode = errorCode; }
	}

	/// <summary>One open Jet database: its SQLite connection and the files its links point to (ATTACHed).</summary>
	public sealed class JetDatabase : IDisposable
	{
		public const int LinkType = 6, OdbcLinkType = 4;   // MSysObjects.Type of a Jet link and of an ODBC link
		public readonly SqliteConnection Sqlite;
		public readonly string FileName;
		readonly Dictionary<string, string> attached = new Dictionary<string, string>();
		Dictionary<string, string[]> links = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

		JetDatabase(string file)
		{
			FileName = file;
			Sqlite = OpenSqlite(file);
		}

		/// <summary>Backslash paths (as written on Windows) name the same file here.</summary>
		public static string FilePath(string dataSource) =>
			Path.DirectorySeparatorChar == '/' ? (dataSource ?? "").Trim().Trim('"', '\'').Replace('\\', '/') : dataSource ?? "";

		static string Get(DbConnectionStringBuilder cs, string key) => cs.TryGetValue(key, out object v) ? Convert.ToString(v) : "";

		/// <summary>Opens the file named by "Data Source" as the account "User ID"/"Password" (or userId/password when given).</summary>
		public static JetDatabase Open(string connectionString, string userId = null, string password = null)
		{
			var cs = new DbConnectionStringBuilder { ConnectionString = connectionString ?? "" };
			string file = FilePath(Get(cs, "Data Source"));
			if (file.Length == 0 || !File.Exists(file))
				throw new JetException($"Could not find file '{file}'.", JetException.E_FAIL);
			CheckAccount(Get(cs, "Jet OLEDB:System Database"), string.IsNullOrEmpty(userId) ? Get(cs, "User ID") : userId,
				string.IsNullOrEmpty(userId) ? Get(cs, "Password") : password ?? "");
			return new JetDatabase(file);
		}

		/// <summary>
		/// Jet's workgroup: without a system database only Admin with no password exists; a named system database must
		/// exist, and its MSysAccounts(Name, Password), when it has one, lists the accounts.
		/// </summary>
		static void CheckAccount(string systemDb, string user, string password)
		{
			user = user.Length == 0 ? "Admin" : user;
			object stored = string.Equals(user, "Admin", StringComparison.OrdinalIgnoreCase) ? "" : null;
			if (systemDb.Length > 0) {
				systemDb = FilePath(systemDb);
				if (!File.Exists(systemDb))
					throw new JetException("Cannot start your application. The workgroup information file is missing or opened exclusively by another user.", JetException.E_FAIL);
				using (var c = OpenSqlite(systemDb))
					if (HasTable(c, "MSysAccounts"))
						using (var cmd = new SqliteCommand("SELECT IFNULL(Password, '') FROM MSysAccounts WHERE Name = ?", c)) {
							cmd.Parameters.Add(new SqliteParameter { Value = user });
							stored = cmd.ExecuteScalar();
						}
			}
			if (!Equals(stored, password))
				throw new JetException("Not a valid account name or password.", JetException.DB_SEC_E_AUTH_FAILED);
		}

		static SqliteConnection OpenSqlite(string file)
		{
			JetSql.RegisterFunctions();
			var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, FailIfMissing = true }.ToString());
			try {
				c.Open();
				HasTable(c, "MSysObjects");   // reads the file's header: anything but a SQLite file fails here
				return c;
			}
			catch (SqliteException e) {
				c.Dispose();
				throw new JetException($"Unrecognized database format '{file}'.", JetException.E_FAIL, e);
			}
		}

		/// <summary>A new empty database (ADOX Catalog.Create); an existing file is an error.</summary>
		public static void Create(string file)
		{
			file = FilePath(file);
			if (File.Exists(file)) throw new JetException("Database already exists.", -2147217897);
			SqliteConnection.CreateFile(file);
			using (var db = new JetDatabase(file)) db.CreateLinkTable();
		}

		static bool HasTable(SqliteConnection c, string name)
		{
			using (var cmd = new SqliteCommand("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = ?", c)) {
				cmd.Parameters.Add(new SqliteParameter { Value = name });
				return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
			}
		}

		/// <summary>A command for Jet SQL: translated, links resolved, the first parameter values bound to its markers in order.</summary>
		public SqliteCommand Command(string jetSql, IList<object> values, SqliteTransaction transaction = null)
		{
			RefreshLinks();
			string sql = JetSql.Translate(jetSql ?? "", LinkTarget, out List<int> markers);
			if (markers.Any(k => k >= values.Count))
				throw new JetException("No value given for one or more required parameters.", JetException.DB_E_PARAMNOTOPTIONAL);
			var cmd = new SqliteCommand(sql, Sqlite, transaction);
			foreach (int k in markers) cmd.Parameters.Add(new SqliteParameter { Value = values[k] ?? DBNull.Value });
			return cmd;
		}

		/// <summary>Jet knows no 64-bit integers: SQLite's integers come back as Int32 (Jet's Long) where they fit.</summary>
		public static object JetValue(object v) => v is long l && l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : v;
		public static Type JetType(Type t) => t == typeof(long) ? typeof(int) : t;

		#region Links (MSysObjects rows, as Jet keeps them)
		void CreateLinkTable() => Exec("CREATE TABLE IF NOT EXISTS MSysObjects (Name TEXT PRIMARY KEY, Type INT, [Database] TEXT, ForeignName TEXT, Connect TEXT)");

		void Exec(string sql, params object[] values)
		{
			using (var cmd = new SqliteCommand(sql, Sqlite)) {
				foreach (object v in values) cmd.Parameters.Add(new SqliteParameter { Value = v ?? DBNull.Value });
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>Link name -> { Type, Database, ForeignName, Connect }.</summary>
		public Dictionary<string, string[]> Links()
		{
			var res = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
			if (!HasTable(Sqlite, "MSysObjects")) return res;
			using (var cmd = new SqliteCommand("SELECT Name, Type, [Database], ForeignName, Connect FROM MSysObjects WHERE Type IN (4, 6)", Sqlite))
			using (var r = cmd.ExecuteReader())
				while (r.Read())
					res[r.GetString(0)] = new[] { Convert.ToString(r[1]), Convert.ToString(r[2]), Convert.ToString(r[3]), Convert.ToString(r[4]) };
			return res;
		}

		public void AddLink(string name, string database, string foreignName, string connect)
		{
			CreateLinkTable();
			Exec("INSERT INTO MSysObjects (Name, Type, [Database], ForeignName, Connect) VALUES (?, ?, ?, ?, ?)",
				name, string.IsNullOrEmpty(database) ? OdbcLinkType : LinkType, database ?? "", foreignName, connect ?? "");
		}

		/// <summary>Drops a table, or removes a link (the linked table stays).</summary>
		public void DeleteTable(string name)
		{
			if (Links().ContainsKey(name)) Exec("DELETE FROM MSysObjects WHERE Name = ?", name);
			else Exec("DROP TABLE " + Quote(name));
		}

		public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

		/// <summary>
		/// Each linked file is ATTACHed once; a link name then stands for alias."ForeignName" in the SQL. SQLite attaches
		/// no file inside a transaction, so this runs before each command and before BEGIN.
		/// </summary>
		public void RefreshLinks()
		{
			var map = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
			foreach (var l in Links()) {
				string file = FilePath(l.Value[1]);
				if (l.Value[0] != LinkType.ToString() || !File.Exists(file)) continue;
				string full = Path.GetFullPath(file), alias;
				if (full == Path.GetFullPath(FileName)) alias = "main";
				else if (!attached.TryGetValue(full, out alias)) {
					alias = "jetlink" + attached.Count;
					Exec("ATTACH DATABASE ? AS " + alias, full);
					attached[full] = alias;
				}
				map[l.Key] = new[] { alias, l.Value[2] };
			}
			links = map;
		}

		string LinkTarget(string name) => links.TryGetValue(name, out string[] t) ? t[0] + "." + Quote(t[1]) : null;
		#endregion

		#region Catalogue (OleDb schema rowsets, ADOX tables and columns)
		static DataTable NewTable(params string[] columns)
		{
			var dt = new DataTable();
			foreach (string c in columns) {
				string[] nt = c.Split(':');
				dt.Columns.Add(nt[0], nt.Length > 1 ? Type.GetType("System." + nt[1]) : typeof(string));
			}
			return dt;
		}

		static bool Matches(object[] restrictions, int i, object value) =>
			restrictions == null || restrictions.Length <= i || restrictions[i] == null
			|| string.Equals(Convert.ToString(restrictions[i]), Convert.ToString(value), StringComparison.OrdinalIgnoreCase);

		/// <summary>Jet's TABLES rowset: TABLE, VIEW, SYSTEM TABLE (MSys*), LINK, PASS-THROUGH; restrictions catalog, schema, name, type.</summary>
		public DataTable Tables(object[] restrictions = null)
		{
			var dt = NewTable("TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE");
			var rows = new List<string[]>();
			using (var cmd = new SqliteCommand("SELECT name, type FROM sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite%' ORDER BY name", Sqlite))
			using (var r = cmd.ExecuteReader())
				while (r.Read())
					rows.Add(new[] { r.GetString(0), r.GetString(1) == "view" ? "VIEW" : r.GetString(0).StartsWith("MSys") ? "SYSTEM TABLE" : "TABLE" });
			foreach (var l in Links()) rows.Add(new[] { l.Key, l.Value[0] == LinkType.ToString() ? "LINK" : "PASS-THROUGH" });
			foreach (var row in rows)
				if (Matches(restrictions, 2, row[0]) && Matches(restrictions, 3, row[1]))
					dt.Rows.Add(null, null, row[0], row[1]);
			return dt;
		}

		/// <summary>The schema (main or a link's alias) and real name of a table or link.</summary>
		public string[] Locate(string table)
		{
			RefreshLinks();
			return links.TryGetValue(table, out string[] t) ? t : new[] { "main", table };
		}

		/// <summary>Jet's COLUMNS rowset (restrictions catalog, schema, table, column); DATA_TYPE is the OleDbType number.</summary>
		public DataTable Columns(object[] restrictions = null)
		{
			var dt = NewTable("TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME", "ORDINAL_POSITION:Int64", "COLUMN_HASDEFAULT:Boolean",
				"COLUMN_DEFAULT", "IS_NULLABLE:Boolean", "DATA_TYPE:Int32", "CHARACTER_MAXIMUM_LENGTH:Int64", "AUTOINCREMENT:Boolean");
			foreach (DataRow t in Tables(restrictions == null ? null : restrictions.Take(3).ToArray()).Rows) {
				string name = (string)t["TABLE_NAME"];
				foreach (object[] c in ColumnInfo(name))
					if (Matches(restrictions, 3, c[1]))
						dt.Rows.Add(null, null, name, c[1], Convert.ToInt64(c[0]) + 1, !(c[4] is DBNull), c[4], Convert.ToInt64(c[3]) == 0 && Convert.ToInt64(c[5]) == 0,
							OleDbTypeOf((string)c[2], out long? size), size.HasValue ? (object)size.Value : DBNull.Value, (bool)c[6]);
			}
			return dt;
		}

		/// <summary>pragma table_info rows (cid, name, type, notnull, dflt_value, pk) plus: is it the rowid (autonumber) column.</summary>
		List<object[]> ColumnInfo(string table)
		{
			string[] at = Locate(table);
			var res = new List<object[]>();
			using (var cmd = new SqliteCommand($"PRAGMA {at[0]}.table_info({Quote(at[1])})", Sqlite))
			using (var r = cmd.ExecuteReader())
				while (r.Read()) res.Add(new object[] { r[0], r[1], r[2] is DBNull ? "" : r[2], r[3], r[4], r[5], false });
			var pk = res.Where(c => Convert.ToInt64(c[5]) > 0).ToList();
			if (pk.Count == 1 && string.Equals((string)pk[0][2], "INTEGER", StringComparison.OrdinalIgnoreCase)) pk[0][6] = true;
			return res;
		}

		/// <summary>The OleDbType number Jet reports for a declared SQLite type, and its text length.</summary>
		static int OleDbTypeOf(string declared, out long? size)
		{
			string t = declared.ToUpperInvariant();
			var m = System.Text.RegularExpressions.Regex.Match(t, @"\((\d+)");
			size = null;
			Func<string[], bool> any = words => words.Any(t.Contains);
			if (any(new[] { "TINYINT", "BYTE" })) return 16;
			if (any(new[] { "SMALLINT", "SHORT" })) return 2;
			if (any(new[] { "INT", "LONG", "COUNTER", "AUTOINCREMENT" }) && !any(new[] { "LONGTEXT", "LONGBINARY", "LONGCHAR" })) return 3;
			if (any(new[] { "BIT", "BOOL", "YESNO", "LOGICAL" })) return 11;
			if (any(new[] { "SINGLE", "REAL" })) return 4;
			if (any(new[] { "DOUBLE", "FLOAT", "NUMBER" })) return 5;
			if (any(new[] { "CURRENCY", "MONEY" })) return 6;
			if (any(new[] { "DECIMAL", "NUMERIC" })) return 14;
			if (any(new[] { "DATE", "TIME" })) return 7;
			if (any(new[] { "GUID", "UNIQUEIDENTIFIER" })) return 72;
			if (any(new[] { "BLOB", "BINARY", "IMAGE", "OLE", "GENERAL" })) return 128;
			if (!any(new[] { "MEMO", "LONGTEXT", "NOTE", "LONGCHAR", "CLOB" })) size = m.Success ? long.Parse(m.Groups[1].Value) : 255;
			return 130;
		}

		/// <summary>The next autonumber of a table: what SQLite gives the rowid of the next row.</summary>
		public int GetSeed(string table, string column)
		{
			string[] at = Locate(table);
			string seq = HasSequence(at[0]) ? $"(SELECT seq FROM {at[0]}.sqlite_sequence WHERE name = ?)" : "NULL";
			using (var cmd = new SqliteCommand($"SELECT max(IFNULL({seq}, 0), IFNULL((SELECT MAX({Quote(column)}) FROM {at[0]}.{Quote(at[1])}), 0)) + 1", Sqlite)) {
				cmd.Parameters.Add(new SqliteParameter { Value = at[1] });
				return Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		/// <summary>Sets the next autonumber where SQLite keeps one (tables made with AUTOINCREMENT); else SQLite goes on from MAX + 1.</summary>
		public void SetSeed(string table, int seed)
		{
			string[] at = Locate(table);
			if (!HasSequence(at[0])) return;
			Exec($"DELETE FROM {at[0]}.sqlite_sequence WHERE name = ?", at[1]);
			Exec($"INSERT INTO {at[0]}.sqlite_sequence (name, seq) VALUES (?, ?)", at[1], seed - 1);
		}

		bool HasSequence(string schema)
		{
			using (var cmd = new SqliteCommand($"SELECT count(*) FROM {schema}.sqlite_master WHERE name = 'sqlite_sequence'", Sqlite))
				return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
		}

		/// <summary>Names of the autonumber columns and of the tables the foreign keys of a table refer to.</summary>
		public List<string> AutoNumberColumns(string table) => ColumnInfo(table).Where(c => (bool)c[6]).Select(c => (string)c[1]).ToList();
		public List<string> ColumnNames(string table) => ColumnInfo(table).Select(c => (string)c[1]).ToList();

		public List<string> RelatedTables(string table)
		{
			string[] at = Locate(table);
			var res = new List<string>();
			using (var cmd = new SqliteCommand($"PRAGMA {at[0]}.foreign_key_list({Quote(at[1])})", Sqlite))
			using (var r = cmd.ExecuteReader())
				while (r.Read()) if (!res.Contains((string)r["table"])) res.Add((string)r["table"]);
			return res;
		}
		#endregion

		public void Dispose() => Sqlite.Dispose();
	}
}
