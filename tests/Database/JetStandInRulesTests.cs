using System;
using System.IO;
using Datos.WTNT.Util;
using Mono.Data.Sqlite;
using Xunit;

namespace Datos.Tests.Database
{
	/// <summary>
	/// The Jet rules the data layer's jobs rest on, through the code's own provider on SQLite files of their own: the Jet SQL
	/// it sends (TOP n, DELETE *, parameters bound by position, + joining texts, Long keys), the error code of a missing
	/// file, and a table link kept in the front-end file.
	/// </summary>
	public class JetStandInRulesTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "jet-" + Guid.NewGuid().ToString("N"));
		private string SystemDb => Path.Combine(dir, "system.mdw");

		public JetStandInRulesTests()
		{
			Directory.CreateDirectory(dir);
			File.WriteAllText(SystemDb, "");   // Jet's default workgroup: Admin, no password
		}

		public void Dispose() => Directory.Delete(dir, true);

		private string Db(string name, string sql)
		{
			string file = Path.Combine(dir, name);
			using (var c = new SqliteConnection("Data Source=" + file))
			{
				c.Open();
				new SqliteCommand(sql, c).ExecuteNonQuery();
			}
			return file;
		}

		[Fact]
		public void JetSqlOfTheDataLayerRunsOnTheFile()
		{
			var wtdp = WTDataProvider.GetInstance(Db("Tools.mde",
				"CREATE TABLE Translations (Nr INTEGER PRIMARY KEY, Application TEXT, Object TEXT, Name TEXT, Caption TEXT);"), SystemDb, "", "", true);
			// OleDb binds by position: the first value goes to the first marker, whatever the names say.
			wtdp.ExecuteNonQuery("INSERT INTO Translations (Application, Object, Name) VALUES (@Object, ?, @Application);",
				new[] { "@Application", "@Object", "@Name" }, new object[] { "WTT", "Msg", "005" });
			wtdp.ExecuteNonQuery("INSERT INTO Translations (Application, Object, Name) VALUES ('WTT', 'Msg', '006');");

			Assert.Equal(2, wtdp.ExecuteScalar("SELECT TOP 1 Nr FROM Translations ORDER BY Nr DESC;"));   // a Long, as from Jet
			Assert.Equal("WTTMsg005", wtdp.ExecuteScalar("SELECT Application+Object+Name AS CKey FROM Translations ORDER BY Application+Object+Name;"));
			Assert.Equal(1, wtdp.ExecuteNonQuery("DELETE * FROM Translations WHERE Name = ?;", new[] { "Name" }, new object[] { "006" }));
			Assert.Equal(1, wtdp.ExecuteScalar("SELECT COUNT(*) FROM Translations;"));
		}

		[Fact]
		public void MissingDataFileIsTheUnspecifiedErrorTheProviderReportsAsNotFound()
		{
			string missing = Path.Combine(dir, "Missing.mde");
			var ex = Assert.Throws<WTDataProviderException>(() => WTDataProvider.GetInstance(missing, SystemDb, "", "", true));
			Assert.Contains("cannot be found", ex.Message);
			Assert.False(File.Exists(missing));   // Jet makes no file on open
		}

		[Fact]
		public void TableLinkInTheFrontEndLeadsToTheDataFile()
		{
			string data = Db("Data.mdb", "CREATE TABLE WTData (MainVersion INTEGER, Version INTEGER); INSERT INTO WTData VALUES (6, 2);");
			string front = Db("Front.mde", "CREATE TABLE WTData (MainVersion INTEGER, Version INTEGER);");   // replaced by the link

			WTADOExtensions.AddLinkedTables(front, "", data, new[] { "WTData" });

			Assert.Equal(data, WTADOExtensions.GetTableLink(front, "WTData"));
			var wtdp = WTDataProvider.GetInstance(front, SystemDb, "", "", true);
			Assert.True(wtdp.TableMetaExists("WTData", WTDataProvider.DbSchemaTarget.Links));
			Assert.Equal(6, wtdp.ExecuteScalar("SELECT MainVersion FROM WTData;"));
		}
	}
}
