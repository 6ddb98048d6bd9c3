/*
 * Reads and writes one registry value named by KeyName and ValueName; GetFlagValue returns null
 * when the key or value is missing.
 */
using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util {
	[ComVisible(false)]
	public class RegistryDataExchangeFlag : RegistryFlag {
		public RegistryDataExchangeFlag(String keyname, String valuename) : base(keyname, valuename) { }
		public virtual void SetFlagValue(object value) {
			Registry.SetValue(KeyName, ValueName, value);
		}
		public virtual object GetFlagValue() {
			return Registry.GetValue(KeyName, ValueName, null);
		}
	}
}
