/*
 * Owner list that keeps only owners with at least one row in Groups, adds that count as
 * GroupsCount, and sorts by description.
 */
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// AllOwners but only with owners with at least 1 group
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class OwnersForCatalogs : AllOwners
    {
        public OwnersForCatalogs(WTDataProvider wtdp)
            : base(wtdp)
        {
        }

        protected override string GetQuery()
        {
            // The INNER JOIN already drops owners without groups, so the HAVING clause repeats
            // that condition.
            return 
                "SELECT Owner.Nr, Owner.Description, OName, ODate, COUNT(Groups.ID) AS GroupsCount "+
                "FROM Owner INNER JOIN Groups ON Owner.Nr=Groups.OwnerNr "+
                "GROUP BY Owner.Nr, Owner.Description, ODate, OName HAVING COUNT(Groups.ID) > 0 "+
                "ORDER BY Owner.Description;";
        }
    }
}
