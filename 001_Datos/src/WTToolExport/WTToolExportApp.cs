/*
 * Entry point of the tool export program. It hooks global exception handlers, parses the command
 * line, initializes the application, then builds the configuration from arguments and, when
 * needed, the ini file. If search is allowed and a CAM-interface path is set, it runs the main
 * menu form. Otherwise it shows an error and sets exit code 2, and any exception caught in Main is
 * shown, logged and also yields exit code 2.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.WTToolExport {
    class WTToolExportApp: WTApplication {
        public const string WTTOOLEXPORT_APP_ID = "WTExp";
        public const string WTTOOLEXPORT_LANG_ID = "WTExp";
        public const string INI_FILE_NAME = "WT-ToolExport.cfg";
        
        private static readonly Logger log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public static WTToolExportAppArgument appArguments;
        /// <summary>
        /// Shared static configuration filled in Main and handed to MainMenuForm; it starts as a
        /// fresh instance so Main can either load it or assign its fields directly.
        /// </summary>
        public static WTToolExportConfig Cfg = new WTToolExportConfig();
        public static MSJetADOConnectionWrapper WTConnectionWrapper;

        [STAThread]
        static void Main(string[] cmdLine) {
            //ExceptionHandler binds to exceptions and shows the message box, logging errors to the log
            WTAppExceptionHandler wtExcHdlr = new WTAppExceptionHandler("An error has occured. See log for details.");
            // Registered before the try block so exceptions raised inside the message loop of
            // Application.Run, or on other threads, go to these handlers rather than the catch
            // below.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(wtExcHdlr.OnUIThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(wtExcHdlr.OnNonUIThreadException);

            try {
                appArguments = new WTToolExportAppArgument();
                // When parsing fails, Main skips everything and returns without setting an exit
                // code.
                if(CommandLineParser.Parser.ParseArguments_withSpaces(cmdLine, appArguments)) {
                    //Initialize an application and set up secondary application parameters
                    InitializeSynchronous(appArguments, WTTOOLEXPORT_APP_ID, WTTOOLEXPORT_LANG_ID);
                    WTLanguage.SetAppScope(new string[] { WTTOOLEXPORT_APP_ID, "WTT" });

                    Application.EnableVisualStyles();

                    #region Configuration: cmd line arguments and ini file supported
                    // With both values given on the command line the ini file is not read at all.
                    if(appArguments.StartMode.Length > 0 && appArguments.PortName.Length > 0) {
                        Cfg.AvailableStartModes = appArguments.StartMode;
                        Cfg.PortAppPath = appArguments.PortName;
                    } else {                      
                        Cfg.Load(Path.Combine(WTIO.CurrentDir, INI_FILE_NAME));
                        // Otherwise the ini file is loaded first, and each non-empty argument then
                        // overrides its own setting independently.
                        if(appArguments.StartMode.Length > 0) {
                            Cfg.AvailableStartModes = appArguments.StartMode;
                        } if(appArguments.PortName.Length > 0) {
                            Cfg.PortAppPath = appArguments.PortName;
                        }
                    }
                    log.Info("Configuration loaded: {0}", Cfg);
                    #endregion Configuration: cmd line arguments and ini file supported

                    #region Execution
                    // Search permission is checked before the port path, so a config failing both
                    // checks reports only the search message.
                    if(Cfg.IsSearchAllowed) {
                        if(Cfg.PortAppPath.Length > 0) {
                            Application.Run(new MainMenuForm(WTDP, WTLang, Cfg));
                        } else {
                            //Interface to the CAD/CAM application (CAM-Interface) is undefined or is not accessible by this program.
                            WTForms.ShowErrorMessageBox(WTLang.GetBoxMsgSafe(2, "CAM-Interface application is either undefined or does not exist"), WTLang.GetMessageHeader());
                            SetExitCode(2);
                        }
                    } else {
                        //Select command is not allowed.
                        WTForms.ShowErrorMessageBox(WTLang.GetBoxMsgSafe(1, "Search is not available, exiting"), WTLang.GetMessageHeader());
                        SetExitCode(2);
                    }
                    #endregion Execution
                }
            } catch(Exception exc) {
                WTForms.DisplayErrorInfo(exc, true, true);
                log.Error("An error has occured. Exception raised.", exc);
                SetExitCode(2); //Error
            }
        } //static void Main

        /// <summary>
        /// Environment.ExitCode becomes the process exit code when Main returns, so the last call
        /// wins.
        /// </summary>
        internal static void SetExitCode(int exitCode) {
            log.Info("Setting application exit code to {0}, called from: {1}", exitCode, Reflection.GetCallerProcName(3, false, '/'));
            Environment.ExitCode = exitCode;
        }
    } //class WTToolExportApp
}
