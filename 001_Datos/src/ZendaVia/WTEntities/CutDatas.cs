/*
 * Defines tool and part variants of cut data records, the per-parent lists that load, add and
 * delete them, and an exception type for failed calculations. Each plain variant has a twin built
 * on CutData10 that also carries TypeOfCut, and the twins differ from the plain ones only in the
 * base type they extend. A list is bound to one parent number: GetQuery selects the CutData rows
 * with that ToolNr or PartId, GetItemInstance creates the matching entity with that parent already
 * set, and GetParentKeyName names the same column for bulk deletion. Part and tool entities differ
 * only in which TempSettings slot StoreActiveCutDataNrPT writes.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Xml.XPath;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	#region (ToolPartCutData - classes)
	/// <summary>
	/// Another definition of CutData - used as default
	/// </summary>
	public class PartCutData : CutData
	{
		#region Constructors
		public PartCutData(WTDataProvider wtdp) : base(wtdp) { }
		public PartCutData(WTDataProvider wtdp, long nr) : base(wtdp, nr) { }
		#endregion

		#region StoreActive(Data|Part)NrPT - (re)set the ('Cutter'|'Part' -specific) settings mechanism
		public override void StoreActiveCutDataNrPT()
		{
			TempSettings TS = TempSettings.GetInstance();
			// Writes the part slot ActiveCutDataNrP, where the tool variants write
			// ActiveCutDataNrT.
			TS.ActiveCutDataNrP = NrAsInt;
		}		
		#endregion
	}

	/// <summary>
	/// Another definition of CutData - containing TypeOfCut parameter
	/// </summary>
	public class PartCutData10 : CutData10
	{
		#region Constructors
		public PartCutData10(WTDataProvider wtdp) : base(wtdp) { }
		public PartCutData10(WTDataProvider wtdp, long nr) : base(wtdp, nr) { }
		#endregion

		#region StoreActive(Data|Part)NrPT - (re)set the ('Cutter'|'Part' -specific) settings mechanism
		public override void StoreActiveCutDataNrPT()
		{
			TempSettings TS = TempSettings.GetInstance();
			TS.ActiveCutDataNrP = NrAsInt;
		}
		#endregion
	}

	public class CutDataList : ForeignEntitiesList<CutData>
	{
		/// <summary>
		/// Convert.ToInt32 throws an OverflowException for parent numbers outside the int range
		/// instead of truncating them.
		/// </summary>
		public CutDataList(WTDataProvider wtdp, long toolPartId) : base(wtdp, Convert.ToInt32(toolPartId)) { }
		#region DBAdd|DBRemove|DBRemoveAll - replaces instead of adding!
		public override void DBAdd(CutData cutData)
		{
			// The item is added in memory before its row is inserted, so if DBInsert throws the
			// list still holds it.
			this.Add(cutData);
			cutData.DBInsert();
		}
		public override void DBRemove(CutData cutData)
		{
			// Reverse order of DBAdd: the row is deleted first, and the item leaves the list only
			// if DBDelete returns without throwing.
			cutData.DBDelete();
			this.Remove(cutData);
		}
		public override void DBRemoveAll()
		{
			// Clears memory and then deletes every CutData row of this parent with one
			// parameterised statement keyed on the parent's column.
			this.Clear();
			const string MyQueryPatternWhereParam = "DELETE FROM CutData WHERE {0}=@{0}";
			// For a part list this yields DELETE FROM CutData WHERE PartId=@PartId, with ParentId
			// passed as the parameter value.
			string qry = string.Format(MyQueryPatternWhereParam, GetParentKeyName());
			WTDP.ExecuteNonQuery(qry, new string[] { GetParentKeyName() }, new object[] { ParentId }, null, null, false);
		}
		#endregion
		/// <summary>
		/// The CutData column that holds ParentId: the tool and part lists name theirs.
		/// </summary>
		protected virtual string GetParentKeyName() { return GetItemKeyName(); }
	}

	public class CutDataList10 : ForeignEntitiesList<CutData10>
	{
		public CutDataList10(WTDataProvider wtdp, long toolPartId) : base(wtdp, Convert.ToInt32(toolPartId)) { }
		#region DBAdd|DBRemove|DBRemoveAll - replaces instead of adding!
		public override void DBAdd(CutData10 cutData)
		{
			this.Add(cutData);
			cutData.DBInsert();
		}
		public override void DBRemove(CutData10 cutData)
		{
			cutData.DBDelete();
			this.Remove(cutData);
		}
		public override void DBRemoveAll()
		{
			// Same steps as CutDataList.DBRemoveAll: the memory list is cleared, then every
			// CutData row whose parent column equals ParentId is deleted in one statement.
			this.Clear();
			const string MyQueryPatternWhereParam = "DELETE FROM CutData WHERE {0}=@{0}";
			string qry = string.Format(MyQueryPatternWhereParam, GetParentKeyName());
			WTDP.ExecuteNonQuery(qry, new string[] { GetParentKeyName() }, new object[] { ParentId }, null, null, false);
		}
		#endregion
		/// <summary>
		/// Falls back to GetItemKeyName; the tool and part lists override it with their own column.
		/// </summary>
		protected virtual string GetParentKeyName() { return GetItemKeyName(); }
	}

	public class ToolCutData : CutData
	{
		#region Constructors
		public ToolCutData(WTDataProvider wtdp) : base(wtdp) { }
		public ToolCutData(WTDataProvider wtdp, long nr) : base(wtdp, nr) { }
		#endregion

		#region StoreActive(Data|Part)NrPT - (re)set the ('Cutter'|'Part' -specific) settings mechanism
		public override void StoreActiveCutDataNrPT()
		{
			TempSettings TS = TempSettings.GetInstance();
			TS.ActiveCutDataNrT = NrAsInt;
		}
		#endregion
	}

	/// <summary>
	/// Definition of (tool) CutData - containing TypeOfCut parameter
	/// </summary>
	public class ToolCutData10 : CutData10
	{
		#region Constructors
		public ToolCutData10(WTDataProvider wtdp) : base(wtdp) { }
		public ToolCutData10(WTDataProvider wtdp, long nr) : base(wtdp, nr) { }
		#endregion

		#region StoreActive(Data|Part)NrPT - (re)set the ('Cutter'|'Part' -specific) settings mechanism
		public override void StoreActiveCutDataNrPT()
		{
			TempSettings TS = TempSettings.GetInstance();
			TS.ActiveCutDataNrT = NrAsInt;
		}
		#endregion
	}

	public class ToolCutDataList : CutDataList
	{
		public ToolCutDataList(WTDataProvider wtdp, long toolNr) : base(wtdp, toolNr) { }
		protected override string GetQuery()
		{
			// ParentId goes into the SQL text as a number, e.g. ParentId 42 gives WHERE
			// (ToolNr=42).
			return "SELECT CutData.* FROM CutData WHERE (ToolNr=" + ParentId + ");";
		}
		/// <summary>
		/// Names the same column GetQuery filters on, so DBRemoveAll deletes the rows this list
		/// selects.
		/// </summary>
		protected override string GetParentKeyName() { return "ToolNr"; }

		public override CutData GetItemInstance()
		{
			// New items are ToolCutData with ToolNr preset to ParentId, so an item inserted
			// through DBAdd belongs to this tool.
			CutData newInstance = new ToolCutData(WTDP);
			newInstance.ToolNr = ParentId;
			return newInstance;
		}
	}

	/// <summary>
	/// List containing (tool) CutData - containing TypeOfCut parameter
	/// </summary>
	public class ToolCutDataList10 : CutDataList10
	{
		public ToolCutDataList10 (WTDataProvider wtdp, long toolNr) : base(wtdp, toolNr) { }
		protected override string GetQuery()
		{
			return "SELECT CutData.* FROM CutData WHERE (ToolNr=" + ParentId + ");";
		}
		protected override string GetParentKeyName() { return "ToolNr"; }

		public override CutData10 GetItemInstance()
		{
			// Same as ToolCutDataList but yields ToolCutData10, which also carries TypeOfCut.
			CutData10 newInstance = new ToolCutData10(WTDP);
			newInstance.ToolNr = ParentId;
			return newInstance;
		}
	}

	public class PartCutDataList : CutDataList
	{
		public PartCutDataList(WTDataProvider wtdp, long partId) : base(wtdp, partId) { }

		protected override string GetQuery()
		{
			const string MyQueryPatternWhereParam = "SELECT CutData.* FROM CutData WHERE (PartId={0});";
			// E.g. ParentId 15 yields SELECT CutData.* FROM CutData WHERE (PartId=15);
			return  string.Format(MyQueryPatternWhereParam, ParentId);
		}
		protected override string GetParentKeyName() { return "PartId"; }
		public override CutData GetItemInstance()
		{
			// Part items get PartId instead of ToolNr preset, and their StoreActiveCutDataNrPT
			// writes the part slot.
			CutData newInstance = new PartCutData(WTDP);
			newInstance.PartId = ParentId;
			return newInstance;
		}
	}

	/// <summary>
	/// List containing (part) CutData - containing TypeOfCut parameter
	/// </summary>
	public class PartCutDataList10 : CutDataList10
	{
		public PartCutDataList10 (WTDataProvider wtdp, long partId) : base(wtdp, partId) { }
		protected override string GetQuery()
		{
			const string MyQueryPatternWhereParam = "SELECT CutData.* FROM CutData WHERE (PartId={0});";
			return  string.Format(MyQueryPatternWhereParam, ParentId);
		}
		protected override string GetParentKeyName() { return "PartId"; }

		public override CutData10 GetItemInstance()
		{
			// Yields PartCutData10 with PartId preset, so the item keeps TypeOfCut and uses the
			// part settings slot.
			CutData10 newInstance = new PartCutData10(WTDP);
			newInstance.PartId = ParentId;
			return newInstance;
		}
	}

	#endregion

	#region CalculationException
	/// <summary>
	/// Uses the message Calculation failed when none is given; the other constructors pass message
	/// and inner exception on to Exception.
	/// </summary>
	public class CalculationException : Exception
	{
		#region Constructors
		public CalculationException()
			: base("Calculation failed")
		{
		}

		public CalculationException(string message)
			: base(message)
		{
		}

		public CalculationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
		#endregion
	}
	#endregion
}
