using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.ZendaVia;
using Datos.ZendaVia.WTEntities;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using Xunit;

namespace Datos.Tests.Catalog
{
	/// <summary>
	/// The catalogue jobs (Catalog through CatalogFactory, as bin/example runs them) on a LanriNor folder of their own made
	/// from db/*.sql, with the sample catalogues of examples/catalogs; the dialogs are answered by a timer (OK, the owner asked for).
	/// </summary>
	[Collection("WTAppPath")]
	public class CatalogTests : IDisposable
	{
		/// <summary>
		/// Each test instance gets its own folder, so no files carry over between tests; Dispose
		/// deletes it.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "catalog-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Every message box the timer closes adds its text here, in order, so a test can assert on
		/// shown.Last().
		/// </summary>
		private readonly List<string> shown = new List<string>();
		private string Db => Path.Combine(dir, "LanriNor.mde");
		private string Data => Path.Combine(dir, "WTData.mdb");

		/// <summary>
		/// CallerFilePath fills in this source file's path at compile time; two levels up from
		/// tests/Catalog is the tree that holds db/ and examples/.
		/// </summary>
		private static string Root([CallerFilePath] string here = "") => Path.Combine(Path.GetDirectoryName(here), "..", "..");

		public CatalogTests()
		{
			Directory.CreateDirectory(dir);
			Sql(Db, "db/LanriNor.sql");
			File.WriteAllText(Path.Combine(dir, "system.mdw"), "");
			// Sql("WTData.mdb", ...) runs before Exec, so the linked file already exists when its
			// path is bound to @file; the row has Type 6, the link type that ADOX.Tables reads.
			Exec(Db, "DROP TABLE WTData; CREATE TABLE MSysObjects (Name TEXT PRIMARY KEY, Type INT, [Database] TEXT, ForeignName TEXT, Connect TEXT);"
				+ "INSERT INTO MSysObjects VALUES ('WTData', 6, @file, 'WTData', '')", Sql("WTData.mdb", "db/LanriNor.sql"));   // WTData: a Jet link
			Sql(Path.Combine(dir, "WTLang.mdb"), "db/WTLang.sql");
			Sql(Path.Combine(dir, "Template.MDB"), "db/Template.sql");
			Sql(Path.Combine(dir, "PricesTemplate.MDB"), "db/PricesTemplate.sql");
			// The trailing separator is part of the stored value.
			Registry.SetValue(@"HKEY_CURRENT_USER\Software\Datos\LanriNor", "WTAppPath", dir + Path.DirectorySeparatorChar);
			// The count is 2, one signal for the data provider and one for the language; a failure
			// signals twice so that Wait returns at once.
			using (var ready = new CountdownEvent(2))
			{
				Exception failed = null;
				EventHandler<ValueEventArgs<WTDataProvider>> dp = (s, e) => ready.Signal();
				EventHandler<ValueEventArgs<WTLanguage>> lang = (s, e) => ready.Signal();
				EventHandler<ValueEventArgs<Exception>> fail = (s, e) => { failed = e.Value; ready.Signal(2); };
				WTApplication.WTDataProviderReady += dp;
				WTApplication.WTLangReady += lang;
				WTApplication.WTDataProviderFailed += fail;
				WTApplication.WTLangFailed += fail;
				ZendaViaApplication.Initialize("Admin", Db, "en-US", "WTT", "WTT");
				// The handlers are removed before the using block disposes ready, so a later
				// initialisation cannot signal a disposed event.
				bool done = ready.Wait(30000);
				WTApplication.WTDataProviderReady -= dp;
				WTApplication.WTLangReady -= lang;
				WTApplication.WTDataProviderFailed -= fail;
				WTApplication.WTLangFailed -= fail;
				Assert.True(done && failed == null, "ZendaViaApplication did not get ready: " + failed);
			}
			ZendaViaApplication.appUser = AppUser.GetUserByName(WTApplication.WTDP, "Admin");
		}

		public void Dispose() => Directory.Delete(dir, true);

		/// <summary>Makes FILE from the given SQL files of the tree (a .CAT: db/Template.sql, examples/catalogs/A.sql ...) and returns its path.</summary>
		private string Sql(string file, params string[] sqlFiles)
		{
			// Path.Combine returns the second argument unchanged when it is absolute, so both a
			// bare name in dir and a full path such as Db work here.
			file = Path.Combine(dir, file);
			foreach (string sql in sqlFiles)
				Exec(file, File.ReadAllText(Path.Combine(Root(), sql)));
			return file;
		}

		private static void Exec(string file, string sql, string value = null)
		{
			// Without FailIfMissing, SQLite creates the file if it is missing; one command may
			// hold several statements, as the constructor's script does.
			using (var c = new SqliteConnection("Data Source=" + file))
			{
				c.Open();
				var cmd = new SqliteCommand(sql, c);
				cmd.Parameters.AddWithValue("@file", value);
				cmd.ExecuteNonQuery();
			}
		}

		private static string[] Rows(string file, string sql)
		{
			using (var c = new SqliteConnection("Data Source=" + file))
			{
				c.Open();
				var r = new SqliteCommand(sql, c).ExecuteReader();
				var rows = new List<string>();
				while (r.Read())
					rows.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => Convert.ToString(r[i], System.Globalization.CultureInfo.InvariantCulture))));
				return rows.ToArray();
			}
		}

		/// <summary>Runs a job of the catalogue the way bin/example does; a timer answers the dialogs: the owner of that description in
		/// SelectOwnerForm, OK to every message box (its text is kept in shown).</summary>
		private void Job(Action<ZendaVia.Catalog> job, int ownerNr, string file = "", string owner = null)
		{
			// A Windows Forms timer ticks on the UI thread, and the modal dialogs the job shows
			// run the message loop that lets it tick.
			var timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += (s, e) =>
			{
				// The list is copied first because closing a form changes Application.OpenForms
				// while it is being enumerated.
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Visible).ToArray())
					if (f is SelectOwnerForm)
					{
						// The owner row is the one with a cell equal to the owner description.
						var grid = (DataGridView)f.Controls.Find("dgv_Owners", true)[0];
						DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells.Cast<DataGridViewCell>().Any(c => Equals(c.Value, owner)));
						// A DataGridView refuses a hidden cell as CurrentCell, so the first
						// visible cell of the row is chosen.
						grid.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
						((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
					}
					else
					{
						// Message boxes that keep their text in a private msgbox_text field are
						// read by reflection; any other form is recorded by its title. Setting
						// DialogResult closes the modal form.
						var text = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
						shown.Add(text == null ? f.Text : (string)text.GetValue(f));
						f.DialogResult = DialogResult.OK;
					}
			};
			timer.Start();
			try
			{
				// The imports pass 0 and pick the owner in the dialog; the other jobs pass the
				// owner's number.
				ZendaVia.Catalog catalog = CatalogFactory.GetCatalog(WTApplication.WTDP, ownerNr);
				// DeleteCat uses no file and keeps the empty default.
				catalog.FilePath = file;
				job(catalog);
			}
			finally { timer.Dispose(); }
		}

		/// <summary>
		/// These descriptions are what the timer looks for in the cells of SelectOwnerForm.
		/// </summary>
		private const string Alpha = "Alpha drills and holders", Beta = "Beta milling cutters";

		private string CatA() => Sql("A.CAT", "db/Template.sql", "examples/catalogs/A.sql");

		[Fact]
		public void ImportCatReadsTheChosenOwnerAndANewerCatalogueUpdatesTheSameRows()
		{
			Job(c => c.ImportCat(), 0, CatA(), Alpha);
			Assert.Equal(new[] { "2|Alpha Tools" }, Rows(Data, "SELECT Nr, OName FROM Owner"));
			// The IDs of owner 2 start at 2 * 65536 + 1 = 131073; 65537 in PartPics belongs to
			// owner 1.
			Assert.Equal(new[] { "131073|HSK63", "131074|ER32" }, Rows(Data, "SELECT ID, Code FROM MatchCodes ORDER BY ID"));
			Assert.Equal(new[] { "131073||1", "131074|131073|1", "131075|131073|2", "131076|131074|1" }, Rows(Data, "SELECT ID, GroupID, Pos FROM Groups ORDER BY ID"));
			Assert.Equal(new[] { "65537|1", "131073|2" }, Rows(Data, "SELECT ID, OwnerNr FROM PartPics ORDER BY ID"));   // with the Datos picture a part uses
			Assert.Equal(new[] { "131073|Twist drill 8", "131074|Twist drill 10", "131075|Collet chuck ER32" }, Rows(Data, "SELECT ID, Descript FROM Parts ORDER BY ID"));

			// The newer catalogue changes the same IDs in place and adds part 131076.
			Job(c => c.ImportCat(), 0, Sql("A2.CAT", "db/Template.sql", "examples/catalogs/A.sql", "examples/catalogs/A2.sql"), Alpha);
			Assert.Equal(new[] { "2|Alpha Tools GmbH" }, Rows(Data, "SELECT Nr, OName FROM Owner"));
			Assert.Equal("Hollow shank HSK-A63", Rows(Data, "SELECT Text FROM MatchCodes WHERE ID = 131073")[0]);
			Assert.Equal("Alpha drills", Rows(Data, "SELECT Name1 FROM Groups WHERE ID = 131074")[0]);
			Assert.Equal(new[] { "131073|Twist drill 8 mm|AT2", "131074|Twist drill 10 mm|AT", "131075|Collet chuck ER32|AT", "131076|Twist drill 12 mm|AT2" },
				Rows(Data, "SELECT ID, Descript, USign FROM Parts ORDER BY ID"));
		}

		[Fact]
		public void UMDateAndUSignOfAPartComeFromTheCatalogueOnlyWhenItsDateIsNewer()
		{
			string cat = CatA();
			Job(c => c.ImportCat(), 0, cat, Alpha);
			// A date newer than the catalogue's keeps the local USign; an older date, as for
			// 131073, lets the catalogue's value back in.
			Exec(Data, "UPDATE Parts SET UMDate = '2013-01-01 00:00:00', USign = 'ME' WHERE ID = 131075");   // changed here after the catalogue
			Exec(Data, "UPDATE Parts SET UMDate = '2009-01-01 00:00:00', USign = 'OLD' WHERE ID = 131073");
			Job(c => c.ImportCat(), 0, cat, Alpha);
			Assert.Equal(new[] { "131073|AT", "131074|AT", "131075|ME" }, Rows(Data, "SELECT ID, USign FROM Parts ORDER BY ID"));
		}

		[Fact]
		public void ImportCatRefusesACatalogueOfAnUnsuitableVersionWithItsMessage()
		{
			string cat = CatA();
			// The export test shows that the program writes version 6.2, so main version 7 is
			// newer than the program and is refused before any owner row is written.
			Exec(cat, "UPDATE WTData SET MainVersion = 7");
			var ex = Assert.Throws<WTCatalogException>(() => Job(c => c.ImportCat(), 0, cat, Alpha));
			Assert.Contains("version", ex.Message);
			Assert.Contains(shown, m => m.Contains("newer than the LanriNor version"));
			Assert.Empty(Rows(Data, "SELECT Nr FROM Owner"));
		}

		[Fact]
		public void CatSuitsByVersionTakesTheSameOrAnOlderVersionDownTo1_15()
		{
			// The first WTData is the program's version and the second is the catalogue's.
			bool Suits(int main, int ver, int catMain, int catVer) => ZendaVia.Catalog.CatSuitsByVersion(
				new WTData(null) { MainVersion = main, Version = ver }, new WTData(null) { MainVersion = catMain, Version = catVer }, null);
			Assert.True(Suits(6, 2, 6, 2));
			Assert.True(Suits(6, 2, 6, 1));
			Assert.True(Suits(6, 2, 1, 15));
			Assert.False(Suits(6, 2, 1, 14));
			Assert.False(Suits(6, 2, 6, 3));
			Assert.False(Suits(6, 2, 7, 0));
		}

		[Fact]
		public void NewTopLevelGroupsTakeTheFirstFreePositionsAndSubgroupsKeepTheirs()
		{
			// The own groups take positions 1 and 3, so Alpha's top group gets 2 and Beta's gets
			// 4.
			Exec(Data, "INSERT INTO Groups (ID, GroupID, OwnerNr, Name1, Pos) VALUES (100, NULL, 0, 'Own', 1), (101, NULL, 0, 'Own 2', 3)");
			string cat = CatA();
			Job(c => c.ImportCat(), 0, cat, Alpha);
			Job(c => c.ImportCat(), 0, cat, Beta);
			Assert.Equal(new[] { "100|1", "101|3", "131073|2", "196609|4" }, Rows(Data, "SELECT ID, Pos FROM Groups WHERE GroupID IS NULL ORDER BY ID"));
			Assert.Equal(new[] { "131074|1", "131075|2", "131076|1", "196610|1" }, Rows(Data, "SELECT ID, Pos FROM Groups WHERE GroupID IS NOT NULL ORDER BY ID"));
		}

		[Fact]
		public void ExportCatWritesTheOwnersDataToANewCatalogue()
		{
			Job(c => c.ImportCat(), 0, CatA(), Alpha);
			string cat = Path.Combine(dir, "OUT.CAT");
			Job(c => c.ExportCat(), 2, cat);
			Assert.Equal(new[] { "6|2" }, Rows(cat, "SELECT MainVersion, Version FROM WTData"));
			Assert.Equal(new[] { "2|Alpha Tools" }, Rows(cat, "SELECT Nr, OName FROM Owner"));
			Assert.Equal(4, Rows(cat, "SELECT ID FROM Groups WHERE OwnerNr = 2").Length);
			Assert.Equal(new[] { "65537", "131073" }, Rows(cat, "SELECT ID FROM PartPics ORDER BY ID"));
			Assert.Equal(Rows(Data, "SELECT ID, Descript, OPrice FROM Parts ORDER BY ID"), Rows(cat, "SELECT ID, Descript, OPrice FROM Parts ORDER BY ID"));
		}

		[Fact]
		public void ChunkBuilderWithoutAChunkSizeSelectsEveryFilteredRow()
		{
			// Three parts, two of them owner 2's: the builder's WHERE clause alone decides the
			// count when no chunk size is set.
			Exec(Data, "INSERT INTO Parts (ID, OwnerNr) VALUES (131073, 2), (131074, 2), (196609, 3)");
			var builder = new WTCatalogChunksDbCommandBuilder(WTApplication.WTDP, "Parts", "ID", "ID") { WhereClause = "OwnerNr = 2" };
			using (WTDataSet ds = WTApplication.WTDP.OpenDataset(builder.GetSelectCommand()))
				Assert.Equal(2, ds.DefaultTable.Rows.Count);
		}

		[Fact]
		public void ExportPricesThenImportPricesOfAChangedPriceFile()
		{
			Job(c => c.ImportCat(), 0, CatA(), Alpha);
			string pri = Path.Combine(dir, "ALPHA.PRI");
			Job(c => c.ExportPrices(), 2, pri);
			Assert.Equal(new[] { "2|EUR" }, Rows(pri, "SELECT Nr, Currency FROM OwnerPrices"));
			Assert.Equal(new[] { "131073|12.5", "131074|14", "131075|80" }, Rows(pri, "SELECT ID, OPrice FROM PartsPrices ORDER BY ID"));

			Job(c => c.ImportPrices(), 2, Sql("EMPTY.PRI", "db/PricesTemplate.sql"));   // no owner row: the code's own message
			Assert.Equal("Error executing the function! Reason unknown.", shown.Last());
			// Each price is doubled, so 12.5 becomes 25, 14 becomes 28 and 80 becomes 160.
			Exec(pri, "UPDATE OwnerPrices SET Currency = 'CHF', PriceDate = '2012-01-01 00:00:00'; UPDATE PartsPrices SET OPrice = OPrice * 2");
			Job(c => c.ImportPrices(), 2, pri);
			// The stored date reads back in the invariant format, MM/dd/yyyy HH:mm:ss.
			Assert.Equal(new[] { "CHF|01/01/2012 00:00:00" }, Rows(Data, "SELECT Currency, PriceDate FROM Owner WHERE Nr = 2"));
			Assert.Equal(new[] { "131073|25", "131074|28", "131075|160" }, Rows(Data, "SELECT ID, OPrice FROM Parts ORDER BY ID"));
		}

		[Fact]
		public void DeleteCatIsRefusedWhileAPartOfTheOwnersIdBandIsUsedElseTheOwnersRowsAreGone()
		{
			string cat = CatA();
			Job(c => c.ImportCat(), 0, cat, Alpha);
			// Owner 3 is imported too, so the check at the end shows that deleting owner 2 leaves
			// owner 3's rows in place.
			Job(c => c.ImportCat(), 0, cat, Beta);
			Exec(Data, "INSERT INTO ToolParts (ToolNr, PartID, Pos) VALUES (1, 163839, 1)");   // 2 * 65536 + 32767: the last ID of owner 2
			Assert.Throws<WTOperationDeniedException>(() => Job(c => c.DeleteCat(), 2));
			Assert.Equal(3, Rows(Data, "SELECT ID FROM Parts WHERE OwnerNr = 2").Length);

			Exec(Data, "UPDATE ToolParts SET PartID = 163840");   // the first ID of owner 3
			Job(c => c.DeleteCat(), 2);
			foreach (string table in new[] { "Parts", "PartPics", "Groups", "MatchCodes" })
				Assert.Empty(Rows(Data, "SELECT ID FROM " + table + " WHERE OwnerNr = 2"));
			Assert.Equal(new[] { "3" }, Rows(Data, "SELECT Nr FROM Owner"));
			Assert.Equal(2, Rows(Data, "SELECT ID FROM Parts WHERE OwnerNr = 3").Length);
		}
	}
}
