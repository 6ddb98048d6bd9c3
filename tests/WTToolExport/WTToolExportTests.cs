using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Datos.WTToolExport;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using Xunit;

namespace Datos.Tests.WTToolExportJobs
{
	/// <summary>
	/// The LanriNor folder of the tests (registry WTAppPath): system.mdw, WTLang.mdb (db/WTLang.sql), LanriNor.mde (db/LanriNor.sql plus machines 3, 4, tools 5, 6, tool lists 12, 13) and a CAM-interface script
	/// cam.sh that appends its arguments and the exit code it gives (read from cam.sh.exit) to cam.sh.log.
	/// </summary>
	public class ToolExportDb : IDisposable
	{
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "wttoolexport-" + Guid.NewGuid().ToString("N"));
		public string Mde => Path.Combine(Dir, "LanriNor.mde");
		public string Cam => Path.Combine(Dir, "cam.sh");
		public readonly string ShippedCfg;

		public ToolExportDb()
		{
			Directory.CreateDirectory(Dir);
			string root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Source()), "..", ".."));
			ShippedCfg = File.ReadAllText(Path.Combine(root, "001_Datos", "src", "WTToolExport", "WT-ToolExport.cfg"));
			using (var c = new SqliteConnection("Data Source=" + Mde))
			{
				c.Open();
				new SqliteCommand(File.ReadAllText(Path.Combine(root, "db", "LanriNor.sql")) +
					"INSERT INTO Machines (Nr, Name) VALUES (3, 'Mill A'), (4, 'Lathe B');" +
					"INSERT INTO Tools (Nr, Descript) VALUES (5, 'Drill 10'), (6, 'Mill 20');" +
					"INSERT INTO ToolLists (Nr, Ident, Descript, MachineNr) VALUES (12, 'TL-100', 'Housing', 3), (13, 'TL-200', 'Cover', 4);", c).ExecuteNonQuery();
			}
			using (var c = new SqliteConnection("Data Source=" + Path.Combine(Dir, "WTLang.mdb")))
			{
				c.Open();
				new SqliteCommand(File.ReadAllText(Path.Combine(root, "db", "WTLang.sql")), c).ExecuteNonQuery();
			}
			File.WriteAllText(Path.Combine(Dir, "system.mdw"), "");
			File.WriteAllText(Cam, "#!/bin/sh\ncode=$(cat \"$0.exit\")\necho \"$* -> $code\" >> \"$0.log\"\nexit $code\n");
			Process.Start("chmod", "+x " + Cam).WaitForExit();
		}

		public void Dispose() => Directory.Delete(Dir, true);

		/// <summary>This file's path in the tree (db/ is two folders up).</summary>
		private static string Source([CallerFilePath] string path = "") => path;
	}

	/// <summary>
	/// WTToolExport's Main on that database, as the exe runs it (/w: the database, /m: the search modes, /p: the CAM
	/// interface). A timer plays the user: message boxes are noted and closed, any other form goes to the test's hand.
	/// </summary>
	[Collection("WTAppPath")]
	public class WTToolExportTests : IClassFixture<ToolExportDb>
	{
		private static readonly MethodInfo Main = typeof(MainMenuForm).Assembly.GetType("Datos.WTToolExport.WTToolExportApp").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
		// Where the program reads its cfg (beside Datos.dll: under the test runner a shadow copy); the shipped one is in the tree.
		private static readonly string Cfg = Path.Combine(Datos.WTNT.Util.WTIO.CurrentDir, "WT-ToolExport.cfg");
		private readonly ToolExportDb db;
		private readonly List<string> messages = new List<string>();

		public WTToolExportTests(ToolExportDb db) { this.db = db; }

		/// <summary>Runs Main with /w: and the given switches, the shipped WT-ToolExport.cfg (or cfg) beside Datos.dll; returns the exit code; the CAM calls are in CamLog.</summary>
		private int Run(Action<Form> user, int camExit, params string[] args) => RunWithCfg(db.ShippedCfg, user, camExit, args);

		private int RunWithCfg(string cfg, Action<Form> user, int camExit, params string[] args)
		{
			string before = File.Exists(Cfg) ? File.ReadAllText(Cfg) : null;
			File.WriteAllText(Cfg, cfg);
			File.WriteAllText(db.Cam + ".exit", camExit.ToString());
			File.Delete(db.Cam + ".log");
			seen.Clear();
			DisposeSelectionForms();
			Environment.ExitCode = 0;
			Registry.SetValue(@"HKEY_CURRENT_USER\Software\Datos\LanriNor", "WTAppPath", db.Dir + "/");
			int ticks = 0;
			bool stuck = false;
			var timer = new Timer { Interval = 200 };
			timer.Tick += (s, e) =>
			{
				if (++ticks > 150)   // 30 s: the job is stuck; end it so that the test fails instead of hanging
				{
					stuck = true;
					foreach (SelectionForm sf in SelectionForms())
					{
						sf.HideOnQuit = false;
						sf.Close();
					}
					Application.Exit();
				}
				Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible);
				FieldInfo text = f?.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				if (text != null)
				{
					messages.Add((string)text.GetValue(f));
					f.Close();
				}
				else if (f != null)
					user(f);
			};
			timer.Start();
			Main.Invoke(null, new object[] { new[] { "/w:" + db.Mde }.Concat(args).ToArray() });
			timer.Dispose();
			if (before == null) File.Delete(Cfg); else File.WriteAllText(Cfg, before);
			int code = Environment.ExitCode;
			Environment.ExitCode = 0;
			Assert.False(stuck, "the program did not end by itself");
			return code;
		}

		/// <summary>A new process each time: the selection forms are per-process singletons (with their DataChanged handlers).</summary>
		private static void DisposeSelectionForms()
		{
			foreach (SelectionForm f in SelectionForms())
				f.Dispose();
		}

		private static IEnumerable<SelectionForm> SelectionForms() =>
			new[] { typeof(ToolSelectionForm), typeof(ToolListSelectionForm), typeof(MachineSelectionForm) }
				.Select(t => (SelectionForm)t.GetField("single_instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Where(f => f != null);

		private string[] CamLog => File.Exists(db.Cam + ".log") ? File.ReadAllLines(db.Cam + ".log") : new string[0];

		private readonly Dictionary<Form, int> seen = new Dictionary<Form, int>();

		/// <summary>True from the third tick a form is seen on (its Load is over), once per form and run.</summary>
		private bool Settled(Form f)
		{
			seen[f] = seen.TryGetValue(f, out int n) ? n + 1 : 1;
			return seen[f] == 3;
		}

		private static T Find<T>(Form f, string name) where T : Control => (T)f.Controls.Find(name, true)[0];

		/// <summary>In a selection form: types the filter, Search, picks the first row, OK.</summary>
		private Action<Form> Pick(string filterBox, string filter, string grid) => f =>
		{
			if (!(f is SelectionForm) || !Settled(f)) return;
			Find<TextBox>(f, filterBox).Text = filter;
			Find<Button>(f, "btnSearch").PerformClick();
			var g = Find<DataGridView>(f, grid);
			g.CurrentCell = g.Rows[0].Cells[1];
			Find<Button>(f, "btnOK").PerformClick();
		};

		[Theory]
		[InlineData(0, 0)]
		[InlineData(5, 105)]
		public void ToolListSearchLaunchesTheInterfaceWithL(int camExit, int exitCode)
		{
			Assert.Equal(exitCode, Run(Pick("txtIdent", "TL-2", "dgvToolLists"), camExit, "/m:L", "/p:" + db.Cam));
			Assert.Equal(new[] { "/L 13 -> " + camExit }, CamLog);
		}

		[Fact]
		public void ToolSearchLaunchesTheInterfaceWithT()
		{
			Assert.Equal(0, Run(Pick("txtDescript", "Mill", "dgvTools"), 0, "/m:T", "/p:" + db.Cam));
			Assert.Equal(new[] { "/T 6 -> 0" }, CamLog);
		}

		[Fact]
		public void MachineSearchLaunchesTheInterfaceWithM()
		{
			Assert.Equal(0, Run(Pick("txtName", "Lathe", "dgvMachines"), 0, "/m:M", "/p:" + db.Cam));
			Assert.Equal(new[] { "/M 4 -> 0" }, CamLog);
		}

		[Fact]
		public void AnExistingNrInTheMenuBoxExportsAtOnce()
		{
			var forms = new List<string>();
			Assert.Equal(0, Run(f =>
			{
				forms.Add(f.Name);
				if (!(f is MainMenuForm) || !Settled(f)) return;
				Find<TextBox>(f, "txtToolListName").Text = "12";
				Find<Button>(f, "btnToolList").PerformClick();
			}, 0, "/m:TLM", "/p:" + db.Cam));
			Assert.Equal(new[] { "/L 12 -> 0" }, CamLog);
			Assert.DoesNotContain("ToolListSelectionForm", forms);
		}

		[Fact]
		public void RefusalsEndWithTheirExitCodes()
		{
			Assert.Equal(2, Run(f => { }, 0, "/m:X", "/p:" + db.Cam));
			Assert.Equal(2, Run(f => { }, 0, "/m:T"));
			Assert.Equal(new[] { "Search is not available, exiting", "CAM-Interface application is either undefined or does not exist" }, messages);
			Assert.Equal(1, Run(f => { if (f is SelectionForm && Settled(f)) Find<Button>(f, "btnEsc").PerformClick(); }, 0, "/m:T", "/p:" + db.Cam));
			Assert.Empty(CamLog);
		}

		/// <summary>WT-ToolExport.cfg beside the exe gives StartMode T and the CAM path; /m:M on the command line wins over T.</summary>
		[Fact]
		public void CommandLineOverridesTheConfigFile()
		{
			Assert.Equal(0, RunWithCfg("* comment\n#PortName=/nowhere\nStartMode=T\nPortName=" + db.Cam + "\n", Pick("txtName", "Mill", "dgvMachines"), 0, "/m:M"));
			Assert.Equal(new[] { "/M 3 -> 0" }, CamLog);
		}
	}
}
