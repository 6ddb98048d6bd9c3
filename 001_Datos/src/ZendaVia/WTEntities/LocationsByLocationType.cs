/*
 * Lists SimplestLocation rows filtered by location type and, in three variants, by a second value:
 * another type, a machine type or an NC machine number. Each class hands its filter values to the
 * base constructor and reads them back in GetQuery as ParentId and ParentId2. The column list and
 * table name come from a new SimplestLocation's metadata, and rows are sorted by Name.
 */
using System;
using Datos.WTNT.Util;
using System.Linq.Expressions;

#pragma warning disable 1591

namespace Datos.ZendaVia.WTEntities
{
    public class LocationsByLocationType : ForeignEntitiesList<SimplestLocation>
    {
        public LocationsByLocationType(WTDataProvider wtdp, LocationType locType)
            : base(wtdp, (int)locType)
        {
        }

        protected override string GetQuery()
        {
            // A throwaway instance supplies the field list and table name, so the selected columns
            // follow SimplestLocation's mapped properties.
            var l = new SimplestLocation();
            return String.Format("SELECT {0} FROM {1} WHERE LocationTypeId={2} ORDER BY Name;"
                                        , l.DBMeta.GetFieldsAsString("", false, false, null)
                                        , l.GetTableName()
                                        , ParentId
                                        );
        }
    }

    public class LocationsByLocationTypeX2 : Foreign2XEntitiesList<SimplestLocation>
    {
        public LocationsByLocationTypeX2(WTDataProvider wtdp, LocationType locType1, LocationType locType2)
            : base(wtdp, (int)locType1, (int)locType2)
        {
        }

        protected override string GetQuery()
        {
            var l = new SimplestLocation();
            // The two types are combined with OR, so rows of either type come back in one list
            // sorted by Name.
            return String.Format("SELECT {0} FROM {1} WHERE LocationTypeId = {2} OR LocationTypeId = {3} ORDER BY Name;"
                                        , l.DBMeta.GetFieldsAsString("", false, false, null)
                                        , l.GetTableName()
                                        , ParentId
                                        , ParentId2
                                        );
        }
    }
    
    public class LocationsByLocationTypeAndMachineType : Foreign2XEntitiesList<SimplestLocation>
    {
        /// <summary>
        /// Convert.ToInt32 throws OverflowException if machineType lies outside the int range.
        /// </summary>
        public LocationsByLocationTypeAndMachineType(WTDataProvider wtdp, LocationType locType, long machineType)
            : base(wtdp, (int)locType, Convert.ToInt32(machineType))
        {
        }

        protected override string GetQuery()
        {
            var l = new SimplestLocation();
            return String.Format("SELECT {0} FROM {1} WHERE LocationTypeId={2} AND MachineType = {3} ORDER BY Name;"
                                        , l.DBMeta.GetFieldsAsString("", false, false, null)
                                        , l.GetTableName()
                                        , ParentId
                                        , ParentId2
                                        );
        }
    }

    public class LocationsByLocationTypeAndNCMachine : Foreign2XEntitiesList<SimplestLocation>
    {
        public LocationsByLocationTypeAndNCMachine(WTDataProvider wtdp, LocationType locType, int NCMachine)
            : base(wtdp, (int)locType, NCMachine)
        {
        }

        protected override string GetQuery()
        {
            var l = new SimplestLocation();
            // Needs both conditions: the location type and an exact NCMachineNr.
            return String.Format("SELECT {0} FROM {1} WHERE LocationTypeId={2} AND NCMachineNr = {3} ORDER BY Name;"
                                        , l.DBMeta.GetFieldsAsString("", false, false, null)
                                        , l.GetTableName()
                                        , ParentId
                                        , ParentId2
                                        );
        }
    }
}
