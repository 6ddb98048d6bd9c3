/*
 * Lists CoolentType entities, using a query that selects all CoolentTypes rows ordered by Nr.
 */
using System.Runtime.InteropServices;
using Datos.ZendaVia;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	[ComVisible(false)]
	public class CoolentTypes : EntitiesList<CoolentType>
	{
		public CoolentTypes(WTDataProvider wtdp) : base(wtdp)
		{	
		}

		protected override string GetQuery()
		{
			return "SELECT * FROM CoolentTypes ORDER BY Nr;";
		}
	}
}
