/*
 * Holds NCMachine objects bound to a data provider and uses sorting by name as the default order.
 */
using System;
using WTD = Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    using Datos.WTNT.Util;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class NCMachinesList : WTDataBoundList<NCMachine>
    {
        public NCMachinesList(WTD.WTDataProvider wtdp) : base(wtdp)
        {
        }

        public override void DefaultSort()
        {
            this.SortByName();
        }

        public void SortByName()
        {
            // A null Name compares as an empty name, so unnamed machines sort before named ones.
            Sort(delegate (NCMachine e1, NCMachine e2) { return (e1.Name ?? "").CompareTo((e2.Name ?? "")); });
        }
    }
}
