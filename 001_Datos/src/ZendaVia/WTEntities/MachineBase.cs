/*
 * MachineBase maps the shared columns of the Machines table, keyed by Nr: name, remark and two
 * disable flags. It can read them from a DataRow. Its DBInsert fills in a generated name before
 * inserting when the name is empty. The language lookup used for that name is set up only by the
 * constructor that takes a provider.
 */
using System;
using Datos.WTNT.Util;
using System.Data;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("Machines", KeyName= "Nr")]
    public class MachineBase : WTEntity
    {
        #region Attributes

        private string _Name;
        /// <summary>
        /// Copyable is false here, so the name is excluded where the mapping layer copies fields.
        /// </summary>
        [DBFieldString(Copyable=false)]
        public string Name { get { return _Name; } set { _Name = value; } }
     
        private string _Rem;
        [DBFieldString]
        public string Rem { get { return _Rem; } set { _Rem = value; } }

        [DBFieldBool]
        public bool DisableTools { get; set; }

        [DBFieldBool]
        public bool DisableToolLists { get; set; }

        private WTLanguage wtl;

        #endregion Attributes

        public MachineBase() { }
        /// <summary>
        /// The language set "WTT" is loaded here only. An instance made with the parameterless
        /// constructor leaves wtl null, so calling GetNewName on it would throw.
        /// </summary>
        public MachineBase(WTDataProvider _wtdp, Int64 _activeNr) : base(_wtdp, _activeNr) 
        {
            wtl = WTLanguage.GetInstance("WTT", false);
        }

        #region DBTable methods

        /// <summary>
        /// The name is message 1 of the "WTT" set, with "New machine type" passed as fallback,
        /// followed by a space and the number.
        /// </summary>
        public string GetNewName(Int64 newNr)
        {
            return wtl.GetMsgSafe(1, "New machine type") + " " + newNr.ToString();
        }
        /// <summary>
        /// An empty or null Name is replaced before the base insert. A temporary Machine on the
        /// same provider supplies the last key. Example: a last key of 41 gives a name ending in "
        /// 42".
        /// </summary>
        public override Int64 DBInsert()
        {
            if (String.IsNullOrEmpty(Name))
            {
                Machine m = new Machine(WTDP, 0);
                Name = GetNewName(m.GetLastKey() + 1);
            }
            return base.DBInsert();
        }

        public override String ToString()
        {
            return String.Format("{3} instance: Nr={0}, Name='{1}', Rem='{2}'", Nr, Name, Rem, GetType().Name);
        }

        /// <summary>
        /// Reads only Name, Rem and the two disable flags, which matches the columns of the
        /// Machines list query. Nr is not read here.
        /// </summary>
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            Name = WTDataProvider.GetFieldValueAsString(dr, "Name");
            Rem = WTDataProvider.GetFieldValueAsString(dr, "Rem");
            DisableToolLists = WTDataProvider.GetFieldValueAsBool(dr, "DisableToolLists");
            DisableTools = WTDataProvider.GetFieldValueAsBool(dr, "DisableTools");
        }

        #endregion DBTable methods
    }
}
