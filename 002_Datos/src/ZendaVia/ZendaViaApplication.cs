/*
 * Static application setup built on WTApplication. Initialize first runs the base initialization,
 * then creates a language helper over WTLang and registers the text for MsgIds.UserNotFound. The
 * settings properties return their classes' singletons.
 */
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ZendaViaApplication : WTApplication
    {
        public static AppUser appUser;
        private static WTLanguageHelper<MsgIds> WTLHelper;

        #region Static Properties

        /// <summary>
        /// Each access calls GetInstance; nothing is cached in this class.
        /// </summary>
        public static LocalUserSettings LocalUserSettings
        {
            get { return LocalUserSettings.GetInstance(); }
        }

        public static AppUserSettings AppUserSettings
        {
            get { return AppUserSettings.GetInstance(); }
        }

        public static TempSettings TempSettings
        {
            get { return TempSettings.GetInstance(); }
        }

        public static AppUserSelections AppUserSelections
        {
            get { return AppUserSelections.GetInstance(); }
        }

        public static void Initialize(string user, string dbpath, string culture, string appId, string langAppId)
        {
            WTApplication.Initialize(user, dbpath, culture, appId, langAppId);
            // Built after the base Initialize call, so the helper reads WTLang after that call has
            // run.
            WTLHelper = new WTLanguageHelper<MsgIds>(WTLang);

            // The {0} placeholder receives the user name when the message is formatted.
            WTLHelper.AddMsg(MsgIds.UserNotFound, "User {0} is not found.");
        }

        public static void Initialize(WTAppArguments appArgs, string appId, string langAppId)
        {
            // Passes the user, database path and culture from the parsed arguments to the
            // five-argument overload.
            Initialize(appArgs.user, appArgs.dbpath, appArgs.culture, appId, langAppId);
        }
        #endregion Static Properties
    }
}
