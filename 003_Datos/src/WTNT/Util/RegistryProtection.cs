using System;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Keeps the result of the last dongle check in the registry: WriteHash stores a hash of this
    /// machine and user when the licence is Professional, Invalidate removes it, and GetLicense
    /// answers Professional only while the stored hash matches.
    /// </summary>
    public abstract class RegistryProtection
    {
        protected abstract string RegistryRoot { get; }

        private string ExpectedHash()
        {
            return Hashing.ComputeMD5ForString(RegistryRoot + "/" + Environment.MachineName + "/" + Environment.UserName);
        }

        public void WriteHash()
        {
            WTDataExchange.SetRegistry(RegistryRoot, WTConst.WTLicenseMode_RegistryKey, ExpectedHash());
        }

        public void Invalidate()
        {
            WTDataExchange.RemoveRegistryValue(RegistryRoot, WTConst.WTLicenseMode_RegistryKey);
        }

        public WTKeyLicense GetLicense()
        {
            object hash = WTDataExchange.GetRegistry(RegistryRoot, WTConst.WTLicenseMode_RegistryKey, null);
            return ExpectedHash().Equals(hash) ? WTKeyLicense.Professional : WTKeyLicense.Compact;
        }
    }
}
