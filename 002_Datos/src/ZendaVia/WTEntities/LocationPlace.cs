/*
 * Maps one row of the LocationPlaces table to an entity object whose properties carry DB field
 * attributes naming their column types. The fields only hold values that are loaded or set: there
 * is no change notification and no checking. ID has no field of its own. It reads and writes the
 * inherited Nr, so the row key and the entity number are always the same value.
 */
using System;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("LocationPlaces")]
    [ComVisible(false)]
    public class LocationPlace : WTEntity
    {
        #region Private Members

        private Int64 _LocationId;
        private Int32 _Dim1;
        private Int32 _Dim2;
        private Int32 _Dim3;
        private String _Name;
        private Int64 _DefTool;
        private Int64 _DefDuploNr;

        #endregion Private Members

        /// <summary>
        /// ID is marked as an autonumber field, and because it passes straight through to Nr,
        /// setting either one changes both.
        /// </summary>
        [DBFieldLong(Autonumber = true)]
        public Int64 ID
        {
            get { return Nr; }
            set { Nr = value; }
        }
        [DBFieldLong]
        public Int64 LocationId
        {
            get { return _LocationId; }
            set { _LocationId = value; }
        }
        [DBFieldInt]
        public Int32 Dim1
        {
            get { return _Dim1; }
            set { _Dim1 = value; }
        }
        [DBFieldInt]
        public Int32 Dim2
        {
            get { return _Dim2; }
            set { _Dim2 = value; }
        }
        [DBFieldInt]
        public Int32 Dim3
        {
            get { return _Dim3; }
            set { _Dim3 = value; }
        }

        [DBFieldString]
        public String Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        [DBFieldLong]
        public Int64 DefTool
        {
            get { return _DefTool; }
            // Unlike the NC entities, this setter assigns directly and raises no property-changed
            // notification.
            set { 
                _DefTool = value;
            }
        }

        [DBFieldLong]
        public Int64 DefDuploNr
        {
            get { return _DefDuploNr; }
            set
            {
                _DefDuploNr = value;
            }
        }



        public LocationPlace()
            : base()
        {
        }

        /// <summary>
        /// Hands the provider and record number to WTEntity unchanged; this class adds no loading
        /// logic of its own.
        /// </summary>
        public LocationPlace(WTDataProvider _wtdp, long _activeNr)
            : base(_wtdp, _activeNr)
        {
        }

        public override string ToString()
        {
            // Dim1 to Dim3 are left out of the text, which is why the format ends with dots.
            return String.Format("{0} instance: Id={1}, LocationId='{2}', Name={3}, DefTool={4}, DefDuplo={5} ...",
                                 this.GetType().Name, ID, LocationId, Name, DefTool, DefDuploNr);
        }
    }
}
