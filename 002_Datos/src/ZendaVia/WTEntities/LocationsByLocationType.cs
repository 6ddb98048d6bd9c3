/*
 * Four read-only location lists that differ only in their filter, each returning SimplestLocation
 * rows sorted by Name. Each constructor turns its filter values into integers and hands them to a
 * base list class. GetQuery then puts ParentId (and ParentId2 where two keys are used) into a
 * SELECT, taking the column list and table name from a new SimplestLocation.
 */
using System;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia.WTEntities
{
    [ComVisible(false)]
    public class LocationsByLocationType : ForeignEntitiesList<SimplestLocation>
    {
        /// <summary>
        /// Convert.ToInt32 turns the enum member into its numeric value, which is what
        /// LocationTypeId is compared against.
        /// </summary>
        public LocationsByLocationType(WTDataProvider wtdp, LocationType locType)
            : base(wtdp, Convert.ToInt32(locType))
        {
        }
        protected override string GetQuery()
        {
            // This instance is used only for its column list and table name.
            SimplestLocation location = new SimplestLocation();
            // For a type whose value is 3, the clause reads WHERE LocationTypeId=3.
            return string.Format("SELECT {0} FROM {1} WHERE LocationTypeId={2} ORDER BY Name;",
                location.GetFieldsAsString(), location.GetTableName(), ParentId);
        }

    }
    [ComVisible(false)]
    public class LocationsByLocationTypeX2 : Foreign2XEntitiesList<SimplestLocation>
    {
        public LocationsByLocationTypeX2(WTDataProvider wtdp, LocationType locType1, LocationType locType2)
            : base(wtdp, Convert.ToInt32(locType1), Convert.ToInt32(locType2))
        {
        }
        protected override string GetQuery()
        {
            SimplestLocation location = new SimplestLocation();
            // The OR returns rows of either type, and passing the same type twice matches the
            // single-type list.
            return string.Format("SELECT {0} FROM {1} WHERE LocationTypeId = {2} OR LocationTypeId = {3} ORDER BY Name;",
                location.GetFieldsAsString(), location.GetTableName(), ParentId, ParentId2);
        }

    }
    [ComVisible(false)]
    public class LocationsByLocationTypeAndMachineType : Foreign2XEntitiesList<SimplestLocation>
    {
        /// <summary>
        /// Convert.ToInt32 throws OverflowException if machineType is outside the Int32 range.
        /// </summary>
        public LocationsByLocationTypeAndMachineType(WTDataProvider wtdp, LocationType locType, long machineType)
            : base(wtdp, Convert.ToInt32(locType), Convert.ToInt32(machineType))
        {
        }
        protected override string GetQuery()
        {
            SimplestLocation location = new SimplestLocation();
            return string.Format("SELECT {0} FROM {1} WHERE LocationTypeId={2} AND MachineType = {3} ORDER BY Name;",
                location.GetFieldsAsString(), location.GetTableName(), ParentId, ParentId2);
        }

    }
    [ComVisible(false)]
    public class LocationsByLocationTypeAndNCMachine : Foreign2XEntitiesList<SimplestLocation>
    {
        public LocationsByLocationTypeAndNCMachine(WTDataProvider wtdp, LocationType locType, int NCMachine)
            : base(wtdp, Convert.ToInt32(locType), NCMachine)
        {
        }
        protected override string GetQuery()
        {
            SimplestLocation location = new SimplestLocation();
            // Both conditions must hold, so a location is returned only when its type and
            // NCMachineNr both match.
            return string.Format("SELECT {0} FROM {1} WHERE LocationTypeId={2} AND NCMachineNr = {3} ORDER BY Name;",
                location.GetFieldsAsString(), location.GetTableName(), ParentId, ParentId2);
        }

    }
}
