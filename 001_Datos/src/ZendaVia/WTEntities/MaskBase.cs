/*
 * Maps the Masks table to an entity with an autonumbered Nr key, a Text and a Code.
 */
using Datos.WTNT.Util;
using System.Data;
using System.Linq.Expressions;

#pragma warning disable 1591, 1587

namespace Datos.ZendaVia.WTEntities
{
    #region MaskBase
    [DBTable("Masks", KeyName = "Nr")]
    public class MaskBase :  WTDataBoundWithNumNoAutoKey
    {
        public MaskBase() : base() { }
        public MaskBase(WTDataProvider _wtdp, int _activeNr) : base(_wtdp)
        {
            this.Nr = _activeNr;
        }

        [DBFieldInt(Autonumber = true)]
        public int Nr { get; set; }
        
        /// <summary>
        /// The column name is bracket-quoted because Text is a reserved word in SQL dialects such
        /// as SQL Server.
        /// </summary>
        [DBFieldString(DBFieldName = "[Text]")]
        public string Text { get; set; }
        
        [DBFieldString]
        public string Code { get; set; }

        /// <summary>
        /// Example: Nr 4 and Code "M1" give "4; M1".
        /// </summary>
        public string Description => $"{Nr}; {Code}";

        /// <summary>
        /// Nr and Code are read here and Text through the virtual ReplaceDataFromCatalog, so an
        /// override of that method also changes full loads.
        /// </summary>
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            this.Nr = WTDataProvider.GetFieldValueAsInt(dr, "Nr");
            this.Code = WTDataProvider.GetFieldValueAsString(dr, "Code");
            ReplaceDataFromCatalog(dr);
        }

        public virtual void ReplaceDataFromCatalog(DataRow dr)
        {
            this.Text = WTDataProvider.GetFieldValueAsString(dr, "Text");
        }
    }
    #endregion

}
