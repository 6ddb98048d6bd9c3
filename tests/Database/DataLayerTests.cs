/*
 * Tests of the data layer, each run building its own SQLite files in a fresh temp folder from the
 * schema scripts in the solution root's db folder. The tests drive WTDataProvider, MatClass,
 * WTLanguage and WTApplication against those files, then check the outcome by reading the files
 * over a separate connection. The constructor makes the folder, the main database and an empty
 * workgroup file, and opens the provider most tests use. Dispose puts back the WTAppPath registry
 * value read at construction, when there was one, and deletes the folder.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using Xunit;

namespace Datos.Tests.Database
{
	/// <summary>
	/// The data layer's jobs as the programs join them (JalroBex Main, WTApplication), each on a LanriNor.mde of its own
	/// made from db/LanriNor.sql: an entity's insert/load/update/delete, texts from WTLang.mdb, the WTData link; and the
	/// rules they rest on: the key an insert assigns, DBNull for null, a transaction rolled back on error.
	/// </summary>
	[Collection("WTAppPath")]
	public class DataLayerTests : IDisposable
	{
		private const string LanriNorKey = @"HKEY_CURRENT_USER\Software\Datos\LanriNor";
		private readonly string dir = Path.Combine(Path.GetTempPath(), "datalayer-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Read during field initialisation, before any test in this class can set the value.
		/// </summary>
		private readonly object oldWTAppPath = Registry.GetValue(LanriNorKey, "WTAppPath", null);
		private readonly string mde;
		private readonly WTDataProvider wtdp;

		/// <summary>The folder holding Datos.slnx, above the test assembly (or, built elsewhere, above this file).</summary>
		private static string Root([CallerFilePath] string here = "")
		{
			// The assembly's folder is tried first, then the folder of the source file the
			// compiler recorded; each is walked upward to the drive root.
			foreach (string start in new[] { Path.GetDirectoryName(typeof(DataLayerTests).Assembly.Location), Path.GetDirectoryName(here) })
				for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (File.Exists(Path.Combine(d.FullName, "Datos.slnx"))) return d.FullName;
			throw new DirectoryNotFoundException("Datos.slnx");
		}

		private string MakeDb(string name, string schema, string sql = "")
		{
			string file = Path.Combine(dir, name);
			using (var c = new SqliteConnection("Data Source=" + file))
			{
				c.Open();
				// The extra SQL is appended after the schema script, so its statements run once
				// the tables exist.
				new SqliteCommand(File.ReadAllText(Path.Combine(Root(), "db", schema)) + sql, c).ExecuteNonQuery();
			}
			return file;
		}

		private object Read(string file, string sql)
		{
			using (var c = new SqliteConnection("Data Source=" + file))
			{
				c.Open();
				// ExecuteScalar gives the first column of the first row; SQLite integers come back
				// as long, so counts compare with 0L.
				return new SqliteCommand(sql, c).ExecuteScalar();
			}
		}

		public DataLayerTests()
		{
			Directory.CreateDirectory(dir);
			mde = MakeDb("LanriNor.mde", "LanriNor.sql");
			File.WriteAllText(Path.Combine(dir, "system.mdw"), "");   // Jet's default workgroup: Admin, no password
			wtdp = WTDataProvider.GetInstance(mde, Path.Combine(dir, "system.mdw"), "Admin", string.Empty, true);
		}

		public void Dispose()
		{
			if (oldWTAppPath != null) Registry.SetValue(LanriNorKey, "WTAppPath", oldWTAppPath);
			Directory.Delete(dir, true);
		}

		[Fact]
		public void EntityIsInsertedLoadedUpdatedAndDeletedInTheFile()
		{
			Assert.True(wtdp.IsWT2010AndAbove);
			var inserted = new MatClass(wtdp) { Description = "Steel", DMC = "P" };
			long nr = inserted.DBInsert();
			Assert.Equal(nr, inserted.Nr);                   // the entity takes the key the database assigned
			Assert.Equal("Steel", Read(mde, "SELECT Description FROM MatClasses WHERE Nr = " + nr));

			var mc = new MatClass(wtdp, nr);
			mc.FillData(false);
			Assert.Equal("P", mc.DMC);
			mc.Description = "Stainless steel";
			Assert.Equal(1, mc.DBUpdate());
			Assert.Equal("Stainless steel", Read(mde, "SELECT Description FROM MatClasses WHERE Nr = " + nr));

			Assert.Equal(1, mc.DBDelete());
			// A count of zero after the delete means the schema script itself adds no MatClasses
			// rows.
			Assert.Equal(0L, Read(mde, "SELECT COUNT(*) FROM MatClasses"));
		}

		[Fact]
		public void TextsComeFromWTLangAndAMissingKeyGivesTheDefault()
		{
			MakeDb("WTLang.mdb", "WTLang.sql",
				"INSERT INTO Translations (Application, Object, Name, Caption, [Key]) VALUES ('WTT', 'Msg', '005', 'Tool list saved.', 'WTTMsg005');");
			// Dispose restores this value afterwards, but only when one existed before the test.
			Registry.SetValue(LanriNorKey, "WTAppPath", dir);

			WTLanguage wtl = WTLanguage.GetInstance(dir, "WTT", "en-US");
			Assert.Equal("Tool list saved.", wtl.GetMsg(5));
			// Message 5 is found through the row whose Key is WTTMsg005, which is built from the
			// application "WTT", the object "Msg" and the three-digit name "005". No row exists
			// for 6, so GetMsgSafe returns the given default.
			Assert.Equal("Tool list saved.", wtl.GetMsgSafe(5, "default"));
			Assert.Equal("default", wtl.GetMsgSafe(6, "default"));
		}

		[Fact]
		public void WTDataLinkGivesAProviderOnTheLinkedFile()
		{
			string data = MakeDb("WTData.mdb", "LanriNor.sql", "UPDATE WTData SET Version = 3;");
			// The front file loses its own WTData table, so WTData can only be reached through the
			// MSysObjects row that names the data file in its Database column.
			string front = MakeDb("Front.mde", "LanriNor.sql", "DROP TABLE WTData; CREATE TABLE MSysObjects (Name TEXT PRIMARY KEY, Type INT, [Database] TEXT, ForeignName TEXT, Connect TEXT);");
			using (var c = new SqliteConnection("Data Source=" + front))
			{
				c.Open();
				var cmd = new SqliteCommand("INSERT INTO MSysObjects VALUES ('WTData', 6, @db, 'WTData', '');", c);
				cmd.Parameters.AddWithValue("@db", data);
				cmd.ExecuteNonQuery();
				// This link has only a Connect string naming an Oracle provider and no file.
				new SqliteCommand("INSERT INTO MSysObjects VALUES ('Ora', 6, '', 'WTData', 'Provider=OraOLEDB.Oracle;Data Source=orcl');", c).ExecuteNonQuery();
			}

			// The argument is the front file's path and the user name, joined by arg_separator.
			WTDataProvider lanriNor = WTApplication.InitializeLanriNorDataProvider(front + WTApplication.arg_separator + "Admin");
			WTDataProvider linked = lanriNor.GetInstanceForLink("WTData");
			Assert.Equal(data, linked.Datasource);
			// Version is 3 only in the data file, so this value shows the query went through the
			// link.
			Assert.Equal(3, linked.ExecuteScalar("SELECT Version FROM WTData;"));
			Assert.Contains("Oracle", Assert.Throws<WTDataException>(() => lanriNor.GetInstanceForLink("Ora")).Message);   // no provider for it: said so
		}

		[Fact]
		public void NullPropertyIsWrittenAsDBNull()
		{
			long nr = new MatClass(wtdp) { Description = "Steel", Quality = null }.DBInsert();
			// typeof gives 'null' only for a stored NULL, not for an empty string.
			Assert.Equal("null", Read(mde, "SELECT typeof(Quality) FROM MatClasses WHERE Nr = " + nr));
		}

		[Fact]
		public void FailingCommandRollsBackTheTransaction()
		{
			var conn = wtdp.GetConnection(true);
			var tr = conn.BeginTransaction();
			wtdp.ExecuteNonQuery("INSERT INTO MatClasses (Description) VALUES ('kept only on commit');", conn, tr);
			// This call fails on the missing table while the earlier insert is still uncommitted
			// in tr.
			var ex = Assert.Throws<WTDataProviderException>(() =>
				wtdp.ExecuteNonQuery("INSERT INTO NoSuchTable (Description) VALUES ('x');", conn, tr, true));
			Assert.Contains("transaction rolled back", ex.Message);
			// A count of zero shows the first insert was undone along with the failing one.
			Assert.Equal(0, wtdp.ExecuteScalar("SELECT COUNT(*) FROM MatClasses;", conn));   // not even on its own connection
			wtdp.ReleaseConnection(conn);
		}
	}
}
