/*
 * Maps an owner row of the "Owner" table, keyed by Nr, and adds address, contact, price, currency,
 * URL and e-mail fields to what OwnerBase already holds. Loading a data set passes the first row
 * of its default table to the row overload. That overload lets OwnerBase fill its own fields and
 * then reads each column declared here in a fixed order. The IUpdatableFromCat members let catalog
 * import create an Owner for a key, fill a new one with the same full row read, or overwrite only
 * a chosen subset of fields on one that already exists. In every read block an ArgumentException
 * ends the block and is swallowed.
 */
using System;
using Datos.WTNT.Util;
using System.Data;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("Owner", KeyName = "Nr")]
    public class Owner : OwnerBase, IUpdatableFromCat
    {
        public const int DATOS_OWNERNR = 1;

        // ------------------------------- properties ---------------------------------
        #region Properties to be mapped and others to be persisted

        [DBFieldString]
        public string DName { get; set; }


        [DBFieldString]
        public string OAddr1 { get; set; }

        [DBFieldString]
        public string OAddr2 { get; set; }

        [DBFieldString]
        public string OAddr3 { get; set; }

        [DBFieldString]
        public string OAddr4 { get; set; }

        [DBFieldString]
        public string OTel { get; set; }

        [DBFieldString]
        public string OFax { get; set; }

        [DBFieldString]
        public string DAddr1 { get; set; }

        [DBFieldString]
        public string DAddr2 { get; set; }

        [DBFieldString]
        public string DAddr3 { get; set; }

        [DBFieldString]
        public string DAddr4 { get; set; }

        [DBFieldString]
        public string DTel { get; set; }

        [DBFieldString]
        public string DFax { get; set; }

        [DBFieldString]
        public string DCond { get; set; }

        [DBFieldDateTime]
        public DateTime PriceDate { get; set; }


        /// <summary>
        /// The mapping uses the bracketed name as the column name, but both row readers below look
        /// the column up as plain "Currency".
        /// </summary>
        [DBFieldString(DBFieldName = "[Currency]")]
        public string Currency { get; set; }

        [DBFieldBool]
        public bool Expert { get; set; }

        [DBFieldString]
        public string URLPath { get; set; }
        [DBFieldString]
        public string URLLocalPath { get; set; }
        [DBFieldString]
        public string URL { get; set; }
        /// <summary>
        /// The default of null together with int? lets AddressNr stay empty, and the row read keeps
        /// that through GetFieldValueAsNullableInt.
        /// </summary>
        [DBFieldInt(DefaultValue = null)]
        public int? AddressNr { get; set; }

        [DBFieldString]
        public string OEmail { get; set; }
        #endregion


        public Owner(WTDataProvider _wtdp, int _activeNr)
            : base(_wtdp, _activeNr)
        { }

        public override string ToString()
        {
            return string.Format("{0}, DName={1}...",
                                    base.ToString(), DName);
        }

        /// <summary>
        /// Only Rows[0] is used, so any further rows are ignored. An empty table makes this index
        /// throw before the row overload and its ArgumentException catch are reached.
        /// </summary>
        protected override void FillDataFromWTDataSet(WTDataSet wtds)
        {
            FillDataFromWTDataSet(wtds.GetDefaultTable().Rows[0]);
        }

        public override void FillDataFromWTDataSet(DataRow dr)
        {
            // The base fill runs outside the try, so its fields are set, or its exceptions escape,
            // whatever happens to the reads below.
            base.FillDataFromWTDataSet(dr);
            // The reads run in order, and an ArgumentException skips the rest. For example, if
            // reading "PriceDate" throws, the fields from DName to DFax already hold the new row's
            // values, while Currency through DCond keep their earlier ones.
            try
            {
                DName = WTDataProvider.GetFieldValueAsString(dr, "DName");

                OAddr1 = WTDataProvider.GetFieldValueAsString(dr, "OAddr1");
                OAddr2 = WTDataProvider.GetFieldValueAsString(dr, "OAddr2");
                OAddr3 = WTDataProvider.GetFieldValueAsString(dr, "OAddr3");
                OAddr4 = WTDataProvider.GetFieldValueAsString(dr, "OAddr4");

                OTel = WTDataProvider.GetFieldValueAsString(dr, "OTel");
                OFax = WTDataProvider.GetFieldValueAsString(dr, "OFax");

                DAddr1 = WTDataProvider.GetFieldValueAsString(dr, "DAddr1");
                DAddr2 = WTDataProvider.GetFieldValueAsString(dr, "DAddr2");
                DAddr3 = WTDataProvider.GetFieldValueAsString(dr, "DAddr3");
                DAddr4 = WTDataProvider.GetFieldValueAsString(dr, "DAddr4");

                DTel = WTDataProvider.GetFieldValueAsString(dr, "DTel");
                DFax = WTDataProvider.GetFieldValueAsString(dr, "DFax");

                PriceDate = WTDataProvider.GetFieldValueAsDateTime(dr, "PriceDate");

                Currency = WTDataProvider.GetFieldValueAsString(dr, "Currency");

                Expert = WTDataProvider.GetFieldValueAsBool(dr, "Expert");

                URLPath = WTDataProvider.GetFieldValueAsString(dr, "URLPath");
                URL = WTDataProvider.GetFieldValueAsString(dr, "URL");
                URLLocalPath = WTDataProvider.GetFieldValueAsString(dr, "URLLocalPath");
                AddressNr = WTDataProvider.GetFieldValueAsNullableInt(dr, "AddressNr");

                OEmail = WTDataProvider.GetFieldValueAsString(dr, "OEmail");

                DCond = WTDataProvider.GetFieldValueAsString(dr, "DCond");

            }
            catch (ArgumentException) { }
        }

        /// <summary>
        /// Builds an Owner for the given key without loading any data, so the caller must fill it
        /// afterwards.
        /// </summary>
        public WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
        {
            return new Owner(wtdp, keyvalue);
        }

        //////////////////////////////////////////////////////////////
        // Implement IUpdatableFromCat
        //////////////////////////////////////////////////////////////

        #region Members required by IUpdatableFromCat

        /// <summary>
        /// Fills a new entity from a registry of a catalog.
        /// </summary>
        public void FillDataFromCatalog(DataRow dr)
        {
            // A new entity gets the same full read as a normal load, including the base fields.
            this.FillDataFromWTDataSet(dr);
        }

        /// <summary>
        /// Replaces properties of an existing entity with values from a matching registry of a catalog.
        /// </summary>
        public void ReplaceDataFromCatalog(DataRow dr)
        {
            // Calls the OwnerBase fill directly rather than this class's override, so only the
            // fields listed below are copied from the row. DName, the D-address, DTel, DFax,
            // DCond, OEmail, URLLocalPath and AddressNr are not read here and keep the entity's
            // existing values.
            base.FillDataFromWTDataSet(dr);
            try
            {
                // OName, Description and ODate are set again here after the base fill, so the
                // values from this row are the ones they end up with.
                OName = WTDataProvider.GetFieldValueAsString(dr, "OName");
                Description = WTDataProvider.GetFieldValueAsString(dr, "Description");
                OAddr1 = WTDataProvider.GetFieldValueAsString(dr, "OAddr1");
                OAddr2 = WTDataProvider.GetFieldValueAsString(dr, "OAddr2");
                OAddr3 = WTDataProvider.GetFieldValueAsString(dr, "OAddr3");
                OAddr4 = WTDataProvider.GetFieldValueAsString(dr, "OAddr4");
                ODate = WTDataProvider.GetFieldValueAsDateTime(dr, "ODate");
                OTel = WTDataProvider.GetFieldValueAsString(dr, "OTel");
                OFax = WTDataProvider.GetFieldValueAsString(dr, "OFax");
                PriceDate = WTDataProvider.GetFieldValueAsDateTime(dr, "PriceDate");
                Currency = WTDataProvider.GetFieldValueAsString(dr, "Currency");
                Expert = WTDataProvider.GetFieldValueAsBool(dr, "Expert");
                URLPath = WTDataProvider.GetFieldValueAsString(dr, "URLPath");
                URL = WTDataProvider.GetFieldValueAsString(dr, "URL");
            }
            catch (ArgumentException) { }
        }
        #endregion


    }
}
