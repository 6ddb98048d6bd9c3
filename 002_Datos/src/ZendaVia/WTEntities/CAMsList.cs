/*
 * Data-bound list of CAM entities on a WTDataProvider, with no behaviour beyond its base.
 */
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CAMsList : WTDataBoundList<CAM>
    {
        public CAMsList(WTDataProvider wtdp)
            : base(wtdp)
        {
        }
    }
}
