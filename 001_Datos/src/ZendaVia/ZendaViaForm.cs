/*
 * Base form that pairs a WTForm with a MsgId language helper built from the same WTLanguage.
 */
using Datos.WTNT.Util;

namespace Datos.ZendaVia
{
    public class ZendaViaForm : WTForm
    {
        protected WTLanguageHelper<MsgId> WTLangHelper;

        public ZendaViaForm()
        {
            // Intencionamente en blanco
        }
        public ZendaViaForm(WTDataProvider wtdp) : base(wtdp, WTLanguage.GetInstance(wtdp, "WTT", "", "", false))
        {
            WTLangHelper = new WTLanguageHelper<MsgId>(WTLang);
        }
        /// <summary>
        /// Because this uses new, the helper is rebuilt only when the method is called through a
        /// ZendaViaForm reference; after the parameterless constructor, WTLangHelper stays null
        /// until then.
        /// </summary>
        public new void Initialize(WTDataProvider wtDP, WTLanguage WTLang)
        {
            base.Initialize(wtDP, WTLang);
            this.WTLangHelper = new WTLanguageHelper<MsgId>(WTLang);
        }
    }
}
