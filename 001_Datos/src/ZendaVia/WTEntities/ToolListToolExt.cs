/*
 * Extends a tool-list tool with the columns of the ToolList table listed under DBFields, plus the
 * drawing image of the linked tool. Each column is a property over a private backing field. Its
 * setter stores the value and raises OnPropertyChanged with the property's name. After the
 * inherited fill reads a row, FillDataFromDataRow sends a separate query to Tools to load Drawing.
 */
using System.Data;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Maps this class to the ToolList table keyed on Nr; the DBField attributes on the properties
    /// below name the columns each one maps to.
    /// </summary>
    [DBTable("ToolList", KeyName = "Nr")]
        public class ToolListToolExt : ToolListTool
        {
        /// <summary>
        /// Backing fields for the DBField properties. The nullable ones can hold no value, while
        /// the int and float ones start at 0 on a new instance.
        /// </summary>
        private int _S;
        private int _Pos;
        private int _Revolver;
        private int _Speed;
        private int? _D;
        private int? _H;
        private int? _D2;
        private int? _H2;
        private int? _D3;
        private int? _H3;
        private int? _Station;
        private int? _Orientation;
        private string _Rem;
        private string _How;
        private float _Time;
        private float _Size;
        private float _ToolQuantity;
        private float? _OperatingTime;
        private float? _Feed;

        #region DBFields
        /// <summary>
        /// Each setter raises OnPropertyChanged on every assignment, even when the value is
        /// unchanged. It passes the property name as a string literal, so renaming a property means
        /// changing both.
        /// </summary>
        [DBFieldInt]
        public int S
        {
            get { return _S; }
            set
            {
                _S = value;
                OnPropertyChanged("S");
            }
        }

        [DBFieldInt]
        public int Pos
        {
            get { return _Pos; }
            set
            {
                _Pos = value;
                OnPropertyChanged("Pos");
            }
        }

        [DBFieldInt]
        public int Revolver
        {
            get { return _Revolver; }
            set
            {
                _Revolver = value;
                OnPropertyChanged("Revolver");
            }
        }

        [DBFieldInt]
        public int Speed
        {
            get { return _Speed; }
            set
            {
                _Speed = value;
                OnPropertyChanged("Speed");
            }
        }

        /// <summary>
        /// D, H and the numbered pairs are nullable ints, so an empty value stays distinct from 0.
        /// </summary>
        [DBFieldInt]
        public int? D
        {
            get { return _D; }
            set
            {
                _D = value;
                OnPropertyChanged("D");
            }
        }

        [DBFieldInt]
        public int? H
        {
            get { return _H; }
            set
            {
                _H = value;
                OnPropertyChanged("H");
            }
        }

        [DBFieldInt]
        public int? D2
        {
            get { return _D2; }
            set
            {
                _D2 = value;
                OnPropertyChanged("D2");
            }
        }

        [DBFieldInt]
        public int? H2
        {
            get { return _H2; }
            set
            {
                _H2 = value;
                OnPropertyChanged("H2");
            }
        }

        [DBFieldInt]
        public int? D3
        {
            get { return _D3; }
            set
            {
                _D3 = value;
                OnPropertyChanged("D3");
            }
        }

        [DBFieldInt]
        public int? H3
        {
            get { return _H3; }
            set
            {
                _H3 = value;
                OnPropertyChanged("H3");
            }
        }

        [DBFieldInt]
        public int? Station
        {
            get { return _Station; }
            set
            {
                _Station = value;
                OnPropertyChanged("Station");
            }
        }

        [DBFieldInt]
        public int? Orientation
        {
            get { return _Orientation; }
            set
            {
                _Orientation = value;
                OnPropertyChanged("Orientation");
            }
        }

        /// <summary>
        /// The bracketed column name quotes Rem in the generated SQL; Time and Size below are
        /// bracketed the same way.
        /// </summary>
        [DBFieldString(DBFieldName = "[Rem]")]
        public string Rem
        {
            get { return _Rem; }
            set
            {
                _Rem = value;
                OnPropertyChanged("Rem");
            }
        }

        [DBFieldString]
        public string How
        {
            get { return _How; }
            set
            {
                _How = value;
                OnPropertyChanged("How");
            }
        }

        [DBFieldFloat(DBFieldName = "[Time]")]
        public float Time
        {
            get { return _Time; }
            set
            {
                _Time = value;
                OnPropertyChanged("Time");
            }
        }

        [DBFieldFloat(DBFieldName = "[Size]")]
        public float Size
        {
            get { return _Size; }
            set
            {
                _Size = value;
                OnPropertyChanged("Size");
            }
        }

        [DBFieldFloat]
        public float ToolQuantity
        {
            get { return _ToolQuantity; }
            set
            {
                _ToolQuantity = value;
                OnPropertyChanged("ToolQuantity");
            }
        }

        /// <summary>
        /// OperatingTime and Feed are nullable floats while Time, Size and ToolQuantity are not, so
        /// only these two can be left empty.
        /// </summary>
        [DBFieldFloat]
        public float? OperatingTime
        {
            get { return _OperatingTime; }
            set
            {
                _OperatingTime = value;
                OnPropertyChanged("OperatingTime");
            }
        }

        [DBFieldFloat]
        public float? Feed
        {
            get { return _Feed; }
            set
            {
                _Feed = value;
                OnPropertyChanged("Feed");
            }
        }

        /// <summary>
        /// Has no DBField attribute and raises no change notification; within this class it is set
        /// only in FillDataFromDataRow, from the Tools table rather than the ToolList row.
        /// </summary>
        public byte[] Drawing { get; set; }

        #endregion
        #region Constructors
        /// <summary>
        /// Creates a new instance of the ToolListToolExt class
        /// </summary>
        public ToolListToolExt(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) {}
        #endregion

        /// <summary>
        /// Formats base.ToString() unchanged, so the text matches ToolListTool's and shows none of
        /// the columns added here.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}", base.ToString());
        }

        protected override void FillDataFromDataRow(DataRow dr)
        {
            // The base fill has to run first because the drawing query keys on ToolNr. Each fill
            // costs one extra query on Tools. If no Tools row matches ToolNr, Drawing is left
            // null.
            base.FillDataFromDataRow(dr);
            /* The Drawing field is stored as image, so it has to be treated as a byte-array to get the data.*/
            var dtDrawing = WTDP.OpenDataTable("SELECT Drawing FROM Tools WHERE Nr={0}", ToolNr);
            // Only the first returned row is read, and GetFieldValueAsByteArray turns its image
            // column into bytes.
            Drawing = dtDrawing.Rows.Count > 0
                ? WTDataProvider.GetFieldValueAsByteArray(dtDrawing.Rows[0], "Drawing")
                : null;
        }

    }
}
