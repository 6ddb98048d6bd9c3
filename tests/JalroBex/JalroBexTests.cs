/*
 * Runs the JalroBex import module in-process, setting up what its Main would after the licence
 * check: a private SQLite database folder registered as WTAppPath, the res file, provider, texts,
 * user Admin and a MainForm placed into modmain's static fields. Because all of modmain's state is
 * static, the constructor resets it for each test instance, including every CFG_ string field.
 * Import writes a tool-list file, appends template lines to the shipped cfg only while
 * GetCfgSettings reads it, then runs getkonf and import while a timer answers the dialogs; Rows
 * reads the tables back. One test instead starts the exe as a process on its own Xvfb display and
 * answers it with fake key presses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;
using JalroBex;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using Xunit;

namespace Datos.Tests.JalroBexImport
{
	/// <summary>
	/// JalroBex behind its licence check, the way Main goes on after it (provider, texts, user Admin): a LanriNor.mde of
	/// its own, WTAppPath pointing at it, then GetCfgSettings, getkonf and import of a file written here. The dialogs
	/// are answered by a timer: message boxes are noted and closed, the MainForm gets OK, the QuestionBox the button
	/// the test names.
	/// </summary>
	[Collection ( "WTAppPath" )]
	public class JalroBexTests : IDisposable
	{
		// Beside db/LanriNor.sql (a 6.2 database, user Admin with Lists_W and Lists_ND): tools 1-3, material 7 of class 4.
		private const string Extra = "INSERT INTO Tools (Nr) VALUES (1), (2), (3); INSERT INTO MatClasses (Nr, DMC) VALUES (4, 'P1');" +
			"INSERT INTO Materials (Nr, MatClassNr, Description, Quality, StNr) VALUES (7, 4, 'Steel', 'C45', '1.0503');";

		// The [NAME] and SUB templates of the header, as a WT-MakeList.cfg holds them.
		private const string Templates = "ToolListsIdent=[PROGNAME]\nToolListsDescript=SUB([PART],1,'_') & \" \" & [MAT]\nToolListsNCP=SUB([PROGNAME],2,3)\n";

		/// <summary>
		/// The test output folder, which holds the exe, its res file and the shipped
		/// WT-MakeList.cfg that Import edits in place.
		/// </summary>
		private static readonly string ExeDir = AppDomain.CurrentDomain.BaseDirectory;
		/// <summary>
		/// Root walks up parent folders until one holds db/LanriNor.sql.
		/// </summary>
		private static readonly string DbDir = Path.Combine ( Root ( ExeDir ), "db" );
		private readonly string dir = Path.Combine ( Path.GetTempPath (), "jalrobex-" + Guid.NewGuid ().ToString ( "N" ) );
		/// <summary>
		/// In order: "MainForm" for each main form answered, and the text of each other box closed.
		/// </summary>
		private readonly List<string> shown = new List<string> ();

		public JalroBexTests ()
		{
			// modmain reads DirectoryPath + @"\WT-MakeList.cfg": without IOMAP the cfg is not found and the process ends.
			Assert.Equal ( "all", Environment.GetEnvironmentVariable ( "MONO_IOMAP" ) );
			NewDatabase ( dir );
			// Files of version 2.2 are accepted; ErrorsAreReported expects 3.0 to be refused.
			modmain.SuppTLSVersion = new Version ( 2, 2, 1 );
			modmain.ResFilePath = Path.Combine ( ExeDir, "WT-MakeList.res" );
			modmain.Messages = new List<string> ();
			modmain.GetLanguage ();
			// A provider on this instance's own database, as Admin with an empty password.
			modmain.WTDP = WTDataProvider.GetInstance ( Path.Combine ( dir, "LanriNor.mde" ), Path.Combine ( dir, "system.mdw" ), "Admin", string.Empty );
			modmain.WTLang = WTLanguage.GetInstance ( modmain.WTDP, modmain.WTLANG_ID, "en-US", null );
			modmain.CurrentWTUser = AppUserBase.GetUserByName ( modmain.WTDP, "Admin" );
			AppUserSettings.GetInstance ().MaterialField1 = "StNr";
			// MainForm is a non-public static field, so it is set by reflection.
			typeof ( modmain ).GetField ( "MainForm", BindingFlags.NonPublic | BindingFlags.Static ).SetValue ( null, new MainForm ( ref modmain.WTLang ) );
			modmain.INTERACT = true;
			// The config fields are static and would otherwise carry values over from the previous
			// test.
			foreach ( var f in typeof ( modmain ).GetFields ( BindingFlags.NonPublic | BindingFlags.Static ).Where ( f => f.Name.StartsWith ( "CFG_" ) && f.FieldType == typeof ( string ) ) )
				f.SetValue ( null, "" );
		}

		public void Dispose () => Directory.Delete ( dir, true );

		/// <summary>
		/// Returns the first folder, going upward, that contains db/LanriNor.sql; null once the
		/// parent chain runs out.
		/// </summary>
		private static string Root ( string folder ) =>
			folder == null || File.Exists ( Path.Combine ( folder, "db", "LanriNor.sql" ) ) ? folder : Root ( Path.GetDirectoryName ( folder ) );

		private static void NewDatabase ( string folder )
		{
			Directory.CreateDirectory ( folder );
			File.WriteAllText ( Path.Combine ( folder, "system.mdw" ), "" );
			// Each entry is "database file|script file"; only LanriNor.mde also receives the Extra
			// rows.
			foreach ( var db in new[] { "LanriNor.mde|LanriNor.sql", "WTLang.mdb|WTLang.sql" }.Select ( x => x.Split ( '|' ) ) )
				using ( var c = new SqliteConnection ( "Data Source=" + Path.Combine ( folder, db[ 0 ] ) ) )
				{
					c.Open ();
					new SqliteCommand ( File.ReadAllText ( Path.Combine ( DbDir, db[ 1 ] ) ) + ( db[ 0 ] == "LanriNor.mde" ? Extra : "" ), c ).ExecuteNonQuery ();
				}
			using ( var key = Registry.CurrentUser.CreateSubKey ( @"Software\Datos\LanriNor" ) )
			{
				key.SetValue ( "WTAppPath", folder + "/" );
				key.Flush (); // Mono writes the registry late; the started exe reads it from disk
			}
		}

		/// <summary>Writes the import file (none when body is null), runs GetCfgSettings (the shipped cfg plus cfgLines), getkonf and import.</summary>
		private string Import ( string name, string body, string questionButton = "btnCancel", string cfgLines = Templates, string version = "2.2" )
		{
			string file = Path.Combine ( dir, name );
			// With a null body no file is written, to exercise a missing file.
			if ( body != null )
				File.WriteAllText ( file, "FileVersion=\"" + version + "\"\n" + body );
			string cfg = Path.Combine ( ExeDir, "WT-MakeList.cfg" ), shipped = File.ReadAllText ( cfg );
			File.WriteAllText ( cfg, shipped + cfgLines );
			// The finally restores the shipped cfg even if GetCfgSettings throws, so the next test
			// reads it unchanged.
			try { modmain.GetCfgSettings (); }
			finally { File.WriteAllText ( cfg, shipped ); }
			var timer = new Timer { Interval = 200 };
			timer.Tick += ( s, e ) =>
			{
				Form f = Application.OpenForms.Cast<Form> ().LastOrDefault ( x => x.Visible && ! x.InvokeRequired ); // ours, not another test's
				// The buttons are pressed after the tick: a dialog they open must get ticks of its own.
				if ( f is QuestionBox )
					f.BeginInvoke ( ( Action ) ( ( ( Button ) f.Controls.Find ( questionButton, true )[ 0 ] ).PerformClick ) );
				else if ( f is MainForm )
				{
					shown.Add ( "MainForm" );
					// The click is queued on the form, so the tick returns and the timer keeps
					// running for whatever opens next.
					f.BeginInvoke ( ( Action ) ( ( MainForm ) f ).btnOK.PerformClick );
				}
				else if ( f != null )
				{
					// Any other visible form is treated as a message box: its text is noted, then
					// it is closed.
					shown.Add ( ( string ) f.GetType ().GetField ( "msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue ( f ) );
					f.Close ();
				}
			};
			timer.Start ();
			modmain.getkonf ();
			// file is passed by ref, so the path returned is whatever import left in it.
			modmain.import ( ref file );
			timer.Dispose ();
			return file;
		}

		/// <summary>
		/// One string per row with columns joined by "|"; DBNull becomes an empty string and
		/// numbers use the invariant culture, so 3.5 stays 3.5.
		/// </summary>
		private string[] Rows ( string sql )
		{
			using ( var c = new SqliteConnection ( "Data Source=" + Path.Combine ( dir, "LanriNor.mde" ) ) )
			{
				c.Open ();
				var r = new SqliteCommand ( sql, c ).ExecuteReader ();
				var rows = new List<string> ();
				while ( r.Read () )
					rows.Add ( string.Join ( "|", Enumerable.Range ( 0, r.FieldCount ).Select ( i => Convert.ToString ( r[ i ], System.Globalization.CultureInfo.InvariantCulture ) ) ) );
				return rows.ToArray ();
			}
		}

		/// <summary>
		/// Two semicolon-separated tool lines; the second leaves two fields empty, which come back
		/// as empty columns.
		/// </summary>
		private const string Lines = "Tools:\n1;Drill;5;1;1;2;3.5;4;1;first\n2;Mill;6;2;2;2;1.5;;;second\n";
		/// <summary>
		/// PROGNAME ends in _3, so PART_3 is read as PART; with Templates the header becomes Ident
		/// P100_3, Descript "HOUSING C45" (PART up to its first '_', a space, MAT) and NCP "100"
		/// (three characters of PROGNAME from the second).
		/// </summary>
		private const string Header = "* a tool list\nToolListsWho=\"ME\"\nDATOSMaterialCode=\"P1\"\n[DATA]\nPROGNAME=P100_3\nPART_3=HOUSING_A\nMAT=C45\n[DATAEND]\n";
		private const string ToolListSql = "SELECT ToolNr, T, D, H, Revolver, OperatingTime, Station, Orientation, Rem, Pos FROM ToolList ORDER BY Pos";

		[Fact]
		public void NewListIsWrittenAndTheFileDeleted ()
		{
			string file = Import ( "new.tls", Header + Lines );
			Assert.Equal ( new[] { "MainForm" }, shown );
			// The class comes from DMC P1 (class 4) and the material from C45 (material 7); Who is
			// taken from the file.
			Assert.Equal ( new[] { "P100_3|HOUSING C45|ME|100|4|7" }, Rows ( "SELECT Ident, Descript, Who, NCP, MatClassNr, MaterialNr FROM ToolLists" ) );
			// Positions follow the file's order, 1 and 2.
			Assert.Equal ( new[] { "1|5|1|1|2|3.5|4|1|first|1", "2|6|2|2|2|1.5|||second|2" }, Rows ( ToolListSql ) );
			Assert.False ( File.Exists ( file ) );
		}

		[Theory]
		[InlineData ( "btnOverwrite", new[] { "3|7|||0||||third|1" } )]
		[InlineData ( "btnAdd", new[] { "1|5|1|1|2|3.5|4|1|first|1", "2|6|2|2|2|1.5|||second|2", "3|7|||0||||third|3" } )]
		[InlineData ( "btnCancel", new[] { "1|5|1|1|2|3.5|4|1|first|1", "2|6|2|2|2|1.5|||second|2" } )]
		public void ExistingListIsOverwrittenAddedToOrLeft ( string button, string[] expected )
		{
			// The first import creates the list; the second has the same header, so the
			// QuestionBox appears and gets the named button.
			Import ( "first.tls", Header + Lines );
			string file = Import ( "second.tls", Header + "Tools:\n3;Tap;7;;;;;;;third\n", button );
			// Overwrite leaves only tool 3 at position 1, Add appends it at position 3, Cancel
			// leaves the first list untouched.
			Assert.Equal ( expected, Rows ( ToolListSql ) );
			Assert.Single ( Rows ( "SELECT Nr FROM ToolLists" ) );
			// The import file is kept only when the import was cancelled.
			Assert.Equal ( button == "btnCancel", File.Exists ( file ) );
		}

		[Fact]
		public void ErrorsAreReported ()
		{
			// A version 3.0 file is refused and kept.
			Assert.True ( File.Exists ( Import ( "v3.tls", Header + Lines, version: "3.0" ) ) );
			Import ( "missing.tls", Header + "Tools:\n99;Unknown;1\n" );
			Import ( "twice.tls", Header.Replace ( "MAT=C45", "MAT=C45\nmat=X" ) + Lines );
			string none = Path.Combine ( dir, "none.tls" );
			Import ( "none.tls", null );
			// For the missing file the message is cut to its path plus 13 characters, "\r" and
			// "Error Nr. 53", dropping the rest.
			Assert.Equal ( new[] { "File version 3.0 is not supported.", "MainForm", "The tool\r       99\rdoes not exist and was not imported.",
				"The key MAT stands more than once in [DATA]; its first value is used.", "MainForm", none + "\rError Nr. 53", "MainForm" },
				shown.Select ( m => m.StartsWith ( none ) ? m.Substring ( 0, none.Length + 13 ) : m ) );
		}

		/// <summary>
		/// Native X11 and XTest calls, used only to press a key on the exe's display.
		/// </summary>
		[DllImport ( "libX11.so.6" )] private static extern IntPtr XOpenDisplay ( string name );
		[DllImport ( "libX11.so.6" )] private static extern int XCloseDisplay ( IntPtr display );
		[DllImport ( "libX11.so.6" )] private static extern int XFlush ( IntPtr display );
		[DllImport ( "libX11.so.6" )] private static extern byte XKeysymToKeycode ( IntPtr display, IntPtr keysym );
		[DllImport ( "libXtst.so.6" )] private static extern int XTestFakeKeyEvent ( IntPtr display, uint keycode, bool press, UIntPtr delay );

		/// <summary>
		/// The exe on a current (6.2) database, on an X display of its own: it shows the licence message, ends once the
		/// message is answered (Return), and imports nothing.
		/// </summary>
		[Fact]
		public void StartShowsTheLicenceMessageAndEnds ()
		{
			string current = Path.Combine ( dir, "current" ), file = Path.Combine ( current, "list.tls" );
			NewDatabase ( current );
			File.WriteAllText ( file, "FileVersion=\"2.2\"\n" + Header + Lines );
			// With -displayfd 1 Xvfb writes its display number to standard output once it is
			// ready.
			using ( var xvfb = Process.Start ( new ProcessStartInfo ( "Xvfb", "-displayfd 1 -nolisten tcp" ) { UseShellExecute = false, RedirectStandardOutput = true } ) )
			{
				string display = ":" + xvfb.StandardOutput.ReadLine ();
				// The exe starts in the new folder, so the relative list.tls resolves there.
				var start = new ProcessStartInfo ( "mono", "\"" + Path.Combine ( ExeDir, "JalroBex.exe" ) + "\" list.tls" ) { UseShellExecute = false, WorkingDirectory = current };
				start.EnvironmentVariables[ "DISPLAY" ] = display;
				var app = Process.Start ( start );
				IntPtr x = XOpenDisplay ( display );
				// The keycode for the keysym sent below, looked up on that display.
				uint enter = XKeysymToKeycode ( x, ( IntPtr ) 0xff0d );
				// Up to 60 rounds: wait a second for the exe to end, otherwise press and release
				// the key once.
				for ( int i = 0; i < 60 && ! app.WaitForExit ( 1000 ); i++ )
				{
					XTestFakeKeyEvent ( x, enter, true, UIntPtr.Zero );
					XTestFakeKeyEvent ( x, enter, false, UIntPtr.Zero );
					XFlush ( x );
				}
				XCloseDisplay ( x );
				xvfb.Kill ();
				Assert.True ( app.HasExited );
				Assert.Equal ( 0, app.ExitCode );
			}
			// The list file is left in place and no tool list was written.
			Assert.True ( File.Exists ( file ) );
			using ( var c = new SqliteConnection ( "Data Source=" + Path.Combine ( current, "LanriNor.mde" ) ) )
			{
				c.Open ();
				Assert.Equal ( 0L, new SqliteCommand ( "SELECT COUNT(*) FROM ToolLists", c ).ExecuteScalar () );
			}
		}

		[Fact]
		public void ParsingRules ()
		{
			// VariableData supplies the value that [part] resolves to below.
			modmain.VariableData = new Dictionary<string, string> { { "PART", "P100_A" } };
			var sub = new System.Text.RegularExpressions.Regex ( @"(SUB\(\""(.+?)\"",(.+?),(.+?)\))" );
			// SUB takes count characters from a 1-based start, as "P100",2,3 gives "100"; with '_'
			// as the last argument it gives the part after that character, "A"; past the end it
			// returns what is there, "00".
			Assert.Equal ( "\"100\"", modmain.ReplaceSub ( sub.Match ( "SUB(\"P100\",2,3)" ) ) );
			Assert.Equal ( "\"A\"", modmain.ReplaceSub ( sub.Match ( "SUB(\"P100_A\",2,'_')" ) ) );
			Assert.Equal ( "\"00\"", modmain.ReplaceSub ( sub.Match ( "SUB(\"P100\",3,5)" ) ) );
			// A lower-case name still finds the PART entry.
			Assert.Equal ( "\"P100_A\"", modmain.ReplaceVar ( new System.Text.RegularExpressions.Regex ( @"\[(?<VarName>([^\]])*)\]" ).Match ( "[part]" ) ) );
			string s = "1,5;2,25";
			// Commas become decimal points in the whole string.
			Assert.Equal ( "1.5;2.25", modmain.comma2point ( ref s ) );
			var getTag = typeof ( modmain ).GetMethod ( "GetTAG", BindingFlags.NonPublic | BindingFlags.Static );
			Func<string, short, string> tag = ( buf, mode ) => ( string ) getTag.Invoke ( null, new object[] { buf, mode } );
			// GetTAG mode 2 gives the quoted value, mode 1 the key or the section/tag name, and
			// mode 3 everything after the first '=' as it stands.
			Assert.Equal ( "L100", tag ( "ToolListsIdent=\"L100\" x", 2 ) );
			Assert.Equal ( "2.2", tag ( "FileVersion= \"2.2\"", 2 ) );
			Assert.Equal ( "ToolListsIdent", tag ( "ToolListsIdent=\"L100\"", 1 ) );
			Assert.Equal ( " a=b", tag ( "T-Prefix= a=b", 3 ) );
			Assert.Equal ( "Tools", tag ( "Tools:", 1 ) );
			Assert.Equal ( "[DATA]", tag ( "[DATA]", 1 ) );
			// ReadData: the PROGNAME suffix _3 is cut from the keys; a bare key wins over its numbered twin.
			Import ( "data.tls", "[DATA]\nPROGNAME=P100_3\nPART_3=HOUSING_A\nMAT_3=X\nMAT=C45\nOTHER=1=2\n[DATAEND]\n", cfgLines: "" );
			// OTHER=1=2 keeps only 1, MAT_3=X loses to MAT=C45, and PART_3 appears as PART.
			Assert.Equal ( new[] { "MAT=C45", "OTHER=1", "PART=HOUSING_A", "PROGNAME=P100_3" }, modmain.VariableData.Select ( p => p.Key + "=" + p.Value ).OrderBy ( p => p ) );
		}
	}
}
