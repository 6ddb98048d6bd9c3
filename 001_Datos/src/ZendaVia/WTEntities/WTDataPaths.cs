using Microsoft.Win32;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// The data paths of this workstation (see DataPaths), one registry value per path name under
    /// WTConst.WT_DataPaths_RegistryRoot.
    /// </summary>
    public static class WTDataPaths
    {
        public static string GetRegistry(string dpName)
        {
            return (string)Registry.GetValue(WTConst.WT_DataPaths_RegistryRoot, dpName, "") ?? "";
        }

        public static void SetRegistry(string dpName, string dataPath)
        {
            Registry.SetValue(WTConst.WT_DataPaths_RegistryRoot, dpName, dataPath ?? "");
        }

        public static string Export { get { return GetRegistry("Export"); } }

        public static string Catalogs { get { return GetRegistry("Catalogs"); } set { SetRegistry("Catalogs", value); } }
    }
}
