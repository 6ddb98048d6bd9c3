using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Entität der Verbindung von Bearbeitungsmaschinen und Werkzeugen.
    /// </summary>
    [DBTable("CAMTools", KeyName = "ID")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CAMTools : WTDataBoundWithNumNoAutoKey
    {
        /// <summary>
        /// Eindeutige ID == Primary Key
        /// </summary>
        [DBFieldInt]
        public int ID { get; set; }

        /// <summary>
        /// Nr der Bearbeitungsmaschine (aus der Tabelle CAM)
        /// </summary>
        [DBFieldInt]
        public int CamID { get; set; }

        /// <summary>
        /// Nr des Werkzeuges (aus der Tabelle Tools)
        /// </summary>
        [DBFieldInt]
        public int ToolNr { get; set; }

        /// <summary>
        /// Übertragen?
        /// </summary>
        [DBFieldBool]
        public bool Transferred { get; set; }

        /// <summary>
        /// Mapped to a boolean column of the same name in CAMTools.
        /// </summary>
        [DBFieldBool]
        public bool UserModel { get; set; }

        public CAMTools()
            : base()
        {
        }

        /// <summary>
        /// The key is set by the caller because this entity does not get an automatic key; the ID
        /// must be unique in CAMTools.
        /// </summary>
        public CAMTools(WTDataProvider _wtdp, int id)
            : base(_wtdp)
        {
            this.ID = id;
        }
    }
}
