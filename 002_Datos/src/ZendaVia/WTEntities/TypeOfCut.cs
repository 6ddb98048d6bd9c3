/*
 * Maps TypeOfCut table rows to an entity whose Name lives in a column also called TypeOfCut.
 * FillDataFromWTDataSet loads Name from a DataRow, and ToString formats the key and name.
 */
using Datos.WTNT.Util;
using System;
using System.Data;
using System.Runtime.InteropServices;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("TypeOfCut", KeyName = "Nr")]
    [ComVisible(false)]
    public class TypeOfCut : WTEntity
    {
        private string _Name;
        [DBFieldString(DBFieldName = "TypeOfCut")]
        public string Name { get { return _Name; } set { _Name = value; } }

        #region Construction ------------------------------------------------
        public TypeOfCut() : base() { }

        public TypeOfCut(WTDataProvider _wtdp, Int64 _activeNr) : base(_wtdp, _activeNr) { }
        #endregion Construction


        public override string ToString()
        {
            // Nr 3 and Name "R" give "TypeOfCut instance: Nr=3, Name='R'".
            return string.Format("TypeOfCut instance: Nr={0}, Name='{1}'", Nr, Name);
        }

        public override void FillDataFromWTDataSet(DataRow dr)
        {
            // Reads only the TypeOfCut column and does not assign Nr.
            Name = WTDataProvider.GetFieldValueAsString(dr, "TypeOfCut");
        }
    }
}
