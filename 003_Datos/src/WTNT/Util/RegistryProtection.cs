using System;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Keeps the result of the last dongle check in the registry for the programs that have no
    /// dongle check of their own: WriteHash stores a hash of this machine, user and minute when the
    /// licence is Professional (BackgroundLicenseCheck renews it every minute), Invalidate removes
    /// it, and GetLicense answers Professional only while the stored hash is one of the last minutes,
    /// so a hash that is no longer renewed runs out.
    /// </summary>
    public abstract class RegistryProtection
    {
        private const int ValidMinutes = 3;

        protected abstract string RegistryRoot { get; }

        private string HashOf(long minute)
        {
            return Hashing.ComputeMD5ForString(RegistryRoot + "/" + Environment.MachineName + "/" + Environment.UserName + "/" + minute);
        }

        private static long CurrentMinute()
        {
            return DateTime.UtcNow.Ticks / TimeSpan.TicksPerMinute;
        }

        public void WriteHash()
        {
            WTDataExchange.SetRegistry(RegistryRoot, WTConst.WTLicenseMode_RegistryKey, HashOf(CurrentMinute()));
        }

        public void Invalidate()
        {
            WTDataExchange.RemoveRegistryValue(RegistryRoot, WTConst.WTLicenseMode_RegistryKey);
        }

        public WTKeyLicense GetLicense()
        {
            object hash = WTDataExchange.GetRegistry(RegistryRoot, WTConst.WTLicenseMode_RegistryKey, null);
            long now = CurrentMinute();
            for (long minute = now; minute > now - ValidMinutes; minute--)
            {
                if (HashOf(minute).Equals(hash)) { return WTKeyLicense.Professional; }
            }
            return WTKeyLicense.Compact;
        }
    }
}
