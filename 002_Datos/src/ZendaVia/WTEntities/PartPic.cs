/*
 * Exposes a part picture's reference and size values through the IMetafileGeometry interface. Also
 * defines the base for PartPics entities, keyed by ID, with two name fields and a select query
 * that joins each picture to its owner. Name reads and writes Name1. Both name setters raise a
 * property change only when the value really differs.
 */
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.OleDb;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PartPicMetafileGeometry : IMetafileGeometry
    {
        protected PartPic ParentPartPic;

        public PartPicMetafileGeometry(PartPic parentPartPic)
        {
            ParentPartPic = parentPartPic;
        }

        /// <summary>
        /// The metafile's X values come from the picture's Z fields and its Y values from the X
        /// fields. The same pairing holds for Width and Height below.
        /// </summary>
        public virtual float OriginX
        {
            get
            { return ParentPartPic.Ref1Z; }
            set
            { ParentPartPic.Ref1Z = value; }
        }

        public virtual float OriginY
        {
            get
            { return ParentPartPic.Ref1X; }
            set
            { ParentPartPic.Ref1X = value; }
        }

        public virtual float Width
        {
            get
            { return ParentPartPic.Size1Z; }
            set
            { ParentPartPic.Size1Z = value; }
        }

        public virtual float Height
        {
            get
            { return ParentPartPic.Size1X; }
            set
            { ParentPartPic.Size1X = value; }
        }
    }

    [DBTable("PartPics", KeyName = "ID"), System.Runtime.InteropServices.ComVisible(false)]
    public class PartPicBase : FKOwner
    {
        private string _Name1;
        private string _Name2;

        [DBFieldString(Copyable = false)]
        public string Name1
        {
            get { return _Name1; }
            set { if (value != _Name1) { _Name1 = value; OnPropertyChanged("Name1"); } }
        }

        public override string Name
        {
            get { return Name1; }
            set { Name1 = value; }
        }

        [DBFieldString]
        public string Name2
        {
            get { return _Name2; }
            set { if (value != _Name2) { _Name2 = value; OnPropertyChanged("Name2"); } }
        }

        public PartPicBase()
        {
            // Every constructor starts both names as empty strings rather than null.
            InitializeInstance();
        }

        public PartPicBase(WTDataProvider wtdp)
            : base(wtdp)
        {
            InitializeInstance();
        }

        public PartPicBase(WTDataProvider wtdp, int id)
            : base(wtdp, id)
        {
            InitializeInstance();
        }

        private void InitializeInstance()
        {
            Name1 = "";
            Name2 = "";
        }

        public override void FillDataFromWTDataSet(DataRow dr)
        {
            base.FillDataFromWTDataSet(dr);
            // Reads both names after the base class has taken its own fields from the same row.
            Name1 = WTDataProvider.GetFieldValueAsString(dr, "Name1");
            Name2 = WTDataProvider.GetFieldValueAsString(dr, "Name2");
        }

        public override string ToString()
        {
            return string.Format("{0}, Name1='{1}', Name2='{2}', OName='{3}'", base.ToString(), Name1, Name2, OName);
        }

        public override string GetSelectAllQuery()
        {
            // The inner join leaves out pictures whose OwnerNr has no Owner row. Results are
            // ordered by Name1, then Name2.
            return "SELECT PartPics.ID, PartPics.Name1, PartPics.Name2, PartPics.Nr As Nr, Owner.Nr AS OwnerNr, Owner.OName AS OName FROM Owner INNER JOIN PartPics ON Owner.Nr = PartPics.OwnerNr ORDER BY Name1, Name2;";
        }
    }
}
