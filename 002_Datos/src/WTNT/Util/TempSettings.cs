/*
 * Exposes a fixed set of named values (active record numbers, a session id, user name, filter text
 * and ready flags) as typed properties over the WTSettings base. Each getter and setter passes a
 * literal key to the base's typed Get…Setting or SetSetting call. The overrides supply the base
 * with its table name, its mode, a settings root under HKEY_CURRENT_USER and a flag saying the
 * values are not user dependent. GetInstance hands out one shared, lazily created object, and
 * Flush forwards to the base.
 */
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
	[ComVisible(false)]
	public class TempSettings : WTSettings
	{
		/// <summary>
		/// Shared object returned by GetInstance; it stays null until the first call.
		/// </summary>
		private static TempSettings Instance;
		protected override string TableName {
			get { return "TempSettings"; }
		}
		/// <summary>
		/// Returning false tells the base these values are not tied to a user, even though the root
		/// path below lies under HKEY_CURRENT_USER.
		/// </summary>
		protected override bool UserDependent {
			get { return false; }
		}
		protected override string Mode {
			get { return "Setting"; }
		}
		protected override string SettingRoot {
			// string.Format gets no arguments here, so the literal path comes back unchanged.
			get { return string.Format("HKEY_CURRENT_USER\\Software\\Datos\\LanriNor\\Settings\\Temp"); }
		}
		
		/// <summary>
		/// Each property maps to the setting whose key equals its own name. The key string must
		/// match in the getter and the setter, or a value written under one key is read back from
		/// another.
		/// </summary>
		public int? ActivePartID {
			get { return GetIntSetting("ActivePartID"); }
			set { SetSetting("ActivePartID", value); }
		}
		public int? ActivePartPicID {
			get { return GetIntSetting("ActivePartPicID"); }
			set { SetSetting("ActivePartPicID", value); }
		}
		public int? ActiveGroupID {
			get { return GetIntSetting("ActiveGroupID"); }
			set { SetSetting("ActiveGroupID", value); }
		}
		public int? ActiveMatchCodeID {
			get { return GetIntSetting("ActiveMatchCodeID"); }
			set { SetSetting("ActiveMatchCodeID", value); }
		}
		public short? ActiveMaskNr {
			get { return GetShortSetting("ActiveMaskNr"); }
			set { SetSetting("ActiveMaskNr", value); }
		}
		public int? ActiveMachineNr {
			get { return GetIntSetting("ActiveMachineNr"); }
			set { SetSetting("ActiveMachineNr", value); }
		}
		public int? ActiveToolNr {
			get { return GetIntSetting("ActiveToolNr"); }
			set { SetSetting("ActiveToolNr", value); }
		}
		public int? ActiveToolListNr {
			get { return GetIntSetting("ActiveToolListNr"); }
			set { SetSetting("ActiveToolListNr", value); }
		}
		public int? ActiveToolListEntryNr {
			get { return GetIntSetting("ActiveToolListEntryNr"); }
			set { SetSetting("ActiveToolListEntryNr", value); }
		}
		public int? ActiveCutDataNrP {
			get { return GetIntSetting("ActiveCutDataNrP"); }
			set { SetSetting("ActiveCutDataNrP", value); }
		}
		public int? ActiveCutDataNrT {
			get { return GetIntSetting("ActiveCutDataNrT"); }
			set { SetSetting("ActiveCutDataNrT", value); }
		}
		public int? ActiveGroupTreeID {
			get { return GetIntSetting("ActiveGroupTreeID"); }
			set { SetSetting("ActiveGroupTreeID", value); }
		}
		public int? ActivePartListID {
			get { return GetIntSetting("ActivePartListID"); }
			set { SetSetting("ActivePartListID", value); }
		}
		public int? ActivePartHistNr {
			get { return GetIntSetting("ActivePartHistNr"); }
			set { SetSetting("ActivePartHistNr", value); }
		}
		public int? ActiveActionNr {
			get { return GetIntSetting("ActiveActionNr"); }
			set { SetSetting("ActiveActionNr", value); }
		}
		public int? ActiveActionTypeNr {
			get { return GetIntSetting("ActiveActionTypeNr"); }
			set { SetSetting("ActiveActionTypeNr", value); }
		}
		public int? ActiveAccountTypeNr {
			get { return GetIntSetting("ActiveAccountTypeNr"); }
			set { SetSetting("ActiveAccountTypeNr", value); }
		}
		public int? ActiveRoleActionAccountNr {
			get { return GetIntSetting("ActiveRoleActionAccountNr"); }
			set { SetSetting("ActiveRoleActionAccountNr", value); }
		}
		public int? ActiveCommissionNr {
			get { return GetIntSetting("ActiveCommissionNr"); }
			set { SetSetting("ActiveCommissionNr", value); }
		}
		/// <summary>
		/// There is no setter, so through this class this value can only be read.
		/// </summary>
		public int? NCAccessHwnd {
			get { return GetIntSetting("NCAccessHwnd"); }
		}
		public int? ActiveNCObjectFileNr {
			get { return GetIntSetting("ActiveNCObjectFileNr"); }
			set { SetSetting("ActiveNCObjectFileNr", value); }
		}
		public int? ActiveNCFolderNr {
			get { return GetIntSetting("ActiveNCFolderNr"); }
			set { SetSetting("ActiveNCFolderNr", value); }
		}
		/// <summary>
		/// The session's id; a new GUID is stored on first read.
		/// </summary>
		public string WTGUID {
			get {
				// Only a null read triggers generation, and a non-null value is returned as
				// stored.
				if (GetStringSetting("WTGUID") == null) SetSetting("WTGUID", System.Guid.NewGuid().ToString());
				// The value is read back from the store rather than returning the new GUID string,
				// so the caller gets whatever the store holds.
				return GetStringSetting("WTGUID");
			}
			set { SetSetting("WTGUID", value); }
		}
		/// <summary>
		/// Serial number of the dongle found by the last licence check.
		/// </summary>
		public string SentinelSerial {
			get { return GetStringSetting("SentinelSerial"); }
			set { SetSetting("SentinelSerial", value); }
		}
		public string UserName {
			get { return GetStringSetting("UserName"); }
			set { SetSetting("UserName", value); }
		}
		public string LVal {
			get { return GetStringSetting("LVal"); }
			set { SetSetting("LVal", value); }
		}
		public string LValCNC {
			get { return GetStringSetting("LValCNC"); }
			set { SetSetting("LValCNC", value); }
		}
		public string SelFilter {
			get { return GetStringSetting("SelFilter"); }
			set { SetSetting("SelFilter", value); }
		}
		public bool CNCIsReady {
			// Each boolean flag passes false as the second argument of GetBooleanSetting.
			get { return GetBooleanSetting("CNCIsReady", false); }
			set { SetSetting("CNCIsReady", value); }
		}
		public bool UserAddNoLogin {
			get { return GetBooleanSetting("UserAddNoLogin", false); }
			set { SetSetting("UserAddNoLogin", value); }
		}
		public bool WTIsReady {
			get { return GetBooleanSetting("WTIsReady", false); }
			set { SetSetting("WTIsReady", value); }
		}
		
		/// <summary>
		/// Because it is declared with new, this hides the base Flush rather than overriding it. A
		/// call made through a WTSettings reference binds to the base member at compile time.
		/// </summary>
		public new void Flush()
		{
			base.Flush();
		}
		public static TempSettings GetInstance() {
			// The first call creates the object, and each later call returns that same object.
			if (Instance == null) { Instance = new TempSettings(); }
			return Instance;
		}
	}
}
