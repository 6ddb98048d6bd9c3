/*
 * Data-bound list of OwnerBase entries. Each new item gets the WTLanguage instance for "WTT"
 * before it is returned, and RemoveDatos can drop the entries that match OwnerBase.IsDatos.
 */
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Container for all owners
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class AllOwners : WTDataBoundList<OwnerBase>
    {
        public AllOwners(WTDataProvider wtdp)
            : base(wtdp)
        {
        }

        public override OwnerBase GetItemInstance()
        {
            OwnerBase ob = base.GetItemInstance();
            ob.wtl = WTLanguage.GetInstance("WTT");
            return ob;
        }

        public void RemoveDatos()
        {
            // Removes every entry for which OwnerBase.IsDatos returns true.
            this.RemoveAll(OwnerBase.IsDatos);
        }
    }
}
