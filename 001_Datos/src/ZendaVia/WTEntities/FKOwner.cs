/*
 * Base entity for records whose ID packs an owner number and a per-owner number as ID = OwnerNr *
 * 65536 + Nr. Before an insert or a copy, SetNewKeys takes the owner from the user settings, draws
 * the next Nr from the table when none is set, and derives the ID; an empty Name then gets a
 * localized default ending in that ID. The owner record is loaded lazily and cached, and its OName
 * is copied onto the entity after fills and key assignment.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia.WTEntities
{
	/// <summary>
	/// This class contains all FK(Owner) stuff to be used in subsequent classes.
	/// </summary>
	[DBTable("", KeyName = "ID")]
	public class FKOwner : WTDataBoundWithNumNoAutoKey, IHasOwner
	{
		/// <summary>
		/// Example: OwnerNr 3 and Nr 5 give ID 3*65536+5 = 196613; GetNr turns 196613 back into 5
		/// and GetOwnerNrByID into 3.
		/// </summary>
		public const int OwnerNrFactor = 65536;
		private WTLanguage wtl = null;

		#region Fields
		#region DB fields
		[DBFieldInt (Copyable=false)]
		public int Nr {get; set;}
		
		public int NrAsInt
		{
			get
			{
				return Nr;
			}
			set
			{
				this.Nr = value;
			}
		}

		[DBFieldInt (Copyable=false)]
		public int ID {get; set;}

		[DBFieldInt(DefaultValue=(short)0)]
		public virtual short OwnerNr { get; set; }
		#endregion
		#endregion

		#region Properties
		#region Other DB properties

		/// <summary>
		/// Cached instance of foreign parent
		/// </summary>
		private Owner _owner = null;
		/// <summary>
		/// Cached instance of foreign parent
		/// </summary>
		public Owner owner
		{
			get
			{
			    if (WTDP != null)
			    {
                    // Reloads when nothing is cached or OwnerNr changed since the last load;
                    // without a provider the cached value, possibly null, is returned unchanged.
                    if ((_owner == null) || (OwnerNr != _owner.Nr))
                    {
                        _owner = new Owner(WTDP, OwnerNr);
                        _owner.FillData(false);
                    }
			    }
			    return _owner;
			}
		}

		private string _OName;
		public String OName
		{
			get
			{
				return _OName;
			}
			set
			{
				_OName = value;
			}
		}

		protected override void FillDataFromWTDataSet(WTDataSet wtds)
		{
			// Only the first row of the default table is used, then OName is taken from the owner
			// record when one could be loaded.
			this.FillDataFromWTDataSet (wtds.GetDefaultTable().Rows[0]);
			if(owner != null)
			{
			    this.OName = this.owner.OName;
			}
		}
		#endregion
		#endregion

		public virtual string Name { get; set; }

		#region Constructors

		// needed for the inspection of class attributes
		public FKOwner() : base ()
		{
		}

		public FKOwner(WTDataProvider wtdp)
			: base(wtdp)
		{
			this.wtl = WTLanguage.GetInstance("WTT", false);
		}

        public FKOwner(WTDataProvider wtdp, int id): this(wtdp)
            {
                this.ID = id;
            }
		#endregion
		#region FillDataFromWTDataSet
		/// <summary>
		/// Fills the object's attributes with the first record of the WTDataSet.
		/// Make sure that the first record actually is the one you want!
		/// </summary>
		public override void FillDataFromWTDataSet(DataRow dr)
		{
			this.ID = WTDataProvider.GetFieldValueAsInt(dr, "ID");
			this.Nr = WTDataProvider.GetFieldValueAsInt(dr, "Nr");
            this.OwnerNr = WTDataProvider.GetFieldValueAsShort(dr, "OwnerNr");

            // An ArgumentException from the OName read is swallowed, so rows without that value
            // leave OName as it was.
            try 
			{
				this.OName = WTDataProvider.GetFieldValueAsString(dr, "OName"); 
			}
            catch (ArgumentException)
            {
            }
		}
		#endregion

		#region Overridable Name functions

		/// <summary>
		/// Returns the string resource id used for the name of a new record.
		/// </summary>
		protected virtual int NewNameLangId { get { return 0; } }
		#endregion

		public string GetNewName(long newNr)
		{
			// Joins the text GetMsgSafe returns for NewNameLangId, given New plus the type name as
			// second argument, and the number, separated by a space.
			return string.Format("{0} {1}", this.wtl.GetMsgSafe( NewNameLangId, "New " + this.GetType().Name ), newNr);
		}

		private void SetNewName()
		{
			// Runs after keys are set, so the default name carries the final ID rather than 0.
			if (this.Name == null || this.Name.Length == 0)
			{
				this.Name = GetNewName(this.ID);
			}
		}

		#region Set key value
		protected void SetKeyValue()
		{
			SetKeyValue (null);
		}

		protected override void SetKeyValue(object value)
		{
			this.SetNewKeys(AppUserSettings.GetInstance().MasterOwnerNr);
		}

        public virtual void SetNewKeys(short? masterOwnerNr)
        {
            SetNewKeys (this, masterOwnerNr);
		    // OName is taken from the owner record looked up through the OwnerNr just assigned.
		    this.OName = owner.OName;
		}

		/// <summary>
		/// OwnerNr becomes 1 when no master owner is given; an ID already set wins, otherwise Nr is
		/// drawn as the owner's highest Nr plus one and the ID is derived from it.
		/// </summary>
		public static void SetNewKeys(IHasOwner owned, short? masterOwnerNr)
		{
			//first get OwnerNr
			owned.OwnerNr = masterOwnerNr.HasValue ? masterOwnerNr.GetValueOrDefault() : (short)1;

			//second, assign a new nr, provided the id is not already set
			if (owned.ID == 0)
			{
				//first, get the highest nr, if not already available or set otherwise (as in a data copy operation)
				if (owned.NrAsInt == 0)
				{
					const string MyQueryPatternWhereParam = "SELECT MAX(Nr) AS maxNr FROM {0} WHERE (OwnerNr={1});";
                                       string qry = string.Format(MyQueryPatternWhereParam, owned.TableName, owned.OwnerNr);
							
					using (WTDataSet wtds = owned.WTDP.OpenDataset(qry))
					{
						if (wtds.IsEmpty())
						{
							// An empty result starts numbering at short.MinValue, -32768; with
							// OwnerNr 1 that gives ID 65536-32768 = 32768.
							owned.NrAsInt = short.MinValue;
						}
						else
						{
							int MaxNr = wtds.GetFieldValueAsInt ("maxNr");
							// Nr stays in the short range: at 32767 no further number is left for
							// this owner and an ArgumentOutOfRangeException is thrown.
							if (MaxNr == short.MaxValue)
							{
								const string MyExceptionMsg = "Number of parts for requested owner({0}) reached its limit";
								string msg = string.Format (MyExceptionMsg, masterOwnerNr);
								throw new ArgumentOutOfRangeException("Nr", short.MaxValue, msg);
							}
							else
							{
								owned.NrAsInt = MaxNr + 1;
							}
						}
					}
				}

				owned.ID = GetID (owned);
			}
			else
			{
				// Nr is recomputed from the existing ID and the new OwnerNr, e.g. ID 196613 with
				// OwnerNr 3 gives Nr 5.
				owned.NrAsInt = GetNr (owned);
			}
		}

        public static bool AreOwnerKeysConsistent(IHasOwner owned)
        {
            // A record with ID 0 is never consistent, so every new record goes through SetKeyValue
            // on insert.
            return owned.ID != 0 && owned.ID == owned.OwnerNr * OwnerNrFactor + owned.NrAsInt;
        }

        public static int GetOwnerNrByID(IHasOwner owned)
        {
            // The subtraction comes before the integer division, so negative Nr values work, e.g.
            // (32768 - (-32768)) / 65536 = 1.
            return (owned.ID - owned.NrAsInt) / OwnerNrFactor;
        }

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
			get
			{
				return AreOwnerKeysConsistent (this);
			}
		}

        public int GetOwnerNr()
        {
            return GetOwnerNrByID(this);
        }

		public override long DBInsert()
		{
			if (! AreKeysConsistent)
			{
				SetKeyValue();
			}
			SetNewName();
			return DBInsert(false);
		}

		public override long DBInsert(out int affected)
		{
			if (! AreKeysConsistent)
			{
				SetKeyValue();
			}
			SetNewName();
			return base.DBInsert(out affected);
		}
		#endregion

		#region PrepareThisForCopy
		public override void PrepareThisForCopy()
		{
			base.PrepareThisForCopy ();
            // Keys are reassigned for the current master owner before SetNewName, so a default
            // name carries the copy's key.
            this.SetNewKeys(AppUserSettings.GetInstance().MasterOwnerNr);
			this.SetNewName();
		}
		#endregion

		#region ToString
		public override string ToString()
		{
			return String.Format("{0} instance: ID={1}, Nr={2}, OwnerNr={3}", GetType().Name, ID, Nr, OwnerNr);
		}
		#endregion
	}
}
