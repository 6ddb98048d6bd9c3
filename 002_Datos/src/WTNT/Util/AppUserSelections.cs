/*
 * Exposes each remembered selection as a typed property that reads through WTSettings with a
 * default and writes through SetSetting. The settings are kept per user because the root is
 * formatted from the current user name.
 */
namespace Datos.WTNT.Util
{
	/// <summary>
	/// The last selections of the logged-in application user (owner, class, material, the material
	/// form's filters), kept under the user's selections root and in table AppUserSelections.
	/// Controls restore a selection by property name (SelPropertyName). Get the shared object
	/// through GetInstance.
	/// </summary>
	public class AppUserSelections : WTSettings
	{
		/// <summary>
		/// Created on first use by GetInstance; the same object is then returned for the rest of
		/// the run.
		/// </summary>
		private static AppUserSelections Instance;
		protected override string TableName { get { return "AppUserSelections"; } }
		protected override bool UserDependent { get { return true; } }
		protected override string Mode { get { return "Setting"; } }
		/// <summary>
		/// Recomputed on every access, so it follows the user name TempSettings reports at that
		/// moment.
		/// </summary>
		protected override string SettingRoot { get { return string.Format(WTConst.WTAppUserSelections_RegistryRoot, TempSettings.GetInstance().UserName); } }

		/// <summary>
		/// Each key equals its property's name. CriterionComboBox depends on this, because it
		/// writes the key named by SelPropertyName and reads back the property of that name through
		/// reflection, so renaming either side loses the link.
		/// </summary>
		public int SelOwnerNr {
			// 0 is returned when nothing has been stored for this user yet.
			get { return GetIntSetting("SelOwnerNr", 0); }
			set { SetSetting("SelOwnerNr", value); }
		}
		public bool AllOwners {
			get { return GetBooleanSetting("AllOwners", false); }
			set { SetSetting("AllOwners", value); }
		}
		public int SelClassNr {
			get { return GetIntSetting("SelClassNr", 0); }
			set { SetSetting("SelClassNr", value); }
		}
		public int SelMatClassNr {
			get { return GetIntSetting("SelMatClassNr", 0); }
			set { SetSetting("SelMatClassNr", value); }
		}
		public int SelMaterialNr {
			get { return GetIntSetting("SelMaterialNr", 0); }
			set { SetSetting("SelMaterialNr", value); }
		}
		public int SelMachineNrL {
			get { return GetIntSetting("SelMachineNrL", 0); }
			set { SetSetting("SelMachineNrL", value); }
		}
		public bool SelMachinesAllL {
			get { return GetBooleanSetting("SelMachinesAllL", false); }
			set { SetSetting("SelMachinesAllL", value); }
		}
		public string SelMatFormDMC {
			get { return GetStringSetting("SelMatFormDMC", ""); }
			set { SetSetting("SelMatFormDMC", value); }
		}
		public string SelMatFormFilter1 {
			get { return GetStringSetting("SelMatFormFilter1", ""); }
			set { SetSetting("SelMatFormFilter1", value); }
		}
		public string SelMatFormFilter2 {
			get { return GetStringSetting("SelMatFormFilter2", ""); }
			set { SetSetting("SelMatFormFilter2", value); }
		}
		public string SelMatFormFilter3 {
			get { return GetStringSetting("SelMatFormFilter3", ""); }
			set { SetSetting("SelMatFormFilter3", value); }
		}
		public string SelMatFormMode {
			get { return GetStringSetting("SelMatFormMode", ""); }
			set { SetSetting("SelMatFormMode", value); }
		}
		public bool SelMatFormMyMatOnly {
			get { return GetBooleanSetting("SelMatFormMyMatOnly", false); }
			set { SetSetting("SelMatFormMyMatOnly", value); }
		}

		/// <summary>
		/// Lazy and without locking: the first caller creates the single shared object.
		/// </summary>
		public static AppUserSelections GetInstance() {
			if (Instance == null) { Instance = new AppUserSelections(); }
			return Instance;
		}
	}
}
