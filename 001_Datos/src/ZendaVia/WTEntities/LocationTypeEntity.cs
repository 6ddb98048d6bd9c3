/*
 * Read-only entity for LocationTypes rows, whose key column LocationTypeId is exposed as the
 * LocationType enum by casting the shared Nr.
 */
using System;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("LocationTypes", KeyName = "LocationTypeId")]
    public class LocationTypeEntity : WTReadOnlyEntity
    {
        private string _Name;

        /// <summary>
        /// Not selectable; reading casts Nr to the enum, writing stores the enum's numeric value.
        /// </summary>
        [DBFieldLong(Selectable = false)]
        public LocationType LocationTypeId { get=> (LocationType)this.Nr; set => this.Nr = Convert.ToInt64(value); }
        [DBFieldString]
        public string Name { get { return _Name; } set { _Name = value; } }

        public LocationTypeEntity() : base() {}
        public LocationTypeEntity(WTDataProvider _wtdp, LocationType _activeNr) : base(_wtdp, Convert.ToInt64(_activeNr)) {}

        public override string ToString()
        {
            return string.Format("{0}({1})='{2}'", GetType().Name, LocationTypeId, Name);
        }

    }
}
