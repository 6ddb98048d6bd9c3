namespace Datos.WTNT.Util
{
	/// <summary>
	/// Settings of the logged-in application user (master owner, material fields), kept under the
	/// user's settings root and in table AppUserSettings. Get the shared object through GetInstance.
	/// </summary>
	public class AppUserSettings : WTSettings
	{
		private static AppUserSettings Instance;
		protected override string TableName { get { return "AppUserSettings"; } }
		protected override bool UserDependent { get { return true; } }
		protected override string Mode { get { return "Setting"; } }
		protected override string SettingRoot { get { return string.Format(WTConst.WTUserSettings_RegistryRoot, TempSettings.GetInstance().UserName); } }

		public short MasterOwnerNr {
			get { return GetShortSetting("MasterOwnerNr", 0); }
			set { SetSetting("MasterOwnerNr", value); }
		}
		public string MasterIdent {
			get { return GetStringSetting("MasterIdent", ""); }
			set { SetSetting("MasterIdent", value); }
		}
		public string MaterialField1 {
			get { return GetStringSetting("MaterialField1"); }
			set { SetSetting("MaterialField1", value); }
		}
		public string MaterialField2 {
			get { return GetStringSetting("MaterialField2"); }
			set { SetSetting("MaterialField2", value); }
		}
		public string MaterialField3 {
			get { return GetStringSetting("MaterialField3"); }
			set { SetSetting("MaterialField3", value); }
		}

		public static AppUserSettings GetInstance() {
			if (Instance == null) { Instance = new AppUserSettings(); }
			return Instance;
		}
	}
}
