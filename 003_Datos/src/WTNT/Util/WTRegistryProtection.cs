namespace Datos.WTNT.Util
{
    /// <summary>
    /// The registry hash of the WT licence (under the LanriNor root).
    /// </summary>
    public class WTRegistryProtection : RegistryProtection
    {
        private static WTRegistryProtection instance;

        protected override string RegistryRoot { get { return WTConst.LanriNor_RegistryRoot; } }

        public static WTRegistryProtection GetInstance()
        {
            if (instance == null) { instance = new WTRegistryProtection(); }
            return instance;
        }
    }
}
