/*
 * Queries every TypeOfCut row, sorted by Nr, as a list bound to the given data provider.
 */
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TypeOfCuts : EntitiesList<TypeOfCut>
    {
        public TypeOfCuts(WTDataProvider wtdp)
            : base(wtdp)
        { }

        protected override string GetQuery()
        {
            return "SELECT * FROM " + "TypeOfCut" + " ORDER BY Nr;";
        }

    }
}
