using System.Data;
using System.Runtime.InteropServices;

using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Eine Maske.
    /// </summary>
    [DBTable("Masks", KeyName = "Nr")]
    [ComVisible(false)]
    public class MaskBase : WTDataBoundWithNumNoAutoKey
    {
        /// <summary>
        /// Nr.
        /// </summary>
        [DBFieldInt(Autonumber = true)]
        public int Nr { get; set; }
        /// <summary>
        /// Text.
        /// </summary>
        [DBFieldString(DBFieldName = "[Text]")]
        public string Text { get; set; }
        /// <summary>
        /// Code.
        /// </summary>
        [DBFieldString]
        public string Code { get; set; }
        /// <summary>
        /// Beschreibung.
        /// </summary>
        public string Description { get { return string.Format("{0}; {1}", Nr, Code); } }

        #region Konstruktor
        /// <summary>
        /// Erzeugt ein unbestimmtes <c>Maskobjekt</c>.
        /// </summary>
        public MaskBase()
        { }

        /// <summary>
        /// Erzeugt ein neues <c>Maskobjekt</c>.
        /// </summary>
        /// <param name="_wtdp">Der zugrunde liegende WTDataProvider.</param>
        /// <param name="_activeNr">Die Nr dieses Objektes.</param>
        public MaskBase(WTDataProvider _wtdp, int _activeNr)
            : base(_wtdp)
        {
            // This sets the key of an existing mask, so a loaded object can be addressed by its Nr
            // without a fill from a DataRow.
            this.Nr = _activeNr;
        }
        #endregion

        /// <summary>
        /// Überführt die aus der DB gelesenen Daten in das Objekt.
        /// </summary>
        /// <param name="dr">DataRow, aus der die Daten stammen.</param>
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            // Only Nr and Code are read directly from the row. Text is taken from the catalog step
            // below.
            this.Nr = WTDataProvider.GetFieldValueAsInt(dr, "Nr");
            this.Code = WTDataProvider.GetFieldValueAsString(dr, "Code");

            // This must come after the direct fields, and subclasses may override it to take Text
            // from another catalog source.
            ReplaceDataFromCatalog(dr);
        }
        
        /// <summary>
        /// Ersetzt Daten, die nicht direkt zur Entität gehören, sondern im Katalog stehen.
        /// </summary>
        /// <param name="dr">DataRow, aus der die Daten stammen.</param>
        public virtual void ReplaceDataFromCatalog(DataRow dr)
        {
            // The column is read as "Text", while the mapping uses "[Text]" because Text needs
            // brackets in SQL.
            Text = WTDataProvider.GetFieldValueAsString(dr, "Text");
        }
    }
}
