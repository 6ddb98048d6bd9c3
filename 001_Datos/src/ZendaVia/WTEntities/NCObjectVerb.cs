using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	/// <summary>
	/// Summary description for NCObjectVerb
    /// Represents a verb that additionaly requires in its request a series of attributes/roles
	/// </summary>
	[DBTable("NCObjectVerbs", KeyName = "Nr")]
    public class NCObjectVerb : WTEntity
    {
        [DBFieldString(DefaultValue = null)]
        public string Name { get; set; }

        [DBFieldString(DefaultValue = null)]
        public string Descript { get; set; }

        /// <summary>
        /// Nr doubles as the NCVerb value, so row numbers in NCObjectVerbs must match the enum's
        /// values.
        /// </summary>
        public NCVerb Verb
		{
			get
			{
				return (NCVerb)(int)Nr;
			}
		}

        #region Constructors
		/// <summary>
		/// Creates a new instance of the NCObjectVerb class
		/// </summary>
		public NCObjectVerb()
			: base()
		{
		}

		/// <summary>
		/// Creates a new instance of the NCObjectVerb class
		/// <param name = "_wtdp">The WTDataProvider that handles database connection</param>
		/// <param name = "VerbNr">The verb nr</param>
		/// </summary>
		public NCObjectVerb(WTDataProvider _wtdp, int VerbNr)
			: base(_wtdp)
		{
			Nr = VerbNr;
		}
        #endregion
	}

	/// <summary>
	/// Summary description for NCObjectVerbsAll
	/// </summary>
	public class NCObjectVerbsAll : EntitiesList<NCObjectVerb>
	{
		public NCObjectVerbsAll(WTDataProvider wtdp) : base(wtdp) {}
			
		protected override string GetQuery()
		{
			WTEntity e = GetItemInstance();
			// In the format string, {0} is the table name, {1} the field list and {2} the key
			// column. The key is selected separately, beside the field list.
			return string.Format("SELECT {1}, {0}.{2} FROM NCObjectVerbs ORDER BY NCObjectVerbs.Nr", e.TableName, e.DBMeta.GetFieldsAsString("", false, false), e.KeyName);
		}
	}

	public class NCObjectVerbsByUserIdAndObjectType : Foreign2XEntitiesList<NCObjectVerb>
	{
		/// <summary>
		///  Constructor of NCObjectVerbsByUserIdAndObjectType
		///  </summary>
		public NCObjectVerbsByUserIdAndObjectType(WTDataProvider wtdp, long UserId, long ObjectTypeId) : base(wtdp, (int)UserId, (int)ObjectTypeId) {}
			
		protected override string GetQuery()
		{
			WTEntity e = GetItemInstance();
			// {3} is the user id and {4} the object type id. DISTINCT keeps one row per verb when
			// the user reaches it through several roles.
			return string.Format(
				"SELECT DISTINCT {1}, {0}.{2} FROM (({0} INNER JOIN NCObjectTypeVerbs ON NCObjectVerbs.Nr = NCObjectTypeVerbs.NCObjectVerbNr) INNER JOIN NCRoleObjectTypeVerbs ON NCRoleObjectTypeVerbs.NCObjectTypeVerbNr = NCObjectTypeVerbs.Nr) INNER JOIN AppUserRoleLinks ON AppUserRoleLinks.UserRoleId = NCRoleObjectTypeVerbs.UserRoleId WHERE NCObjectTypeNr = {4} AND AppUserRoleLinks.AppUserId = {3} ORDER BY NCObjectVerbs.Nr", 
				e.TableName, e.DBMeta.GetFieldsAsString("", false, false), e.KeyName,
                ParentId, ParentId2);
		}
	}

}
