/*
 * A WTDataBound that differs only in its descriptor: GetDBMetaInstance returns a
 * WTDataBoundWithNoAutoKeyMetaDescriptor, which the base then initializes and caches per type.
 */
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
	public class WTDataBoundWithNoAutoKey : WTDataBound
    {
        public WTDataBoundWithNoAutoKey(): base() 
        {
        }

        public WTDataBoundWithNoAutoKey(WTDataProvider wtdp) : base(wtdp)
        {
        }

        protected override WTDataBoundMetaDescriptor GetDBMetaInstance(WTDataProvider wtdp)
        {
            return new WTDataBoundWithNoAutoKeyMetaDescriptor(wtdp);
        }

     }
}
