using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	/// <summary>
	/// Application-wide settings shared by all users (the revision tracking flags and mode), kept under
	/// the settings root of WTConst and in table AppSettings. Get the shared object through GetInstance.
	/// </summary>
	public class AppSettings : WTSettings
	{
		private static AppSettings Instance;
		protected override string TableName { get { return "AppSettings"; } }
		protected override bool UserDependent { get { return false; } }
		protected override string Mode { get { return "Setting"; } }
		protected override string SettingRoot { get { return WTConst.WTAppSettings_RegistryRoot; } }

		public int TrackMode {
			get { return GetIntSetting("TrackMode", 0); }
			set { SetSetting("TrackMode", value); }
		}
		public bool TrackParts {
			get { return GetBooleanSetting("TrackParts", false); }
			set { SetSetting("TrackParts", value); }
		}
		public bool TrackTools {
			get { return GetBooleanSetting("TrackTools", false); }
			set { SetSetting("TrackTools", value); }
		}
		public bool TrackToolLists {
			get { return GetBooleanSetting("TrackToolLists", false); }
			set { SetSetting("TrackToolLists", value); }
		}

		public static AppSettings GetInstance() {
			if (Instance == null) { Instance = new AppSettings(); }
			return Instance;
		}
	}
}
