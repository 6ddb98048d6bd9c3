namespace Datos.WTNT.Util
{
	/// <summary>
	/// Settings of the application user on this machine, kept under the local temp settings root
	/// and in table LocalUserSettings. Get the shared object through GetInstance.
	/// </summary>
	public class LocalUserSettings : WTSettings
	{
		private static LocalUserSettings Instance;
		protected override string TableName { get { return "LocalUserSettings"; } }
		protected override bool UserDependent { get { return true; } }
		protected override string Mode { get { return "Setting"; } }
		protected override string SettingRoot { get { return WTConst.WTUserSettingsTemp_RegistryRoot; } }

		public static LocalUserSettings GetInstance() {
			if (Instance == null) { Instance = new LocalUserSettings(); }
			return Instance;
		}
	}
}
