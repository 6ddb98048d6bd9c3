/*
 * Maps a Locations row's address, links to other locations and records, numeric counters and flags
 * on top of SimplestLocation. Most properties are plain field wrappers. JobMasterId is the
 * exception: its setter keeps the public jobMaster object in step by loading it through WTDP. A
 * static helper queries for the lowest LocationId of a given LocationType.
 */
using System;
using Datos.WTNT.Util;

#pragma warning disable 1591, 1587

namespace Datos.ZendaVia.WTEntities
{    
    [DBTable("Locations", KeyName = "LocationId")]
    public class LocationBase : SimplestLocation
    {
        #region Fields
        protected string _Address;
        protected int? _UpLocationId;
        protected int? _StorageLocationId;
        protected int? _ToolCribId;
        protected int? _AccountNr;
        protected int? _NCMachineNr;
        protected long _IsRevolverNr;
        protected long _Dimensions;
        protected long _RealPlaces;
        protected long _Overload;
        protected int? _JobMasterId;
        /// <summary>
        /// Public and mutable; here it is set only by the JobMasterId setter, so it reflects the
        /// last id assigned while a provider was present.
        /// </summary>
        public JobMaster jobMaster;
        protected bool _MeasuredTools;
        protected bool _JustParts;
        #endregion

        #region Properties
        [DBFieldString]
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }

        [DBFieldNullableLong]
        public int? UpLocationId
        {
            get { return _UpLocationId; }
            set { _UpLocationId = value; }
        }

        [DBFieldNullableLong]
        public int? StorageLocationId
        {
            get { return _StorageLocationId; }
            set { _StorageLocationId = value; }
        }

        [DBFieldNullableLong]
        public int? ToolCribId
        {
            get { return _ToolCribId; }
            set { _ToolCribId = value; }
        }

        [DBFieldNullableLong]
        public int? AccountNr
        {
            get { return _AccountNr; }
            set { _AccountNr = value; }
        }

        [DBFieldNullableLong]
        public int? NCMachineNr
        {
            get { return _NCMachineNr; }
            set { _NCMachineNr = value; }
        }

        [DBFieldLong]
        public long IsRevolverNr
        {
            get { return _IsRevolverNr; }
            set { _IsRevolverNr = value; }
        }

        [DBFieldLong]
        public long Dimensions
        {
            get { return _Dimensions; }
            set { _Dimensions = value; }
        }

        [DBFieldLong]
        public long RealPlaces
        {
            get { return _RealPlaces; }
            set { _RealPlaces = value; }
        }

        [DBFieldLong]
        public long Overload
        {
            get { return _Overload; }
            set { _Overload = value; }
        }

        [DBFieldNullableLong]
        public int? JobMasterId
        {
            get { return _JobMasterId; }
            set
            {
                _JobMasterId = value;
                if (!_JobMasterId.HasValue || WTDP == null)
                {
                    jobMaster = null;
                    return;
                }
                // Setting a value loads the JobMaster row from the database straight away through
                // WTDP, so each assignment costs a query; null, or no provider, clears the cached object.
                jobMaster = new JobMaster(WTDP, (long)_JobMasterId);
                jobMaster.FillData(true);
            }
        }

        [DBFieldBool]
        public bool MeasuredTools
        {
            get { return _MeasuredTools; }
            set { _MeasuredTools = value; }
        }

        [DBFieldBool]
        public bool JustParts
        {
            get { return _JustParts; }
            set { _JustParts = value; }
        }
        #endregion

        #region Constructors
        public LocationBase() : base() { }
        public LocationBase(WTDataProvider _wtdp) : base(_wtdp) { }
        public LocationBase(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }
        #endregion

        #region Methods
        /// <summary>
        /// Reports the type name, LocationId, JobMasterId and LocationTypeId; the other fields are
        /// left out.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} instance: LocationId={1}, JobMasterID='{2}', LocationTypeId=( {3} )...", this.GetType().Name, this.LocationId, this.JobMasterId, this.LocationTypeId);
        }

        /// <summary>
        /// The enum is cast to its integer value in the WHERE clause, and MIN gives a single row
        /// whose MinLocationId is returned. Example: if locations of that type have ids 12, 5 and
        /// 30, the result is 5.
        /// </summary>
        public static int GetMinLocationIdOfLocationType(WTDataProvider wtdp, LocationType ofLocationType)
        {
            using (WTDataSet wtds = wtdp.OpenDataset(string.Format("SELECT MIN(LocationId) AS MinLocationId FROM Locations WHERE LocationTypeId = {0};", (int)ofLocationType)))
            {
                return wtds.GetFieldValueAsInt("MinLocationId");
            }
        }
        #endregion
    }
}
