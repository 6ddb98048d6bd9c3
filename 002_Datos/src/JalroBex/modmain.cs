/*
 * Starts the program and imports a text tool-list file into the database's ToolLists and ToolList
 * tables. Main loads the key|text message file into Messages, opens the data provider from the
 * application path held in the registry, checks the licence and the current user's list rights,
 * then builds MainForm. getkonf opens dbWtdata, which import and all material and machine lookups
 * query, and GetCfgSettings fills Prefix, QuietMode and the CFG_ templates that import uses later.
 * import checks the file's FileVersion, reads header tags and an optional [DATA] block into
 * VariableData, and at the TOOLS tag expands the templates, shows or bypasses the form, and writes
 * each semicolon-separated tool line as a ToolList row.
 */
using  DAO;
using  Datos.WTNT.Util;
using  Datos.ZendaVia.WTEntities;
using  Microsoft.VisualBasic;
using  Microsoft.VisualBasic.CompilerServices;
using  Microsoft.Win32;
using  System;
using  System.Collections.Generic;
using  System.Runtime.CompilerServices;
using  System.Runtime.InteropServices;
using  System.Text.RegularExpressions;
using  System.Windows.Forms;
using  JalroBex.My;

namespace JalroBex
{
	internal static class modmain
	{
		[DllImport("advapi32.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		private static extern int GetUserNameA([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpBuffer, ref int nSize);
		/// <summary>
		/// Passed to WTLanguage.GetInstance as the language id and also listed, with "WTT", as the
		/// application's language scope.
		/// </summary>
		public const string WTLANG_ID = "WTML";

		/// <summary>
		/// Number of arguments found by BefZeileAbrufen; each call resets it to 0 and uses it as
		/// the write index into its argument array.
		/// </summary>
		public static short ZahlArgs;

		public static string ImpPfad;
		public static string ImpFile;
		/// <summary>
		/// Tool-list ident: set by the TOOLLISTSIDENT header tag or, when CFG_TLIdent is non-empty,
		/// by that expanded template. import finds the ToolLists row by this ident, and in quiet
		/// mode an empty value still forces the dialog.
		/// </summary>
		public static string L_ID;
		/// <summary>
		/// Tool ident of the tool line being imported, trimmed and with Prefix removed from its
		/// start; it must be numeric because it goes through SqlNumber.
		/// </summary>
		public static string T_ID;
		/// <summary>
		/// Value of the T-Prefix config line; removed from the start of each tool ident, so with
		/// Prefix "WZ" the ident "WZ123" becomes "123".
		/// </summary>
		public static string Prefix;
		/// <summary>
		/// Machine number from the MACHINENR header tag; an empty value makes TNrORidentNr skip the
		/// machines table.
		/// </summary>
		public static string MachineNR;
		public static string MachineName;
		public static string DATOSMaterialCode;
		public static string ToolListsDescript;
		public static string ToolListsWho;
		public static string ToolListsNCP;
		public static string ToolListsOrder;
		public static string MaterialNorm;
		public static string MaterialNormValue;
		public static int? MaterialClassNr;
		public static int? MaterialNr;
		/// <summary>
		/// Uppercased-key dictionary returned by ReadData. ReplaceVar is a static regex callback
		/// and looks names up in this field, whatever dictionary is handed to ReplaceWithVarValue.
		/// </summary>
		public static Dictionary<string, string> VariableData;

		/// <summary>
		/// Set to "FALSE" by GetCfgSettings and uppercased there; a QUIETMODE header tag overwrites
		/// it without uppercasing. import compares it ordinally against "TRUE", "APPEND" and
		/// "OVERWRITE".
		/// </summary>
		public static string QuietMode;
		/// <summary>
		/// The CFG_ strings are templates from the config file; they may hold [Name] placeholders
		/// and SUB(...) calls, and SetToolListFromData expands only the non-empty ones over the
		/// matching header values.
		/// </summary>
		private static string CFG_TLIdent = "";
		private static string CFG_TLDescr = "";
		private static string CFG_TLNCP = "";
		private static string CFG_TLOrder = "";
		private static string CFG_MatNorm = "";
		private static string CFG_MatNormValue = "";
		/// <summary>
		/// Filled by bool.TryParse, so any text other than a form of "true" leaves it false; when
		/// true, ReadData cuts the trailing _digits suffix off the PROGNAME value.
		/// </summary>
		private static bool CFG_RemoveProgNumber = false;

		/// <summary>
		/// Opened only in getkonf, and only when the database file exists; every recordset in this
		/// class comes from it.
		/// </summary>
		public static DAO.Database dbWtdata;
		public static string WtDATApfad;
		public static string Title;
		public static string WTMLversion;
		/// <summary>
		/// Highest file-list version import accepts: the major number must match and the minor must
		/// not exceed this one, and build numbers are ignored. With 2.2.1, "2.1" and "2.2.9" pass,
		/// while "2.3" and "3.0" fail.
		/// </summary>
		public static System.Version SuppTLSVersion;

		/// <summary>
		/// Lines of the resource file in file order, each "key|text", filled by GetLanguage and
		/// searched by GetResMessage.
		/// </summary>
		public static System.Collections.Generic.List<string> Messages;
		/// <summary>
		/// When false, Melde drops its message without showing anything.
		/// </summary>
		public static bool INTERACT;
		/// <summary>
		/// Cleared by getkonf when the database file is missing; getkonf itself returns true either
		/// way, so callers have to test this flag.
		/// </summary>
		public static bool PATH_OK;


		public static WTDataProvider WTDP;
		public static string wtAppPath;
		private static string FullFileName;
		private static string exp_ext;
		private static object dummy;
		private static bool DebugVar;
		private static MainForm MainForm;
		public static AppUserBase CurrentWTUser;
		public static WTLanguage WTLang;
		public static string ResFilePath;

		[MethodImpl ( MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization )]
		[STAThread]
		public static void Main ()
		{
			// Set before anything else because import compares every file version against it.
			SuppTLSVersion = new System.Version ( 2, 2, 1 );
			Application.EnableVisualStyles ();
			Messages = new System.Collections.Generic.List<string> ();

			// The resource file has to exist before GetLanguage, which opens it without checking.
			ResFilePath = MyProject.Application.Info.DirectoryPath + @"\WT-MakeList.res";
			if ( ! ResourceFileExists () )
			{
				ProjectData.EndApp ();
				return;
			}

			// Messages is created above and must be filled here before any GetResMessage call,
			// because every user-facing text is looked up in it.
			GetLanguage ();
			// Registry.GetValue returns null when the key is missing, and Convert.ToString turns
			// that into "", so the path then points to the current directory.
			wtAppPath = Convert.ToString ( Registry.GetValue ( "HKEY_CURRENT_USER\\Software\\Datos\\LanriNor", "WTAppPath", "" ) );

			string rs = System.IO.Path.Combine ( wtAppPath, "system.mdw" );
			if ( System.IO.File.Exists ( rs ) )
			{
				// The provider is created only when the system database exists beside the
				// application path; the other branch shows the missing path and ends the program.
				WTDP = WTDataProvider.GetInstance ( System.IO.Path.Combine ( wtAppPath, "LanriNor.mde" ), rs, "Admin", string.Empty );

				// The DAO engine gets the provider's system database, user and password, so the
				// later OpenDatabase call in getkonf runs with the same credentials.
				UpgradeSupport.DAODBEngine_definst.SystemDB = ( ( WTOleDbDataProvider ) WTDP ).SysDBPath;
				UpgradeSupport.DAODBEngine_definst.DefaultUser = WTDP.WTUser;
				UpgradeSupport.DAODBEngine_definst.DefaultPassword = WTDP.Password;

				// Messages are served in the WTML scope, with "en-US" as the fallback culture.
				WTLang = WTLanguage.GetInstance ( WTDP, WTLANG_ID, "en-US", null );
				WTLanguage.SetAppScope ( new[] { WTLANG_ID, "WTT" } );

				// The licence and user checks run only when the provider reports IsWT2010AndAbove.
				if ( WTDP.IsWT2010AndAbove ) //bzw. WTDP.Version.Major >= 6
				{
					if ( WTRegistryProtection.GetInstance ().GetLicense () != WTKeyLicense.Professional )
					{
						Interaction.MsgBox ( GetMessageSafe ( 4, GetResMessage ( "lic_error" ) ), MsgBoxStyle.OkOnly, Title );
						ProjectData.EndApp ();
					}

					// The || short-circuits, so WTUserHasBasicRights, which dereferences
					// CurrentWTUser, runs only after a user was found.
					if ( ! WTUserExists () || ! WTUserHasBasicRights () )
					{
						ProjectData.EndApp ();
						return;
					}
				}
			}
			else
			{
				Interaction.MsgBox ( rs + " " + GetMessageSafe ( 5, GetResMessage ( "notfound" ) ), MsgBoxStyle.OkOnly, Title );
				ProjectData.EndApp ();
			}

			MainForm = new MainForm ( ref WTLang );
			MainForm.Form1Init ();
		}

		/// <summary>
		/// Looks up the login name from TempSettings and stores the result in CurrentWTUser, which
		/// every rights check below reads; when no user is found it names the login in a message
		/// and returns false.
		/// </summary>
		private static bool WTUserExists ()
		{
			CurrentWTUser = AppUserBase.GetUserByName ( WTDP, TempSettings.GetInstance ().UserName );
			
			if ( CurrentWTUser == null )
			{
				Interaction.MsgBox ( string.Format ( GetMessageSafe ( 20, GetResMessage ( "wtusernotfound" ) ), TempSettings.GetInstance ().UserName ), MsgBoxStyle.OkOnly, Title );
			}
			
			return ! ( CurrentWTUser == null );
		}

		/// <summary>
		/// Fails, with a message naming the user, when the user holds neither list right.
		/// </summary>
		private static bool WTUserHasBasicRights ()
		{
			if ( WTUserHasNoToolListWNDRights () )
			{
				Interaction.MsgBox ( string.Format ( GetMessageSafe ( 21, GetResMessage ( "wtuserhasnorights" ) ), CurrentWTUser.Name ), MsgBoxStyle.OkOnly );
				return false;
			}
			else
			{
				return true;
			}
		}

		private static bool WTUserHasNoToolListWNDRights ()
		{
			// The non-short-circuit & evaluates both rights; the result is true only when
			// "Lists_W" and "Lists_ND" are both missing.
			return ! CurrentWTUser.GetRight ( "Lists_W" ) & ! CurrentWTUser.GetRight ( "Lists_ND" );
		}

		/// <summary>
		/// An ident that already exists in ToolLists always passes, and only a new ident needs the
		/// create right. Single quotes are doubled so the ident stays inside the SQL literal, and
		/// null counts as "".
		/// </summary>
		private static bool WTUserHasToolListRights ( string Listname )
		{
			Recordset currSet = dbWtdata.OpenRecordset ( "SELECT Nr FROM ToolLists WHERE (ToolLists.Ident='" + ( Listname ?? "" ).Replace ( "'", "''" ) + "');", RecordsetTypeEnum.dbOpenSnapshot, RecordsetOptionEnum.dbSeeChanges );
			
			// EOF and BOF together mean the snapshot has no rows.
			if ( currSet.EOF & currSet.BOF )
			{
				currSet.Close();
				return WTUserCanCreateToolList(Listname);
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Truth table for the two rights: "Lists_W" alone refuses with a message, while
		/// "Lists_ND", with or without "Lists_W", allows; holding neither also allows, but
		/// WTUserHasBasicRights has already stopped that user at start-up.
		/// </summary>
		internal static bool WTUserCanCreateToolList ( string Listname )
		{
			if ( WTUserHasOnlyToolListWRights () )
			{
				Interaction.MsgBox ( string.Format ( GetMessageSafe ( 22, GetResMessage ( "wtuserhasnocreateright" ) ), CurrentWTUser.Name ), MsgBoxStyle.OkOnly );
				return false;
			}
			else
			{
				return true;
			}
		}

		private static bool WTUserHasOnlyToolListWRights ()
		{
			return CurrentWTUser.GetRight ( "Lists_W" ) & ! CurrentWTUser.GetRight ( "Lists_ND" );
		}

		private static bool ResourceFileExists ()
		{
			if ( System.IO.File.Exists ( ResFilePath ) )
			{
				return true;
			}
			else
			{
				Interaction.MsgBox ( "File '" + ResFilePath + "' is missing. Stopping JalroBex.", MsgBoxStyle.OkOnly, Title );
				return false;
			}
		}

		/// <summary>
		/// Shows st only when INTERACT is set, so messages routed through here are silent
		/// otherwise.
		/// </summary>
		public static void Melde ( ref string st )
		{
			if ( INTERACT )
			{
				Interaction.MsgBox ( st, MsgBoxStyle.OkOnly, Title );
			}
		}

		/// <summary>
		/// Passes the numeric message id and the resource-file text to WTLang.GetMsgSafe; it needs
		/// WTLang, which Main sets only when the system database exists.
		/// </summary>
		public static string GetMessageSafe ( int msgId, string resMsg )
		{
			string hlp1 = WTLang.GetMsgSafe ( msgId, resMsg );
			return hlp1;
		}

		/// <summary>
		/// Splits Interaction.Command() into up to MaxArgs arguments (10 when omitted), separated
		/// by "/" or tab; spaces do not separate. A double quote starts quoted text in which "/"
		/// and tab are kept. Arguments sit at indexes 1..ZahlArgs and index 0 stays empty. For
		/// a/"b/c" the result is Args[1]="a", Args[2]="b/c", ZahlArgs=2.
		/// </summary>
		public static object BefZeileAbrufen ( [Optional, DefaultParameterValue ( null )]
		ref object MaxArgs )
		{
			if ( Information.IsNothing ( MaxArgs ) )
			{
				MaxArgs = 10;
			}
			var Args = new object[ Conversions.ToInteger ( MaxArgs ) + 1 ];
			ZahlArgs = 0;
			bool InArg = false;
			bool InQuotes = false;
			object hlpvar = Interaction.Command ();
			object ende = Strings.Len ( RuntimeHelpers.GetObjectValue ( hlpvar ) );
			object cntr = default, step = 1;
			object ch;
			var loopTo = Conversions.ToInteger ( ende );
			for ( cntr = 1; Conversions.ToDouble ( cntr ) <= loopTo; cntr = Conversions.ToDouble ( cntr ) + Conversions.ToDouble ( step ) )
			{
				ch = Strings.Mid ( Conversions.ToString ( hlpvar ), Conversions.ToInteger ( cntr ), 1 );
				// Inside quotes, a second quote ends quoted mode but not the argument, so text
				// after it is appended to the same argument.
				if ( Conversions.ToBoolean ( InQuotes & InArg ) )
				{
					if ( Operators.ConditionalCompareObjectEqual ( ch, @"""", false ) )
					{
						InQuotes = false;
					}
					else
					{
						Args[ ZahlArgs ] = Operators.AddObject ( Args[ ZahlArgs ], ch );
					}
				}
				else if ( Conversions.ToBoolean ( Operators.AndObject ( Operators.CompareObjectNotEqual ( ch, @"/", false ), Operators.CompareObjectNotEqual ( ch, "\t", false ) ) ) )
				{
					if ( Conversions.ToBoolean ( Operators.NotObject ( InArg ) ) )
					{
						// Stops before a new argument would exceed MaxArgs, so the array of
						// MaxArgs+1 slots never overflows.
						if ( Operators.ConditionalCompareObjectEqual ( ZahlArgs, MaxArgs, false ) )
						{
							break;
						}
						ZahlArgs = checked ( (short) ( ZahlArgs + 1 ) );
						InArg = true;
					}

					if ( Operators.ConditionalCompareObjectEqual ( ch, @"""", false ) )
					{
						InQuotes = true;
					}
					else
					{
						Args[ ZahlArgs ] = Operators.AddObject ( Args[ ZahlArgs ], ch );
					}
				}
				else
				{
					InArg = false;
				}
			}

			// Trims the array to ZahlArgs+1 elements, slot 0 included.
			Args = ( object[] ) Utils.CopyArray ( Args, new object[ ZahlArgs + 1 ] );

			return Microsoft.VisualBasic.Compatibility.VB6.Support.CopyArray ( Args );
		}

		[MethodImpl ( MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization )]
		public static bool getkonf ()
		{
			PATH_OK = true;

			// The registry value is joined to LanriNor.mde without a separator, so it must end in a
			// backslash here. Main uses Path.Combine instead.
			WtDATApfad = Conversions.ToString ( Operators.ConcatenateObject ( Registry.GetValue ( "HKEY_CURRENT_USER\\Software\\Datos\\LanriNor", "WTAppPath", string.Empty ), "LanriNor.mde" ) );
			if ( DebugVar )
			{
				Interaction.MsgBox ( WtDATApfad, MsgBoxStyle.OkOnly, Title );
			}

			// Dir returns "" when no normal file matches the path, which marks the database as
			// missing.
			if ( Strings.Len ( FileSystem.Dir ( WtDATApfad, FileAttribute.Normal ) ) == 0 )
			{
				var hlpstr = "LanriNor-Path " + WtDATApfad + " not found.";
				Melde ( ref hlpstr );
				PATH_OK = false;
			}
			else
			{
				dbWtdata = UpgradeSupport.DAODBEngine_definst.OpenDatabase ( WtDATApfad );

			}
			return true;
		}

		/// <summary>
		/// Builds a new string with every comma replaced by a point, so "1,5" becomes "1.5" and
		/// "1,000,5" becomes "1.000.5"; the ref argument itself is not changed.
		/// </summary>
		public static string comma2point ( ref string s )
		{
			// Ändert ein Komma in einen Punkt, benutzt um Strings in Double-Formate zu ändern
			var result = "";
			string ch;
			var loopTo = Strings.Len ( s );
			for ( short uu = 1; uu <= loopTo; uu++ )
			{
				ch = Strings.Mid ( s, uu, 1 );
				if ( string.CompareOrdinal ( ch, "," ) == 0 )
					ch = ".";
				result = result + ch;
			}

			return result;
		}

		/// <summary>
		/// Returns MAX(Pos)+1 for the list, so the first imported tool goes after the existing
		/// ones: MaxPos 7 gives 8, an empty list (MAX is NULL) gives 1, and a MaxPos of -1 is
		/// lifted from 0 to 1.
		/// </summary>
		private static short GetStartToolpos ( int ToolListNr )
		{
			// Ermittelt die Position für den ersten Artikel einer Liste
			Recordset currSet = dbWtdata.OpenRecordset ( "SELECT MAX(Pos) AS MaxPos FROM ToolList WHERE (ToolListNr=" + Conversions.ToString ( ToolListNr ) + ");", RecordsetTypeEnum.dbOpenDynaset, RecordsetOptionEnum.dbSeeChanges );
			short result;
			if ( ! Information.IsDBNull ( RuntimeHelpers.GetObjectValue ( currSet.Fields[ "MaxPos" ].Value ) ) )
			{
				result = Conversions.ToShort ( Operators.AddObject ( currSet.Fields[ "MaxPos" ].Value, 1 ) );
				if ( result == 0 )
				{
					result = 1;
				}
			}
			else
			{
				result = 1;
			}

			currSet.Close ();
			short hlpstartpos = result;
			return hlpstartpos;
		}

		[MethodImpl ( MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization )]
		public static void import ( ref string ImpFile )
		{
			// Importiert die Ascii-Datei ujnd schreibt je nach Format die Werkzeuge in die Tabelle Werkzeuge
			Information.Err ().Clear ();
			short ImpFNr = 0;
			short NofWZ = 0;

			string hlp1 = "";
			string NotExists = "";
			string TLName = "";
			var Date = "";
			int prgnr = 0;
			string n = null;
			short hlpmode;
			System.Version TLSver = null;
			Recordset aktlist;
			Recordset toolListRows;
			short zaehler;

			try
			{
				// Header values are reset so nothing from the previous file carries over; L_ID,
				// QuietMode and VariableData are not reset here.
				NotExists = "";
				ToolListsDescript = "";
				DATOSMaterialCode = "";
				MachineName = "";
				MachineNR = "";
				ToolListsWho = "";
				ToolListsNCP = "";
				ToolListsOrder = "";
				MaterialNorm = "";
				MaterialNormValue = "";
				MaterialClassNr = null;
				MaterialNr = null;

				Date = Conversions.ToString ( DateAndTime.Today );
				ImpFNr = ( short ) FileSystem.FreeFile ();
				if ( Strings.Len ( FileSystem.Dir ( ImpFile, FileAttribute.Normal ) ) > 0 & string.CompareOrdinal ( ImpFile, "" ) != 0 )
				{
					FileSystem.FileOpen ( ImpFNr, ImpFile, OpenMode.Input, OpenAccess.Read, OpenShare.Shared );
					while ( ! FileSystem.EOF ( ImpFNr ) )
					{
						n = FileSystem.LineInput ( ImpFNr );
						// Lines starting with "*" or "#" are comments and are skipped before each
						// meaningful line.
						while ( string.CompareOrdinal ( Strings.Left ( n, 1 ), "*" ) == 0 | string.CompareOrdinal ( Strings.Left ( n, 1 ), @"#" ) == 0 )
						{
							n = FileSystem.LineInput ( ImpFNr );
						}

						// The first non-comment line is expected to carry FileVersion="x.y";
						// otherwise hlp1 stays "", the Version constructor throws, and the generic
						// branch of the catch block reports it.
						if ( Strings.InStr ( n, "FileVersion", CompareMethod.Binary ) != 0 )
						{
							hlpmode = 2;
							hlp1 = GetTAG ( ref n, ref hlpmode );
						}

						TLSver = GetTLSFileVersion ( ref hlp1 );

						// Example with SuppTLSVersion 2.2.1: "2.0" and "2.2" pass, "2.3" fails on
						// the minor and "1.9" fails on the major.
						if ( TLSver.Minor <= SuppTLSVersion.Minor & TLSver.Major == SuppTLSVersion.Major )
						{
							// Header loop: each line's tag is matched until TOOLS; the tool loop
							// under TOOLS then reads to the end of the file, so this loop and the
							// outer one end as well.
							while ( ! FileSystem.EOF ( ImpFNr ) )
							{
								n = FileSystem.LineInput ( ImpFNr );
								while ( string.CompareOrdinal ( Strings.Left ( n, 1 ), "*" ) == 0 | string.CompareOrdinal ( Strings.Left ( n, 1 ), @"#" ) == 0 )
								{
									n = FileSystem.LineInput ( ImpFNr );
								}

								hlpmode = 1;
								// Mode 1 returns the text before the first "=" or ":"; uppercasing
								// makes tag names case-insensitive. A line in brackets, such as
								// [DATA], is returned whole.
								string tag = Strings.UCase ( GetTAG ( ref n, ref hlpmode ) );
								if ( string.CompareOrdinal ( tag, "[DATA]" ) == 0 )
								{
									// ReadData reads on from the same file number up to [DATAEND],
									// so those lines never reach this loop.
									VariableData = ReadData ( ImpFNr );
								}
								else if ( string.CompareOrdinal ( tag, "TOOLLISTSIDENT" ) == 0 )
								{
									hlpmode = 2;
									L_ID = GetTAG ( ref n, ref hlpmode );
								}
								else if ( string.CompareOrdinal ( tag, "TOOLLISTSDESCRIPT" ) == 0 )
								{
									hlpmode = 2;
									ToolListsDescript = GetTAG ( ref n, ref hlpmode );
								}
								else if ( string.CompareOrdinal ( tag, "DATOSMATERIALCODE" ) == 0 )
								{
									hlpmode = 2;
									DATOSMaterialCode = GetTAG ( ref n, ref hlpmode );
								}
								else if ( string.CompareOrdinal ( tag, "MACHINENAME" ) == 0 )
								{
									hlpmode = 2;
									MachineName = GetTAG ( ref n, ref hlpmode );
								}
								else if ( string.CompareOrdinal ( tag, "MACHINENR" ) == 0 )
								{
									hlpmode = 2;
									MachineNR = GetTAG ( ref n, ref hlpmode );
								}
								else if ( string.CompareOrdinal ( tag, "TOOLLISTSWHO" ) == 0 )
								{
									hlpmode = 2;
									ToolListsWho = GetTAG ( ref n, ref hlpmode );
								}
								else if ( string.CompareOrdinal ( tag, "TOOLLISTSNCP" ) == 0 )
								{
									hlpmode = 2;
									ToolListsNCP = GetTAG ( ref n, ref hlpmode );
								}
								else if ( string.CompareOrdinal ( tag, "TOOLLISTSORDER" ) == 0 )
								{
									hlpmode = 2;
									ToolListsOrder = GetTAG ( ref n, ref hlpmode );
								}
								else if ( string.CompareOrdinal ( tag, "MATERIALNORM" ) == 0 )
								{
									hlpmode = 2;
									MaterialNorm = GetTAG ( ref n, ref hlpmode );
								}
								else if ( string.CompareOrdinal ( tag, "MATERIALNORMVALUE" ) == 0 )
								{
									hlpmode = 2;
									MaterialNormValue = GetTAG ( ref n, ref hlpmode ); //Hauptnorm
								}
								else if ( string.CompareOrdinal ( tag, "QUIETMODE" ) == 0 )
								{
									hlpmode = 2;
									QuietMode = GetTAG ( ref n, ref hlpmode );
								}
								else if ( string.CompareOrdinal ( tag, "TOOLS" ) == 0 )
								{
									
									// Templates are expanded only now, after every header tag has
									// been read, so a non-empty CFG_ template replaces the header
									// value of the same field.
									SetToolListFromData ( VariableData );
									
									if ( WTDP.IsWT2010AndAbove && ! WTUserHasToolListRights ( L_ID ) )
									{
										ProjectData.EndApp ();
									}

									MainForm.PopulateControls ();
									// Outside the three quiet values the dialog is always shown;
									// in quiet mode it appears only when no list ident is known,
									// otherwise the OK handler runs directly. Cancel returns here
									// without deleting the import file.
									if ( string.CompareOrdinal ( QuietMode, "TRUE" ) != 0 && string.CompareOrdinal ( QuietMode, "APPEND" ) != 0 && string.CompareOrdinal ( QuietMode, "OVERWRITE" ) != 0 )
									{
										if ( MainForm.ShowDialog () == DialogResult.Cancel )
										{
											return;
										}
									}
									else
									{
										if ( string.IsNullOrEmpty ( L_ID ) )
										{
											if ( MainForm.ShowDialog () == DialogResult.Cancel )
											{
												return;
											}
										}
										else
										{
											MainForm.btnOK_Click ( MainForm.btnOK, new EventArgs () );
										}
									}
									
									// Hole die ListenID.NR
									string sqlvar = "SELECT Nr, Ident, Descript, MDate, MSign, MachineNr, MatClassNr, Who, NCP, FileName FROM ToolLists WHERE (ToolLists.Ident='" + ( L_ID ?? "" ).Replace ( "'", "''" ) + "');";
									aktlist = dbWtdata.OpenRecordset ( sqlvar, RecordsetTypeEnum.dbOpenSnapshot, RecordsetOptionEnum.dbSeeChanges );
									sqlvar = "SELECT ToolList.* FROM ToolList ;";
									// One dynaset over the whole ToolList table serves FindFirst,
									// Edit and AddNew for every tool line.
									toolListRows = dbWtdata.OpenRecordset ( sqlvar, RecordsetTypeEnum.dbOpenDynaset, RecordsetOptionEnum.dbSeeChanges );

									zaehler = GetStartToolpos ( Conversions.ToInteger ( aktlist.Fields[ "nr" ].Value ) );

									while ( ! FileSystem.EOF ( ImpFNr ) )
									{
										n = FileSystem.LineInput ( ImpFNr );
										string TNr = "";
										string DNr = "";
										string HNr = "";
										string Rev = "";
										string OpTime = "";
										string tmp333 = n;
										short FldPos = 1;
										double FldWerk = 0;
										// A tool line is semicolon-separated with 1-based fields:
										// 1 tool ident, 3 T, 4 D, 5 H, 6 revolver, 7 operating
										// time, 8 station, 9 orientation, 10 remark; field 2 is
										// not read. With an empty Prefix the Left/Mid pair leaves
										// the ident unchanged.
										T_ID = Strings.Trim ( GetTool ( tmp333, FldPos, ref FldWerk ) );
										if ( string.CompareOrdinal ( Strings.Left ( T_ID, Strings.Len ( Prefix ) ), Prefix ?? "" ) == 0 )
											T_ID = Strings.Mid ( T_ID, Strings.Len ( Prefix ) + 1 );

										string tmp334 = n;
										FldPos = 3;
										FldWerk = 0;
										TNr = GetTool ( tmp334, FldPos, ref FldWerk );
										string tmp335 = n;
										FldPos = 4;
										FldWerk = 0;
										DNr = GetTool ( tmp335, FldPos, ref FldWerk );
										string tmp336 = n;
										FldPos = 5;
										FldWerk = 0;
										HNr = GetTool ( tmp336, FldPos, ref FldWerk );
										string tmp337 = n;
										FldPos = 6;
										FldWerk = 0;
										Rev = GetTool ( tmp337, FldPos, ref FldWerk );
										// An empty revolver becomes "0" so it passes SqlNumber and
										// matches the revolver condition in the lookup below.
										if ( Rev.Length == 0 )
											Rev = "0";
										string tmp338 = n;
										FldPos = 7;
										FldWerk = 0;
										OpTime = GetTool ( tmp338, FldPos, ref FldWerk );
										string tmp339 = n;
										FldPos = 8;
										// The 5.8 argument makes GetTool first count semicolons
										// and return "" unless the line has at least count-1 of
										// them; a 9-field line therefore yields no remark.
										FldWerk = 5.8 ;
										string ToRelPos = GetTool ( tmp339, FldPos, ref FldWerk );
										string tmp340 = n;
										FldPos = 9;
										FldWerk = 5.8 ;
										string ToRelOri = GetTool ( tmp340, FldPos, ref FldWerk );
										string tmp341 = n;
										FldPos = 10;
										FldWerk = 0;
										string Rem = GetTool ( tmp341, FldPos, ref FldWerk );

										// Blank lines and lines without a tool ident are skipped
										// and are not counted as missing.
										if ( string.CompareOrdinal ( Strings.Trim ( n ), "" ) != 0 & string.CompareOrdinal ( T_ID, "" ) != 0 )
										{
											// Looks for an existing row with the same list, tool,
											// T value and revolver. The T value comes from
											// TNrORidentNr, so it is the T number or the ident,
											// depending on the machine. A non-numeric value makes
											// SqlNumber throw and ends the whole import in the
											// catch block.
											sqlvar = Conversions.ToString ( Operators.ConcatenateObject ( Operators.ConcatenateObject ( Operators.ConcatenateObject ( Operators.ConcatenateObject ( Operators.ConcatenateObject ( Operators.ConcatenateObject ( Operators.ConcatenateObject ( Operators.ConcatenateObject ( "SELECT ToolList.* FROM ToolList where ToolList.TooLListNr = ", aktlist.Fields[ "nr" ].Value ), " and ToolList!ToolNr = " ), SqlNumber ( T_ID ) ), " and ToolList!T = " ), SqlNumber ( Conversions.ToString ( TNrORidentNr ( ref MachineNR, ref TNr, T_ID ) ) ) ), " and ToolList!Revolver = " ), SqlNumber ( Rev ) ), ";" ) );
											Recordset chklist = dbWtdata.OpenRecordset ( sqlvar, RecordsetTypeEnum.dbOpenSnapshot, RecordsetOptionEnum.dbSeeChanges );
											bool chklisthasitems = ! chklist.EOF;

											sqlvar = "SELECT Tools.* FROM Tools where Tools.Nr = " + SqlNumber ( T_ID ) + ";";
											Recordset chkall = dbWtdata.OpenRecordset ( sqlvar, RecordsetTypeEnum.dbOpenSnapshot, RecordsetOptionEnum.dbSeeChanges );
											// The tool must exist in Tools; otherwise it goes into
											// the not-found list and no row is written.
											if ( ! chkall.EOF )
											{
												if ( chklisthasitems )
												{
													toolListRows.FindFirst ( Conversions.ToString ( Operators.ConcatenateObject ( "Nr = ", chklist.Fields[ "Nr" ].Value ) ) );
													toolListRows.Edit ();
												}
												else
												{
													toolListRows.AddNew ();
												}

												// Key columns and the position are set only on new
												// rows, so importing the same file again updates D,
												// H and the other columns but keeps the original
												// positions.
												if ( ! chklisthasitems )
												{
													toolListRows.Fields[ "ToolNr" ].Value = T_ID;
													toolListRows.Fields[ "t" ].Value = TNrORidentNr ( ref MachineNR, ref TNr, T_ID );
													if ( Strings.Len ( Rev ) > 0 )
														toolListRows.Fields[ "Revolver" ].Value = Rev;
													toolListRows.Fields[ "pos" ].Value = zaehler;
													zaehler = checked ( ( short ) ( zaehler + 1 ) );
													toolListRows.Fields[ "ToolListNr" ].Value = RuntimeHelpers.GetObjectValue ( aktlist.Fields[ "nr" ].Value );
												}

												// Optional columns are written only when the file
												// field is non-empty, so an empty field leaves the
												// stored value unchanged.
												if ( Strings.Len ( DNr ) > 0 )
													toolListRows.Fields[ "D" ].Value = DNr;
												if ( Strings.Len ( HNr ) > 0 )
													toolListRows.Fields[ "h" ].Value = HNr;
												if ( Strings.Len ( OpTime ) > 0 )
													toolListRows.Fields[ "OperatingTime" ].Value = OpTime;

												sqlvar = "SELECT MainVersion, Version FROM LanriNor;";
												Recordset lanriNorVersion = dbWtdata.OpenRecordset ( sqlvar, RecordsetTypeEnum.dbOpenSnapshot, RecordsetOptionEnum.dbSeeChanges );
												// Station and orientation are written only when
												// MainVersion + Version/10 is at least 5.8:
												// MainVersion 5 with Version 8 gives 5.8 and writes
												// them, while 5 with 7 gives 5.7 and skips them.
												if ( Operators.ConditionalCompareObjectGreaterEqual ( Operators.AddObject ( lanriNorVersion.Fields[ "MainVersion" ].Value, Operators.DivideObject ( lanriNorVersion.Fields[ "Version" ].Value, 10 ) ), 5.8 , false ) )
												{
													if ( Strings.Len ( ToRelPos ) > 0 )
														toolListRows.Fields[ "Station" ].Value = ToRelPos;
													if ( Strings.Len ( ToRelOri ) > 0 )
														toolListRows.Fields[ "Orientation" ].Value = ToRelOri;
												}

												if ( Strings.Len ( Rem ) > 0 )
													toolListRows.Fields[ "Rem" ].Value = Rem;

												toolListRows.Update ( ( int ) UpdateTypeEnum.dbUpdateRegular, false );
												// Requery refreshes the dynaset so a later FindFirst
												// also sees the row just added.
												toolListRows.Requery ();
											}
											else
											{
												// Missing tool idents are collected one per line for
												// the summary, and prgnr counts them.
												NotExists = NotExists + "       " + T_ID + "\r";
												prgnr = checked ( prgnr + 1 );
											}
										}
									}

									if ( prgnr > 0 )
									{
										// One missing tool gets the singular message, several get
										// the plural one.
										if ( prgnr == 1 )
										{
											Interaction.MsgBox ( GetMessageSafe ( 9, GetResMessage ( "toolassembly" ) ) + "\r" + NotExists + GetMessageSafe ( 10, GetResMessage ( "ta_inexistent" ) ), MsgBoxStyle.Information, Title );
										}
										else
										{
											Interaction.MsgBox ( GetMessageSafe ( 17, GetResMessage ( "tools" ) ) + "\r" + NotExists + GetMessageSafe ( 18, GetResMessage ( "t's_notimported" ) ), MsgBoxStyle.Information, Title );
										}
									}
								}
							} // Do While Not EOF(ImpFNr)
						} // If TLSver.Minor
						else
						{
							Interaction.MsgBox ( GetMessageSafe ( 7, GetResMessage ( "fileversion" ) ) + hlp1 + GetMessageSafe ( 8, GetResMessage ( "tls_notsupported" ) ), MsgBoxStyle.OkOnly, Title );
							return;
						}
					} // eof ImpFile
					int[] fnarr = { ImpFNr };
					FileSystem.FileClose ( fnarr );
				}

				// kill NC-file
				int[] fnarr2 = { ImpFNr };
				FileSystem.FileClose ( fnarr2 );
				// The import file is deleted after a successful import, and also when the version
				// check passes but no TOOLS tag was found. When the file did not exist, Kill fails
				// and the catch block reports it.
				FileSystem.Kill ( ImpFile );
			}
			catch ( Exception excep )
			{
				// SetProjectError copies the exception into Err, so Err().Number holds the runtime
				// error number tested below.
				ProjectData.SetProjectError ( excep );
				if ( Information.Err ().Number == 75 )
				{
					Interaction.MsgBox ( ImpFile + "\r" + GetMessageSafe ( 19, GetResMessage ( "tlsnotdeleted" ) ), MsgBoxStyle.Exclamation, Title );
				}
				else if ( Information.Err ().Number == 53 )
				{
					Interaction.MsgBox ( ImpFile + "\rError Nr. " + Conversions.ToString ( Information.Err ().Number ) + "\r" + Information.Err ().Description, MsgBoxStyle.Exclamation, Title );
					MainForm.show_dialog ();
				}
				else
				{
					Interaction.MsgBox ( "Error:" + "\r" + "Error Nr. " + Conversions.ToString ( Information.Err ().Number ) + "\r" + Information.Err ().Description, MsgBoxStyle.Exclamation, Title );
				}

				FileSystem.FileClose ( ImpFNr );
				ProjectData.ClearProjectError ();
			}
		}

		/// <summary>
		/// Accepts optional surrounding whitespace, an optional sign, digits and an optional
		/// fraction after a point, and returns the value trimmed for use in SQL. " 12 " gives "12"
		/// and "-3.5" passes, while "1,5", "" and null throw FormatException.
		/// </summary>
		private static string SqlNumber ( string value )
		{
			if ( value == null || ! Regex.IsMatch ( value, @"^\s*[+-]?\d+(\.\d+)?\s*\z" ) )
			{
				throw new FormatException ( "Invalid numeric value '" + value + "'." );
			}

			return value.Trim ();
		}

		/// <summary>
		/// System.Version needs two to four numeric parts, so "2.1" parses, while "2" or "" throws.
		/// </summary>
		private static System.Version GetTLSFileVersion ( ref string vers )
		{
			var result = new System.Version(vers);

			return result;
		}

		/// <summary>
		/// Splits a "name=value" or "name:value" line; "=" is used if present, otherwise the first
		/// ":". A line in brackets is returned whole, and a line with neither separator gives "".
		/// For ToolListsIdent="L1": mode 1 gives ToolListsIdent, mode 2 gives L1 and mode 3 gives
		/// "L1" with its quotes.
		/// </summary>
		private static string GetTAG ( ref string buf, ref short mode )
		{
			// GetTAG dient dem Auslesen der Konfigurationsdatei --> Kappt überzählige Chars
			string result;
			if ( buf.StartsWith ( "[" ) & buf.EndsWith ( "]" ) )
			{
				result = buf;
			}
			else
			{
				object pos;
				if ( Strings.InStr ( 1, buf, "=", CompareMethod.Text ) != 0 )
				{
					pos = Strings.InStr ( 1, buf, "=", CompareMethod.Text );
				}
				else
				{
					pos = Strings.InStr ( 1, buf, ":", CompareMethod.Text );
				}

				if ( Operators.ConditionalCompareObjectGreater ( pos, 0, false ) )
				{
					if ( mode == 3 )
					{
						result = Strings.Mid ( buf, Conversions.ToInteger ( Operators.AddObject ( pos, 1 ) ) );
					}
					else if ( mode == 2 )
					{
						// Mode 2 takes the text between the first two double quotes after the
						// separator. For h = "xy" (quotes included) pos1=1 and pos2=4, so the
						// length is 4-1-1=2 from position 2, which gives xy. With no quote or only
						// one, the length drops below 1 and the result is "".
						string h = Strings.Mid ( buf, Conversions.ToInteger ( Operators.AddObject ( pos, 1 ) ) );
						object pos1 = Strings.InStr ( 1, h, "\"", CompareMethod.Text );
						var pos2 = checked ( ( short ) Strings.InStr ( Conversions.ToInteger ( pos1 ) + 1, h, "\"", CompareMethod.Text ) );
						pos2 = Conversions.ToShort ( Operators.SubtractObject ( Operators.SubtractObject ( pos2, pos1 ), 1 ) );
						pos1 = Operators.AddObject ( pos1, 1 );
						if ( pos2 < 1 )
						{
							result = "";
						}
						else
						{
							result = Strings.Mid ( h, Conversions.ToInteger ( pos1 ), pos2 );
						}
					}
					else
					{
						result = Strings.Left ( buf, Conversions.ToInteger ( Operators.SubtractObject ( pos, 1 ) ) );
					}
				}
				else
				{
					result = "";
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the count-th semicolon-separated field, counting from 1. A ";" is appended so
		/// the last field is also terminated. For "5;;7" with count 3 the field starts run 1, 3, 4
		/// and the result is "7"; a count past the last field gives "".
		/// </summary>
		private static string GetTool ( string buf, short count, [Optional, DefaultParameterValue ( 0d )]
		ref double wt_version )
		{
			// GetTool dient zur Bestimmung des entsprechenden Tabellenfeldes im Importfile(ascii)
			int cntr;
			var cols = 0;
			object CursorBegin, ende = null;


			// Zuerst testen , ob Spalten :vorhanden, wenn nicht dann Zurück, immer mindeststens count spalten
			if ( wt_version >= 5.8  )
			{
				var loopTo = Strings.Len ( buf );
				for ( cntr = 1; cntr <= loopTo; cntr++ )
				{
					if ( string.CompareOrdinal ( Strings.Mid ( buf, cntr, 1 ), ";" ) == 0 )
						cols = checked ( cols + 1 );
				}

				if ( cols < checked ( count - 1 ) )
				{
					return "";
				}
			}

			CursorBegin = 0;
			buf = buf + ";";
			var loopTo1 = count;
			for ( cntr = 1; cntr <= loopTo1; cntr++ )
			{
				ende = Operators.AddObject ( CursorBegin, 1 );
				// ende holds the start of the current field, and CursorBegin holds the position of
				// the ";" that closes it; when no ";" is left, the loop counter jumps to the end.
				CursorBegin = Strings.InStr ( Conversions.ToInteger ( Operators.AddObject ( CursorBegin, 1 ) ), buf, ";", CompareMethod.Text );
				if ( Operators.ConditionalCompareObjectEqual ( CursorBegin, 0, false ) )
				{
					cntr = count;
				}
			}

			string result;
			if ( Operators.ConditionalCompareObjectGreater ( CursorBegin, 0, false ) )
			{
				result = Strings.Mid ( buf, Conversions.ToInteger ( ende ), Conversions.ToInteger ( Operators.SubtractObject ( CursorBegin, ende ) ) );
			}
			else if ( count == 1 )
			{
				result = buf;
			}
			else
			{
				result = "";
			}

			return result;
		}

		/// <summary>
		/// Every config line is tested against every key by substring match, so one line can set
		/// several values. Mode 3 keeps everything after the separator, quotes included, and
		/// RemoveQuotes strips them later. When the file is missing, Melde reports it and the
		/// program ends.
		/// </summary>
		[MethodImpl ( MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization )]
		public static void GetCfgSettings ()
		{
			// GetCfgSettings ist die Prozedur für das Lesen der Konfigurationsdatei WT-MakeList.cfg im Programmordner
			string CfgFile = MyProject.Application.Info.DirectoryPath + @"\WT-MakeList.cfg";
			QuietMode = "FALSE";

			short CfgFNr = ( short ) FileSystem.FreeFile ();
			if ( Strings.Len ( FileSystem.Dir ( CfgFile, FileAttribute.Normal ) ) > 0 & string.CompareOrdinal ( CfgFile, "" ) != 0 )
			{
				FileSystem.FileOpen ( CfgFNr, CfgFile, OpenMode.Input, OpenAccess.Read, OpenShare.Shared );
				while ( ! FileSystem.EOF ( CfgFNr ) )
				{
					string n = FileSystem.LineInput ( CfgFNr );
					if ( string.CompareOrdinal ( Strings.Left ( n, 1 ), "*" ) != 0 & string.CompareOrdinal ( Strings.Left ( n, 1 ), @"#" ) != 0 )
					{
						short hlptagmode;
						if ( Strings.InStr ( n, "T-Prefix", CompareMethod.Binary ) != 0 )
						{
							hlptagmode = 3;
							Prefix = Strings.Trim ( GetTAG ( ref n, ref hlptagmode ) );
						}

						if ( Strings.InStr ( n, "QuietMode", CompareMethod.Binary ) != 0 )
						{
							hlptagmode = 3;
							QuietMode = Strings.UCase ( Strings.Trim ( GetTAG ( ref n, ref hlptagmode ) ) );
						}

						if ( Strings.InStr ( n, "ToolListsIdent", CompareMethod.Binary ) != 0 )
						{
							hlptagmode = 3;
							CFG_TLIdent = Strings.Trim ( GetTAG ( ref n, ref hlptagmode ) );
						}

						if ( Strings.InStr ( n, "ToolListsDescript", CompareMethod.Binary ) != 0 )
						{
							hlptagmode = 3;
							CFG_TLDescr = Strings.Trim ( GetTAG ( ref n, ref hlptagmode ) );
						}

						if ( Strings.InStr ( n, "ToolListsNCP", CompareMethod.Binary ) != 0 )
						{
							hlptagmode = 3;
							CFG_TLNCP = Strings.Trim ( GetTAG ( ref n, ref hlptagmode ) );
						}

						if ( Strings.InStr ( n, "ToolListsOrder", CompareMethod.Binary ) != 0 )
						{
							hlptagmode = 3;
							CFG_TLOrder = Strings.Trim ( GetTAG ( ref n, ref hlptagmode ) );
						}

						if ( Strings.InStr ( n, "RemoveProgNumber", CompareMethod.Binary ) != 0 )
						{
							hlptagmode = 3;
							// bool.TryParse accepts "TRUE" regardless of case, and any other text
							// leaves the flag false.
							bool.TryParse ( Strings.UCase ( Strings.Trim ( GetTAG ( ref n, ref hlptagmode ) ) ), out CFG_RemoveProgNumber );
						}

						// \b word boundaries stop a MaterialNormValue line from also matching
						// MaterialNorm, which a plain substring test would allow.
						if ( Regex.IsMatch ( n, @"\bMaterialNorm\b" ) )
						{
							hlptagmode = 3;
							CFG_MatNorm = Strings.Trim ( GetTAG ( ref n, ref hlptagmode ) );
						}
						
						if ( Regex.IsMatch ( n, @"\bMaterialNormValue\b" ) )
						{
							hlptagmode = 3;
							CFG_MatNormValue = Strings.Trim ( GetTAG ( ref n, ref hlptagmode ) );
						}
					}
				}
			}
			else
			{
				//wenn die Datei in Programmordner nicht gefunden wird, abbruch......

				string cfgnotfound = String.Format ( GetMessageSafe(6,GetResMessage("configfilenotfound")),CfgFile );				
				Melde ( ref cfgnotfound );
				ProjectData.EndApp ();
			}
		}

		/// <summary>
		/// Loads every line of the resource file into Messages in order and turns each literal
		/// two-character \n sequence into a real line break.
		/// </summary>
		[MethodImpl ( MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization )]
		public static void GetLanguage ()
		{
			string n;
			short hlpfile;

			hlpfile = ( short ) FileSystem.FreeFile ();
			FileSystem.FileOpen ( hlpfile, ResFilePath, OpenMode.Input, OpenAccess.Read, OpenShare.Shared );
			short zeile = 0;
			while ( ! FileSystem.EOF ( hlpfile ) )
			{
				n = FileSystem.LineInput ( hlpfile );
				zeile = checked ( ( short ) ( zeile + 1 ) );
				Messages.Add ( Strings.Replace ( n, @"\n", global::System.Environment.NewLine ) );
			}
		}

		/// <summary>
		/// The key is lowercased but the line prefix is compared as stored, so keys in the file
		/// must be lowercase. Key "notfound" matches the line notfound|not found and returns not
		/// found; the first match wins. An unknown key shows an error box and returns the key
		/// itself.
		/// </summary>
		public static string GetResMessage ( string key )
		{
			foreach ( string message in Messages )
			{
				if ( string.CompareOrdinal ( Strings.Left ( message, checked ( Strings.Len ( key ) + 1 ) ), Strings.LCase ( key ) + "|" ) == 0 )
				{
					var hlp1 = Strings.Mid ( message, checked ( Strings.Len ( key ) + 2 ) );
					return hlp1;
				}
			}

			Interaction.MsgBox ( "Error retrieving string " + key + ".", MsgBoxStyle.OkOnly );
			string hlp2 = key;
			return hlp2;
		}

		/// <summary>
		/// normValue is a Materials.Nr and must be numeric for SqlNumber. "what" picks the column,
		/// and NORMVALUE reads the column named by GetMaterialNorm1. An empty normValue gives "".
		/// No matching row, an unknown "what" or a DBNull value gives null.
		/// </summary>
		public static object GetMatValue ( string normValue, string what )
		{
			// liefert für die HauptNorm-Wert:
			// NormValue=NormValue, Desc=Description, Quality=Quality, NR=NR
			object RetValue = null;
			string MatNorm = GetMaterialNorm1 ();

			if ( string.CompareOrdinal ( normValue, "" ) != 0 )
			{
				string sqlstr = "SELECT materials.* FROM materials WHERE (Materials.Nr=" + SqlNumber ( normValue ) + ");";

				Recordset currSet = dbWtdata.OpenRecordset ( sqlstr, RecordsetTypeEnum.dbOpenDynaset, RecordsetOptionEnum.dbSeeChanges );

				if ( currSet.EOF )
					return RetValue;

				currSet.MoveFirst ();

				string hlp = Strings.UCase ( what );
				if ( string.CompareOrdinal ( hlp, "NORMVALUE" ) == 0 )
				{
					RetValue = RuntimeHelpers.GetObjectValue ( currSet.Fields[ MatNorm ].Value );
				}
				else if ( string.CompareOrdinal ( hlp, "DESCRIPTION" ) == 0 )
				{
					RetValue = RuntimeHelpers.GetObjectValue ( currSet.Fields[ "Description" ].Value );
				}
				else if ( string.CompareOrdinal ( hlp, "QUALITY" ) == 0 )
				{
					RetValue = RuntimeHelpers.GetObjectValue ( currSet.Fields[ "Quality" ].Value );
				}
				else if ( string.CompareOrdinal ( hlp, "NR" ) == 0 )
				{
					RetValue = RuntimeHelpers.GetObjectValue ( currSet.Fields[ "Nr" ].Value );
				}

				currSet.Close ();
			}
			else
			{
				RetValue = "";
			}

			if ( Information.IsDBNull ( RuntimeHelpers.GetObjectValue ( RetValue ) ) )
			{
				RetValue = null;
			}

			return RetValue;
		}

		/// <summary>
		/// norm is a column name placed into the SQL as it stands, and normValue is quoted with its
		/// double quotes doubled. Because | is used, the query runs when either argument is
		/// non-empty. MATCLASSNR is also supported, and null/"" results follow GetMatValue.
		/// </summary>
		public static object GetMatValueFromNormValue ( string norm, string normValue, string what )
		{
			// liefert für ein bestimmtes Material mit der MatNorm und dem Wert:
			// NormValue=NormValue, Desc=Description, Quality=Quality, NR=NR
			// norm = norm-feldname

			object RetValue = null;

			if ( ( string.CompareOrdinal ( norm, "" ) != 0 | string.CompareOrdinal ( normValue, "" ) != 0 ) )
			{
				string sqlstr = "SELECT Materials.MatClassNr, Materials.Nr, Materials.Description, Materials.Quality FROM Materials WHERE ((Materials." + norm + " )=\"" + ( normValue ?? "" ).Replace ( "\"", "\"\"" ) + "\");";

				Recordset currSet = dbWtdata.OpenRecordset ( sqlstr, RecordsetTypeEnum.dbOpenDynaset, RecordsetOptionEnum.dbSeeChanges );
				if ( currSet.EOF )
				{
					return RetValue;
				}

				currSet.MoveFirst ();

				string hlp = Strings.UCase ( what );
				if ( string.CompareOrdinal ( hlp, "NORMVALUE" ) == 0 )
				{
					RetValue = RuntimeHelpers.GetObjectValue ( currSet.Fields[ norm ].Value );
				}
				else if ( string.CompareOrdinal ( hlp, "DESCRIPTION" ) == 0 )
				{
					RetValue = RuntimeHelpers.GetObjectValue ( currSet.Fields[ "Description" ].Value );
				}
				else if ( string.CompareOrdinal ( hlp, "QUALITY" ) == 0 )
				{
					RetValue = RuntimeHelpers.GetObjectValue ( currSet.Fields[ "Quality" ].Value );
				}
				else if ( string.CompareOrdinal ( hlp, "NR" ) == 0 )
				{
					RetValue = RuntimeHelpers.GetObjectValue ( currSet.Fields[ "Nr" ].Value );
				}
				else if ( string.CompareOrdinal ( hlp, "MATCLASSNR" ) == 0 )
				{
					RetValue = RuntimeHelpers.GetObjectValue ( currSet.Fields[ "MatClassNr" ].Value );
				}

				currSet.Close ();
			}
			else
			{
				RetValue = "";
			}

			if ( Information.IsDBNull ( RuntimeHelpers.GetObjectValue ( RetValue ) ) )
			{
				RetValue = null;
			}

			return RetValue;
		}

		/// <summary>
		/// Finds materials whose class has the given DMC and reads the first row. NORM returns the
		/// column name itself rather than a value. RetValue starts as "", so an unknown "what"
		/// gives "", while a DMC with no rows gives null.
		/// </summary>
		public static object GetMat ( string dmc, string what )
		{
			// works with Matirial Norm but retrieve Matclassnr, Materialnr, hauptnorm or testnorm, also....
			// Parameter: Dmc=> dmc, what=> NORMVALUE, NORM Describtion, QUALITY, NR, MATCLASSNR

			object RetValue = "";
			string MatNorm = GetMaterialNorm1 ();

			if ( string.CompareOrdinal ( dmc, "" ) != 0 )
			{
				string sqlstr = "SELECT Materials.MatClassNr, Materials.Nr, Materials.Description, Materials.Quality, Materials." + MatNorm + " FROM MatClasses INNER JOIN Materials ON MatClasses.Nr = Materials.MatClassNr WHERE (((MatClasses.DMC)=\"" + ( dmc ?? "" ).Replace ( "\"", "\"\"" ) + "\"));";

				Recordset currSet = dbWtdata.OpenRecordset ( sqlstr, RecordsetTypeEnum.dbOpenDynaset, RecordsetOptionEnum.dbSeeChanges );
				if ( currSet.EOF )
				{
					RetValue = null;
					return RetValue;
				}

				currSet.MoveFirst ();

				string hlp = Strings.UCase ( what );
				if ( string.CompareOrdinal ( hlp, "NORM" ) == 0 )
				{
					RetValue = MatNorm;
				}
				else if ( string.CompareOrdinal ( hlp, "NORMVALUE" ) == 0 )
				{
					RetValue = RuntimeHelpers.GetObjectValue ( currSet.Fields[ MatNorm ].Value );
				}
				else if ( string.CompareOrdinal ( hlp, "DESCRIPTION" ) == 0 )
				{
					RetValue = RuntimeHelpers.GetObjectValue ( currSet.Fields[ "Description" ].Value );
				}
				else if ( string.CompareOrdinal ( hlp, "QUALITY" ) == 0 )
				{
					RetValue = RuntimeHelpers.GetObjectValue ( currSet.Fields[ "Quality" ].Value );
				}
				else if ( string.CompareOrdinal ( hlp, "NR" ) == 0 )
				{
					RetValue = RuntimeHelpers.GetObjectValue ( currSet.Fields[ "Nr" ].Value );
				}
				else if ( string.CompareOrdinal ( hlp, "MATCLASSNR" ) == 0 )
				{
					RetValue = RuntimeHelpers.GetObjectValue ( currSet.Fields[ "MatClassNr" ].Value );
				}

				currSet.Close ();
			}
			else
			{
				RetValue = "";
			}

			if ( Information.IsDBNull ( RuntimeHelpers.GetObjectValue ( RetValue ) ) )
			{
				RetValue = null;
			}

			return RetValue;
		}

		/// <summary>
		/// Name of the material column used as the main norm: "StNr" unless a setting overrides it.
		/// Below major version 6 it comes from the first UserSettings row, and "StNr" is kept when
		/// that table is empty; from version 6 on it comes from AppUserSettings.
		/// </summary>
		public static string GetMaterialNorm1 ()
		{
			string ret = "StNr";
			if ( WTDP.Version.Major < 6 )
			{
				string hlpvar = "SELECT UserSettings.MaterialField1 FROM UserSettings;";
				Recordset currSet = dbWtdata.OpenRecordset ( hlpvar, RecordsetTypeEnum.dbOpenDynaset, RecordsetOptionEnum.dbSeeChanges );
				if ( ! currSet.EOF )
				{
					ret = Conversions.ToString ( currSet.Fields[ "MaterialField1" ].Value );
				}

				currSet.Close ();
			}
			else
			{
				ret = AppUserSettings.GetInstance ().MaterialField1;
			}

			return ret;
		}

		/// <summary>
		/// Decides whether ToolList.T gets the T number or the tool ident. Without a machine
		/// number, or when no enabled machine row (DisableToolLists = 0) matches, the T number wins
		/// if non-empty, otherwise the ident. For a matching machine, TRelation 0 gives the T
		/// number even when it is empty, and any other value gives the ident. mnr must be numeric
		/// for SqlNumber.
		/// </summary>
		public static object TNrORidentNr ( ref string mnr, ref string toolTNr, string toolIdentNr )
		{
			Recordset currset;
			object tofield;
			string sqlstr;

			if ( string.CompareOrdinal ( mnr, "" ) == 0 )
			{
				if ( string.CompareOrdinal ( toolTNr, "" ) != 0 )
				{
					tofield = toolTNr;
				}
				else
				{
					tofield = toolIdentNr;
				}
			}
			else
			{
				sqlstr = "SELECT machines.TRelation FROM machines WHERE (machines.DisableToolLists = 0) AND (machines.nr = " + SqlNumber ( mnr ) + ");";
				currset = dbWtdata.OpenRecordset ( sqlstr, RecordsetTypeEnum.dbOpenDynaset, RecordsetOptionEnum.dbSeeChanges );
				if ( ! currset.EOF )
				{
					currset.MoveFirst ();
					if ( Operators.ConditionalCompareObjectEqual ( currset.Fields[ "TRelation" ].Value, 0, false ) )
					{
						tofield = toolTNr;
					}
					else
					{
						tofield = toolIdentNr;
					}
				}
				else
				{
					if ( string.CompareOrdinal ( toolTNr, "" ) != 0 )
					{
						tofield = toolTNr;
					}
					else
					{
						tofield = toolIdentNr;
					}
					return tofield;
				}

				currset.Close ();
			}

			return tofield;
		}

		/// <summary>
		/// Reads lines from the open file up to [DATAEND], in any case. Only lines containing "="
		/// count: the key is uppercased, and the value is the trimmed text between the first and
		/// second "=", so A=b=c gives b. A duplicate key is reported, and the first value is kept.
		/// </summary>
		[MethodImpl ( MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization )]
		private static Dictionary<string, string> ReadData ( int FN )
		{
			Dictionary<string, string> FileData = new Dictionary<string, string>();
			Dictionary<string, string> VariableData = new Dictionary<string, string>();
			string z1l;
			string key;
			string value;
			string variableName = "";
			string line = FileSystem.LineInput(FN);
			while ( string.CompareOrdinal(line.ToUpperInvariant(), @"[DATAEND]") != 0 )
            {
				if ( line.Contains ( @"=" ) )
				{
					key = line.Split ( '=' ) [ 0 ].Trim ().ToUpperInvariant ();
					value = line.Split ( '=' ) [ 1 ].Trim ();
					try
					{
						FileData.Add(key, value);
					}
					catch (ArgumentException)
					{
						z1l = String.Format(GetResMessage("datatwiceintls"),key);
						Melde(ref z1l);
					}
				}

				line = FileSystem.LineInput(FN);
			}
			
			
			//VarNr
			int vnr = -1;
			string vnrk = "";
			string hlp2 = "";
			// Matches an underscore and digits at the very end of the PROGNAME value; $1 is the
			// whole suffix, so "PART_3" gives "_3" and "A_1_23" gives "_23".
			Regex rx4Replace = new Regex(@"(_([0-9])+?)$");
			Match findings;

			if ( FileData.TryGetValue ( "PROGNAME", out hlp2 ) )
			{	//progname mit vorhandener Variablennummer (siehe regex)
				findings = rx4Replace.Match ( hlp2 );
				if ( findings.Success )
				{
					// vnr becomes non-negative once a suffix is found; after that it only serves
					// as the flag tested below.
					Int32.TryParse ( findings.Result ( "$2" ), out vnr );
					vnrk = findings.Result ( "$1" );
					if ( CFG_RemoveProgNumber )
					{
						// With RemoveProgNumber set, the suffix is cut off the PROGNAME value, so
						// "PART_3" becomes "PART".
						FileData[ "PROGNAME" ] = FileData[ "PROGNAME" ].Substring ( 0, FileData[ "PROGNAME" ].Length - vnrk.Length );
					}
				}
			}

			if ( vnr > -1 )
            {
				// Keys ending in the suffix lose it, unless the plain key also exists, in which
				// case the plain value wins. Other keys are copied as they are. With suffix "_3",
				// DIA_3=10 and DIA=5 give DIA=5, while D_3=8 alone gives D=8.
				foreach ( var pair in FileData )
                {
	                if ( pair.Key.EndsWith ( vnrk ) )
	                {
		                variableName = pair.Key.Substring ( 0, ( pair.Key.Length - vnrk.Length ) );
		                if ( !FileData.ContainsKey ( variableName ) )
		                {
			                VariableData.Add ( variableName, pair.Value );
		                }
	                }
	                else
	                {
		                VariableData.Add ( pair.Key, pair.Value );
	                }
                }
				return VariableData;
					
			}
			else //wenn ender Variablengruppe ohne Variablennummer
			{
				return FileData;
			}
		}

		/// <summary>
		/// Each non-empty template is expanded in three steps: [Name] placeholders become quoted
		/// values, SUB(...) calls are evaluated on those quoted values, and RemoveQuotes joins the
		/// pieces. With PROGNAME=PART, the template [PROGNAME] &amp; "_A" becomes "PART" &amp; "_A"
		/// and then PART_A.
		/// </summary>
		private static void SetToolListFromData(Dictionary<string, string> VariableData) 
		{
			if (!string.IsNullOrEmpty(CFG_MatNorm))
            {
				MaterialNorm = ReplaceWithVarValue(CFG_MatNorm, VariableData);
				MaterialNorm = ReplaceWithSubValue(MaterialNorm, VariableData);
				MaterialNorm = RemoveQuotes(MaterialNorm);
            }
			if (!string.IsNullOrEmpty(CFG_MatNormValue))
            {
				MaterialNormValue = ReplaceWithVarValue(CFG_MatNormValue, VariableData);
				MaterialNormValue = ReplaceWithSubValue(MaterialNormValue, VariableData);
				MaterialNormValue = RemoveQuotes(MaterialNormValue);
			}
			if (!string.IsNullOrEmpty(CFG_TLDescr))
			{
				ToolListsDescript = ReplaceWithVarValue(CFG_TLDescr, VariableData);
				ToolListsDescript = ReplaceWithSubValue(ToolListsDescript, VariableData);
				ToolListsDescript = RemoveQuotes(ToolListsDescript);
			}
			if (!string.IsNullOrEmpty(CFG_TLIdent))
            {
				L_ID = ReplaceWithVarValue(CFG_TLIdent, VariableData);
				L_ID = ReplaceWithSubValue(L_ID, VariableData);
				L_ID = RemoveQuotes(L_ID);
			}
			if (!string.IsNullOrEmpty(CFG_TLNCP))
            {
				ToolListsNCP = ReplaceWithVarValue(CFG_TLNCP, VariableData);
				ToolListsNCP = ReplaceWithSubValue(ToolListsNCP, VariableData);
				ToolListsNCP = RemoveQuotes(ToolListsNCP);
			}
			if (!string.IsNullOrEmpty(CFG_TLOrder))
            {
				ToolListsOrder = ReplaceWithVarValue(CFG_TLOrder, VariableData);
				ToolListsOrder = ReplaceWithSubValue(ToolListsOrder, VariableData);
				ToolListsOrder = RemoveQuotes(ToolListsOrder);
			}
		}
		
		private static string ReplaceWithVarValue(string str, Dictionary<string, string> VariableData)
		{
			Regex rxVar;
			// A placeholder is "[" followed by any characters except "]" and then "]"; the
			// captured name is looked up uppercased.
			rxVar = new Regex(@"\[(?<VarName>([^\]])*)\]");
			var RetStr = rxVar.Replace(str, ReplaceVar);

			return RetStr;            
			
        }

		public static string ReplaceVar ( System.Text.RegularExpressions.Match m )
		{
			string z1l;
			string value = "";
			// TryGetValue leaves value null for an unknown name; after the message, AddQuotes
			// turns that into two bare quotes, so the placeholder vanishes from the result.
			if (!VariableData.TryGetValue(m.Result("${VarName}").ToUpperInvariant(), out value)) 
			{

				z1l = String.Format(GetMessageSafe(2, GetResMessage("datanotfoundintls")),m.Result("${VarName}"));
				Melde(ref z1l);
			}
			
			var RetStr = AddQuotes ( value );
			return RetStr;
		}

		private static string ReplaceWithSubValue(string ToolListsDescript, Dictionary<string, string> VariableData)
		{
			// Matches SUB("text",start,length) or SUB("text",index,'separator'); the text has to
			// be in double quotes, which is why ReplaceVar quotes the values it inserts.
			Regex rxSub = new Regex(@"(SUB\(\""(.+?)\"",(.+?),(.+?)\))");
			var RetStr = rxSub.Replace(ToolListsDescript, ReplaceSub);

			return RetStr;
		}

		public static string ReplaceSub ( System.Text.RegularExpressions.Match CurrMatch )
		{
			string q;
			string s;
			int s0;
			string r;
			int e;

			string t = "";
			List<string> tokenString = new List<string>();
			try
			{
				q = CurrMatch.Result("$2").Trim ();
				s = CurrMatch.Result ( "$3" ).Trim ();
				r = CurrMatch.Result ( "$4" ).Trim ();
				// s0 is a 1-based start position or token index.
				if ( ! Int32.TryParse ( s, out s0 ) & s0 < 0 )
				{
					throw new System.Exception ();
				}

				// Separator form: the text is split on the first character between the single
				// quotes, and token s0 is returned, so SUB("A-B-C",2,'-') gives "B" in quotes.
				if ( r.StartsWith ( @"'" ) & r.EndsWith ( @"'" ) )
				{
					r = r.Substring ( 1, r.Length - 2 );
					tokenString.AddRange ( q.Split ( Conversions.ToChar ( r ) ) );
					t = AddQuotes ( tokenString [ s0 - 1 ] );
				}
				else
				{
					Int32.TryParse ( r, out e );
					// Length form: the length is clipped to the end of the text. For "PART" with
					// start 3 and length 5, 3-1+5=7 exceeds 4, so the length becomes 4-3+1=2 and
					// the result is "RT" in quotes.
					if ( ( s0 - 1 + e ) > q.Length )
					{
						e = q.Length - s0 + 1;
					}

					t = AddQuotes ( q.Substring ( s0 - 1, e ) );
				}
			}
			catch ( System.Exception )
			{
				// On any failure, such as an index outside the text or token list, the error is
				// reported and the SUB call is replaced by "" without quotes.
				var fehlerBFSubfunktion = GetMessageSafe ( 3, GetResMessage ( "errorinsubfunction" ) );
				fehlerBFSubfunktion = String.Format (fehlerBFSubfunktion,CurrMatch.Value);
				Melde ( ref fehlerBFSubfunktion );
			}

			return t;
		}

		private static string AddQuotes ( string str )
		{
			string RetStr = "\"" + str + "\"";

			return RetStr;
		}

		private static string RemoveQuotes ( string str )
		{
			// Removes every closing quote, &, opening quote sequence (with optional whitespace),
			// so "A" & "B" becomes "AB"; then one leading and one trailing quote are dropped.
			Regex rxRemoveQuotes = new Regex(@"\""(\s*?)&(\s*?)\""");
			var RetStr = rxRemoveQuotes.Replace(str, ReplaceConcat);

			if ( RetStr.StartsWith ( @"""" ) )
			{
				RetStr = RetStr.Substring ( 1, RetStr.Length - 1 );
			}

			if ( RetStr.EndsWith ( @"""" ) )
			{
				RetStr = RetStr.Substring ( 0, RetStr.Length - 1 );
			}

			return RetStr;
		}

		public static string ReplaceConcat ( System.Text.RegularExpressions.Match CurrMatch )
		{
			// always return nothing in order to remove string concatenation between quotes ("x" & "y")
			return "";
		}
	}
}
