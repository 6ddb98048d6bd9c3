namespace Datos.WTNT.Util
{
    /// <summary>
    /// The registry hash of the NC licence (under the WinNC root).
    /// </summary>
    public class NCRegistryProtection : RegistryProtection
    {
        private static NCRegistryProtection instance;

        protected override string RegistryRoot { get { return WTConst.WinNC_RegistryRoot; } }

        public static NCRegistryProtection GetInstance()
        {
            if (instance == null) { instance = new NCRegistryProtection(); }
            return instance;
        }
    }
}
