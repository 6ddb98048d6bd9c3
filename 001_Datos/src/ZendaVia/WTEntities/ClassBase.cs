/*
 * Abstract base for named records keyed by Nr. It stores only Name and loads it from a data row.
 * It gives subclasses defaults they can override for a parent link, remarks and reference checks.
 */
using System.Data;

namespace Datos.ZendaVia.WTEntities
{
    [Datos.WTNT.Util.DBTable("", KeyName = "Nr")]
    public abstract class ClassBase : WTEntity
    {
        public abstract DataTable GetPossibleParents();

        private string _Name;

        [Datos.WTNT.Util.DBFieldString]
        public string Name { get { return _Name; } set { _Name = value; } }
        /// <summary>
        /// Rem has no storage: reads give an empty string and writes are dropped unless a subclass
        /// overrides it.
        /// </summary>
        public virtual string Rem { get => ""; set { } }

        public virtual int ParentId { get; set; } = 0;
        public virtual string FKColumnName => null;

        public ClassBase() : base() { }
        public ClassBase(Datos.WTNT.Util.WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }
        
        public override string ToString()
        {
            return string.Format("{0} instance: Nr={1}, Name='{2}';", GetType().Name, Nr ,Name);
        }

        public virtual bool IsReferenced() => false;

        /// <summary>
        /// Reads only Name from the row, so subclasses with more columns must override this and
        /// read their own.
        /// </summary>
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            Name = Datos.WTNT.Util.WTDataProvider.GetFieldValueAsString(dr, nameof(Name));
        }
    }
}
