/*
 * Extends the part entity with a Nbr field that defaults to 1. Its descriptor selects through an
 * inner join of Parts with ToolParts on the part ID, while updates stay limited to UDisp and
 * UStock.
 */
using System.Linq;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	[ComVisible(false)]
	public class ActionToolPart : ActionPart
	{
		#region Constructors

		public ActionToolPart()
		{

		}

		public ActionToolPart(WTDataProvider wtdp, long Nr)
			: base(wtdp, Nr)
		{
		}

		#endregion

		#region Fields

		/// <summary>
		/// (1) Nr des Stückes, die nach dieser Nr kommen ()
		/// </summary>
		/// 
		[DBFieldShort(DefaultValue = (short)1)]
		public short Nbr { get; set; }

		#endregion

		#region WTDataBound Support - Necassary Overrides

		protected override WTDataBoundMetaDescriptor GetDBMetaInstance(WTDataProvider wtdp)
		{
			return new ActionToolPartMetaDescriptor(wtdp);
		}

		public class ActionToolPartMetaDescriptor : WTDataBoundMetaDescriptor
		{
			public ActionToolPartMetaDescriptor(WTDataProvider wtdp)
				: base(wtdp)
			{
			}

			public override string GetSelectQuery()
			{
				// Example: with KeyName ID the filter reads (ID=@ID). Parts with no ToolParts row
				// are not returned.
				return string.Format("SELECT {0} FROM Parts INNER JOIN ToolParts ON Parts.ID = ToolParts.PartID WHERE ({1}=@{1});",
					string.Join(", ", GetFieldsAsArray()), KeyName);
			}

			protected internal override string GetUpdateFieldsList()
			{
				return "UDisp, UStock";
			}
		}
		#endregion

	}
}
