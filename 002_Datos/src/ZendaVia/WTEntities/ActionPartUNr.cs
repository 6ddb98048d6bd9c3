/*
 * Loads action-part rows by their UNr value instead of the usual key. The nested descriptor builds
 * a SELECT filtered on @UNr, which AssignValuesToSelectParameters fills from the UNr property.
 * Updates are limited to two columns.
 */
using System.Linq;
using System.Runtime.InteropServices;
using System.Data;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	[ComVisible(false)]
	public class ActionPartUNr : ActionPart
	{
		#region Constructors

		public ActionPartUNr(WTDataProvider wtdp, int UNr)
		{
			WTDP = wtdp;

			this.UNr = UNr;
		}

		#endregion

		#region WTDataBound Support - Necassary Overrides

		protected override WTDataBoundMetaDescriptor GetDBMetaInstance(WTDataProvider wtdp)
		{
			return new ActionPartUNrMetaDescriptor(wtdp);
		}

		public override bool RecordExists(int nr)
		{
			// nr is formatted straight into the SQL text, so nr 42 yields "WHERE ((UNr=42))".
			string cmdTxt = string.Format("SELECT COUNT({1}) AS cnt FROM {0} WHERE (({1}={2}));", GetTableName(), "UNr", nr);

			using (DataTable dataTable = WTDP.OpenDataTable(cmdTxt))
			{
				// An empty result gives false; otherwise the result is true only when the count is
				// above zero.
				return (dataTable.Rows.Count > 0 ? WTDataProvider.GetFieldValueAsLong(dataTable.Rows[0], "cnt") > 0 : false);
			}
		}

		protected override void AssignValuesToSelectParameters()
		{
			// The name "UNr" must match both @UNr in GetSelectQuery and the entry in
			// GetSelectParamNames.
			AssignValueToCommandParameter(SelectCommand, "UNr", UNr);
		}

		public class ActionPartUNrMetaDescriptor : WTDataBoundMetaDescriptor
		{
			public ActionPartUNrMetaDescriptor(WTDataProvider wtdp)
				: base(wtdp)
			{
			}

			public override string GetSelectQuery()
			{
				return string.Format("SELECT {0} FROM {1} WHERE UNr = @UNr", string.Join(", ", GetFieldsAsArray()), TableName);
			}

			protected internal override string[] GetSelectParamNames()
			{
				return new string[] { "UNr" };
			}

			protected internal override string GetUpdateFieldsList()
			{
				// Only UDisp and UStock are written back on update.
				return "UDisp, UStock";
			}
		}
		#endregion

	}
}
