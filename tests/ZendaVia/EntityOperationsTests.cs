/*
 * Each test gets its own temp folder with a LanriNor.mde built by SQLite from the shared schema
 * script, and the constructor opens a provider on it and installs it as WTApplication.WTDP. Tests
 * seed rows with plain SQL through Sql, each call on a connection of its own that is closed before
 * the entities read through the provider, and they check results through the entities or through
 * Count. Tests that write revisions, duplicates, jobs or session rows first set
 * ZendaViaApplication.appUser to the schema's Admin user, because those writes read the user's
 * name. The two translation tests put WTLang.mdb in the same folder, point the registry WTAppPath
 * at it and restore an earlier value in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Datos.WTNT.Util;
using Datos.WTNT.Util.COMInterop;
using Datos.ZendaVia;
using Datos.ZendaVia.WTEntities;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using Xunit;

namespace Datos.Tests.ZendaViaEntities
{
	/// <summary>
	/// The public entity operations of the ZendaVia library that have no dialog, run as a host calls them
	/// (WTApplication.WTDP and ZendaViaApplication.appUser set) on a LanriNor.mde of its own made from db/LanriNor.sql.
	/// </summary>
	[Collection("WTAppPath")]
	public class EntityOperationsTests : IDisposable
	{
		/// <summary>
		/// The "N" GUID format gives a distinct, hyphen-free folder per instance, so parallel or
		/// repeated runs never share a database.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "zendaops-" + Guid.NewGuid().ToString("N"));
		private readonly WTDataProvider wtdp;
		/// <summary>
		/// The key includes its hive, which is the form Registry.GetValue and SetValue take.
		/// </summary>
		private const string LanriNorKey = @"HKEY_CURRENT_USER\Software\Datos\LanriNor";

		/// <summary>
		/// CallerFilePath resolves at compile time to this file, so db/ is two folders above
		/// tests/ZendaVia in the source tree.
		/// </summary>
		private static string Db([CallerFilePath] string here = "") => Path.Combine(Path.GetDirectoryName(here), "..", "..", "db");

		public EntityOperationsTests()
		{
			Directory.CreateDirectory(dir);
			Sql(File.ReadAllText(Path.Combine(Db(), "LanriNor.sql")));
			File.WriteAllText(Path.Combine(dir, "system.mdw"), "");    // Jet's default workgroup: Admin, no password
			wtdp = WTDataProvider.GetInstance(Path.Combine(dir, "LanriNor.mde"), Path.Combine(dir, "system.mdw"), "Admin", string.Empty, true);
			WTApplication.WTDP = wtdp;
		}

		public void Dispose() => Directory.Delete(dir, true);

		/// <summary>
		/// A new connection per call, closed on return, so each script has been run in full before
		/// any entity opens the file; file chooses another database in the same folder, such as
		/// WTLang.mdb.
		/// </summary>
		private void Sql(string sql, string file = "LanriNor.mde")
		{
			using (var c = new SqliteConnection("Data Source=" + Path.Combine(dir, file)))
			{
				c.Open();
				// A script of several statements separated by semicolons runs in this one
				// ExecuteNonQuery.
				new SqliteCommand(sql, c).ExecuteNonQuery();
			}
		}

		// cutting data
		[Fact]
		public void CutDataCalcComputesTheDependentValuesAndAToolsListMatchesTheDatabaseVersion()
		{
			var cd = new CutData10(wtdp) { DM = 10, Vc = 100, fz = 0.1f, Teeth = 4, L = 300 };
			cd.Calc("Vc");                                   // S = Vc*1000/(pi*DM), F = fz*Teeth*S
			// 100*1000/(pi*10) is 3183.1, which comes back as the whole number 3183.
			Assert.Equal(3183, cd.S);
			// 0.1*4*3183 = 1273.2.
			Assert.Equal(1273.2f, cd.F, 1);
			cd.Calc("L");                                    // tc = L*60/F seconds
			// 300*60/1273.2 is about 14.14 seconds.
			Assert.Equal(300 * 60 / 1273.2f, cd.tc, 2);
			cd.F = 636.6f;
			cd.Calc("F");                                    // fz = F/(Teeth*S)
			// 636.6/(4*3183) is about 0.05, half the former fz, because F was halved.
			Assert.Equal(0.05f, cd.fz, 3);
			cd.S = 1000;
			cd.Calc(CutData.S_DataMemberName);               // Vc = pi*DM*S/1000
			// pi*10*1000/1000 is about 31.416.
			Assert.Equal((float)(Math.PI * 10), cd.Vc, 3);

			// Two cut data rows belong to tool 5 and one to tool 6, so the later checks can tell
			// the tool's rows apart from the others.
			Sql("INSERT INTO TypeOfCut (Nr, TypeOfCut) VALUES (1, 'Roughing');" +
				"INSERT INTO CutData (ToolNr, Vc, DM, Teeth, TypeOfCut) VALUES (5, 120, 8, 2, 1), (5, 80, 8, 2, 1), (6, 1, 1, 1, 1);");
			var tool = new Tool(wtdp, 5);                    // the schema's WTData says version 6.2
			Assert.IsType<ToolCutDataList10>(tool.CutDataList10);
			// Only tool 5's two rows are listed; tool 6's row is left out.
			Assert.Equal(new[] { 120f, 80f }, tool.CutDataList10.Select(c => c.Vc));
			Assert.All(tool.CutDataList10, c => Assert.IsType<ToolCutData10>(c));
			// TypeOfCutName is looked up through the TypeOfCut table: code 1 gives 'Roughing'.
			Assert.Equal("Roughing", tool.CutDataList10[0].TypeOfCutName);
			tool.CutDataList10.DBRemoveAll();                 // deletes the tool's rows, not the rows numbered as the tool
			Assert.Empty(new Tool(wtdp, 5).CutDataList10);
			// Tool 6's row survives the delete of tool 5's list.
			Assert.Single(new Tool(wtdp, 6).CutDataList10);
		}

		[Fact]
		public void InchCutDataUsesFeetPerMinuteAndInchDiametersAndSwitchingConvertsTheValues()
		{
			var cd = new CutData(wtdp) { Metric = true, DM = 0.5f, Vc = 300, L = 4 };   // Metric set = inch
			Assert.False(cd.IsMetric());
			cd.Calc("DM");
			Assert.Equal(2292, cd.S);                        // 300*12/(pi*0.5)
			cd.Inch = false;                                 // back to metric: DM in mm, Vc in m/min
			// 0.5 inch * 25.4 = 12.7 mm.
			Assert.Equal(12.7f, cd.DM, 3);
			// 300 ft/min / 3.28084 is about 91.44 m/min.
			Assert.Equal(300 / 3.28084f, cd.Vc, 2);
			Assert.Equal(101.6f, cd.L, 3);                   // a length in inch, as DM
			cd.MaskNr = Mask.ManualInput;
			cd.Teeth = 6;                                    // manual-input masks always count one tooth
			Assert.Equal(1, cd.Teeth);
		}

		[Fact]
		public void ADatabaseBelowVersion6KeepsCutDataInTheOlderListType()
		{
			// The version is lowered before the Part is built, so the part's list type follows the
			// database version at construction. Part 131074 exists only in CutData, as a row that
			// the delete must leave alone.
			Sql("UPDATE WTData SET MainVersion = 5;" +
				"INSERT INTO Parts (ID, Nr, OwnerNr) VALUES (131073, 1, 2);" +
				"INSERT INTO CutData (PartId, Vc) VALUES (131073, 90), (131074, 1);");
			var part = new Part(wtdp, 131073);
			Assert.IsType<PartCutDataList>(part.CutDataList);
			Assert.Equal(new[] { 90f }, part.CutDataList.Select(c => c.Vc));
			Assert.IsType<PartCutData>(part.CutDataList[0]);
			part.CutDataList.DBRemoveAll();
			Assert.Empty(new Part(wtdp, 131073).CutDataList);
			// A list built straight for 131074 still finds its one row, so DBRemoveAll deleted
			// only part 131073's rows.
			var others = new PartCutDataList(wtdp, 131074);
			others.Load();
			Assert.Single(others);
		}

		// revisions: what a host does after saving a tracked entity
		private static void WriteRevision(RevisionedEntity e, int revision, RevisionStates to, string reason)
		{
			// ID 0 gives a new revision record of the entity's own kind, which is RCParts for a
			// Part, as the query below shows; FillValuesFromEntity copies the entity's key into
			// it.
			RevisionBase r = e.GetRevisionInstance(e.WTDP, 0);
			r.FillValuesFromEntity(e);
			r.Revision = revision;
			// The from-state is the entity's state at write time, so in the test below the second
			// record starts from Lock.
			r.ChangeFromState = e.RCState;
			r.ChangeToState = to;
			// This reads ZendaViaApplication.appUser, so callers set it before writing.
			r.LanriNorUser = ZendaViaApplication.appUser.Name;
			r.ChangeReason = reason;
			r.DBInsert();
		}

		[Fact]
		public void TrackedEntitiesWriteTheirRevisionRecordsAndReadTheStateBack()
		{
			ZendaViaApplication.appUser = AppUser.GetUserByName(wtdp, "Admin");
			var rc = new RevisionControlSettings(wtdp);
			// The three flags are saved as a tuple so that they can be put back once the round
			// trip is checked.
			var old = (rc.TrackTools, rc.TrackParts, rc.TrackToolLists);
			(rc.TrackTools, rc.TrackParts, rc.TrackToolLists) = (true, true, false);   // kept in the registry
			// A fresh settings object reads the new values back, which shows they were stored
			// outside the first instance.
			Assert.True(new RevisionControlSettings(wtdp).TrackParts);
			Assert.False(new RevisionControlSettings(wtdp).TrackToolLists);
			(rc.TrackTools, rc.TrackParts, rc.TrackToolLists) = old;
			// Part 131080 is seeded and loaded, so its values are there to be copied into its
			// revision record.
			Sql("INSERT INTO Parts (ID, Nr, OwnerNr) VALUES (131080, 8, 2);");
			var part = new Part(wtdp, 131080);
			part.FillData();
			foreach (RevisionedEntity e in new RevisionedEntity[] { new Tool(wtdp, 5), part, new ToolList(wtdp, 3), new NCFolder(wtdp, 4), new NCObjectFile(wtdp, 6) })
			{
				// Before any revision record exists, each entity reports Edit.
				Assert.Equal(RevisionStates.Edit, e.GetLastRevisionState());
				WriteRevision(e, 2, RevisionStates.Lock, "locked");
				WriteRevision(e, 1, RevisionStates.Release, "first release");   // the state is that of the highest revision, not the last written
				Assert.Equal((RevisionStates.Lock, RevisionStates.Lock, "Lock"), (e.GetLastRevisionState(), e.RCState, e.RCStateName));
				// The highest revision number is 2, although 1 was written last.
				Assert.Equal(2, e.GetMaxRevision());
			}
			// Revision 2 was written first, so its from-state is Edit, and it carries the part's
			// ID, the Admin user and its reason.
			using (WTDataSet ds = wtdp.OpenDataset("SELECT * FROM RCParts WHERE Revision = 2"))
			{
				Assert.Equal(131080, ds.GetFieldValueAsInt("PartID"));
				Assert.Equal((int)RevisionStates.Edit, ds.GetFieldValueAsInt("ChangeFromState"));
				Assert.Equal("Admin", ds.GetFieldValueAsString("LanriNorUser"));
				Assert.Equal("locked", ds.GetFieldValueAsString("ChangeReason"));
			}
		}

		// tool copies and moves
		private LocationsByLocationType Cribs()
		{
			var cribs = new LocationsByLocationType(wtdp, LocationType.ToolCrib);
			// The type is given again to Load; the constructor's argument alone does not fill the
			// list.
			cribs.Load((int)LocationType.ToolCrib);
			return cribs;
		}

		[Fact]
		public void ToolDuploCopiesGetTheNextNumberAndMovesKeepThePreviousLocationAndPlace()
		{
			ZendaViaApplication.appUser = AppUser.GetUserByName(wtdp, "Admin");
			// Two cribs (type 1) and one machine location (type 0); place B1 of Crib B has Dim1 4,
			// and place M1 lies in the machine.
			Sql("INSERT INTO Tools (Nr, Descript, [T-Number], ToolLife) VALUES (5, 'Drill', 12, 30);" +
				"INSERT INTO Locations (LocationId, Name, LocationTypeId) VALUES (3, 'Crib B', 1), (7, 'Crib A', 1), (9, 'Mill', 0);" +
				"INSERT INTO LocationPlaces (ID, LocationId, Name, Dim1) VALUES (1, 3, 'B1', 4), (2, 9, 'M1', 1);");
			// The list is ordered by name: Crib A comes before Crib B although Crib B has the
			// lower LocationId.
			Assert.Equal(new[] { "Crib A", "Crib B" }, Cribs().Select(l => l.Name));

			ToolDuplo first = ToolDuplo.GetNewInstance(wtdp, 5);       // a new copy of tool 5 lies in the first tool crib
			// The T-number 12 and the tool life 30 come from tool 5's row and GUser from appUser;
			// CurLoc 3 is Crib B, not Crib A, which Cribs lists first.
			Assert.Equal((1, 12, 30L, 3L, "Admin"), (first.DuploNr, first.T, first.ToolLife, first.CurLoc, first.GUser));
			first.CurPlace = first.DefPlace = 1;
			first.DBInsert();
			var copy = new ToolDuplo(wtdp, first.ID);
			copy.FillData();
			copy.PrepareThisForCopy();                                  // as the entity form's Copy does
			copy.DBInsert();
			Assert.NotEqual(first.ID, copy.ID);
			// The copy is numbered after the first copy: 1 becomes 2.
			Assert.Equal(2, copy.DuploNr);

			// The caller itself saves the current location 3 and place 1 as previous before it
			// writes the new current ones, 9 and 2.
			first.PrevLoc = (int)first.CurLoc;                          // move the first copy into the machine
			first.PrevPlace = first.CurPlace;
			first.CurLoc = 9;
			first.CurPlace = 2;
			first.UpdateModified();
			first.DBUpdate();
			var moved = new ToolDuplo(wtdp, first.ID);
			moved.FillData();
			// The names come from the joined tables: M1 from place 2, Crib B from location 3, B1
			// and its Dim1 4 from place 1; the default place stays 1.
			Assert.Equal((9L, "M1", "Crib B", "B1", 4, 1), (moved.CurLoc, moved.CPlaceName, moved.PrevLocName, moved.PPlaceName, moved.PPlaceD1, moved.DefPlace));
			// The tool's description is followed by ", " even when nothing comes after it.
			Assert.Equal("Drill, ", moved.ToolText);
		}

		// jobs
		[Fact]
		public void JobAdvancesByTheStepsOfItsMastersJobTypeStampingDateAndUser()
		{
			ZendaViaApplication.appUser = AppUser.GetUserByName(wtdp, "Admin");
			// Location 9 points at master 1, so a job at location 9 reaches job type 1 and the
			// steps 0, 10 and 30 through it.
			Sql("INSERT INTO JobMaster (ID, Name, JobType) VALUES (1, 'Presetting', 1);" +
				"INSERT INTO JobSteps (JobMasterId, JobStep, PreCmd) VALUES (1, 0, ''), (1, 10, 'preset.bat'), (1, 30, '');" +
				"INSERT INTO Locations (LocationId, Name, LocationTypeId, JobMasterId) VALUES (9, 'Mill', 0, 1);");
			var master = new JobMaster(wtdp, 1);
			master.FillData();
			// The stored job type 1 reads back as JTNr.brutto.
			Assert.Equal(JTNr.brutto, master.JobType);
			Assert.Equal(new[] { 0, 10, 30 }, master.JobSteps.Select(s => s.JobStep));
			var step = new JobStepType(wtdp, 1, 10);
			step.FillData();
			Assert.Equal("preset.bat", step.PreCmd);
			Assert.Equal(30, step.GetNextStep());                       // brutto: 10 -> 30

			var job = new Job(wtdp) { OrderNo = "A-1", Qty = 2, MLocationId = 9, Status = 10 };
			job.DBInsert();
			// DBInsert stamps GUser with the current appUser's name.
			Assert.Equal("Admin", job.GUser);
			// The next step is found through job, location, master and job type: 10 gives 30.
			int next = JobStepType.GetNextStep((int)job.MLocation.jobMaster.JobType, job.Status);
			Assert.True(JobStepType.IsLegal((int)job.MLocation.jobMaster.JobType, job.Status, next));
			Assert.False(JobStepType.IsLegal((int)JTNr.brutto, 10, 40));                // no step is skipped
			Assert.Equal(-1, JobStepType.GetNextStep((int)JTNr.easy, 80));              // the last step has no next
			Assert.Equal(50, JobStepType.GetNextStep(99, 10));                          // an unknown job type takes the easy steps
			job.Status = next;                                           // as a host advances a job
			// The S30 stamps belong to step 30; the test sets them itself, as a host does.
			job.S30Date = DateTime.Today;
			job.S30User = ZendaViaApplication.appUser.Name;
			job.DBUpdate();
			var loaded = new Job(wtdp, job.ID);
			loaded.FillData();
			// Only the stamps for step 30 are written, so S40Date stays null after the reload.
			Assert.Equal((30, "A-1", (DateTime?)DateTime.Today, "Admin", (DateTime?)null), (loaded.Status, loaded.OrderNo, loaded.S30Date, loaded.S30User, loaded.S40Date));

			Sql("INSERT INTO JobMaster (ID, Name, JobType) VALUES (2, 'Measuring', 0);" +
				"INSERT INTO JobSteps (JobMasterId, JobStep) VALUES (2, 0), (2, 10);");   // step IDs 4 and 5
			var other = new JobMaster(wtdp, 2);
			other.FillData();
			other.DBDelete();                                            // its steps go with it, not step ID 2 of master 1
			master.JobSteps.Load();
			// Master 1 keeps all three steps after master 2 is deleted.
			Assert.Equal(new[] { 0, 10, 30 }, master.JobSteps.Select(s => s.JobStep));
			var steps = new SimplestJobStepsList(wtdp, 2);
			steps.Load();
			// Master 2 has no steps left.
			Assert.Empty(steps);
		}

		// translations
		[Fact]
		public void TranslationEntriesImportAndExportAndTheComClassAnswersFromWTLang()
		{
			Sql(File.ReadAllText(Path.Combine(Db(), "WTLang.sql")), "WTLang.mdb");
			string wtlang = Path.Combine(dir, "WTLang.mdb");
			object oldPath = Registry.GetValue(LanriNorKey, "WTAppPath", null);
			// The trailing separator is kept in the stored path; finally puts back the earlier
			// value only when there was one.
			Registry.SetValue(LanriNorKey, "WTAppPath", dir + Path.DirectorySeparatorChar);
			try
			{
				WTLanguageEntryFactory.Initialize(WTDataProvider.GetInstance(wtlang, Path.Combine(dir, "system.mdw")), null);
				// Fields may be separated by ',' or by '=', and the blank line between the entries
				// is passed over; the second entry's own caption x is replaced by WTTMsg001's
				// through its sixth field.
				WTLanguageEntryEntity.ImportEntriesFromStream(new StringReader("WTTMsg001, WTT, Msg, 001, Tool saved\n\nWTTMsg002=WTT=Msg=002=x=WTTMsg001\n"));
				var copied = WTLanguageEntryFactory.GetWTLanguageEntryInstance();
				copied.Key = "WTTMsg002";
				copied.FillData();                                       // the 6th field copies caption etc. of that entry
				// Each %-token is replaced by that field of the entry.
				Assert.Equal("WTT;Msg;002;Tool saved", copied.GetFormattedLine("%Application;%Object;%Name;%Caption", false));
				copied.Caption = "say \"hi\"";
				// With true, the quotes inside the caption are doubled as in CSV, and an unset
				// HelpContextID prints 0.
				Assert.Equal("\"say \"\"hi\"\"\",0", copied.GetFormattedLine("\"%Caption\",%HelpContextID", true));
				// The caption is taken as a LIKE pattern; the changed caption of the copied entry
				// was never saved, so it does not affect the result.
				Assert.Equal("WTTMsg001", WTLanguageEntryEntity.GetFirstKeyByCaption(copied.WTDP, "Tool%"));

				var com = new WTLanguageDotNet();
				Assert.True(com.Initialize(wtlang, "Admin", "WTT"));
				// Message 2 answers with the caption of entry 002, which came from entry 001.
				Assert.Equal("Tool saved", com.GetMsg(2));
				// The entry is found by application, object and name and comes back as three
				// strings: the caption, an empty string and "0".
				Assert.Equal(new[] { "Tool saved", "", "0" }, ((IComInteropWTLanguage)com).GetEntry("WTT", "Msg", "001"));
			}
			finally
			{
				if (oldPath != null) Registry.SetValue(LanriNorKey, "WTAppPath", oldPath);
			}
		}

		[Fact]
		public void NewNCMachinesStatiObjectTypesAndAddressTypesAreNamedFromTheShippedTexts()
		{
			Sql(File.ReadAllText(Path.Combine(Db(), "WTLang.sql")), "WTLang.mdb");
			object oldPath = Registry.GetValue(LanriNorKey, "WTAppPath", null);
			Registry.SetValue(LanriNorKey, "WTAppPath", dir + Path.DirectorySeparatorChar);
			try
			{
				var machine = new NCMachine(wtdp);
				// Each generated name is a shipped text followed by a number, giving "NC machine
				// 1", "Folder status 1" and "Object type 1".
				machine.DBInsert(generateNameIfEmpty: true);
				var status = new NCFolderStatus { WTDP = wtdp };
				status.DBInsert(generateDescriptIfEmpty: true);
				var type = new NCObjectTypeBase(wtdp, 0);
				type.DBInsert(generateCaptionIfEmpty: true);
				Assert.Equal(("NC machine 1", "Folder status 1", "Object type 1"), (machine.Name, status.Descript, type.Caption));
				// WTApplication.WTLang is set only here; the three inserts above got their names
				// without it.
				WTApplication.WTLang = WTLanguage.GetInstance(dir, "WTT");
				Assert.Equal("New", new AddressType(wtdp, 0).NewDefaultCaption());
			}
			finally
			{
				if (oldPath != null) Registry.SetValue(LanriNorKey, "WTAppPath", oldPath);
			}
		}

		// WTID session lists
		[Fact]
		public void SessionIdListsFeedTheIDListAndNCTextFileViewsAndAreClearedBySessionAndAge()
		{
			ZendaViaApplication.appUser = AppUser.GetUserByName(wtdp, "Admin");
			// The seeded session rows belong to other sessions: for tool 6 one row is from 2000
			// and one from today, and one old NC text line is also seeded.
			Sql("INSERT INTO Tools (Nr, Descript) VALUES (5, 'Drill'), (6, 'Mill'), (7, 'Tap');" +
				"INSERT INTO WTDIDList (ID, WTGUID, PTS) VALUES (6, 'other', '2000-01-01 00:00:00'), (6, 'today', datetime('now', 'localtime'));" +
				"INSERT INTO WTDNCTextFile (Nr, TextLine, WTGUID, PTS) VALUES (1, 'old', 'other', '2000-01-01 00:00:00');");
			foreach (int nr in new[] { 7, 5 })
				new WTDIDListEntry(wtdp, nr) { Param1 = "sel" }.DBInsert();
			foreach (string line in new[] { "G0 X0", "M30" })
				new WTDNCTextFileEntry(wtdp) { TextLine = line }.DBInsert();     // numbered 1, 2 within this session
			// The views expose the session tables under the older names IDList and NCTextFile.
			WTID.CreateCompatibilityViews(wtdp);

			var tools = new IDListOfItems<Tool>(wtdp);
			tools.Load();
			// Mill (6) is missing although tool 6 has rows, because those rows belong to other
			// sessions; Drill and Tap appear in Nr order, not in insert order.
			Assert.Equal(new[] { "Drill", "Tap" }, tools.Select(t => t.Descript));
			var sessionTools = new WTDIDListOfItems<Tool>(wtdp);
			sessionTools.Load();
			Assert.Equal(new long[] { 5, 7 }, sessionTools.Select(t => t.Nr));
			using (WTDataSet ds = wtdp.OpenDataset("SELECT Nr, TextLine FROM NCTextFile ORDER BY Nr"))
				Assert.Equal(new[] { "1 G0 X0", "2 M30" }, ds.GetRows().Cast<System.Data.DataRow>().Select(r => r["Nr"] + " " + r["TextLine"]));

			WTID.ClearAllByOldTimeStamp(wtdp);                               // older than a day, every session
			// Removing the rows from 2000 leaves 3 of the 4 WTDIDList rows and 2 of the 3
			// WTDNCTextFile rows.
			Assert.Equal(3L + 2L, Count("SELECT COUNT(*) FROM WTDIDList") + Count("SELECT COUNT(*) FROM WTDNCTextFile"));
			WTID.ClearAllByWTGUID(wtdp);                                     // this session's rows
			// Only the other session's row from today is left.
			Assert.Equal(1L, Count("SELECT COUNT(*) FROM WTDIDList") + Count("SELECT COUNT(*) FROM WTDNCTextFile"));
		}

		/// <summary>
		/// Reads through a connection of its own, not the provider; SQLite returns an integer from
		/// ExecuteScalar as a long, hence the cast, which also serves for a non-count column.
		/// </summary>
		private long Count(string sql)
		{
			using (var c = new SqliteConnection("Data Source=" + Path.Combine(dir, "LanriNor.mde")))
			{
				c.Open();
				return (long)new SqliteCommand(sql, c).ExecuteScalar();
			}
		}

		[Fact]
		public void NCFileNamesTakeTheTypesExtensionAndA3DigitRevisionSuffix()
		{
			Sql("INSERT INTO NCObjectTypes (Nr, FileExtension) VALUES (2, 'nc');");
			var f = new NCObjectFile(wtdp, 0) { NCObjectTypeNr = 2 };
			// Each case gives a name, its full name and its base: an extension matching 'nc' in
			// any case is kept, any other gets ".nc" appended, and a three-digit "-007" suffix is
			// dropped from the base while "-abc" is kept.
			foreach (var (name, full, bas) in new[] { ("part.NC", "part.NC", "part.NC"), ("part.txt", "part.txt.nc", "part.txt.nc"),
				("part-007.nc", "part-007.nc", "part.nc"), ("part-abc.nc", "part-abc.nc", "part-abc.nc") })
			{
				f.FileName = name;
				Assert.Equal((full, bas), (f.FullFileName, f.FileNameBase));
			}
			f.FileName = "part-007.nc";
			Assert.True(f.IsFileRevisioned);
			// The revision is written with three digits and takes the place of the old suffix: 12
			// becomes "-012".
			Assert.Equal("part-012.nc", f.GetRevisionedFileName(12));
		}

		// NC archive
		[Fact]
		public void NCObjectFileIsNamedByItsTypeKeptInRevisionsAndTheLookupsAnswerByMachineTypeWorkstationAndRole()
		{
			ZendaViaApplication.appUser = AppUser.GetUserByName(wtdp, "Admin");
			string ncDir = Path.Combine(dir, "nc");
			Directory.CreateDirectory(ncDir);
			Sql("INSERT INTO NCMachines (Nr, Name) VALUES (1, 'Lathe');" +
				"INSERT INTO NCObjectTypes (Nr, Caption, FileExtension, FileNameType, EnableRCTool, InternalServerType) VALUES (2, 'Program', 'nc', 1, 1, 1), (3, 'Setup', 'txt', 2, 0, 1);" +
				$"INSERT INTO NCMachinePath (NCMachineNr, NCObjectTypeNr, FilePath) VALUES (1, 2, '{ncDir}'), (1, 3, '{ncDir}');" +
				"INSERT INTO NCFolderStati (Nr, Descript, Pos) VALUES (1, 'Done', 2), (2, 'New', 1), (3, 'Test', 0);" +
				"INSERT INTO NCRoleFolderStati (NCFolderStatusNr, UserRoleId) VALUES (1, 1), (2, 1);" +
				"INSERT INTO NCFolders (Nr, Name, [No], NCMachineNr, NCFolderStatusNr) VALUES (4, 'Shaft', 7, 1, 2);" +
				"INSERT INTO NCMachineEditors (NCMachineNr, NCObjectTypeNr, EditorSettings) VALUES (1, 2, X'0102'), (1, 3, X'03');" +
				"INSERT INTO NCPorts (Nr, Caption, WorkstationId, NCMachineNr, NCObjectTypeNr) VALUES (1, 'COM1', 5, 1, 2), (2, 'COM2', 6, 1, 2);" +
				"INSERT INTO NCObjectVerbs (Nr, Name) VALUES (1, 'Read'), (2, 'Write'), (3, 'Delete');" +
				"INSERT INTO NCObjectTypeVerbs (Nr, NCObjectTypeNr, NCObjectVerbNr) VALUES (1, 2, 1), (2, 2, 2), (3, 2, 3);" +
				"INSERT INTO NCRoleObjectTypeVerbs (NCObjectTypeVerbNr, UserRoleId) VALUES (1, 1), (2, 1);");

			var file = new NCObjectFile(wtdp, 0) { NCFolderNr = 4, NCObjectTypeNr = 2, Revision = 1 };
			file.SetFileNameDefault();                                   // NCFName: the folder's name
			// The directory comes from NCMachinePath for machine 1 and type 2, and the extension
			// comes from type 2.
			Assert.Equal(Path.Combine(ncDir, "Shaft.nc"), file.FullFilePath);
			File.WriteAllText(file.FullFilePath, "G0 X0\r\n");        // the host copies the file into its folder's directory
			file.SwitchToNewEntity();
			file.MakeFileRevisioned();                                   // Shaft.nc -> Shaft-001.nc
			// Version holds the three-digit suffix, and FileNameBase stays the unrevisioned name.
			Assert.Equal(("Shaft-001.nc", "Shaft.nc", "001"), (file.FileName, file.FileNameBase, file.Version));
			file.CopyFile();                                             // a new revision beside the old one
			file.DBUpdate();
			Assert.True(File.Exists(Path.Combine(ncDir, "Shaft-001.nc")) && File.Exists(Path.Combine(ncDir, "Shaft-002.nc")));
			// The copy raises the revision from 1 to 2.
			Assert.Equal(2, file.Revision);
			Assert.True(new NCFolder(wtdp, 4).ContainsFile(Path.Combine(ncDir, "Shaft-002.nc")));
			Assert.Equal("E", file.Status);                              // no revision record yet: Edit
			// The file was written during the test, so it counts as changed since an hour ago but
			// not since an hour ahead.
			Assert.Equal(System.Windows.Forms.DialogResult.Yes, file.CheckFileChanged(null, DateTime.Now.AddHours(-1)));
			Assert.Equal(System.Windows.Forms.DialogResult.No, file.CheckFileChanged(null, DateTime.Now.AddHours(1)));
			var setup = new NCObjectFile(wtdp, 0) { NCFolderNr = 4, NCObjectTypeNr = 3 };
			setup.SetFileNameDefault();                                  // Autonum: the folder's number
			Assert.Equal("4.txt", setup.FullFileName);

			var folder = new NCFolder(wtdp, 4);                          // move the folder to the user's first status
			folder.FillData();
			folder.NCFolderStatusNr = NCFolderStatus.GetDefaultStatusNr(wtdp, ZendaViaApplication.appUser.AppUserId);
			folder.DBUpdate();
			// Status 2 ('New') is the status with the lower Pos of the two given to role 1;
			// 'Test', with Pos 0, is not given to that role.
			Assert.Equal(2L, Count("SELECT NCFolderStatusNr FROM NCFolders WHERE Nr = 4"));
			Sql("INSERT INTO NCFolders (Name, NCMachineNr) VALUES ('100', 1), ('100-1', 1);");
			// "100" and "100-1" are taken, so the next free name is "100-2".
			Assert.Equal("100-2", folder.GetNewFolderName(100));
			// The highest No on machine 1 is 7, because the two new folders have none.
			Assert.Equal(7, folder.GetMaxNo(1));

			var editors = new NCMachineEditors(wtdp, 1, 3);
			editors.FillData();
			// Type 3's settings X'03' are read, not type 2's.
			Assert.Equal(new byte[] { 3 }, editors.EditorSettings);
			Assert.Equal(ncDir, NCMachinePath.GetMachinePathByMachineAndObjectType(wtdp, 1, 3).FilePath);
			var ports = new NCPortsByWksMachineObjectType(wtdp, 6, 1, 2);
			ports.Load(6, 1, 2);
			// Both ports serve machine 1 and type 2, but only COM2 belongs to workstation 6.
			Assert.Equal(new[] { "COM2" }, ports.Select(p => p.Caption));
			var verbs = new NCObjectVerbsByUserIdAndObjectType(wtdp, ZendaViaApplication.appUser.AppUserId, 2);
			verbs.Load(ZendaViaApplication.appUser.AppUserId, 2);
			// The role is given verbs 1 and 2, so Delete is left out.
			Assert.Equal(new[] { "Read", "Write" }, verbs.Select(v => v.Name));
		}
	}
}
