using Datos.WTNT.Util;

namespace Datos.WTToolExport
{
    /// <summary>
    /// Settings the selection forms keep between runs (sort order, auto filter), kept like
    /// TempSettings under their own registry root. Get the shared object through GetInstance.
    /// </summary>
    public class WTToolExportTempSettings : WTSettings
    {
        private static WTToolExportTempSettings Instance;
        protected override string TableName { get { return "TempSettings"; } }
        protected override bool UserDependent { get { return false; } }
        protected override string Mode { get { return "Setting"; } }
        protected override string SettingRoot { get { return "HKEY_CURRENT_USER\\Software\\Datos\\LanriNor\\Settings\\WTToolExport"; } }

        public static WTToolExportTempSettings GetInstance()
        {
            if (Instance == null) { Instance = new WTToolExportTempSettings(); }
            return Instance;
        }
    }
}
