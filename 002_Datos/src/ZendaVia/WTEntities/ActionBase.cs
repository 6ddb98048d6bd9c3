using System;
using System.Runtime.InteropServices;
using System.Data;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	/// <summary>
	/// WTT-Action
	/// </summary>
	[DBTable(TableName = "Actions", KeyName = "Nr")]
	[ComVisible(false)]
	public class ActionBase : WTEntity
	{
		#region Constructors

		/// <summary>
		/// The parameterless constructor leaves the data provider unset, so database members such
		/// as GetMaxTID need a provider assigned first.
		/// </summary>
		public ActionBase()
		{
		}

		public ActionBase(WTDataProvider wtdp)
			:base(wtdp)
		{
		}

		/// <summary>
		/// Loads or binds the action identified by nr through the base entity, keyed on the Nr
		/// column of Actions.
		/// </summary>
		public ActionBase(WTDataProvider wtdp, long nr)
			: base(wtdp, nr)
		{
		}

		#endregion

		/// <summary>
		/// Returns the highest TID stored in Actions, or -1 when the query yields no row. The
		/// caller must handle -1 as "no value" and not use it as an ID.
		/// </summary>
		public int GetMaxTID()
		{
			// The aggregate always returns exactly one row. On an empty table that row holds NULL,
			// so the result depends on how GetFieldValueAsInt reads a NULL field.
			string cmdTxt = "SELECT Max(Actions.TID) AS MaxTID FROM Actions;";

			using (DataTable dataTable = WTDP.OpenDataTable(cmdTxt))
			{
				// The -1 fallback applies only when the row set itself is empty, not when MaxTID
				// is NULL.
				return (dataTable.Rows.Count > 0 ? WTDataProvider.GetFieldValueAsInt(dataTable.Rows[0], "MaxTID") : -1);
			}
		}


		#region Fields

		/// <summary>
		/// (5) AktionsID
		/// </summary>
		/// 
		[DBFieldInt(DefaultValue = null)]
		public int TID { get; set; }

		/// <summary>
		/// (1) Aktionsart  / (1, -11, -12, -21, -22, -23, 2, 3, 3, 4, 5, 6) 
		/// </summary>
		/// 
		[DBFieldInt(DefaultValue = null)]
		public int ActionTypeNr { get; set; }

		/// <summary>
		/// (0) Nr des Nachfolgekontos
		/// </summary>
		/// 
		[DBFieldInt(DefaultValue = null)]
		public int AccountNrTo { get; set; }

		/// <summary>
		/// (0) Nr des Vorgängerkontos
		/// </summary>
		/// 
		[DBFieldInt(DefaultValue = null)]
		public int AccountNrFrom { get; set; }

		/// <summary>
		/// () Part-Nr
		/// </summary>
		/// 
		[DBFieldInt(DefaultValue = null)]
		public int PartID { get; set; }

		/// <summary>
		/// (0) Paketinhalt
		/// </summary>
		/// 
		[DBFieldInt(DBFieldName = "[Value]")]
		public int Value { get; set; }

		/// <summary>
		/// (1) SOLL / HABEN
		/// </summary>
		/// 
		[DBFieldInt]
		public int Debit { get; set; }

		/// <summary>
		/// (0) Bearbeitungszeit - notwendig für Return-Actions! 
		/// </summary>
		/// 
		[DBFieldDateTime(DefaultValue = null)]
		public DateTime? DateStart { get; set; }

		/// <summary>
		/// (0) Bearbeitungszeit
		/// </summary>
		/// 
		[DBFieldDateTime(DefaultValue = null)]
		public DateTime? DateEnd { get; set; }

		/// <summary>
		/// WinUser-Login / Wer-Wohin-Login
		/// </summary>
		/// 
		[DBFieldString(DefaultValue = null)]
		public string UserName { get; set; }

		/// <summary>
		/// (4)
		/// </summary>
		/// 
		[DBFieldShort(DBFieldName = "State")]
		public short StateNr { get; set; }

		/// <summary>
		/// (0=nein, 1=ja)
		/// </summary>
		/// 
		[DBFieldShort]
		public short History { get; set; }

		/// <summary>
		/// ' optionaler Text
		/// </summary>
		/// 
		[DBFieldString(DefaultValue = null, DBFieldName = "[Text]")]
		public string Text { get; set; }

		/// <summary>
		/// (0) Nr der Adresse
		/// </summary>
		/// 
		[DBFieldInt(DefaultValue = null)]
		public int? AddressNr { get; set; }

		/// <summary>
		/// (0) Nr des Arbeitsauftrages
		/// </summary>
		///
		[DBFieldInt(DefaultValue = null)]
		public int? CommissionNr { get; set; }

		/// <summary>
		/// (0) Wer Wohin-MID
		/// </summary>
		///
		[DBFieldString(DefaultValue = null)]
		public string MID { get; set; }

		/// <summary>
		/// (0,00) Preis
		/// </summary>
		/// 
		[DBFieldFloat]
		public float Price { get; set; }

		#endregion
	}
}
