/*
 * Maps the Locations table, keyed by LocationId, at three widths. SimplestLocation holds id, name,
 * type and machine type; LocationBase adds an address, links to other records, counters and flags;
 * Location adds a picture blob. All three carry the same DBTable attribute, so they read and write
 * the same rows and differ only in which columns their attributed properties cover. On an instance
 * with a data provider, setting LocationTypeId or JobMasterId loads the related entity at once
 * into a public field. A static helper finds the lowest LocationId of a given type.
 */
using System;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities.Util;

namespace Datos.ZendaVia.WTEntities
{
    //
    // Universal DB entities (Locations)

    [DBTable("Locations", KeyName = "LocationId")]
    [ComVisible(false)]
    public class SimplestLocation : WTEntity
    {
        protected String _Name;

        protected LocationType _LocationTypeId;
        /// <summary>
        /// Loaded copy of the location type, replaced each time LocationTypeId is set on an
        /// instance with a provider.
        /// </summary>
        public LocationTypeEntity locationType;

        protected int? _MachineType;

        /// <summary>
        /// LocationId is the base Nr under the table's key name, so setting either one changes
        /// both; the attribute marks the column as autonumbered.
        /// </summary>
        [DBFieldLong(Autonumber = true)]
        public long LocationId {
            get { return this.Nr; }
            set { this.Nr = value; }
        }

        /// <summary>
        /// The attribute supplies a single space as the default name.
        /// </summary>
        [DBFieldString(DefaultValue = " ")]
        public String Name {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Defaults to LocationType.Group through the attribute.
        /// </summary>
        [DBFieldLong(DefaultValue = LocationType.Group)]
        public LocationType LocationTypeId {
            get { return _LocationTypeId; }
            set {
                _LocationTypeId = value;
                // Without a provider only the id is stored and locationType keeps its earlier
                // value; with one, each assignment reads the type record once.
                if (WTDP != null) {
                    locationType = new LocationTypeEntity(WTDP, _LocationTypeId);
                    locationType.FillData(true);
                }
            }
        }

        /// <summary>
        /// Nullable, so a location can have no machine type; ToString prints that case as empty
        /// quotes.
        /// </summary>
        [DBFieldNullableLong]
        public int? MachineType {
            get {
                return _MachineType;
            }
            set {
                _MachineType = value;
            }
        }

        // Some simple constructors for usual tasks
        public SimplestLocation() { }
        /// <summary>
        /// The provider overloads hand it to WTEntity, and the LocationTypeId and JobMasterId
        /// setters need it to load related records.
        /// </summary>
        public SimplestLocation(WTDataProvider _wtdp) : base(_wtdp) { }
        public SimplestLocation(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }

        public override string ToString()
        {
            // A Location with id 7, name Store and no machine type gives: Location instance:
            // LocationId=7, Name=Store, MachineType=''
            return String.Format(
                "{0} instance: LocationId={1}, Name={2}, MachineType='{3}'",
                this.GetType().Name,
                this.LocationId,
                this.Name,
                this.MachineType
            );
        }

    } // *** SimplestLocation ***

    /// <summary>
    /// Represents the base location of Locations table (data and methods).
    /// </summary>
    [DBTable("Locations", KeyName = "LocationId")]
    [ComVisible(false)]
    public class LocationBase : SimplestLocation
    {
        protected String _Address;
        /// <summary>
        /// Null in these nullable ids means no link; each maps to a DBFieldNullableLong column.
        /// </summary>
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
        /// JobMaster loaded for JobMasterId and kept in step by that setter.
        /// </summary>
        public JobMaster jobMaster;
        protected bool _MeasuredTools;
        protected bool _JustParts;

        [DBFieldString]
        public String Address {
            get { return _Address; }
            set { _Address = value; }
        }

        [DBFieldNullableLong]
        public int? UpLocationId {
            get { return _UpLocationId; }
            set { _UpLocationId = value; }
        }

        [DBFieldNullableLong]
        public int? StorageLocationId {
            get { return _StorageLocationId; }
            set { _StorageLocationId = value; }
        }

        [DBFieldNullableLong]
        public int? ToolCribId {
            get { return _ToolCribId; }
            set { _ToolCribId = value; }
        }

        [DBFieldNullableLong]
        public int? AccountNr {
            get { return _AccountNr; }
            set { _AccountNr = value; }
        }

        [DBFieldNullableLong]
        public int? NCMachineNr {
            get { return _NCMachineNr; }
            set { _NCMachineNr = value; }
        }

        [DBFieldLong]
        public long IsRevolverNr {
            get { return _IsRevolverNr; }
            set { _IsRevolverNr = value; }
        }

        [DBFieldLong]
        public long Dimensions {
            get { return _Dimensions; }
            set { _Dimensions = value; }
        }

        [DBFieldLong]
        public long RealPlaces {
            get { return _RealPlaces; }
            set { _RealPlaces = value; }
        }

        [DBFieldLong]
        public long Overload {
            get { return _Overload; }
            set { _Overload = value; }
        }

        [DBFieldNullableLong]
        public int? JobMasterId {
            get { return _JobMasterId; }
            // Null clears jobMaster. Any other value, given a provider, builds a JobMaster and loads
            // it at once, so each assignment costs one lookup.
            set {
                _JobMasterId = value;
                if (!_JobMasterId.HasValue) {
                    jobMaster = null;
                } else if (WTDP != null) {
                    jobMaster = new JobMaster(WTDP, _JobMasterId.Value);
                    jobMaster.FillData(true);
                }
            }
        }

        [DBFieldBool]
        public bool MeasuredTools {
            get { return _MeasuredTools; }
            set { _MeasuredTools = value; }
        }

        [DBFieldBool]
        public bool JustParts {
            get { return _JustParts; }
            set { _JustParts = value; }
        }

        // Some simple constructors for usual tasks
        public LocationBase() { }
        public LocationBase(WTDataProvider _wtdp) : base(_wtdp) { }
        public LocationBase(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }

        public override string ToString()
        {
            // Prints the type through the enum's own text and ends with a literal "...", leaving
            // out the remaining columns.
            return String.Format(
                "{0} instance: LocationId={1}, JobMasterID='{2}', LocationTypeId=( {3} )...",
                this.GetType().Name,
                this.LocationId,
                this.JobMasterId,
                this.LocationTypeId
            );
        }

        public static int GetMinLocationIdOfLocationType(WTDataProvider wtdp, LocationType ofLocationType)
        {
            // The enum is cast to its number and written into the SQL text, so a type whose value
            // is 3 gives WHERE LocationTypeId = 3; the result is read from the MinLocationId
            // column.
            using (WTDataSet wds = wtdp.OpenDataset(String.Format("SELECT MIN(LocationId) AS MinLocationId FROM Locations WHERE LocationTypeId = {0};", (int)ofLocationType))) {
                return wds.GetFieldValueAsInt("MinLocationId");
            }
        }
    } // *** LocationBase ***

    /// <summary>
    /// Represents the other base location of Locations table (data and methods).
    /// </summary>
    [DBTable("Locations", KeyName = "LocationId")]
    [ComVisible(false)]
    public class Location : LocationBase
    {
        /// <summary>
        /// Raw image bytes stored through DBFieldBLOB; null until assigned or loaded.
        /// </summary>
        protected byte[] _LocationPic;

        [DBFieldBLOB]
        public byte[] LocationPic {
            get {
                return _LocationPic;
            }
            set {
                _LocationPic = value;
            }
        }

        // Some simple constructors for usual tasks
        public Location() { }
        public Location(WTDataProvider _wtdp) : base(_wtdp) { }
        public Location(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }
    } // *** Location ***
} // namespace Datos.ZendaVia.WTEntities
