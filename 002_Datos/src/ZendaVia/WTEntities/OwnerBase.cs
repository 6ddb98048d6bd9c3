/*
 * Base record for the Owner table, holding the key Nr, OName, Description, ODate and a GroupsCount
 * that is not a mapped column. It also builds a ReleaseDescription text lazily from GroupsCount
 * and ODate. The constructor that takes a provider stores the key and fetches the "WTT" language
 * instance, which the release texts use when it is present.
 */
using System;
using System.Data;
using System.Data.OleDb;

using Datos.WTNT.Util;






namespace Datos.ZendaVia.WTEntities
{
    [DBTable("Owner", KeyName = "Nr")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class OwnerBase : WTDataBoundWithNumNoAutoKey
    {
        /// <summary>
        /// An empty string marks the text as not yet computed; once it is set it is never
        /// recomputed, so later changes to GroupsCount or ODate do not show in it.
        /// </summary>
        private string
            _ReleaseDescription = "";
        public WTLanguage
            wtl;
        private string _ReleaseDescriptionSymbolOnly
        {
            get
            {
                // Falls back to the English literal when no language instance is set, as happens
                // with the parameterless constructor.
                return wtl != null ? wtl.GetMsgSafe(140, "Symbol Only") : "Symbol Only";
            }
        }
        private string _ReleaseDescriptionRelease
        {
            get
            {
                return wtl != null ? wtl.GetMsgSafe(141, "Release") : "Release:";
            }
        }
        public string ReleaseDescription
        {
            get 
            {
                // Example: GroupsCount 2 gives the symbol-only text, while GroupsCount 3 gives the
                // release text, a space and ODate.
                if (_ReleaseDescription == "")
                    if(this.GroupsCount < 3)
                        _ReleaseDescription = _ReleaseDescriptionSymbolOnly;
                    else
                        _ReleaseDescription = string.Format("{0} {1}", _ReleaseDescriptionRelease, this.ODate);
                return _ReleaseDescription; 
            }
        }
        [DBFieldInt(Autonumber = true)]
        public int Nr
        { get; set; }
        [DBFieldString]
        public string Description { get; set; }
        [DBFieldString]
        public string OName { get; set; }
        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? ODate { get; set; }
        /// <summary>
        /// Not marked as a DB field; it is filled only when reading it from the row does not throw
        /// ArgumentException.
        /// </summary>
        public int GroupsCount { get; set; }
        public OwnerBase()
            : base()
        { }
        //Constructor
        public OwnerBase(WTDataProvider _wtdp, int _activeNr)
            : base(_wtdp)
        {
            this.Nr = _activeNr;
            this.wtl = WTLanguage.GetInstance("WTT");
        }
        //Rellena los datos del owner desde el WTDataSet
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            Nr = WTDataProvider.GetFieldValueAsInt(dr, "Nr");
            OName = WTDataProvider.GetFieldValueAsString(dr, "OName");
            Description = WTDataProvider.GetFieldValueAsString(dr, "Description");
            ODate = WTDataProvider.GetFieldValueAsDateTime(dr, "ODate");

            // GroupsCount hidden field
            try { GroupsCount = WTDataProvider.GetFieldValueAsInt(dr, "GroupsCount"); }
            catch (ArgumentException) { }

        }

        public override string ToString()
        {
            return string.Format("{0} instance: Nr={1}, OName='{2}', Description='{3}', ODate={4}", 
                this.GetType().Name,
                Nr, OName, Description, ODate);
        }
        
        public static bool IsDatos(OwnerBase owner)
        {
            // Throws NullReferenceException for a null owner.
            return owner.Nr == Owner.DATOS_OWNERNR;
        }

    
    }
}
