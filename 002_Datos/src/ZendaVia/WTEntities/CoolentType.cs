/*
 * Entity for one row of the CoolentTypes table, keyed by Nr, holding the type name read from its
 * CoolentType column.
 */
using System;
using System.Runtime.InteropServices;
using Datos.ZendaVia;
using Datos.WTNT.Util;
using System.Data;

namespace Datos.ZendaVia.WTEntities
{
	[ComVisible(false)]
	[DBTable("CoolentTypes", KeyName = "Nr")]
	public class CoolentType : WTEntity
	{
		#region Properties
		private string _Name;

		[DBFieldString(DBFieldName="CoolentType")]
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}
		#endregion

		#region Constructors

		public CoolentType()
		{			
		}

		public CoolentType(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr)
		{
			
		}
		#endregion

		#region Methods

		public override string ToString()
		{
			return String.Format("CoolentType instance: Nr={0}, Name='{1}'", Nr, Name);
		}

		public override void FillDataFromWTDataSet(DataRow dr)
		{
			this.Name = WTDataProvider.GetFieldValueAsString(dr, "CoolentType");
		}

		#endregion

		/// <summary>
		/// Returns "-" for an empty name; a null name is not equal to "", so it comes back as null.
		/// </summary>
		public string CoolentName { get { return this._Name != "" ? this._Name : "-"; } }
	}
}
