/*
 * Keeps a list of owners loaded through the data provider, and gives every item it creates the
 * "WTT" language instance before returning it. RemoveDatos drops each item matching
 * OwnerBase.IsDatos. OwnersForCatalogs replaces the query so that only owners with at least one
 * group are returned, each with a GroupsCount column.
 */
using System.Data.Common;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    public class AllOwners : WTDataBoundList<OwnerBase>
    {
        public AllOwners(WTDataProvider wtdp) : base(wtdp) { }

        public override OwnerBase GetItemInstance()
        {
            OwnerBase owner = base.GetItemInstance();
            owner.wtl = WTLanguage.GetInstance("WTT", false);
            return owner;
        }
        public void RemoveDatos()
        {
            base.RemoveAll(OwnerBase.IsDatos);
        }
    }

    public class OwnersForCatalogs : AllOwners
    {
        public OwnersForCatalogs(WTDataProvider wtdp) : base(wtdp) { }
        protected override string GetQuery()
        {
            // The inner join and HAVING COUNT(Groups.ID) > 0 both keep out owners with no groups,
            // and rows come back sorted by Owner.Description.
            return "SELECT Owner.Nr, Owner.Description, OName, ODate, COUNT(Groups.ID) AS GroupsCount " +
                        "FROM Owner INNER JOIN Groups ON Owner.Nr=Groups.OwnerNr " +
                        "GROUP BY Owner.Nr, Owner.Description, ODate, OName " +
                        "HAVING COUNT(Groups.ID) > 0 " +
                        "ORDER BY Owner.Description;";
        }
    }
}
