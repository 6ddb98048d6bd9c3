/*
 * SimplestLocation maps a row of the Locations table, keyed by LocationId, which is an alias for
 * the entity's Nr. Setting the location type also loads the matching LocationTypeEntity whenever a
 * provider is attached.
 */
using System;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("Locations", KeyName = "LocationId")]
    public class SimplestLocation : WTEntity
    {
        public SimplestLocation() { }
        public SimplestLocation(WTDataProvider _wtdp) : base(_wtdp) { }
        public SimplestLocation(WTDataProvider _wtdp, Int64 _activeNr) : base(_wtdp, _activeNr) { }

        protected string _Name;
        protected LocationType _LocationTypeId;

        /// <summary>
        /// locationType stays null until LocationTypeId is assigned on an instance that has a
        /// provider.
        /// </summary>
        public LocationTypeEntity locationType;


        #region Part specific attributes

        /// <summary>
        /// LocationId reads and writes Nr, so both names always hold the same value.
        /// </summary>
        [DBFieldLong(Autonumber = true)]
        public Int64 LocationId
        {
            get { return Nr; }
            set { Nr = value; }
        }

        [DBFieldString(DefaultValue = " ")]
        public String Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        [DBFieldLong(DefaultValue = LocationType.Group)]
        public LocationType LocationTypeId
        {
            get { return _LocationTypeId; }
            // Each assignment builds and fills a new LocationTypeEntity, even when the value does
            // not change. Without a provider, only the id is stored.
            set
            {
                _LocationTypeId = value;
                if (WTDP != null)
                {
                    locationType = new LocationTypeEntity(WTDP, _LocationTypeId);
                    locationType.FillData(true);
                }
            }
        }

        protected Nullable<int> _MachineType;

        /// <summary>
        /// The member is a nullable int, but it is mapped with the nullable long attribute.
        /// </summary>
        [DBFieldNullableLong()]
        public Nullable<int> MachineType { get { return _MachineType; } set { _MachineType = value; } }


        #endregion

        override public string ToString()
        {
            return String.Format(@"{0} instance: LocationId={1}, Name={2}, MachineType='{3}'", GetType().Name, LocationId, Name, MachineType);
        }

    }
}
