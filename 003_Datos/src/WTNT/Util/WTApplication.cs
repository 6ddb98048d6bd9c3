/*
 * Holds the application-wide static state (ids, culture, user, data provider, language object and
 * main form) and sets it up from command-line arguments. Initialize resolves the database path,
 * then starts two BackgroundWorkers, one that opens the data provider and one that loads language
 * data, and reports results through the Ready and Failed events. InitializeSynchronous does the
 * same work on the calling thread. After Initialize returns, WTDP and WTLang may still be null
 * until the Ready events fire. Helpers cover database path lookup, switching to a running
 * instance, running forms, version text and a license check.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using Microsoft.Win32;

using Datos.WTNT.Util;

namespace Datos.WTNT.Util
{
    public class WTApplication
    {
        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static WTIniFile _IniFile;
        /// <summary>
        /// Created on the first read from WTCFG.INI in the current directory, then kept for later
        /// reads.
        /// </summary>
        public static WTIniFile IniFile
        {            
            get
            {
                if (_IniFile == null)
                    _IniFile = WTINIFileFactory.GetWTINIFile(Path.Combine(WTIO.CurrentDir, "WTCFG.INI"), false);
                return _IniFile;
            }
        }
        
        /// <summary>
        /// Joins datasource and user into one worker argument. Neither part may contain it, because
        /// InitializeLanriNorDataProvider splits on it and uses only the first two pieces.
        /// </summary>
        public const string arg_separator = ":::";
        /// <summary>
        /// Set by Initialize or InitializeSynchronous; code that reads these fields before then
        /// gets null.
        /// </summary>
        public static string ApplicationId;
        public static string WTLang_AppId;
        public static string UserId;
        public static string culture;
        /// <summary>
        /// After async Initialize this holds the WTData link instance taken from the opened
        /// provider, while InitializeSynchronous stores the opened provider itself.
        /// </summary>
        public static WTDataProvider WTDP = null;
        public static WTLanguage WTLang;
        public static WTForm MainAppForm;
        public static readonly string HelpFileName = "lanrinor.chm";
        /// <summary>
        /// Built on every read, so it follows the current root directory.
        /// </summary>
        public static string HelpFile { get { return Path.Combine(WTIO.CurrentLanriNorRootDirectory, HelpFileName); } }


        /// <param name="appArgs">Arguments</param>
        /// <param name="appId">Application Id</param>
        /// <param name="langAppId">Language Application Id</param>
        public static void Initialize(WTAppArguments appArgs, string appId, string langAppId)
        {
            Initialize(appArgs.user, appArgs.dbpath, appArgs.culture, appId, langAppId);
        }

        /// <param name="appId">Application Id</param>
        /// <param name="langAppId">Language Application Id</param>
        public static void Initialize(string user, string dbpath, string culture, string appId, string langAppId)
        {
            ApplicationId = appId;
            WTLang_AppId = langAppId;
            WTApplication.culture = culture;
            // A null or empty user becomes Admin, which matches the help text of the -u argument.
            UserId = string.IsNullOrEmpty(user) ? "Admin" : user;

            // An empty result means no database file was found; any other result is the path of an
            // existing file.
            string _dbpath = GetDBPath(dbpath);
            if (_dbpath != "")
            {
                // Both workers start at once and finish in no fixed order, and this method returns
                // before either one completes.
                InitializeWTDataProviderAsync(_dbpath + arg_separator + UserId);
                // This worker loads WTLang.mdb from the root directory, whereas
                // InitializeSynchronous passes the resolved database path.
                InitializeWTLangAsync();
            }
            else
            {
                // For the same condition, the async path throws FileNotFoundException and the
                // synchronous path throws WTApplicationException.
                throw new FileNotFoundException("Error! The database could not be found for the specified path or in the current directory.");
            }
        }

        public static void InitializeSynchronous(WTAppArguments appArgs, string appId, string langAppId)
        {
            ApplicationId = appId;
            WTLang_AppId = langAppId;
            culture = appArgs.culture;
            UserId = string.IsNullOrEmpty(appArgs.user) ? "Admin" : appArgs.user;

            string _dbpath = GetDBPath(appArgs.dbpath);
            if (_dbpath != "")
            {
                WTDP = InitializeLanriNorDataProvider(_dbpath + arg_separator + UserId);
                WTLang = IniWTL(_dbpath);
                // Must run before the application creates its first window, or WinForms throws
                // InvalidOperationException.
                Application.SetCompatibleTextRenderingDefault(false);
            }
            else
            {
                throw new WTApplicationException("Error! The database could not be found for the specified path or in the current directory.");
            }
        }

        /// <summary>
        /// Expects "datasource:::user", e.g. "C:\WT\LanriNor.mde:::Admin" gives datasource
        /// "C:\WT\LanriNor.mde" and user "Admin". Without the separator, s[1] throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static WTDataProvider InitializeLanriNorDataProvider(string wtdp_arguments)
        {
            // Passing parameter to DataProvider.Instance: first is the actual datasource (URL or path)
            // second is username
            string[] s = wtdp_arguments.Split(new string[] { WTApplication.arg_separator }, StringSplitOptions.None);
            string datasource = s[0];
            string user = s[1];

            // Always false here, so the provider is never opened from a backup by this method.
            bool fromBackup = false;

            WTDataProvider wtdp = WTDataProvider.GetInstance(datasource, null, user, "", fromBackup);
            // Logs the source behind the WTData link, the same link the async completion handler
            // picks out.
            log.Debug("Connection opened, underlying datasource = '{0}'", wtdp.getLinkSource("WTData"));

            return wtdp;
        }

        #region WTDataProvider async initialization and events

        public static event EventHandler<ValueEventArgs<WTDataProvider>> WTDataProviderReady;
        private static void OnWTDataProviderReady(ValueEventArgs<WTDataProvider> e)
        {
            if (WTDataProviderReady != null)
                WTDataProviderReady(null, e);
        }

        public static event EventHandler<ValueEventArgs<Exception>> WTDataProviderFailed;
        private static void OnWTDataProviderFailed(ValueEventArgs<Exception> e)
        {
            if (WTDataProviderFailed != null)
                WTDataProviderFailed(null, e);
        }

        public static WTDataProvider LanriNorDataProvider;
        private static void InitializeWTDataProviderAsync(string wtdp_arguments)
        {
            log.Debug("Initializing LanriNorDataProvider asynchronously");
            // The completion handler runs on the thread that started the worker if that thread has
            // a synchronization context, and on a pool thread otherwise. The events are raised
            // with a null sender because the class is static.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(WTDataProviderLoader_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WTDataProviderLoader_RunWorkerCompleted);
            bw.RunWorkerAsync(wtdp_arguments);
        }

        private static void WTDataProviderLoader_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a pool thread. An exception here does not surface in this method; it reaches
            // the completion handler as e.Error.
            e.Result = InitializeLanriNorDataProvider(e.Argument as string);
        }

        private static void WTDataProviderLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            log.Debug("LanriNorDataProvider initialization finished");
            if (e.Error == null)
            {
                // Keeps the raw provider separately, while WTDP receives its WTData link instance.
                LanriNorDataProvider = e.Result as WTDataProvider;
                try
                {
                    // A failure to get the link is reported through WTDataProviderFailed and is
                    // not thrown.
                    WTDP = LanriNorDataProvider.GetInstanceForLink("WTData");
                    OnWTDataProviderReady(new ValueEventArgs<WTDataProvider>(WTDP));
                }
                catch (Exception ex)
                {
                    OnWTDataProviderFailed(new ValueEventArgs<Exception>(ex));
                }

            }
            else
            {
                WTDebug.Exception2Console(e.Error);
                // An error from opening the provider is thrown from the completion handler instead
                // of being raised as WTDataProviderFailed, so that event covers only the link
                // lookup.
                throw new WTApplicationException("LanriNorDataProvider has not been initialized properly. See inner exception for details.", e.Error);
            }
        }

        #endregion

        #region WTLang async initialization and events

        /// <summary>
        /// Serializes IniWTL, so the synchronous path and a language worker never build and publish
        /// WTLang at the same time.
        /// </summary>
        private static object MTWTLangLock = new object();

        private static WTLanguage IniWTL(string wtPath)
        {
            lock (MTWTLangLock)
            {
                WTLanguage tmpWTL = WTLanguage.GetInstance(wtPath, WTLang_AppId, culture);
                // WTLang is assigned only after this returns. If it throws, WTLang keeps its
                // previous value and the exception leaves the lock.
                tmpWTL.EnforceLoadingDataSource();
                WTLang = tmpWTL;
            }
            return WTLang;
        }

        public static event EventHandler<ValueEventArgs<WTLanguage>> WTLangReady;
        private static void OnWTLangReady(ValueEventArgs<WTLanguage> e)
        {
            if (WTLangReady != null)
                WTLangReady(null, e);
        }

        public static event EventHandler<ValueEventArgs<Exception>> WTLangFailed;
        private static void OnWTLangFailed(ValueEventArgs<Exception> e)
        {
            if (WTLangFailed != null)
                WTLangFailed(null, e);
        }

        private static void InitializeWTLangAsync()
        {
            log.Debug("Initializing WTLanguage asynchronously");
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(WTLangLoader_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WTLangLoader_RunWorkerCompleted);
            bw.RunWorkerAsync(Path.Combine(WTIO.CurrentLanriNorRootDirectory, "WTLang.mdb"));
        }

        private static void WTLangLoader_DoWork(object sender, DoWorkEventArgs e)
        {
            log.Debug("Trying to initialize WTLangauge with '{0}'", e.Argument as string);
            // A failure in IniWTL reaches the completion handler as e.Error.
            e.Result = IniWTL(e.Argument as string);
        }

        private static void WTLangLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            log.Debug("WTLanguage initialization finished");
            if (e.Error == null)
            {
                // Assigns again the value that IniWTL already stored, then notifies listeners.
                WTLang = e.Result as WTLanguage;
                OnWTLangReady(new ValueEventArgs<WTLanguage>(WTLang));
            }
            else
            {
                log.Debug("WTLanguage has not been initialized properly. Throwing an exception");
                WTDebug.Exception2Console(e.Error);
                // Unlike the data provider loader, a language failure is only reported through
                // WTLangFailed and is not thrown.
                OnWTLangFailed(new ValueEventArgs<Exception>(e.Error));
            }
        }
        #endregion

        /// <summary>
        /// Gets the database path.
        /// </summary>
        /// <param name="dbpath">Database path if specified, empty string or null otherwise.</param>
        /// <returns>Actual path to the database taken from the registry or dbpath parameter if was not null/empty.</returns>
        public static string GetDBPath(string dbpath)
        {
            // A null or empty dbpath means the install directory is read from the registry and two
            // known database file names are probed there.
            if (dbpath == null || dbpath == "")
            {
                //Extract current path from registry
                string wtpath = "";
                try
                {                    
                    // GetDirectoryName drops the last segment, so "C:\WT\LanriNor.exe" gives
                    // "C:\WT\". A missing key makes GetValue return null and ToString throw; an
                    // empty value makes GetDirectoryName throw. Both end in the catch.
                    wtpath = Path.GetDirectoryName(Registry.GetValue(@"HKEY_CURRENT_USER\Software\Datos\LanriNor", "WTAppPath", "").ToString()) + Path.DirectorySeparatorChar;
                }
                catch (Exception ex)
                {                    
                    // Any registry or path error is logged and returns an empty string, which both
                    // Initialize methods treat as "database not found".
                    log.Error("An error has occured when retrieving current path from registry({0}, {1}): {2}", @"HKEY_CURRENT_USER\Software\Datos\LanriNor", "WTAppPath", ex.Message);
                    return "";
                }

                // LanriNor.mde wins when both files exist.
                if (File.Exists(wtpath + "LanriNor.mde")) return wtpath + "LanriNor.mde";
                if (File.Exists(wtpath + "WinNC.mde"))   return wtpath + "WinNC.mde"; //other possible 
                return "";
            }
            else
            {
                // An explicit path is accepted only if the file exists; its extension and type are
                // not checked.
                if (File.Exists(dbpath))  return dbpath;
                else                      return "";
            }
        }

        /// <summary>
        /// Returns true only after switching to an already running instance with this window title,
        /// so the caller can then exit. A null title never counts as running.
        /// </summary>
        public static bool TrySwitchToRunningInstance(string windowTitle)
        {
            if (windowTitle == null)
                return false;
            else if (SingleApplication.IsAlreadyRunning(windowTitle))
            {
                log.Debug("Found another running instance, switching to it");
                SingleApplication.SwitchToCurrentInstance(windowTitle);
                return true;
            }
            else
                return false;
        }

        public static void RunForm(Form form, string formEntryName)
        {
            // Closes another instance's window with the same title, then blocks in the message
            // loop until this form closes.
            SingleApplication.CloseOtherInstanceWindow(form.Text);

            log.Debug(string.Format("Loading the form {0}", form.Name));
            Application.Run(form);
        }

        public static void RunForm(Form form)
        {
            RunForm(form, form.Text);
        }
        /// <summary>
        /// Returns version string in format: Major.Minor.
        /// NOTE: It deliberately skips Revision and Build -fields
        /// </summary>
        /// <param name="assembly"></param>
        /// <returns></returns>
        public static string GetVersionString(Assembly assembly)
        {
            return string.Format("{0}.{1}", Info.AppVersion.Major, Info.AppVersion.Minor);
        }

        /// <summary>
        /// This switch is enabled when the wtlicense mode is professional and
        /// the module 'rctool' is enabled and available in that professional license.
        /// </summary>
        public static bool IsWTRCEnabled
        {
            get
            {
                return (WTLicense.WTLicenseMode == WTKeyLicense.Professional && ModuleLicense.IsAvailable(ModuleLicense.licType.RCTool));
            }
        }

        #region WTApplication.Exit()
        /// <summary>
        /// Replacement for the Environment.Exit()
        /// </summary>
        /// <param name="exitCode"></param>
        public static void Exit(int exitCode = 0)
        {
            // Application.Exit asks every message loop to close its forms and return; it does not
            // end the process at once the way Environment.Exit does.
            Application.Exit();
        }
        #endregion
    }

    #region WTAppArguments
    /// <summary>
    /// This class provides all arguments, extracted from the main application entry point.
    /// IMPORTANT: You must provide a possibility to parse this arguments in Main().
    /// </summary>
    public class WTAppArguments
    {
        /// <summary>
        /// Filled by the CommandLineParser attributes, and each option may appear at most once. A
        /// field left unset stays null, which Initialize and GetDBPath treat as omitted.
        /// </summary>
        [CommandLineParser.Argument(CommandLineParser.ArgumentType.AtMostOnce, ShortName = "w", HelpText = "Optional parameter. Path to the database (LanriNor.mde, WNC.mde, etc.), e.g. c:\\LanriNor2007\\LanriNor.mde. Taken from the registry if omitted.")]
        public string dbpath;
        [CommandLineParser.Argument(CommandLineParser.ArgumentType.AtMostOnce, ShortName = "u", HelpText = "Optional parameter. Username. 'Admin' is assumed if omitted.")]
        public string user;
        /// <summary>
        /// Passed as it is to WTLanguage.GetInstance, and no default value is applied in this
        /// class.
        /// </summary>
        [CommandLineParser.Argument(CommandLineParser.ArgumentType.AtMostOnce, ShortName = "c", HelpText = "Optional parameter. Desired application UI culture, e.g. 'de-DE' or 'en'. 'en-US' is assumed if omitted.")]
        public string culture;
    }
    #endregion

    #region WTApplicationException
    public class WTApplicationException : Exception
    {
        public WTApplicationException() : base("WTApplication error.") { }
        public WTApplicationException(string msg) : base(msg) { }
        /// <summary>
        /// Formats msg with the parameters. A two-argument call whose second argument is an
        /// Exception picks the innerException overload instead, because that overload is the more
        /// specific match.
        /// </summary>
        public WTApplicationException(string msg, params object[] parameters) : this(string.Format(msg, parameters)) { }
        public WTApplicationException(string msg, Exception innerException) : base(msg, innerException) { }
    }
    #endregion
}
