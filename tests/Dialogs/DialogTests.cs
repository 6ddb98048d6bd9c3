/*
 * Drives the application's dialogs end to end on a throwaway folder of SQLite files built from the
 * db scripts. The constructor builds that folder, registers it as WTAppPath, initializes the
 * application for user Admin and starts a timer that records and closes message boxes. Each test
 * creates a form and sets its controls through the reflective helpers F, Enter, Click and Call. It
 * then checks the outcome in the database through Scalar, in the settings or registry, or in the
 * recorded box texts. Dispose stops the timer, disposes the open forms and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.ZendaVia;
using Datos.ZendaVia.Controls;
using Datos.ZendaVia.WTEntities;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using Xunit;

namespace Datos.Tests.Dialogs
{
	/// <summary>
	/// The ZendaVia dialog jobs (as bin/example opens them) on a LanriNor folder of their own made from db/*.sql: the test
	/// fills the dialog's controls and clicks its buttons, then reads the database or the settings back. Message boxes are
	/// answered (closed) by a timer and their texts kept in <see cref="boxes"/>. Needs the DISPLAY of xvfb-run.
	/// </summary>
	[Collection("WTAppPath")]
	public class DialogTests : IDisposable
	{
		/// <summary>
		/// A fresh folder per test instance, since xUnit builds a new instance for each test, so no
		/// two tests write the same database files.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "dialogs-" + Guid.NewGuid().ToString("N"));
		private readonly WTDataProvider wtdp;
		private readonly WTLanguage wtl;
		/// <summary>
		/// Texts of the message boxes the timer closed, in the order it found them; tests count
		/// them or search them.
		/// </summary>
		private readonly List<string> boxes = new List<string>();
		/// <summary>
		/// A Windows Forms timer ticks on this thread's message loop, so boxes are only closed
		/// while messages are pumped, for example inside a modal box's own loop or in Pump.
		/// </summary>
		private readonly Timer boxCloser = new Timer { Interval = 100 };

		/// <summary>
		/// CallerFilePath is filled in at compile time with this source file's path, and two levels
		/// up from tests/Dialogs is the folder holding db/.
		/// </summary>
		private static string Root([CallerFilePath] string here = "") => Path.Combine(Path.GetDirectoryName(here), "..", "..");

		public DialogTests()
		{
			Directory.CreateDirectory(dir);
			string db = Path.Combine(dir, "LanriNor.mde");
			// Despite the Access-style extension this is a SQLite file filled from the schema
			// script.
			Exec(db, File.ReadAllText(Path.Combine(Root(), "db", "LanriNor.sql")));
			// The same script builds WTData.mdb, the file that the link made next points at.
			Exec(Path.Combine(dir, "WTData.mdb"), File.ReadAllText(Path.Combine(Root(), "db", "LanriNor.sql")));
			// Drops the local WTData table and adds an MSysObjects row whose Database column
			// receives WTData.mdb's path through the @file parameter, so WTData becomes the link
			// the trailing comment names.
			Exec(db, "DROP TABLE WTData; CREATE TABLE MSysObjects (Name TEXT PRIMARY KEY, Type INT, [Database] TEXT, ForeignName TEXT, Connect TEXT);"
				+ "INSERT INTO MSysObjects VALUES ('WTData', 6, @file, 'WTData', '')", Path.Combine(dir, "WTData.mdb"));   // WTData: a Jet link
			Exec(Path.Combine(dir, "WTLang.mdb"), File.ReadAllText(Path.Combine(Root(), "db", "WTLang.sql")));
			// Only created, empty; nothing is written into it.
			File.WriteAllText(Path.Combine(dir, "system.mdw"), "");
			// Tests in the shared "WTAppPath" collection do not run in parallel, so classes that
			// rewrite this registry value cannot overlap.
			Registry.SetValue(@"HKEY_CURRENT_USER\Software\Datos\LanriNor", "WTAppPath", dir + Path.DirectorySeparatorChar);
			// Initializes against the new database as Admin in en-US; WTDP is read only after this
			// call has returned.
			WTApplication.InitializeSynchronous(new WTAppArguments { dbpath = db, user = "Admin", culture = "en-US" }, "WTT", "WTT");
			wtdp = WTApplication.WTDP;
			wtl = WTLanguage.GetInstance(wtdp, "WTT");
			// A static current user shared by the forms; the user tests compare against it and
			// pass it as the acting user.
			ZendaViaApplication.appUser = AppUser.GetUserByName(wtdp, "Admin");
			boxCloser.Tick += (s, e) =>
			{
				// Forms are matched by type name, and ToArray takes a snapshot because closing a
				// form changes OpenForms while it is being enumerated.
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
				{
					// The box's text lives in its non-public msgbox_text field, which is read by
					// reflection.
					boxes.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
					f.Close();
				}
			};
			boxCloser.Start();
		}

		public void Dispose()
		{
			// The timer goes first so it cannot tick while the remaining forms are being disposed.
			boxCloser.Dispose();
			// A snapshot again, since disposing a form removes it from OpenForms.
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Dispose();
			Directory.Delete(dir, true);
		}

		private void Exec(string file, string sql, string fileParam = null)
		{
			using (var c = new SqliteConnection("Data Source=" + file))
			{
				c.Open();
				var cmd = new SqliteCommand(sql, c);
				cmd.Parameters.AddWithValue("@file", fileParam);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>Classes, owners (with a group each) and materials, in LanriNor.mde and its WTData link's file.</summary>
		private void Seed()
		{
			// Three class levels, two owners with one group each, one material hierarchy and two
			// materials, of which only C45 (Nr 2) has User 'Admin'.
			const string sql = "INSERT INTO ClassGroups1 (Nr, [Name]) VALUES (1, 'Milling'), (2, 'Turning');"
				+ "INSERT INTO ClassGroups2 (Nr, ClassGroup1Nr, [Name]) VALUES (1, 1, 'End mills'), (2, 2, 'Inserts');"
				+ "INSERT INTO Classes (Nr, ClassGroup2Nr, [Name]) VALUES (1, 1, 'Solid carbide'), (2, 1, 'HSS'), (3, 2, 'CNMG');"
				+ "INSERT INTO Owner (Nr, Description, OName, Expert) VALUES (2, 'Sandvik', 'Sandvik', 1), (3, 'Iscar', 'Iscar', 0);"
				+ "INSERT INTO Groups (ID, Nr, OwnerNr, Name1) VALUES (131073, 1, 2, 'Sandvik tools'), (196609, 1, 3, 'Iscar tools');"
				+ "INSERT INTO MatGroups1 (Nr, Description, Pos) VALUES (1, 'Steel', 1);"
				+ "INSERT INTO MatGroups2 (Nr, Description, MatGroup1Nr, Pos) VALUES (1, 'Unalloyed', 1, 1);"
				+ "INSERT INTO MatClasses (Nr, Description, MatGroup2Nr, Pos, DMC, Quality) VALUES (1, 'Construction steel', 1, 1, '111', 'unalloyed steel');"
				+ "INSERT INTO Materials (Nr, Description, DIN, StNr, AFNOR, MatClassNr, [User]) VALUES (1, 'S235JR', 'S235JR', '1.0038', 'E24-2', 1, ''), (2, 'C45', 'C45', '1.0503', 'XC45', 1, 'Admin');";
			// The identical rows go into both files, so a form sees the same data whether it reads
			// a table directly or through the WTData link.
			Exec(Path.Combine(dir, "LanriNor.mde"), sql);
			Exec(Path.Combine(dir, "WTData.mdb"), sql);
		}

		/// <summary>A value from the database the jobs work on.</summary>
		private object Scalar(string sql)
		{
			// Reads LanriNor.mde only; SQLite returns COUNT(*) as a long, which is why the tests
			// compare with 0L.
			using (var c = new SqliteConnection("Data Source=" + Path.Combine(dir, "LanriNor.mde")))
			{
				c.Open();
				return new SqliteCommand(sql, c).ExecuteScalar();
			}
		}

		/// <summary>The dialog's own control (or field) NAME.</summary>
		private static T F<T>(object form, string name)
		{
			// Walks up the inheritance chain because DeclaredOnly limits each lookup to one type,
			// which lets private fields of base forms be found too; once it passes object it
			// throws MissingFieldException naming the form type.
			for (Type t = form.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo fi = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (fi != null) return (T)fi.GetValue(form);
			}
			throw new MissingFieldException(form.GetType().Name, name);
		}

		/// <summary>Runs the form's own handler or method NAME (e.g. a header button's click handler).</summary>
		private static object Call(object form, string name, params object[] args)
		{
			// The same walk for methods; the first type that declares NAME wins, and Invoke passes
			// args as the handler's parameters.
			for (Type t = form.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo mi = t.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (mi != null) return mi.Invoke(form, args);
			}
			throw new MissingMethodException(form.GetType().Name, name);
		}

		/// <summary>
		/// PerformClick only raises Click when the button can be selected, which is why every test
		/// shows its form before clicking.
		/// </summary>
		private static void Click(object form, string button) => F<Button>(form, button).PerformClick();

		private static void Enter(object form, params string[] nameValue)
		{
			// Takes name/value pairs, e.g. "txtName", "ADMIN", "txtNewPwd", "x", and sets each
			// TextBox's Text in turn.
			for (int i = 0; i < nameValue.Length; i += 2) F<TextBox>(form, nameValue[i]).Text = nameValue[i + 1];
		}

		private void Pump(int ms = 300)
		{
			// Pumps messages in 10 ms steps for ms milliseconds (300 by default) so that timers,
			// bindings and queued events run.
			for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; System.Threading.Thread.Sleep(10)) Application.DoEvents();
		}

		// ---- revision settings ----

		[Fact]
		public void RevisionSettingsAreSavedAndReadBack()
		{
			// Starts from a known state with tracking off everywhere; the same object is reset at
			// the end of the test.
			var rcs = new RevisionControlSettings(wtdp) { TrackMode = TrackModes.None, TrackParts = false, TrackTools = false, TrackToolLists = false };
			RCSettingsForm f = RCSettingsForm.GetInstance(new DummyCaller(), wtdp, wtl, rcs);
			f.Show();
			F<RadioButton>(f, "rbt_ISOMode").Checked = true;
			F<CheckBox>(f, "chk_Tools").Checked = true;
			F<CheckBox>(f, "chk_Toollists").Checked = true;
			// OK stores the choices; a fresh RevisionControlSettings then reads them back,
			// expecting ISO, parts off, tools on and tool lists on.
			Click(f, "btn_OK");
			var back = new RevisionControlSettings(wtdp);
			Assert.Equal((TrackModes.ISO, false, true, true), (back.TrackMode, back.TrackParts, back.TrackTools, back.TrackToolLists));

			// The second settings form, opened on the read-back values, must show ISO selected
			// before FDA is chosen and stored.
			RCWinNCSettingsForm w = RCWinNCSettingsForm.GetInstance(new DummyCaller(), wtdp, wtl, back);
			w.Show();
			Assert.True(F<RadioButton>(w, "rbt_ISOMode").Checked);
			F<RadioButton>(w, "rbt_FDAMode").Checked = true;
			Click(w, "btn_OK");
			Assert.Equal(TrackModes.FDA, new RevisionControlSettings(wtdp).TrackMode);
			rcs.TrackMode = TrackModes.None;                                              // leave the shared settings as they were
			rcs.TrackTools = rcs.TrackToolLists = false;
		}
			[Fact]
		public void ANameThatIsTakenIsRefusedWhateverItsCase()
		{
			// Both dialogs get a name that differs from Admin only in case: each refusal shows one
			// box (two in all), no user is added, and the role dialog stays open with DialogResult
			// None.
			var add = new frmAddUser(wtdp);
			add.Show();
			Enter(add, "txtName", "ADMIN", "txtNewPwd", "x", "txtRepeatPwd", "x");
			Click(add, "btnOK");
			var role = new frmRolesAdd(wtdp);
			role.Show();
			Enter(role, "txtRoleName", "admin");
			Click(role, "btnOK");
			Assert.Equal(2, boxes.Count);
			var all = new AppUsers(wtdp);
			all.Load();
			Assert.Single(all);
			Assert.Equal(DialogResult.None, role.DialogResult);
		}

		[Fact]
		public void PasswordHashIsPerUserAndTheNoLoginHashMatchesNoPassword()
		{
			AppUser admin = ZendaViaApplication.appUser;
			// Admin from the script accepts an empty password and no other.
			Assert.True(admin.IsPasswordValid(""));
			Assert.False(admin.IsPasswordValid("x"));
			var add = new frmAddUser(wtdp);
			add.Show();
			Enter(add, "txtName", "Nemo");
			// No login: the stored hash must be Nemo's own no-login hash and differ from Admin's,
			// so it depends on the user, and neither an empty password, the literal word, nor the
			// security code may log in.
			F<CheckBox>(add, "chkNoLogin").Checked = true;
			Click(add, "btnOK");
			AppUser nemo = AppUser.GetUserByName(wtdp, "Nemo");
			Assert.Equal(nemo.CreateNoLoginHash(), nemo.PHash);
			Assert.NotEqual(admin.CreateNoLoginHash(), nemo.PHash);
			Assert.False(nemo.IsPasswordValid("") || nemo.IsPasswordValid("LoginDisallowed") || nemo.IsPasswordValid(Hashing.GetDATOSSecurityCode()));
			// Even the hash of an empty password differs between two users.
			Assert.NotEqual(admin.CreatePasswordHash(""), nemo.CreatePasswordHash(""));
		}

		// ---- materials ----

		[Fact]
		public void MaterialFormShowsTheChosenNormsFiltersMineAndReturnsMaterialAndClass()
		{
			Seed();
			// The three material fields choose the norm columns the grid shows first, in this
			// order.
			AppUserSettings.GetInstance().MaterialField1 = "DIN";
			AppUserSettings.GetInstance().MaterialField2 = "StNr";
			AppUserSettings.GetInstance().MaterialField3 = "AFNOR";
			MaterialFormResult result = null;
			MaterialForm mf = MaterialForm.GetInstance(wtdp, SelectMaterialFormMode.SelectMaterial);
			// DataCommitted hands over the selection, which the asserts below read.
			mf.DataCommitted += (s, e) => result = e;
			mf.Show();
			mf.Activate();
			Pump();
			mf.InitializeFormContent();                      // what its Activated does (no window manager under Xvfb: no Activated)
			DataGridView mats = F<DataGridView>(mf, "dgvMaterials");
			// The first three visible columns by display order must be the chosen DIN, StNr and
			// AFNOR.
			Assert.Equal(new[] { "DIN", "StNr", "AFNOR" }, mats.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Take(3).Select(c => c.DataPropertyName));
			int din = mats.Columns.Cast<DataGridViewColumn>().First(c => c.DataPropertyName == "DIN").Index;
			// Mine only leaves the materials whose User is Admin: of the seeded two, only C45.
			F<CheckBox>(mf, "chkMineOnly").Checked = true;
			Pump();
			Assert.Equal(new object[] { "C45" }, mats.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => r.Cells[din].Value));
			mats.CurrentCell = mats.Rows.Cast<DataGridViewRow>().First(r => r.Visible).Cells[din];
			Click(mf, "btnSelectMaterial");
			// C45 is material 2 of class 1.
			Assert.Equal((2, 1), (result.MatNr, result.ClassNr));

			mf.Show();                                                                   // the walk: MatGroups1 -> MatGroups2 -> MatClasses -> materials
			F<TabControl>(mf, "tabMatClass").SelectedIndex = 1;
			foreach (string level in new[] { "dgv_MatGroups1", "dgv_MatGroups2", "dgv_MatClasses" })
			{
				DataGridView g = F<DataGridView>(mf, level);
				// Each level holds one seeded row, so choosing its first visible cell walks down
				// to class 1.
				g.CurrentCell = g.Rows.Cast<DataGridViewRow>().First(r => r.Visible).Cells.Cast<DataGridViewCell>().First(c => c.Visible);
				Pump(100);
			}
			DataGridView classMats = F<DataGridView>(mf, "dgvMCMaterials");
			// Both seeded materials belong to class 1.
			Assert.Equal(2, classMats.Rows.Cast<DataGridViewRow>().Count(r => r.Visible));
			classMats.CurrentCell = classMats.Rows.Cast<DataGridViewRow>().Last(r => r.Visible).Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			Click(mf, "btnSelectMatClass");
			Assert.Equal(1, result.ClassNr);
			// The last visible row is picked, so only the class number is checked exactly.
			Assert.NotNull(result.MatNr);

			bool cancelled = false;
			mf.Cancelled += (s, e) => cancelled = true;
			mf.Show();
			F<TabControl>(mf, "tabMatClass").SelectedIndex = 0;
			Click(mf, "btnCancelMaterial");
			Assert.True(cancelled);
			// Cancel raises Cancelled and also leaves a flag in the current user's registry.
			Assert.Equal("True", Registry.GetValue(@"HKEY_CURRENT_USER\Software\Datos\WT-Technology", "SelectMaterialCanceled", null));
			// The user settings are shared, so the chosen fields are reset for other tests.
			AppUserSettings.GetInstance().MaterialField1 = AppUserSettings.GetInstance().MaterialField2 = AppUserSettings.GetInstance().MaterialField3 = null;
		}

		[Fact]
		public void EditMaterialFormCreatesSavesAndDeletesAMaterial()
		{
			Seed();
			EditMaterialForm em = EditMaterialForm.GetInstance(wtdp, 1);
			em.MsgCreate = 0;
			em.MsgDelete = 0;
			em.Show();
			Assert.Equal("S235JR", F<TextBox>(em, "txt_Description").Text);
			// The header's handlers are called directly with a null sender, as the header button
			// would call them.
			Call(em, "wtMasterDataHeader_NewButtonClick", null, EventArgs.Empty);
			int nr = ((Material)em.CurrentEntity).NrAsInt;
			// Materials 1 and 2 are seeded, so the new material gets number 3.
			Assert.Equal(3, nr);
			Enter(em, "txt_Description", "C60", "txt_DIN", "C60", "txt_StNr", "1.0601");
			Call(em, "wtMasterDataHeader_SaveButtonClick", null, EventArgs.Empty);
			// One concatenated value checks three columns of the saved row in a single query.
			Assert.Equal("C60|1.0601|1", Scalar("SELECT DIN || '|' || StNr || '|' || MatClassNr FROM Materials WHERE Nr = 3"));
			Call(em, "wtMasterDataHeader_DeleteButtonClick", null, EventArgs.Empty);
			Assert.Equal(0L, Scalar("SELECT COUNT(*) FROM Materials WHERE Nr = 3"));
		}

		[Fact]
		public void DeleteIsRefusedWhileReferencedAndTheReferencesAreListed()
		{
			Seed();
			// The same tool list, referencing material 2, goes into both files.
			Exec(Path.Combine(dir, "WTData.mdb"), "INSERT INTO ToolLists (Nr, Ident, MaterialNr) VALUES (1, 'TL-100', 2)");
			Exec(Path.Combine(dir, "LanriNor.mde"), "INSERT INTO ToolLists (Nr, Ident, MaterialNr) VALUES (1, 'TL-100', 2)");
			// Material 1 is unreferenced: the delete is allowed and no box appears; material 2 is
			// used by TL-100: refused, with a box naming the ToolLists table.
			Assert.True(WTEntityForm.CheckBeforeDelete("ToolLists", "MaterialNr", 1, "Ident", wtl, "Materials", 0, 0));
			Assert.Empty(boxes);
			Assert.False(WTEntityForm.CheckBeforeDelete("ToolLists", "MaterialNr", 2, "Ident", wtl, "Materials", 0, 0));
			Assert.Contains(boxes, b => b.Contains("ToolLists"));
		}

		// ---- class search, owner selection ----

		[Fact]
		public void ClassSearchWalksTheGroupsAndOwnerSelectionReturnsTheNr()
		{
			Seed();
			int classNr = 0, ownerNr = 0;
			ClassSearchBaseForm cs = ClassSearchBaseForm.GetInstance(wtdp, wtl);
			cs.DataCommitted += (s, e) => classNr = e.ValueAsInt;
			cs.Show();
			// Index 1 is the second seeded group, whose only subgroup is Inserts.
			F<ListBox>(cs, "lbo_ClassGroups1").SelectedIndex = 1;                       // Turning
			// GetItemText gives each item's displayed text.
			Assert.Equal(new[] { "Inserts" }, F<ListBox>(cs, "lbo_ClassGroups2").Items.Cast<object>().Select(F<ListBox>(cs, "lbo_ClassGroups2").GetItemText));
			F<ListBox>(cs, "lbo_ClassGroups2").SelectedIndex = 0;
			F<ListBox>(cs, "lbo_Classes").SelectedIndex = 0;                             // CNMG
			Click(cs, "btn_OK");
			// CNMG is class 3.
			Assert.Equal(3, classNr);

			var so = new SelectOwnerForm(new DummyCaller(), wtdp, wtl);
			so.DataChanged += (s, e) => ownerNr = e.ValueAsInt;
			so.Show();
			Pump();
			DataGridView grid = F<DataGridView>(so, "dgv_Owners");
			// Two rows: the two seeded owners, and nothing more.
			Assert.Equal(2, grid.Rows.Count);
			// The row is found by a cell holding the owner name, and selected through its first
			// visible cell; that owner has Nr 3.
			grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells.Cast<DataGridViewCell>().Any(c => Equals(c.Value, "Iscar"))).Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			Click(so, "btnOK");
			Assert.Equal(3, ownerNr);
		}

		// ---- print ----

		[Fact]
		public void PrintWritesTheIdListAndCallsTheReportingProgram()
		{
			string reporting = Path.Combine(dir, "WT-Reporting");
			Directory.CreateDirectory(reporting);
			string script = Path.Combine(reporting, "WT-Reporting.exe");             // a script of the test's own records the call
			// The script appends all its arguments as one line to calls.txt in its own folder.
			File.WriteAllText(script, "#!/bin/sh\nprintf '%s\\n' \"$*\" >> \"$(dirname \"$0\")/calls.txt\"\n");
			// chmod makes the script executable so it can be started directly.
			System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
			WTPrint.Print(wtdp, new List<object> { 5, 7 }, "Materials");
			// Both ids are stored in WTDIDList, read back in ID order as "5,7".
			Assert.Equal("5,7", Scalar("SELECT group_concat(ID) FROM (SELECT ID FROM WTDIDList WHERE AppUserId = 1 ORDER BY ID)"));
			string call = File.ReadAllText(Path.Combine(reporting, "calls.txt"));
			// The command line is also kept in the registry, with the backslash in root\Materials
			// and the quoted database path.
			Assert.StartsWith(" /id:IDList /location:root\\Materials  /dbpath:\"" + Path.Combine(dir, "LanriNor.mde") + "\"",
				(string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Datos\WT-Reporting", "CommandLine", ""));
			// the program got it (Mono splits arguments by shell rules: the backslash of root\Materials is taken as an escape there)
			Assert.StartsWith("/id:IDList /location:rootMaterials /dbpath:" + Path.Combine(dir, "LanriNor.mde"), call);
			// The user name reaches the program too.
			Assert.Contains("/user:Admin", call);
		}

		// ---- experts and licence server ----

		[Fact]
		public void LicenceServerIsSetThroughItsHelperAndReadBack()
		{
			// bin/example in an application domain of its own: the form looks for its helper beside the entry assembly, and
			// reads back the machine registry (MONO_REGISTRY_PATH) that the helper, a script of the test's own, writes
			string exe = Path.Combine(dir, "Example.exe"), store = Path.Combine(dir, "registry"), script = Path.Combine(dir, "WT-SetSentinelServer.exe");
			// The copied exe becomes the entry assembly in dir, beside the helper script.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.exe"), exe);
			// The helper exits without writing anything for refused.test; for any other server it
			// writes a values.xml holding LicenseServer where Mono's file registry under
			// MONO_REGISTRY_PATH keeps LocalMachine\software\datos.
			File.WriteAllText(script, "#!/bin/sh\n[ \"$1\" = refused.test ] && exit 0\nd=\"$MONO_REGISTRY_PATH/LocalMachine/software/datos\"; mkdir -p \"$d\"\n"
				+ "printf '<values><value name=\"LicenseServer\" type=\"string\">%s</value></values>' \"$1\" > \"$d/values.xml\"\n");
			System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
			// Set on the process, so both the new domain and the helper it starts see it.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", store);
			AppDomain host = AppDomain.CreateDomain("example", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				host.SetData("WTAppPath", dir + Path.DirectorySeparatorChar);
				// The path travels through domain data so the callback captures nothing and can
				// run in the other domain, where the registry value is written.
				host.DoCallBack(() => Registry.SetValue(@"HKEY_CURRENT_USER\Software\Datos\LanriNor", "WTAppPath", AppDomain.CurrentDomain.GetData("WTAppPath")));
				// ExecuteAssembly does not return until the exe's Main ends, so it runs on its own
				// thread while this one drives the dialog.
				var run = new System.Threading.Thread(() => host.ExecuteAssembly(exe, new[] { "SetSentinelServer", Path.Combine(dir, "LanriNor.mde") }));
				run.Start();
				host.DoCallBack(TypeLicenceServer);
				// Waits up to 30 s for the exe to end; if it does not, the dialog never closed.
				Assert.True(run.Join(30000), "the dialog stayed open");
				Assert.Equal("Error executing the function! Reason unknown.", host.GetData("box"));   // the helper wrote nothing
				Assert.Equal("OK", host.GetData("result"));
				// The domain is unloaded before the helper's file is read.
				AppDomain.Unload(host);
			}
			finally
			{
				Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", null);
			}
			// The accepted server is the one the helper wrote.
			Assert.Contains(">lic-server.test<", File.ReadAllText(Path.Combine(store, "LocalMachine", "software", "datos", "values.xml")));
		}

		/// <summary>In the host's domain: types a server that the helper refuses into the open SetSentinelServer and clicks OK
		/// (its message box is kept and closed), then a server of one's own and OK.</summary>
		private static void TypeLicenceServer()
		{
			Form f = null;
			// Polls up to 600 times, 100 ms apart, for the form to open in this domain.
			for (int i = 0; i < 600 && f == null; i++, System.Threading.Thread.Sleep(100)) f = Application.OpenForms.OfType<SetSentinelServer>().FirstOrDefault();
			// BeginInvoke runs the block on the form's own thread, so the closer timer created
			// there ticks in that thread's loops, including the modal box's.
			f.BeginInvoke(new Action(() =>
			{
				var closer = new Timer { Interval = 100 };
				closer.Tick += (s, e) =>
				{
					foreach (Form box in Application.OpenForms.Cast<Form>().Where(b => b.GetType().Name == "MessageBoxForm").ToArray())
					{
						// SetData overwrites, so only the text of the last box closed is kept.
						AppDomain.CurrentDomain.SetData("box", box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
						box.Close();
					}
				};
				closer.Start();
				F<RadioButton>(f, "rbtServer").Checked = true;
				Enter(f, "txtServer", "refused.test");
				// With refused.test the helper writes nothing and the form shows a box; this click
				// returns only after the closer has closed it.
				Click(f, "btnOK");
				Enter(f, "txtServer", "lic-server.test");
				Click(f, "btnOK");
				// The DialogResult after the second, accepted OK.
				AppDomain.CurrentDomain.SetData("result", f.DialogResult.ToString());
			}));
		}

		[Fact]
		public void ExpertsAreListedAsInstalledOrMissingByTheirFiles()
		{
			Seed();
			// Two picture columns are added to LanriNor, and owner 4 is added as a third expert.
			Exec(Path.Combine(dir, "LanriNor.mde"), "ALTER TABLE LanriNor ADD pic2 BLOB; ALTER TABLE LanriNor ADD pic4 BLOB;"
				+ "INSERT INTO Owner (Nr, Description, OName, Expert) VALUES (4, 'Walter', 'Walter', 1);");
			File.WriteAllText(Path.Combine(dir, "WTE2.exe"), "");                        // the file of expert 2 only
			// Returns the displayed texts of a list box's items.
			Func<Form, string, string[]> names = (f, lbo) => F<ListBox>(f, lbo).Items.Cast<object>().Select(F<ListBox>(f, lbo).GetItemText).ToArray();
			string[] installed = null, missing = null;
			// Declared first so the handler can unsubscribe itself.
			EventHandler user = null;
			user = (s, e) =>                                                              // the user, once the dialog waits: reads the lists, clicks Schliessen
			{
				Form f = Application.OpenForms.OfType<ExpertHandlingForm>().FirstOrDefault();
				if (f == null) return;
				// Unsubscribing before acting keeps the handler to one run.
				Application.Idle -= user;
				(installed, missing) = (names(f, "lboInstalled"), names(f, "lboMissing"));
				Click(f, "btnOk");
			};
			System.Threading.ThreadExceptionEventHandler fail = (s, e) => throw new InvalidOperationException("a handler of the form threw", e.Exception);   // Mono reports it here
			Application.Idle += user;
			Application.ThreadException += fail;
			try
			{
				// Calls the example program's non-public static Run with the same arguments the
				// command line would give.
				Type.GetType("Datos.Example.DialogJobs, Example").GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static)
					.Invoke(null, new object[] { new[] { "ExpertHandlingForm", Path.Combine(dir, "LanriNor.mde") } });   // as bin/example opens it
			}
			finally
			{
				Application.ThreadException -= fail;
			}
			// Owner 2, whose expert file exists, is installed; owner 4 has none and is missing;
			// owner 3, with Expert 0, is in neither list.
			Assert.Equal(new[] { "Sandvik" }, installed);
			Assert.Equal(new[] { "Walter" }, missing);
		}

		// ---- users and roles ----

		[Fact]
		public void UsersAndRolesAreAddedEditedAndLinked()
		{
			var add = new frmAddUser(wtdp);
			add.Show();
			// A complete new user with matching passwords, which must close the dialog with OK.
			Enter(add, "txtName", "Lucia", "txtComment", "night shift", "txtNewPwd", "pw1", "txtRepeatPwd", "pw1");
			Click(add, "btnOK");
			Assert.Equal(DialogResult.OK, add.DialogResult);
			AppUser lucia = AppUser.GetUserByName(wtdp, "Lucia");
			Assert.True(lucia.IsPasswordValid("pw1"));

			var pwd = new ChangePassword(wtdp, wtl, lucia, lucia);
			pwd.Show();
			// A wrong old password must not give OK; the same dialog is then tried again with the
			// right one.
			Enter(pwd, "txtOldPwd", "wrong", "txtNewPwd", "pw2", "txtRepeatPwd", "pw2");
			Click(pwd, "btnOk");
			Assert.NotEqual(DialogResult.OK, pwd.DialogResult);
			Enter(pwd, "txtOldPwd", "pw1");
			Click(pwd, "btnOk");
			Assert.True(AppUser.GetUserByName(wtdp, "Lucia").IsPasswordValid("pw2"));

			// Admin edits Lucia: a new comment and no login.
			var edit = new ChangeUser(wtdp, wtl, AppUser.GetUserByName(wtdp, "Lucia"), ZendaViaApplication.appUser);
			edit.Show();
			Enter(edit, "txtComment", "locked");
			F<CheckBox>(edit, "chkNoLogin").Checked = true;
			Click(edit, "btnOk");
			lucia = AppUser.GetUserByName(wtdp, "Lucia");
			Assert.Equal(("locked", lucia.CreateNoLoginHash()), (lucia.Comment, lucia.PHash));
			// Edited by themselves, the no-login box is disabled; Find searches nested controls.
			Assert.False(new ChangeUser(wtdp, wtl, ZendaViaApplication.appUser, ZendaViaApplication.appUser).Controls.Find("chkNoLogin", true)[0].Enabled);

			var role = new frmRolesAdd(wtdp);
			role.Show();
			Enter(role, "txtRoleName", "Night Shift", "txtDescription", "after 22h");
			Click(role, "btnOK");
			// The role is found by "night_shift" from "Night Shift" typed above, while DisplayName
			// keeps the typed form.
			AppUserRole night = AppUserRole.GetRoleByName(wtdp, "night_shift");
			Assert.Equal("Night Shift", night.DisplayName);

			var users = new frmAppUsers(wtdp);
			users.Show();
			// One timer handles each dialog the buttons open: it stops itself, so it fires once
			// per Start, and is restarted before the second click.
			Timer t = new Timer { Interval = 300 };
			t.Tick += (s, e) =>
			{
				t.Stop();
				// The dialog is taken to be the last form opened.
				Form dlg = Application.OpenForms.Cast<Form>().Last();
				if (dlg is frmRoles)
				{
					F<ListBox>(dlg, "lstRoles").SelectedItem = F<ListBox>(dlg, "lstRoles").Items.Cast<AppUserRole>().First(r => r.UserRole == "night_shift");
					F<ListBox>(dlg, "lstOtherUsers").SelectedItem = F<ListBox>(dlg, "lstOtherUsers").Items.Cast<AppUser>().First(u => u.Name == "Lucia");
					Click(dlg, "btnAdd");
				}
				else
				{
					F<ListBox>(dlg, "lstRoles").SelectedItem = F<ListBox>(dlg, "lstRoles").Items.Cast<AppUserRole>().First(r => r.UserRole == "night_shift");
					// The second right in the list is checked; the assert below expects it to be
					// Lists_ND.
					F<CheckedListBox>(dlg, "clbRights").SetItemChecked(1, true);
				}
				dlg.Close();
			};
			t.Start();
			// The timer's tick acts on the dialog this button opens, then closes it.
			Click(users, "btnUserRoles");
			t.Start();
			Click(users, "btnRoleRights");
			// Lucia now belongs to the role, and the role has exactly one right.
			Assert.Equal("Night Shift", AppUser.GetUserByName(wtdp, "Lucia").AppUserRoles.ToString());
			Assert.Equal(new[] { "Lists_ND" }, AppUserRole.GetRoleByName(wtdp, "night_shift").AppUserRights.Select(r => r.Name));
		}
	}
}
