/*
 * Loads match codes joined with their owner's description and name, sorted by code, through the
 * base data-bound list, and looks one up by ID.
 */
using System.Data.SqlClient;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class MatchCodes : WTDataBoundList<MatchCode>
	{
		public MatchCodes(WTDataProvider wtdp) : base(wtdp)
		{
		}
		protected override string GetQuery()
		{
			return "SELECT MatchCodes.ID, MatchCodes.Nr As Nr, MatchCodes.Code, MatchCodes.Text, MatchCodes.OwnerNr, Owner.Description AS OwnerDescription, Owner.OName AS OName FROM Owner INNER JOIN MatchCodes ON Owner.Nr = MatchCodes.OwnerNr ORDER BY MatchCodes.Code;";
		}

		public MatchCode GetItemByID(int id)
		{
			// Linear scan over the loaded items; returns null when no item has the ID.
			foreach(MatchCode matchCode in this)
				if (matchCode.ID == id)
					return matchCode;

			return null;
		}
	}
}
