using System;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;


namespace Datos.ZendaVia
{
    /// <summary>
    /// Summary description for ZendaViaApplication.
    /// </summary>
    public class ZendaViaApplication : WTApplication
    {
		private static AppUser _appUser = null;
		private static WTLanguageHelper<MsgIds> WTLHelper;
		public static AppUser appUser
		{
			get
			{
				return _appUser;
			}
			set
			{
				// A new value is stored and announced only when it differs, so assigning the
				// current user again raises no event. Null is accepted and announced like any
				// other value.
				if (_appUser != value)
				{
					_appUser = value;
					OnAppUserChanged (new ValueEventArgs<AppUser>(value));
				}
			}
		}

        public static event EventHandler<ValueEventArgs<AppUser>> AppUserChanged;
        static private void OnAppUserChanged(ValueEventArgs<AppUser> e)
        {
            EventHandler<ValueEventArgs<AppUser>> handler;

            // Copied to a local so a handler removed between the null check and the call cannot
            // cause a NullReferenceException. The sender is null because the event is static.
            handler = AppUserChanged;
            if (handler != null)
            {
                handler(null, e);
            }
        }

		public static LocalUserSettings LocalUserSettings
		{
			get { return LocalUserSettings.GetInstance(); }
		}
		/// <summary>
		/// Acceso a los settings del usuario, visibles en la aplicacion
		/// </summary>
		public static AppUserSettings AppUserSettings
		{
			get
			{
				return AppUserSettings.GetInstance();
			}
		}
		/// <summary>
		/// Acceso a los settings temporales de la sesión
		/// </summary>
        public static TempSettings TempSettings
        {
            get
            {
				return TempSettings.GetInstance();
            }
        }
		/// <summary>
		/// Acceso a los settings de los filtros del usuario
		/// </summary>
		public static AppUserSelections AppUserSelections
		{
			get
			{
				return AppUserSelections.GetInstance();
			}
		}
		/// <summary>
		/// The base Initialize must run first, because the language helper wraps
		/// WTApplication.WTLang and messages are added to it right after.
		/// </summary>
		public static void Initialize(string user, string dbpath, string culture, string appId, string langAppId)
		{
			// Initialize the application
			
			WTApplication.Initialize(user, dbpath, culture, appId, langAppId);
			// Configurar la aplicacion
			WTLHelper = new WTLanguageHelper<MsgIds>(WTApplication.WTLang);
			//AGREGAR AQUI TODOS LOS MENSAJES, AL INICIAR LA APP
			WTLHelper.AddMsg(MsgIds.UserNotFound, "User {0} is not found.");
		}
		public static void Initialize(WTAppArguments appArgs, string appId, string langAppId)
		{
			Initialize(appArgs.user, appArgs.dbpath, appArgs.culture, appId, langAppId);
		}
    }
}
