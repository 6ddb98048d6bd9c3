/*
 * Holds one row of the Owner table, adding address, contact, price, currency and URL columns to
 * the fields of OwnerBase. Both fill paths start with the base class's row reader and then copy
 * their own columns from a DataRow. The IUpdatableFromCat methods let catalog code create an Owner
 * for a key and then either copy a full row or copy a narrower set of catalog columns. The DB
 * attributes on each property map it to its column.
 */
using System;
using System.Data;
using System.Data.OleDb;

using Datos.WTNT.Util;
using Datos.WTNT.WTDefineEnums;






namespace Datos.ZendaVia.WTEntities
{
    [DBTable("Owner", KeyName = "Nr")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Owner : OwnerBase, 
        IUpdatableFromCat
    {
        /// <summary>
        /// Owner number 1 is the one that OwnerBase.IsDatos tests for.
        /// </summary>
        public const int DATOS_OWNERNR = 1;         //este es el owner <DATOS>, no pueden haber datos del owner <DATOS>
        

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
        /// Bracketed because Currency is also an Access data type name, so the column name must be
        /// quoted in SQL.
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
        /// Nullable, so a missing address number stays null rather than becoming a number; it is
        /// read with the nullable getter.
        /// </summary>
        [DBFieldInt(DefaultValue = null)]
        public int? AddressNr { get; set; }
        [DBFieldString]
        public string OEmail { get; set; }

        //Constructor
        public Owner(WTDataProvider _wtdp, int _activeNr)
            : base(_wtdp, _activeNr)
        {
        }

        public override string ToString()
        {
            // Extends the base text, giving for example "Owner instance: Nr=5, OName='X',
            // Description='Y', ODate=..., DName=Z...".
            return string.Format("{0}, DName={1}...", base.ToString(), this.DName);

        }

        protected override void FillDataFromWTDataSet(WTDataSet wtds)
        {
            // Only the first row of the default table is used; an empty table makes Rows[0] throw.
            FillDataFromWTDataSet(wtds.GetDefaultTable().Rows[0]);
        }

        //Rellena los datos del owner desde el WTDataSet
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            // The base fields (Nr, OName, Description, ODate, GroupsCount) are read first and
            // outside the try, so an error there is not swallowed.
            base.FillDataFromWTDataSet(dr);
            // If any getter throws ArgumentException, copying stops at that point, the later
            // properties keep their previous values and the exception is dropped.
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

        #region [ IUpdatableFromCat Methods ]

        public WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
        {
            // Returns a fresh Owner for the given provider and key, holding only the Nr and
            // language instance set by the constructor.
            return new Owner(wtdp, keyvalue);
        }

        public void FillDataFromCatalog(DataRow dr)
        {
            // Full copy that takes the same path as loading from the database, so every mapped
            // column read there is taken from the catalog row.
            FillDataFromWTDataSet(dr);
        }

        public void ReplaceDataFromCatalog(DataRow dr)
        {
            // The base reader already sets Nr, OName, Description and ODate. Unlike
            // FillDataFromCatalog, this method never touches the D-prefixed fields, URLLocalPath,
            // AddressNr or OEmail, so local values for them survive a catalog replace.
            base.FillDataFromWTDataSet(dr);
            // The same stop-on-ArgumentException rule applies here.
            try
            {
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
