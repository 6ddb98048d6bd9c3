/*
 * Form base that, on Initialize, runs the base setup and then wraps the given language in a
 * WTLanguageHelper keyed by MsgId; the data-provider constructor builds its language with the code
 * "WTT".
 */
using Datos.WTNT.Util;
using System.Runtime.InteropServices;

namespace Datos.ZendaVia
{
  [ComVisible(false)]
	public class ZendaViaForm : WTForm
	{
		protected WTLanguageHelper<MsgId> WTLangHelper;
		
		public  ZendaViaForm()
		{
		}

		public ZendaViaForm(Datos.WTNT.Util.WTDataProvider wtdp) : base(wtdp, new WTLanguage(wtdp, "WTT"))
		{
		}

		public override void Initialize(Datos.WTNT.Util.WTDataProvider wtDP, WTLanguage WTLang)
		{
			base.Initialize(wtDP, WTLang);
			
			this.WTLangHelper = new WTLanguageHelper<MsgId>(WTLang);
		}
	}
}
