using System;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Location type
    /// Read-only entity of the LocationTypes table.
    /// </summary>
    [DBTable("LocationTypes", KeyName = "LocationTypeId")]
    [ComVisible(false)]
    public class LocationTypeEntity : WTReadOnlyEntity
    {
        private string _Name;

        /// <summary>Location type Id</summary>
        [DBFieldLong(Selectable = false)]
        public LocationType LocationTypeId
        {
            // Nr is a long cast to the enum; a value with no named member still casts and keeps
            // its number.
            get { return (LocationType)Nr; }
            // The enum is stored as its underlying numeric value.
            set { Nr = Convert.ToInt64(value); }
        }

        /// <summary>
        /// Location type name
        /// </summary>
        [DBFieldString]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Defaut constructor
        /// </summary>
        public LocationTypeEntity()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_wtdp">WTDataProvider object</param>
        /// <param name="_activeNr">number of the Location type</param>
        public LocationTypeEntity(WTDataProvider _wtdp, LocationType _activeNr)
            : base(_wtdp, Convert.ToInt64(_activeNr))
        { }

        /// <summary>
        /// Get a string that represents the current LocationTypeEntity object
        /// </summary>
        public override string ToString()
        {
            // For Nr 3 named "Hall", with no enum member for 3, this gives
            // LocationTypeEntity(3)='Hall'; a named member prints its name instead.
            return string.Format("{0}({1})='{2}'", this.GetType().Name, LocationTypeId, Name);
        }
    }
}
