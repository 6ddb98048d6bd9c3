using System;
using System.Data.SqlClient;
using System.Data.Common;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Entity with integer key Nr whose insert and delete queries are empty.
    /// </summary>
    public class WTReadOnlyEntity : WTEntity
    {

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public WTReadOnlyEntity() : base() { }

        /// <summary>
        /// Initiates the WTEntity with existing Nr value.
        /// </summary>
        /// <param name="_wtdp">Stays the WTDataProvider</param>
        /// <param name="activeNr">If active should keep the actual key for queries and updates</param>
        public WTReadOnlyEntity(WTDataProvider _wtdp, long activeNr) : base(_wtdp, activeNr){}
        #endregion Constructors

        #region Database operations

        /// <summary>
        /// Empty insert and delete queries with no parameters keep these entities from being
        /// written through the generic insert and delete paths.
        /// </summary>
        [Obsolete("Moved to WTDataBoundMetaDescriptor")]
        protected override string GetDeleteQuery() { return ""; }
        [Obsolete("Moved to WTDataBoundMetaDescriptor")]
        protected override string[] GetDeleteParamNames() { return new string[0]; }
        [Obsolete("Moved to WTDataBoundMetaDescriptor")]
        protected override string GetInsertQuery() { return ""; }
        [Obsolete("Moved to WTDataBoundMetaDescriptor")]
        protected override string[] GetInsertParamNames() { return new string[0]; }

        #endregion Database operations
    }
}
