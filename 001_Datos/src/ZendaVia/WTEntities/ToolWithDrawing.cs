/*
 * Extends Tool with a drawing stored as a BLOB, a flag marking the drawing as modified, and a
 * modification date and sign.
 */
using System;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    public class ToolWithDrawing : Tool
    {
        public ToolWithDrawing()
        { }

        public ToolWithDrawing(WTDataProvider wtdp, long activeNr)
            : base(wtdp, activeNr)
        { }

        #region property Drawing
        private byte[] _Drawing;
        [DBFieldBLOB(DefaultValue = null)]
        public virtual byte[] Drawing { get { return _Drawing; } set { if (value != _Drawing) { _Drawing = value; OnPropertyChanged("Drawing"); } } }
        #endregion

        #region property DModified
        private bool _DModified;
        [DBFieldBool]
        public bool DModified { get { return _DModified; } set { if (value != _DModified) { _DModified = value; OnPropertyChanged("DModified"); } } }
        #endregion

        #region property MDate
        [DBFieldDateTime(DefaultValue=null)]
        public virtual DateTime? MDate { get; set; }
        #endregion

        #region property MSign
        [DBFieldString(DefaultValue=null)]
        public virtual string MSign { get; set; }
        #endregion
    }
}
