/*
 * Entity for MatClasses rows keyed by Nr, holding description, quality and DMC text columns, with
 * a factory that builds an unloaded instance bound to a data provider.
 */
using System;
using System.Collections.Generic;
using Datos.WTNT.Util;
using SortedList = System.Collections.SortedList;

namespace Datos.ZendaVia.WTEntities
{
	[DBTable("MatClasses", KeyName = "Nr")]
	public class MatClass : WTEntity
	{
		private string _Description;
		private string _Quality;
        private string _DMC;

		[DBFieldString]
		public string Description { get { return _Description; } set { _Description = value; } }
		[DBFieldString]
		public string Quality { get { return _Quality; } set { _Quality = value; } }
		[DBFieldString]
		public string DMC { get { return _DMC; } set { _DMC = value; } }

		public MatClass() : base() { }
		public MatClass(WTDataProvider _wtdp) : base(_wtdp) { }
		public MatClass(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }
		/// <summary>
		/// Only binds the provider; Nr stays at its default and nothing is read from the database.
		/// </summary>
		public static MatClass GetInstance(WTDataProvider wtdp)
		{
			return new MatClass(wtdp);
		}
		public override string ToString()
		{
			return (String.Format("{0} instance: Nr={1}, DMC='{2}', Description='{3}', Quality='{4}'", GetType().Name,  this.Nr, this.DMC, this.Description, Quality));
		}
	}
}
