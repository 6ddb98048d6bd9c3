namespace Datos.WTNT.Util
{
    /// <summary>
    /// The WT licence on the dongle: Professional only when the dongle holds it.
    /// </summary>
    public class WTHardwareProtection : HardwareProtection
    {
        private static WTHardwareProtection instance;

        public static WTHardwareProtection GetInstance()
        {
            if (instance == null) { instance = new WTHardwareProtection(); }
            return instance;
        }

        public WTKeyLicense GetLicense()
        {
            return QueryLicense() ? WTKeyLicense.Professional : WTKeyLicense.Compact;
        }
    }
}
