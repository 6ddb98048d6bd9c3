/*
 * Tests the quanolor command-line entry point and its helpers against a SQLite LanriNor.mde built
 * in a temp folder of their own. The constructor runs the Db script into a fresh folder, and
 * Dispose deletes it. Most tests call ModMain.Main with a tool number, an output format and that
 * folder, then check the return code and the written file. Entities turns DXF output into short
 * strings for comparison. Other tests set the static fields ModCatPart.toolInchFlag and
 * Geometrie.Contour directly, so they reset them themselves.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using quanolor;
using Xunit;

namespace Datos.Tests.Quanolor
{
	/// <summary>
	/// quanolor on a LanriNor.mde of its own: tool 1 = end mill D20 (cut 25, length 50) + extension D40 L30 +
	/// holder D63 L40; tool 2 (inch) = metric drill D10 L80 (118°) + inch blank D1 L2 + the holder; tool 3 = insert
	/// r0.8 + face mill D32 L45 (cut 10); tool 4 = holder without a diameter.
	/// </summary>
	public class QuanolorTests : IDisposable
	{
		/// <summary>
		/// The holder (part 3) sits at Pos 1 and the cutting part at the highest Pos. Part 8 has a
		/// NULL DMC, which makes it the holder without a diameter for tool 4. Part 5 is the only
		/// inch part.
		/// </summary>
		private const string Db = @"
CREATE TABLE Tools(Nr INTEGER PRIMARY KEY, nonmetric BIT, z1min REAL, z1max REAL, z1 REAL, x1min REAL, x1max REAL, x1 REAL);
CREATE TABLE Parts(ID INTEGER PRIMARY KEY, nonmetric BIT, Masknr SMALLINT, Maskssubnr SMALLINT, MatchM1 INTEGER, MATCHSIZE1 REAL,
 Spinarc REAL, Spindir SMALLINT, zinfluence REAL, Length REAL, Clength REAL, uselength REAL, znose REAL, ZCONFLICT REAL, ZMAX REAL,
 Zmin REAL, DMC REAL, DMNOSE REAL, DMCONFLICT REAL, NECKDIA REAL, DMCHANGE BIT, CArC REAL, CFREEARC REAL, CMAINARC REAL,
 CRADIUS REAL, CWIDTH REAL, Teeth SMALLINT, ISONORM TEXT, KEYWORD TEXT, standard BIT, clutch BIT);
CREATE TABLE ToolParts(ToolNr INTEGER, PartID INTEGER, Pos SMALLINT, AdjDMVal REAL, AdjZVal REAL);
INSERT INTO Parts(ID, nonmetric, Masknr, DMC, zinfluence, Clength, CArC, CRADIUS) VALUES
 (1, 0, 1, 20, 50, 25, 0, 0), (2, 0, 8, 40, 30, 0, 0, 0), (3, 0, 9, 63, 40, 0, 0, 0), (4, 0, 5, 10, 80, 40, 118, 0),
 (5, 1, 12, 1, 2, 0, 0, 0), (6, 0, 13, 0, 0, 0, 0, 0.8), (7, 0, 3, 32, 45, 10, 0, 0), (8, 0, 9, NULL, 40, 0, 0, 0);
INSERT INTO Tools(Nr, nonmetric) VALUES (1, 0), (2, 1), (3, 0), (4, 0);
INSERT INTO ToolParts(ToolNr, PartID, Pos) VALUES (1, 1, 3), (1, 2, 2), (1, 3, 1), (2, 4, 3), (2, 5, 2), (2, 3, 1), (3, 6, 2), (3, 7, 1),
 (4, 8, 1);";

		/// <summary>
		/// xUnit creates a new instance for each test, so every test gets its own folder and
		/// database.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "quanolor-" + Guid.NewGuid().ToString("N"));

		public QuanolorTests()
		{
			Directory.CreateDirectory(dir);
			using (var c = new SqliteConnection("Data Source=" + Path.Combine(dir, "LanriNor.mde")))
			{
				c.Open();
				new SqliteCommand(Db, c).ExecuteNonQuery();
			}
		}

		public void Dispose() => Directory.Delete(dir, true);

		/// <summary>The entities of a DXF file: lines as "LAYER x1,y1 x2,y2", arcs as "ARC LAYER x,y r start..end".</summary>
		private static string[] Entities(string file)
		{
			var l = File.ReadAllLines(file).Select(s => s.Trim()).ToArray();
			// Writes numbers with up to three decimals in the invariant culture, so 31.500 becomes
			// "31.5" and 0.0 becomes "0".
			Func<string, string> n = s => double.Parse(s, CultureInfo.InvariantCulture).ToString("0.###", CultureInfo.InvariantCulture);
			// An entity starts where a LINE or ARC value follows group code 0. Starting the range
			// at 1 keeps l[i - 1] in range.
			return Enumerable.Range(1, l.Length - 1).Where(i => (l[i] == "LINE" || l[i] == "ARC") && l[i - 1] == "0").Select(i =>
			{
				// Reads code/value pairs after the type until the next code 0. Only the first
				// value of each code is kept: 8 is the layer, 10/20 the start point, 11/21 the end
				// point, 40 the radius and 50/51 the arc angles.
				var g = Enumerable.Range(0, 30).Select(k => i + 1 + 2 * k).TakeWhile(j => l[j] != "0").GroupBy(j => l[j]).ToDictionary(k => k.Key, k => l[k.First() + 1]);
				return l[i] == "ARC" ? "ARC " + g["8"] + " " + n(g["10"]) + "," + n(g["20"]) + " r" + n(g["40"]) + " " + n(g["50"]) + ".." + n(g["51"])
					: g["8"] + " " + n(g["10"]) + "," + n(g["20"]) + " " + n(g["11"]) + "," + n(g["21"]);
			}).ToArray();
		}

		[Fact]
		public void DxfHasHeaderEntitiesOnLayersAndFooter()
		{
			Assert.Equal(0, ModMain.Main(new[] { "1", "dxf", dir }));
			string file = Path.Combine(dir, "1.dxf");
			var text = File.ReadAllLines(file).Select(s => s.Trim()).ToArray();
			Assert.Equal(new[] { "0", "SECTION", "2", "HEADER" }, text.Take(4));
			// Trailing blank lines are skipped before the footer is checked.
			Assert.Equal(new[] { "ENDSEC", "0", "EOF" }, text.Reverse().SkipWhile(s => s == "").Take(3).Reverse());
			// x runs negative along the axis and y is the radius. The lengths add up: 50, then 50
			// + 30 = 80, then 80 + 40 = 120. The holder's radius is 63 / 2 = 31.5, and its last
			// line closes back to the axis.
			Assert.Equal(new[] {
				"CUT 0,0 0,10", "CUT 0,10 -25,10", "SHANK -25,10 -50,10",   // end mill: radius 10, cut 25, length 50
				"NOCUT -50,10 -50,20", "NOCUT -50,20 -80,20",               // extension: radius 20, length 30
				"NOCUT -80,20 -80,31.5", "NOCUT -80,31.5 -120,31.5", "NOCUT -120,31.5 -120,0" }, Entities(file)); // holder
			Assert.Equal(0, ModMain.Main(new[] { "3", "dxf", dir }));
			// The face mill's radius is 16. The line stops at 16 - 0.8 = 15.2, the arc centre lies
			// at (-0.8, 15.2), and the cut runs back to -10.
			Assert.Equal(new[] { "CUT 0,0 0,15.2", "ARC CUT -0.8,15.2 r0.8 0..90", "CUT -0.8,16 -10,16" }, // r0.8 of the insert on D32
				Entities(Path.Combine(dir, "3.dxf")).Take(3));
		}

		[Fact]
		public void GeoHasRecordsInTheToolsUnit()
		{
			Assert.Equal(0, ModMain.Main(new[] { "2", "geo", dir }));
			string geo = string.Join("\n", File.ReadAllLines(Path.Combine(dir, "2.geo")));
			// Records are written in the tool's inch unit with six decimals. A 5 mm radius is
			// 0.19685 in, and the 118° point puts the tip at 0.19685 / tan 59° = 0.11828.
			Assert.StartsWith("TYPE=0\nP1X=0.000000\nP1Y=0.000000\nP2X=0.000000\nP2Y=0.000000\nISCUT=1\nENDEntity\n", geo);
			// metric drill on an inch tool: radius 5 mm = 0.19685 in, cutting length 40 mm, 118° point
			Assert.Contains("TYPE=1\nP1X=0.000000\nP1Y=0.000000\nP2X=-0.118280\nP2Y=0.196850\nISCUT=1\nENDEntity", geo);
			// The 40 mm cutting length is 40 / 25.4 = 1.574803 in.
			Assert.Contains("P2X=-1.574803\nP2Y=0.196850\nISCUT=1", geo);
			// inch blank: radius 0.5 in from 80 mm to 80 mm + 2 in
			Assert.Contains("TYPE=1\nP1X=-3.149606\nP1Y=0.500000\nP2X=-5.149606\nP2Y=0.500000\nISCUT=3\nENDEntity", geo);
		}

		[Fact]
		public void MissingToolEndsInTheErrorPath()
		{
			// Tool 99 has no row in Tools, so Main returns 2, sets errorval and writes no file.
			Assert.Equal(2, ModMain.Main(new[] { "99", "dxf", dir }));
			Assert.Equal(39, ModMain.errorval);
			Assert.False(File.Exists(Path.Combine(dir, "99.dxf")));
		}

		[Fact]
		public void HolderWithoutDiameterShowsTheMessageAndDrawsNothing()
		{
			string shown = null;
			// A WinForms timer ticks on the message loop of the form Main shows. It closes every
			// open form and records the caption of the last one.
			var timer = new Timer { Interval = 500 };
			timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) { shown = f.Text; f.Close(); } };
			timer.Start();
			Assert.Equal(0, ModMain.Main(new[] { "4", "dxf", dir }));
			timer.Stop();
			Assert.Equal("Shape", shown);
			Assert.Empty(Entities(Path.Combine(dir, "4.dxf")));
		}

		[Fact]
		public void MatchSizeLooksUpInTheToolsUnit()
		{
			// toolInchFlag is static and is reset at the end so other tests keep metric. The inch
			// value is 50 / 25.4 ≈ 1.9685.
			ModCatPart.toolInchFlag = false;
			Assert.Equal(50f, MatchSize.GetMatchSizeDM(65537));
			Assert.Equal(0f, MatchSize.GetMatchSizeDM(1));
			ModCatPart.toolInchFlag = true;
			Assert.Equal(50f / 25.4f, MatchSize.GetMatchSizeDM(65537));
			ModCatPart.toolInchFlag = false;
		}

		[Fact]
		public void ToInchConvertsOnlyBetweenUnits()
		{
			// The second argument is the source unit and the third the target unit. When the two
			// flags are equal, the value comes back unchanged.
			Assert.Equal(2f, ModCatPart.toInch(50.8f, false, true));
			Assert.Equal(50.8f, ModCatPart.toInch(2f, true, false));
			Assert.Equal(7f, ModCatPart.toInch(7f, true, true));
			Assert.Equal(7f, ModCatPart.toInch(7f, false, false));
		}

		[Fact]
		public void CloseKonturDropsToTheAxisAndCleansZeroLengthLines()
		{
			// A fresh 100-slot array keeps contour entries from other tests out.
			Geometrie.Contour = new Geometrie.Entity[100];
			var blank = Geometrie.GEOBLOCK.CreateInstance();
			blank.P_MASKNR = 12; blank.P_DMC = 20; blank.P_ZINFLUENCE = 30;
			Assert.Equal(3, Geometrie.FillPartPoints(ref blank, true));
			blank.P_ZINFLUENCE = 0; // a second blank of the same diameter adds only a zero-length step
			Assert.Equal(4, Geometrie.FillPartPoints(ref blank, false));
			// The zero-length step is removed and a closing line to the axis is added, so the
			// count stays 4.
			Assert.Equal(4, Geometrie.CloseKontur());
			var last = Geometrie.Contour[3];
			// The closing line runs from (-30, 10) down to the axis at (-30, 0).
			Assert.Equal((1, -30f, 10f, -30f, 0f, 3), (last.EntType, last.pa.x, last.pa.y, last.pe.x, last.pe.y, last.isCut));
			Assert.Equal((-30f, 10f), (Geometrie.MINpkt.x, Geometrie.MAXpkt.y));
		}
	}
}
