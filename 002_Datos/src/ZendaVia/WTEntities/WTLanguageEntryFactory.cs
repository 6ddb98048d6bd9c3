/*
 * Keeps a shared data provider so translation entries can be created without passing one around;
 * Initialize must run first, or new entries receive a null provider.
 */
namespace Datos.ZendaVia.WTEntities
{
    using Datos.WTNT.Util;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public static class WTLanguageEntryFactory
    {
        private static WTDataProvider WTDP;
        private static DBMetaConfigReader DBMetaCfg;

        public static void Initialize(WTDataProvider wtdp, DBMetaConfigReader mcr)
        {
            WTDP = wtdp;
            DBMetaCfg = mcr;
        }

        public static WTLanguageEntryEntity GetWTLanguageEntryInstance()
        {
            return new WTLanguageEntryEntity(WTDP);
        }
    }
}
