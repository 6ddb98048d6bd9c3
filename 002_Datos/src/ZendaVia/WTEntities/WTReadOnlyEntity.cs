/*
 * Subclasses WTEntity so that every delete, insert and update query getter returns an empty string
 * and every parameter-name getter returns an empty array, while both constructors pass straight
 * through to the base.
 */
using System;
using System.Runtime.InteropServices;

using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	[ComVisible(false)]
	public class WTReadOnlyEntity:WTEntity
	{
		public WTReadOnlyEntity()
		{
		}

		/// <summary>
		/// Hands the provider and activeNr unchanged to the WTEntity constructor.
		/// </summary>
		public WTReadOnlyEntity(WTDataProvider _wtdp, long activeNr) : base(_wtdp, activeNr)
		{
		}

		[Obsolete("Moved to WTDataBoundMetaDescriptor")]
		protected override string GetDeleteQuery()		{ return ""; }
		[Obsolete("Moved to WTDataBoundMetaDescriptor")]
		protected override string[] GetDeleteParamNames()	{ return new string[] { }; }

		[Obsolete("Moved to WTDataBoundMetaDescriptor")]
		protected override string GetInsertQuery()	{ return ""; }
		[Obsolete("Moved to WTDataBoundMetaDescriptor")]
		protected override string[] GetInsertParamNames() { return new string[] { }; }

		/// <summary>
		/// Reuses the delete getter, so editing GetDeleteQuery also changes this result.
		/// </summary>
		[Obsolete("Moved to WTDataBoundMetaDescriptor")]
		protected override string GetUpdateQuery()	{ return GetDeleteQuery(); }
		/// <summary>
		/// Mirrors GetInsertParamNames, yielding an empty array.
		/// </summary>
		[Obsolete("Moved to WTDataBoundMetaDescriptor")]
		protected override string[] GetUpdateParamNames()	{ return GetInsertParamNames(); }
	}
}
