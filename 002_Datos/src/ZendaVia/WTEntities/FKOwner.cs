/*
 * Gives each entity a two-part key: a per-owner running number Nr and a public ID that packs
 * OwnerNr and Nr into one integer. SetNewKeys assigns the keys before an insert, either by taking
 * the next free Nr for the owner from the table or by deriving Nr from an existing ID. The static
 * helpers take any IHasOwner, so other entities can share the same key arithmetic. DBInsert and
 * PrepareThisForCopy reassign keys when ID does not match the formula. They then fill in a default
 * Name built from the ID.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	/// <summary>
	/// Base for owned entities whose table name comes from subclass attributes; the owner record is
	/// loaded lazily and cached per OwnerNr.
	/// </summary>
	[DBTable("", KeyName = "ID")]
	[ComVisible(false)]
	public class FKOwner : WTDataBoundWithNumNoAutoKey, IHasOwner
	{
		/// <summary>
		/// OwnerNr*65536 + Nr = ID as public part identifier;
		/// e.g. 1 * 65536 + 14 = 65550, meaning that part number 14 belongs to owner 1
		/// </summary>
		public const int OwnerNrFactor = 65536;

		[DBFieldInt(Copyable=false)]
		public int Nr { get; set; }
		public int NrAsInt { get { return Nr; } set { Nr = value;  } }

		[DBFieldInt(Copyable=false)]
		public int ID { get; set; }

        [DBFieldInt(DefaultValue = (short)0)]
		public virtual Int16 OwnerNr { get; set; }

		/// <summary>
		/// Virtual, so subclasses can map Name onto one of their own fields, as MatchCode does with
		/// Code.
		/// </summary>
		public virtual String Name { get; set; }

		private WTLanguage wtl;
		
		private Owner _owner;
		public Owner owner
		{
			// Returns null while there is no data provider and nothing is cached. A new Owner is
			// loaded whenever OwnerNr no longer matches the cached one, so changing OwnerNr is
			// enough to switch owners.
			get
			{
				if (WTDP != null)
					if (_owner == null || OwnerNr != _owner.Nr)
					{
						_owner = new Owner(WTDP, OwnerNr);
						_owner.FillData(false);
					}
					
				return _owner;
			}
		}

		private String _OName;
		public string OName
		{
			get { return _OName; }
			set { _OName = value; }
		}

		protected override void FillDataFromWTDataSet(WTDataSet wtds)
		{
			// Only the first row of the default table is read. Afterwards OName is overwritten
			// from the owner record when one can be loaded.
			FillDataFromWTDataSet(wtds.GetDefaultTable().Rows[0]);
			// get data from table owner, where this.OwnerNr = owner.Nr
			if (owner != null)
            {
                OName = owner.OName;
            }
		}

		public FKOwner()
		{
		}
		
		public FKOwner(WTDataProvider wtdp) : base(wtdp)
		{
			wtl = WTLanguage.GetInstance("WTT");
		}


		public FKOwner(WTDataProvider wtdp, int id) : this(wtdp)
		{
			ID = id;
		}

        public override void FillDataFromWTDataSet(DataRow dr)
        {
            ID = WTDataProvider.GetFieldValueAsInt(dr, "ID");
            Nr = WTDataProvider.GetFieldValueAsInt(dr, "Nr");
			OwnerNr = WTDataProvider.GetFieldValueAsShort(dr, "OwnerNr");
			// An ArgumentException while reading OName is swallowed, so OName keeps its previous
			// value and the row still loads.
			try
			{ 
				OName = WTDataProvider.GetFieldValueAsString(dr, "OName");
			}
			catch (ArgumentException) 
			{
				// Ignored
			}
        }

		protected virtual int NewNameLangId
		{
			get { return 0; }
		}

		/// <summary>
		/// Formats the localized text for NewNameLangId, with "New &lt;type name&gt;" passed as the
		/// fallback, followed by the number. For example, "New MatchCode 65550".
		/// </summary>
		public string GetNewName(long newNr)
		{
            return string.Format("{0} {1}", wtl.GetMsgSafe(NewNameLangId, "New " + this.GetType().Name), newNr);
		}

		private void SetNewName() {
			// Only fills an empty Name, and it uses ID, so keys must be set first.
			if (Name == null || Name.Length == 0)
                Name = GetNewName(ID);
		}

		protected void SetKeyValue()
		{
			SetKeyValue(null);
		}

		/// <summary>
		/// The passed value is ignored; keys always come from the application's master owner
		/// number.
		/// </summary>
		protected override void SetKeyValue(object value)
		{
			SetNewKeys(AppUserSettings.GetInstance().MasterOwnerNr);
		}

        /// <summary>
        /// Calculates a new 'Nr' key for inserting; this must be done
        /// before a new database insertion.
        /// </summary>
		public virtual void SetNewKeys(short? masterOwnerNr)
		{
			SetNewKeys(this, masterOwnerNr);
            // Reading owner here reloads it for the OwnerNr just assigned.
            OName = owner.OName;
		}

		/// <summary>
		/// OwnerNr is always replaced, defaulting to 1. With ID 0 a fresh Nr is taken as the
		/// highest Nr of this owner plus 1, and ID is computed from it. With a nonzero ID, only Nr
		/// is re-derived against the new OwnerNr. Example: owner 1, max Nr 13 gives Nr 14 and ID
		/// 65550.
		/// </summary>
		public static void SetNewKeys(IHasOwner owned, Int16? masterOwnerNr)
		{
			owned.OwnerNr = masterOwnerNr ?? 1;

			if (owned.ID == 0)
			{
				if (owned.NrAsInt == 0)
				{
					using (WTDataSet ds = owned.WTDP.OpenDataset(
						"SELECT MAX(Nr) AS maxNr FROM {0} WHERE (OwnerNr={1});".FormatWith(
						owned.TableName, owned.OwnerNr)))
					{
						if (ds.IsEmpty())
						{
							// An empty result makes numbering start at short.MinValue.
							owned.NrAsInt = short.MinValue;
						}
						else
						{
							int maxNr = ds.GetFieldValueAsInt("maxNr");
							// Nr must fit in a short, so reaching short.MaxValue ends numbering
							// for this owner.
							if (maxNr == short.MaxValue)
							{
								throw new ArgumentOutOfRangeException("Nr", (short)short.MaxValue, "Number of parts for requested owner({0}) reached its limit".FormatWith(masterOwnerNr));
							}
							owned.NrAsInt = maxNr + 1;
						}
					}
				}
				owned.ID = GetID(owned);
			}
			else
				owned.NrAsInt = GetNr(owned);
		}

		/// <summary>
		/// ID 0 counts as inconsistent, so unsaved entities always get keys on insert.
		/// </summary>
		public static bool AreOwnerKeysConsistent(IHasOwner owned)
		{
			return owned.ID != 0 && owned.ID == (owned.OwnerNr * OwnerNrFactor) + owned.NrAsInt;
		}

		/// <summary>
		/// Inverse of GetID: (65550 - 14) / 65536 = 1.
		/// </summary>
		public static int GetOwnerNrByID(IHasOwner owned)
		{
			return (owned.ID - owned.NrAsInt) / OwnerNrFactor;
		}

		/// <summary>
		/// Uses the entity's current OwnerNr. For example, ID 65550 with OwnerNr 1 gives Nr 14.
		/// </summary>
		public static int GetNr(IHasOwner owned)
		{
			return owned.ID - owned.OwnerNr * OwnerNrFactor;
		}

		public static int GetID(IHasOwner owned)
		{
			return owned.OwnerNr * OwnerNrFactor + owned.NrAsInt;
		}

        private bool AreKeysConsistent
        {
            get { return AreOwnerKeysConsistent(this); }
        }

		/// <summary>
		/// Returns the owner part of the ID public part indentifier (ID)
		/// </summary>
		/// <returns></returns>
		public int GetOwnerNr()
		{
            return GetOwnerNrByID(this);
		}

		public override long DBInsert()
		{
			// Keys are recomputed only when ID disagrees with OwnerNr and Nr, which keeps preset
			// consistent keys.
			if (!AreKeysConsistent)
                SetKeyValue();

            SetNewName();
			return DBInsert(false);
		}

        public override long DBInsert(out Int32 affected)
		{
            if (!AreKeysConsistent)
				SetKeyValue();

            SetNewName();
			return base.DBInsert(out affected);
		}
		
		/// <summary>
		/// New keys are set before SetNewName, because the default name uses ID.
		/// </summary>
		public override void PrepareThisForCopy()
		{
			base.PrepareThisForCopy();
            SetNewKeys(AppUserSettings.GetInstance().MasterOwnerNr);
			SetNewName();
		}

		public override String ToString()
		{
			return "{0} instance: ID={1}, Nr={2}, OwnerNr={3}".
				FormatWith(GetType().Name, ID, Nr, OwnerNr);
		}

	}
}
