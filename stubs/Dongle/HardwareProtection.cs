// Stand-in for the Sentinel dongle driver (HardwareProtection, a hardware key device). No dongle
// is attached in this world: no licence is found, there is no serial number and no driver.
using System;

namespace Datos.WTNT.Util
{
    public class HardwareProtection
    {
        /// <summary>
        /// Asks the dongle for this product's licence: false, no key is found.
        /// </summary>
        protected bool QueryLicense()
        {
            return false;
        }

        public void ReleaseLicense()
        {
        }

        public static void GetSerialNo(out string serialNo)
        {
            serialNo = "";
        }

        /// <summary>
        /// No driver is installed: version 0.0.0.0.
        /// </summary>
        public static void SentinelDriverVersion(out Version version)
        {
            version = new Version(0, 0, 0, 0);
        }
    }
}
