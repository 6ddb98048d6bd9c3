namespace Datos.WTNT.Util
{
    /// <summary>
    /// The NC licence on the dongle: Professional only when the dongle holds it. In module mode
    /// NC is a module of the WT licence and takes the WT mode instead (WTLicense).
    /// </summary>
    public class NCHardwareProtection : HardwareProtection
    {
        private static NCHardwareProtection instance;

        public static bool ModuleMode { get; set; }

        public static NCHardwareProtection GetInstance()
        {
            if (instance == null) { instance = new NCHardwareProtection(); }
            return instance;
        }

        public WTKeyLicense GetLicense()
        {
            return QueryLicense() ? WTKeyLicense.Professional : WTKeyLicense.Compact;
        }
    }
}
