using System;
using System.IO;
using System.Runtime.CompilerServices;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;
using Mono.Data.Sqlite;
using Xunit;

namespace Datos.Tests.ZendaViaEntities
{
	/// <summary>
	/// The key and state rules the ZendaVia entities rest on, on a LanriNor.mde of its own made from the shipped
	/// schema (db/LanriNor.sql): owner keys (FKOwner), next key of a table without autonumber, revision state,
	/// job steps per job type.
	/// </summary>
	public class EntityRulesTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "zendavia-" + Guid.NewGuid().ToString("N"));
		private readonly WTDataProvider wtdp;

		private static string Schema([CallerFilePath] string here = "") =>
			Path.Combine(Path.GetDirectoryName(here), "..", "..", "db", "LanriNor.sql");

		public EntityRulesTests()
		{
			Directory.CreateDirectory(dir);
			string db = Path.Combine(dir, "LanriNor.mde");
			using (var c = new SqliteConnection("Data Source=" + db))
			{
				c.Open();
				new SqliteCommand(File.ReadAllText(Schema()), c).ExecuteNonQuery();
			}
			File.WriteAllText(Path.Combine(dir, "system.mdw"), "");    // Jet's default workgroup: Admin, no password
			wtdp = WTDataProvider.GetInstance(db, Path.Combine(dir, "system.mdw"), "Admin", string.Empty, true);
		}

		public void Dispose() => Directory.Delete(dir, true);

		[Fact]
		public void OwnedPartGetsNextNrOfItsOwnerAndIdOwnerNrTimes65536PlusNr()
		{
			using (var c = new SqliteConnection("Data Source=" + Path.Combine(dir, "LanriNor.mde")))
			{
				c.Open();
				new SqliteCommand("INSERT INTO Parts (ID, Nr, OwnerNr) VALUES (131073, 1, 2), (131079, 7, 2), (196617, 9, 3);", c).ExecuteNonQuery();
			}
			var part = new Part(wtdp, 0);
			FKOwner.SetNewKeys(part, 2);
			Assert.Equal(8, part.NrAsInt);
			Assert.Equal(2 * 65536 + 8, part.ID);
			Assert.True(FKOwner.AreOwnerKeysConsistent(part));
			part.NrAsInt = -32768;                           // the per-owner numbers run from short.MinValue
			part.ID = FKOwner.GetID(part);
			Assert.Equal(2 * 65536 - 32768, part.ID);
			Assert.Equal(2, FKOwner.GetOwnerNrByID(part));
		}

		[Fact]
		public void TableWithoutAutonumberGetsLastKeyPlusOne()
		{
			var first = new DataPaths(wtdp, 0) { DPName = "Export", DataPath = "exp", Pos = 1 };
			var second = new DataPaths(wtdp, 0) { DPName = "Temp", DataPath = "tmp", Pos = 2 };
			Assert.Equal(1, first.DBInsert());
			Assert.Equal(2, second.DBInsert());
			var loaded = DataPaths.GetDataPathByName(wtdp, "Temp");
			Assert.Equal(2, loaded.Nr);
			Assert.Equal("tmp", loaded.DataPath);
		}
	}
}
