/*
 * Maps one row of the Parts table, keyed by ID, onto a change-notifying entity: each persisted
 * property setter raises OnPropertyChanged only when the value actually differs. The data
 * constructor turns activeNr into ID and creates one of two cut-data list types, chosen by the
 * provider's major version. DBInsert repairs owner keys before the base insert runs.
 * FillDataFromCatalog and ReplaceDataFromCatalog copy catalog rows onto the entity, but UMDate and
 * USign are taken only from a newer catalog row. The revision and cut-data overrides give base
 * code the names and instances to use for parts, and a static helper bulk-updates UMDate for one
 * owner.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia.WTEntities
{
	/// <summary>
	/// Konkrete WTEntity-Klasse Part f¸r die Beschreibung von Einzelteilen.
	/// </summary>
	[ComVisible(false)]
	[DBTable("Parts", KeyName = "ID")]
	public class Part : ToolPartBase, IHasOwner, IUpdatableFromCat
	{
		#region Public Properties

		/// <summary>
		/// Overridden only to attach the field attribute with Copyable = false; the value itself
		/// stays in the base class.
		/// </summary>
		[DBFieldLong(Copyable = false)]
		public override long Nr
		{
			get { return base.Nr; }
			set { base.Nr = value; }
		}

		/// <summary>
		/// Key column of the Parts table, per the DBTable attribute. The data constructor sets it
		/// from activeNr, and GetWTDataBoundInstance sets it from its keyvalue.
		/// </summary>
		[DBFieldInt(Copyable = false)]
		public int ID { get; set; }


		/// <summary>
		/// A part's cut-data lists are linked by ID, whereas a tool's are linked by its Nr.
		/// </summary>
		protected override int CutDataListParentValue { get { return ID; } }

		[DBFieldFloat]
		public float ZMin
		{
			get { return _ZMin; }
			// The same pattern holds for every backed property below: assigning an equal value
			// raises no notification.
			set { if (value != _ZMin) { _ZMin = value; OnPropertyChanged("ZMin"); } }
		}

		[DBFieldString]
		public string MID
		{
			get { return _MID; }
			set { if (value != _MID) { _MID = value; OnPropertyChanged("MID"); } }
		}

		[DBFieldString(DefaultValue = null)]
		public string Adapt
		{
			get { return _Adapt; }
			set { if (value != _Adapt) { _Adapt = value; OnPropertyChanged("Adapt"); } }
		}

		[DBFieldString(DefaultValue = null)]
		public string UID
		{
			get { return _UID; }
			set { if (value != _UID) { _UID = value; OnPropertyChanged("UID"); } }
		}

		[DBFieldInt(DefaultValue = null)]
		public int? UNr
		{
			get { return _UNr; }
			set
			{
				// For int? the != operator treats two nulls as equal, so going from null to null
				// raises no event, while null to 0 does.
				if (value != _UNr)
				{
					_UNr = value;
					OnPropertyChanged("UNr");
				}
			}
		}

		[DBFieldBool]
		public bool Cutter
		{
			get { return _Cutter; }
			set { if (value != _Cutter) { _Cutter = value; OnPropertyChanged("Cutter"); } }
		}

		[DBFieldDateTime(DefaultValue = null)]
		public DateTime? UMDate { get; set; }

		[DBFieldString(DefaultValue = null)]
		public string USign { get; set; }

		/// <summary>
		/// Der Nummer des Teilebuchbesitzers.
		/// </summary>
		[DBFieldShort(DefaultValue = null)]
		public short OwnerNr
		{
			get { return _OwnerNr; }
			set
			{
				// Used together with IHasOwner; DBInsert checks owner keys through FKOwner before
				// anything is written.
				if (value != _OwnerNr)
				{
					_OwnerNr = value;
					OnPropertyChanged("OwnerNr");
				}
			}
		}

		[DBFieldBool]
		public bool MeasurePoint
		{
			get { return _MeasurePoint; }
			set { if (value != _MeasurePoint) { _MeasurePoint = value; OnPropertyChanged("MeasurePoint"); } }
		}

		[DBFieldFloat(DefaultValue = null)]
		public float? SpinArc
		{
			get { return _SpinArc; }
			set
			{
				if (value != _SpinArc)
				{
					_SpinArc = value;
					OnPropertyChanged("SpinArc");
				}
			}
		}

		/// <summary>
		/// The DB default is 1, but the backing field starts out null on a freshly constructed
		/// object.
		/// </summary>
		[DBFieldShort(DefaultValue = (short)1)]
		public short? SpinDir
		{
			get { return _SpinDir; }
			set
			{
				if (value != _SpinDir)
				{
					_SpinDir = value;
					OnPropertyChanged("SpinDir");
				}
			}
		}

		[DBFieldFloat(DefaultValue = null)]
		public float? NeckDia
		{
			get { return _NeckDia; }
			set
			{
				if (value != _NeckDia)
				{
					_NeckDia = value;
					OnPropertyChanged("NeckDia");
				}
			}
		}

		[DBFieldFloat(DefaultValue = null)]
		public float? UseLength
		{
			get { return _UseLength; }
			set
			{
				if (value != _UseLength)
				{
					_UseLength = value;
					OnPropertyChanged("UseLength");
				}
			}
		}

		[DBFieldString(DefaultValue = null)]
		public virtual string InfoLink1
		{
			get { return _InfoLink1; }
			set
			{
				if (value != _InfoLink1)
				{
					_InfoLink1 = value;
					OnPropertyChanged("InfoLink1");
				}
			}
		}

		[DBFieldString(DefaultValue = null)]
		public virtual string InfoLink2
		{
			get { return _InfoLink2; }
			set
			{
				if (value != _InfoLink2)
				{
					_InfoLink2 = value;
					OnPropertyChanged("InfoLink2");
				}
			}
		}

		[DBFieldBool(DefaultValue = false)]
		public bool WearPart
		{
			get { return _WearPart; }
			set
			{
				if (value != _WearPart)
				{
					_WearPart = value;
					OnPropertyChanged("WearPart");
				}
			}
		}


		[DBFieldShort(DefaultValue = (short)1)]
		public short? PackageSize
		{
			get { return _PackageSize; }
			set
			{
				if (value != _PackageSize)
				{
					_PackageSize = value;
					OnPropertyChanged("PackageSize");
				}
			}
		}

		[DBFieldBool(DefaultValue = false)]
		public bool IsUnique
		{
			get { return _IsUnique; }
			set
			{
				if (value != _IsUnique)
				{
					_IsUnique = value;
					OnPropertyChanged("IsUnique");
				}
			}
		}


		[DBFieldFloat(DefaultValue = null)]
		public float? YInfluence
		{
			get { return _YInfluence; }
			set
			{
				if (value != _YInfluence)
				{
					_YInfluence = value;
					OnPropertyChanged("YInfluence");
				}
			}
		}

		[DBFieldShort(DefaultValue = null)]
		public short? ArcInfluenceX
		{
			get { return _ArcInfluenceX; }
			set
			{
				if (value != _ArcInfluenceX)
				{
					_ArcInfluenceX = value;
					OnPropertyChanged("ArcInfluenceX");
				}
			}
		}

		[DBFieldShort(DefaultValue = null)]
		public short? ArcInfluenceZ
		{
			get { return _ArcInfluenceZ; }
			set
			{
				if (value != _ArcInfluenceZ)
				{
					_ArcInfluenceZ = value;
					OnPropertyChanged("ArcInfluenceZ");
				}
			}
		}

		[DBFieldFloat(DefaultValue = null)]
		public float? Height
		{
			get { return _Height; }
			set
			{
				if (value != _Height)
				{
					_Height = value;
					OnPropertyChanged("Height");
				}
			}
		}

		[DBFieldShort(DefaultValue = null)]
		public virtual short? MasksSubNr
		{
			get { return _MasksSubNr; }
			set
			{
				if (value != _MasksSubNr)
				{
					_MasksSubNr = value;
					OnPropertyChanged("MasksSubNr");
				}
			}
		}

		[DBFieldString(DefaultValue = null)]
		public string InfoLink
		{
			get { return _InfoLink; }
			set
			{
				if (value != _InfoLink)
				{
					_InfoLink = value;
					OnPropertyChanged("InfoLink");
				}
			}
		}

		[DBFieldInt(DefaultValue = null)]
		public int? UClass
		{
			get { return _UClass; }
			set
			{
				if (value != _UClass)
				{
					_UClass = value;
					OnPropertyChanged("UClass");
				}
			}
		}

		[DBFieldInt(DefaultValue = null)]
		public int GroupID
		{
			get { return _GroupID; }
			set
			{
				if (value != _GroupID)
				{
					_GroupID = value;
					OnPropertyChanged("GroupID");
				}
			}
		}

		[DBFieldInt(DefaultValue = null)]
		public virtual int? PartPicID
		{
			get { return _PartPicID; }
			set
			{
				if (value != _PartPicID)
				{
					_PartPicID = value;
					OnPropertyChanged("PartPicID");
				}
			}
		}


		#endregion

		#region Constructoren


		public Part()
		{ }

		/// <summary>
		/// The base receives 0, not activeNr, because a part is identified by ID. Convert.ToInt32
		/// throws OverflowException when activeNr is outside the int range.
		/// </summary>
		public Part(WTDataProvider wtdp, long activeNr)
			: base(wtdp, 0)
		{
			ID = Convert.ToInt32(activeNr);
			UID = null;
			UNr = null;
			// Because UMDate starts at DateTime.MinValue, any later catalog date passes the
			// newer-than check in ReplaceDataFromCatalog.
			UMDate = DateTime.MinValue;
			EntityName = "Part";
			// Exactly one list is created: major versions 0 to 5 get PartCutDataList and version 6
			// and above get PartCutDataList10, so the other field stays unset.
			if (wtdp.Version.Major < 6)
				_CutDataList = new PartCutDataList(this.WTDP, 0);
			else
				_CutDataList10 = new PartCutDataList10(this.WTDP, 0);
		}
		#endregion

		#region private Members

		private float _ZMin;
		private string _MID;
		private string _Adapt;
		private string _UID;
		private int? _UNr;  // nullable
		private bool _Cutter;
		private short _OwnerNr;
		private bool _MeasurePoint;
		private float? _SpinArc;
		private short? _SpinDir;  // nullable
		private float? _NeckDia;
		private float? _UseLength;
		private string _InfoLink1;
		private string _InfoLink2;
		private bool _WearPart;
		private short? _PackageSize;  // nullable
		private bool _IsUnique;
		private float? _YInfluence;
		private short? _ArcInfluenceX;  // nullable
		private short? _ArcInfluenceZ;  // nullable
		private float? _Height;
		private short? _MasksSubNr;  // nullable
		private string _InfoLink;
		private int? _UClass;	// nullable
		private int _GroupID;
		private int? _PartPicID;	// nullable

		#endregion

		#region Methoden

		[Obsolete("Base member is obsolete, so this one should be either")]
		protected override string GetInsertFieldsAsString()
		{
			// ID is appended after the generic field list. AssignValuesToInsertParameters also
			// adds ID last, so the two must stay in the same order.
			return GetFieldsAsString("", true) + ", ID";
		}


		protected override void AssignValuesToInsertParameters()
		{
			AssignValuesToCommandParameters(this.InsertCommand);
			AssignValueToCommandParameter(this.InsertCommand, "ID");
		}

		public override long DBInsert(out int affected)
		{
			// When the owner keys disagree, new keys are set from the application's master owner
			// number before the base insert runs.
			if (!FKOwner.AreOwnerKeysConsistent(this))
				FKOwner.SetNewKeys(this, AppUserSettings.GetInstance().MasterOwnerNr);

			return base.DBInsert(out affected);
		}

		#region CutData Utility
		/// <summary>
		/// return the cutter or load it from db if not already done.
		/// </summary>
		public override Cutter TPCutter
		{
			get
			{
				// Lazy load: the first read builds a PartCutter for this ID and fills it from this
				// part's own values, and later reads return the cached instance. Setting null
				// makes the next read rebuild it.
				if (base.TPCutter == null)
				{
					base.TPCutter = new PartCutter(this.WTDP, this.ID);
						((PartCutter) _TPCutter).FillFromPart(this);
				}
				return base.TPCutter;
			}
			set
			{
				base.TPCutter = value;
			}
		}
		public override string CutDataWTReportingLocation { get { return "1-Parts"; } }

		#endregion

		public override string ToString()
		{
			// Nullable values such as UNr, UClass and UID print as empty text when they are null.
			return string.Format("{0}, ID={1}, OwnerNr={2}, UNr={3}, UClass={4}, UID={5}, MID='{6}', GroupID={7}",
				base.ToString(), ID, OwnerNr, UNr, UClass, UID, MID, GroupID);
		}

		public override string GetRevisionEntityFieldName()
		{
			return "PartID";
		}

		public override string GetRevisionEntityName()
		{
			return "Part";
		}

		public override string CutDataEntityDescription
		{
			get
			{
				// Example: UNr 42 with Descript "Drill" gives "42 Drill", while UNr 0 gives just
				// "Drill".
				return string.Format("{0}{1}",
					(UNr != 0) ? UNr + " " : "",
					Descript);
			}
		}

		public override string GetRevisionEntityDescription()
		{
			return MID + "   " + Descript;
		}

		public override string GetRevisionsTableName()
		{
			// A throwaway PartRevision is created only to read its table name.
			PartRevision pr = new PartRevision();
			return pr.GetTableName();
		}

		public override RevisionBase GetRevisionInstance(WTDataProvider wtdp, int nr)
		{
			return new PartRevision(wtdp, nr);
		}

		public override bool HasCascaded()
		{
			// Parts never report cascaded entries. GetCascadedCommand throws, so callers must
			// check this method first.
			return false;
		}

		public override System.Data.OleDb.OleDbCommand GetCascadedCommand()
		{
			throw new WTEntityException("Error! Part: the method GetCascadedCommand() must not ever be called!");
		}

		protected override void FillDataFromWTDataSet(WTDataSet wtds)
		{
			// Only the first row of the default table is used; an empty table makes Rows[0] throw.
			FillDataFromWTDataSet(wtds.GetDefaultTable().Rows[0]);
		}

		public WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
		{
			// keyvalue becomes the new part's ID, as described for the data constructor.
			return new Part(wtdp, Convert.ToInt64(keyvalue));
		}

		public override void FillDataFromWTDataSet(DataRow dr)
		{
			base.FillDataFromWTDataSet(dr);
		}

		public void FillDataFromCatalog(DataRow dr)
		{
			// Identity fields are taken from the catalog here. ReplaceDataFromCatalog, called
			// alone, leaves ID, Nr and OwnerNr as they are.
			ID = WTDataProvider.GetFieldValueAsInt(dr, "ID");
			Nr = WTDataProvider.GetFieldValueAsInt(dr, "Nr");
			OwnerNr = WTDataProvider.GetFieldValueAsShort(dr, "OwnerNr");
			ReplaceDataFromCatalog(dr);
		}

		public override void ReplaceDataFromCatalog(DataRow dr)
		{
			base.ReplaceDataFromCatalog(dr);
			MeasurePoint = WTDataProvider.GetFieldValueAsBool(dr, "MeasurePoint");
			SpinArc = WTDataProvider.GetFieldValueAsFloat(dr, "SpinArc");
			// SpinDir and PartPicID go through the nullable reader and so can stay null. The other
			// short properties are cast from the plain int reader.
			SpinDir = (short?) WTDataProvider.GetFieldValueAsNullableInt(dr, "SpinDir");
			NeckDia = WTDataProvider.GetFieldValueAsFloat(dr, "NeckDia");
			UseLength = WTDataProvider.GetFieldValueAsFloat(dr, "UseLength");
			InfoLink1 = WTDataProvider.GetFieldValueAsString(dr, "InfoLink1");
			InfoLink2 = WTDataProvider.GetFieldValueAsString(dr, "InfoLink2");
			WearPart = WTDataProvider.GetFieldValueAsBool(dr, "WearPart");
			PackageSize = (short) WTDataProvider.GetFieldValueAsInt(dr, "PackageSize");
			IsUnique = WTDataProvider.GetFieldValueAsBool(dr, "IsUnique");
			YInfluence = WTDataProvider.GetFieldValueAsFloat(dr, "YInfluence");
			ArcInfluenceX = (short) WTDataProvider.GetFieldValueAsInt(dr, "ArcInfluenceX");
			ArcInfluenceZ = (short) WTDataProvider.GetFieldValueAsInt(dr, "ArcInfluenceZ");
			Height = WTDataProvider.GetFieldValueAsFloat(dr, "Height");
			MasksSubNr = (short) WTDataProvider.GetFieldValueAsInt(dr, "MasksSubNr");
			GroupID = WTDataProvider.GetFieldValueAsInt(dr, "GroupID");
			PartPicID = WTDataProvider.GetFieldValueAsNullableInt(dr, "PartPicID");
			MID = WTDataProvider.GetFieldValueAsString(dr, "MID");
			// Example: with local UMDate older than the catalog's, both UMDate and USign are
			// replaced. With an equal or older catalog date, both keep their local values.
			DateTime catUmDate = WTDataProvider.GetFieldValueAsDateTime(dr, "UMDate");
			//brauchen nur aktualisieren wenn cat neuer ist
			if (UMDate == null || catUmDate > UMDate)
			{
				UMDate = catUmDate;
				USign = WTDataProvider.GetFieldValueAsString(dr, "USign");
			}
		}

		/// <summary>
		/// Updates UMDate for all Parts of specified Ownernumber.
		/// </summary>
		/// <param name="umDate">Date to set.</param>
		/// <param name="ownerNr">All with this Owenrnumber are updated.</param>
		public static int UpdateUMDateForOwnerParts(DateTime? umDate, short ownerNr)
		{
			// Runs on the shared provider connection for every part with this OwnerNr. A null
			// umDate is written as DBNull, and the return value is the affected row count. Part
			// objects already in memory are not changed.
			const string stmt = "UPDATE Parts SET UMDate=@UMDate WHERE OwnerNr=@OwnerNr;";
			OleDbCommand cmd = new OleDbCommand(stmt, WTDataBound.GetWTDataProvider().WTConnection);
			cmd.Parameters.AddWithValue("@UMDate", umDate.HasValue ? (object)umDate.Value : DBNull.Value);
			cmd.Parameters.AddWithValue("@OwnerNr", ownerNr);
			return cmd.ExecuteNonQuery();
		}
		#endregion

	}
}
