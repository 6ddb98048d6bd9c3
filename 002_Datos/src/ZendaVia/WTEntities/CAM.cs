/*
 * A CAM parameter setting mapped to the "CAMs" table by attributes, with a database-generated ID
 * plus Name, Tag and Visible columns.
 */
using System;
using System.Data.OleDb;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("CAMs", KeyName ="ID")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CAM : WTDataBoundWithNumNoAutoKey
    {
        private long _ID;
        /// <summary>
        /// Autonumber means the database assigns the ID on insert.
        /// </summary>
        [DBFieldLong("ID", Autonumber = true)]
        public long ID { //unique CAM identification number
            get { return _ID; }
            set { _ID = value; }
        }

        private string _Name;
        [DBFieldString]
        public string Name { //program name for this CAM parameters setting
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Tag;
        [DBFieldString]
        public string Tag { //tag above the CAM parameters setting
            get { return _Tag; }
            set { _Tag = value; }
        }

        private bool _Visible;
        [DBFieldBool]
        public bool Visible {
            get { return _Visible; }
            set { _Visible = value; }
        }

        public CAM()
        {
        }

        /// <summary>
        /// Stores the key, so the entity can be loaded by this ID through the given data provider.
        /// </summary>
        public CAM(WTDataProvider _wtdp, long id) : base(_wtdp) { ID = id; }

        public override string ToString()
        {
            // The type name is the last argument but is printed first, e.g. "CAM instance: ID=3,
            // Name='A', Tag='B', Visible=True;".
            return String.Format("{4} instance: ID={0}, Name='{1}', Tag='{2}', Visible={3};", ID, Name, Tag, Visible, GetType().Name);
        }
    }
}
