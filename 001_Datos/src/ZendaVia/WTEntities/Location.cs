/*
 * Location adds a picture column, stored as a BLOB, to LocationBase for the Locations table; its
 * constructors only forward to the base.
 */
using Datos.WTNT.Util;

#pragma warning disable 1591, 1587

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("Locations", KeyName = "LocationId")]
    public class Location : LocationBase
    {
        #region Fields
        protected byte[] _LocationPic;
        #endregion

        #region Properties
        [DBFieldBLOB]
        public byte[] LocationPic
        {
            get { return _LocationPic; }
            set { _LocationPic = value; }
        }
        #endregion

        #region Constructors
        public Location() : base() { }
        public Location(WTDataProvider _wtdp) : base(_wtdp) { }
        public Location(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }
        #endregion
    }
}
