/*
 * Maps the Tools table, keyed by Nr, to a change-notifying entity. It lazily loads its cutter,
 * picks a cut-data list type by provider version, and reports the revision names used for
 * assembled tools. HasCascaded and GetCascadedCommand query the parts linked to this tool through
 * ToolParts and their change-request revisions in RCParts.
 */
using System;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	/// <summary>
	/// Konkrete WTEntity-Klasse Tool für die Beschreibung von Werkzeugen.
	/// </summary>
	[ComVisible(false)]
	[DBTable("Tools", KeyName= "Nr")]
	public class Tool : ToolPartBase
	{
		#region Public Properties

		[DBFieldLong(Copyable = false)]
		public override long Nr
		{
			get { return base.Nr; }
			set { base.Nr = value; }
		}

		private float? _ToolLife;
		[DBFieldFloat(DefaultValue = null)]
		public float? ToolLife
		{
			get { return _ToolLife; }
			set
			{
				if (value != _ToolLife)
				{
					_ToolLife = value;
					OnPropertyChanged("ToolLife");
				}
			}
		}

		private int _TNumber;
		/// <summary>
		/// The column name contains a hyphen, so it is bracketed for the SQL.
		/// </summary>
		[DBFieldInt(DBFieldName="[T-Number]")]
		public int TNumber
		{
			get { return _TNumber; }
			set
			{
				if (value != _TNumber)
				{
					_TNumber = value;
					OnPropertyChanged("TNumber");
				}
			}
		}

		private int? _CoolentType;
		[DBFieldInt(DefaultValue = null)]
		public int? CoolentType
		{
			get { return _CoolentType; }
			set
			{
				if (value != _CoolentType)
				{
					_CoolentType = value;
					OnPropertyChanged("CoolentType");
				}
			}
		}

		[DBFieldBool]
		public override bool NonMetric
		{
			// Reports the inverse of the base value: setting true stores false in the base, and
			// reading then gives true again.
			get { return !base.NonMetric; }
			set { base.NonMetric = ! value; }
		}


		/// <summary>
		/// Tool cut-data lists are linked by Nr as an int, unlike Part, which uses ID.
		/// </summary>
		protected override int CutDataListParentValue { get { return NrAsInt; } }

		/// <summary>
		/// return the cutter or load it from db if not already done.
		/// </summary>
		public override Cutter TPCutter
		{
			get
			{
				// Lazy load: the first read builds a ToolCutter for Nr and calls FillData(false),
				// and later reads return the cached instance.
				if (base.TPCutter == null)
				{
					base.TPCutter = new ToolCutter(WTDP, this.Nr);
					((ToolCutter) _TPCutter).FillData(false);
				}
				return base.TPCutter;
			}
			set { base.TPCutter = value; }
		}


		public override string CutDataWTReportingLocation { get { return "2-Tools"; } }
		#endregion

		#region Constructoren


		public Tool()
		{
		}

		/// <summary>
		/// Unlike Part, activeNr goes straight to the base as the tool's Nr.
		/// </summary>
		public Tool(WTDataProvider wtdp, long activeNr)
			: base(wtdp, activeNr)
		{
			EntityName = "Tool";
			if (wtdp.Version.Major < 6)
				_CutDataList = new ToolCutDataList(this.WTDP, 0);
			else
				_CutDataList10 = new ToolCutDataList10(this.WTDP, 0);
		}

		#endregion

		#region Methoden


		public override string GetRevisionEntityFieldName()
		{
			return "ToolsNr";
		}

		public override string GetRevisionEntityName()
		{
			return "AssembledTool";
		}

		public override string GetRevisionEntityDescription()
		{
			return Nr + "   " + Descript;
		}

		public override string GetRevisionsTableName()
		{
			var t = new ToolRevision();
			return t.GetTableName();
		}

		public override RevisionBase GetRevisionInstance(WTDataProvider wtdp, int nr)
		{
			return new ToolRevision(wtdp, nr);
		}

		public override bool HasCascaded()
		{
			// Returns true when at least one part linked to this tool has no RCParts row at all;
			// the LEFT JOIN leaves Revision null in that case. Nr is concatenated directly into
			// the SQL text.
			using (WTDataSet wtds = this.WTDP.OpenDataset("SELECT Parts.ID, RCParts.Revision FROM (Parts INNER JOIN ToolParts ON Parts.ID = ToolParts.PartID) LEFT JOIN RCParts ON Parts.ID = RCParts.PartID WHERE ToolParts.ToolNr=" + Nr + " AND RCParts.Revision IS NULL ORDER BY RCParts.Revision;"))
				return !wtds.IsEmpty();
		}

		public override System.Data.OleDb.OleDbCommand GetCascadedCommand()
		{
			// Each part of the tool is returned with the RCParts row holding its highest revision,
			// or with nulls if it has none. The ? placeholder is bound to Nr below, and the caller
			// executes and disposes the command.
			var cmd = new System.Data.OleDb.OleDbCommand("SELECT RCParts.ID, Parts.MID, Parts.UNr, Parts.Descript, MaxRev.MaxRevision AS Revision, RCParts.ChangeToState AS State FROM (RCParts RIGHT JOIN Parts ON RCParts.PartID = Parts.ID) INNER JOIN (ToolParts LEFT JOIN [SELECT RCParts.PartID, Max(RCParts.Revision) AS MaxRevision FROM RCParts GROUP BY RCParts.PartID]. AS MaxRev ON ToolParts.PartID = MaxRev.PartID) ON Parts.ID = ToolParts.PartID WHERE (((RCParts.Revision)=[MaxRev].[MaxRevision] Or (RCParts.Revision) Is Null) AND ((ToolParts.ToolNr)=?)) ORDER BY RCParts.ID;", WTDP.WTConnection);
			var par = new System.Data.OleDb.OleDbParameter("ToolNr", System.Data.OleDb.OleDbType.Integer, 0, "ToolNr");
			par.Value = Nr;
			cmd.Parameters.Add(par);
			return cmd;
		}


		#endregion
	}
}
