/*
 * Extends Tool with a drawing stored in a binary column, a DModified flag, and modification
 * stamps, each mapped by attributes. The constructors only pass through to Tool. MDate and MSign
 * are virtual auto-properties without change notification.
 */
using System;
using Datos.WTNT.Util;
using System.Runtime.InteropServices;

namespace Datos.ZendaVia.WTEntities
{
    [ComVisible(false)]
    public class ToolWithDrawing : Tool
    {
        #region Construction ------------------------------------------------
        public ToolWithDrawing() :
            base()
        {
        }

        public ToolWithDrawing(WTDataProvider wtdp, Int64 activeNr) :
            base(wtdp, activeNr)
        {
        }
        #endregion Construction

        private byte[] _Drawing;
        [DBFieldBLOB(DefaultValue=null)]
        public virtual byte[] Drawing
        {
            get { return _Drawing; }
            set
            {
                // Compares array references. Assigning a new array with identical bytes raises a
                // Drawing change, while editing bytes in place in the current array does not.
                if (value != _Drawing)
                {
                    _Drawing = value;
                    OnPropertyChanged("Drawing");
                }
            }
        }

        private bool _DModified;
        [DBFieldBool]
        public bool DModified
        {
            get { return _DModified; }
            set
            {
                if (value != _DModified)
                {
                    _DModified = value;
                    OnPropertyChanged("DModified");
                }
            }
        }

        [DBFieldDateTime(DefaultValue=null)]
        public virtual DateTime? MDate { get; set; }

        [DBFieldString(DefaultValue=null)]
        public virtual string MSign { get; set; }
    }
}
