/*
 * Maps rows of the MasksSub table onto objects that hold a mask number, a code string and a
 * picture as a byte array. FillDataFromWTDataSet reads the key Nr and then calls
 * ReplaceDataFromCatalog for the other three columns, so a catalog replace refreshes those three
 * and leaves the key unchanged.
 */
using System.Data;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [DBTable("MasksSub", KeyName = "Nr")]
    public class MasksSub : WTDataBoundWithNumNoAutoKey, IUpdatableFromCat
    {
        #region Properties
         /// <summary>
         /// The key is a short, so the constructor narrows its int argument with a cast, and keys
         /// must lie between -32768 and 32767.
         /// </summary>
         [DBFieldShort(Autonumber = true)]      public short    Nr { get; set; }
         /// <summary>
         /// Nullable, so a row without a mask number can be held as null.
         /// </summary>
         [DBFieldShort(DefaultValue = null)]    public short?   MaskNr { get; set; }
         [DBFieldString(DefaultValue = null)]   public string   MasksSubCode { get; set; }
         [DBFieldBLOB(DefaultValue = null)]     public byte[]   MasksSubPic { get; set; }
        #endregion

        #region Constructors
        public MasksSub() { }

        /// <summary>
        /// The base gets only the provider, so the key number is stored here in Nr.
        /// </summary>
        public MasksSub(WTDataProvider _wtdp, int _activeNr)
            : base(_wtdp){ Nr = (short)_activeNr;  }
        #endregion

        #region Methods

        public override void FillDataFromWTDataSet(DataRow dr)
        {
            Nr = WTDataProvider.GetFieldValueAsShort(dr, "Nr");
            ReplaceDataFromCatalog(dr);
        }

        public WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
        {
            return new MasksSub(wtdp, keyvalue);
        }

        public void FillDataFromCatalog(DataRow dr)
        {
            FillDataFromWTDataSet(dr);
        }

        public void ReplaceDataFromCatalog(DataRow dr)
        {
            MaskNr          = WTDataProvider.GetFieldValueAsShort(dr, "MaskNr");
            MasksSubCode    = WTDataProvider.GetFieldValueAsString(dr, "MasksSubCode");
            MasksSubPic     = WTDataProvider.GetFieldValueAsByteArray(dr, "MasksSubPic");
        }

        #endregion
    }
}
