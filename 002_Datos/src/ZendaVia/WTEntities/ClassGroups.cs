/*
 * Models a three-level classification tree stored in ClassGroups1, ClassGroups2 and Classes, with
 * ClassGroup1 at the top and Class at the bottom. ClassBase gives every level the Nr key and Name,
 * plus virtual hooks a tree editor can call the same way on each level. ParentId and FKColumnName
 * describe the link to the level above, GetPossibleParents lists candidate parents as Nr/Name
 * rows, and IsReferenced tells whether something still depends on the item. ClassGroup1 and
 * ClassGroup2 load their child lists lazily and reload them when Nr changes, while Class counts
 * rows in Parts as references. Loading runs through FillDataFromWTDataSet, where each subclass
 * reads its own columns before the base reads Name.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;

using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    //
    // Helper classes for ClassGroups1(2) / Classes tree

    /// <summary>
    /// Represents the base class for Classes, ClassGroups1, and ClassGroups2.
    /// </summary>
    [DBTable("", KeyName = "Nr")]
    [ComVisible(false)]
    public abstract class ClassBase : WTEntity
    {
        string _Name;

        [DBFieldString]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// Generic remark slot: the base returns an empty string and ignores assignments, and only
        /// Class maps it onto a real column.
        /// </summary>
        public virtual string Rem
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        /// <summary>
        /// A plain stored value in the base; ClassGroup2 and Class override it to read and write
        /// their parent-key column, converting between int and long.
        /// </summary>
        public virtual int ParentId
        {
            get;
            set;
        }

        /// <summary>
        /// Null means the level has no parent column, which holds for ClassGroup1 because it does
        /// not override this.
        /// </summary>
        public virtual string FKColumnName
        {
            get
            {
                return null;
            }
        }

        public ClassBase()
        {
        }

        public ClassBase(WTDataProvider _wtdp, long _activeNr)
            : base(_wtdp, _activeNr)
        {
        }

        /// <summary>
        /// Returns a table of Nr and Name from the level above, or null where no level above
        /// exists.
        /// </summary>
        public abstract DataTable GetPossibleParents();

        public override string ToString()
        {
            return string.Format(
                "{0} instance: Nr={1}, Name='{2}';",
                GetType().Name,
                Nr,
                Name
            );
        }

        /// <summary>
        /// False by default; overrides report whether other records still depend on the item.
        /// </summary>
        public virtual bool IsReferenced()
        {
            return false;
        }

        public override void FillDataFromWTDataSet(DataRow dr)
        {
            // Reads Name from the row's Name column; subclasses call this after reading their own
            // columns.
            Name = WTDataProvider.GetFieldValueAsString(dr, "Name");
        }
    }

    /// <summary>
    /// Represents the data (and the related methods) of the Classes DB table, that represent the lowest level of the Classes tree.
    /// </summary>
    [DBTable("Classes", KeyName = "Nr")]
    [ComVisible(false)]
    public class Class : ClassBase
    {
        string _Comment;
        long _ClassGroup2Nr;

        [DBFieldString]
        public string Comment
        {
            get
            {
                return _Comment;
            }
            set
            {
                _Comment = value;
            }
        }

        public override string Rem
        {
            get
            {
                return Comment;
            }
            set
            {
                Comment = value;
            }
        }

        /// <summary>
        /// Static, so candidates can be listed without an instance; rows are ClassGroups2 entries
        /// sorted by Name.
        /// </summary>
        public static DataTable PossibleParents(WTDataProvider wtdp)
        {
            return wtdp.OpenDataset("SELECT Nr, Name FROM ClassGroups2 ORDER BY Name;").GetDefaultTable();
        }

        public override DataTable GetPossibleParents()
        {
            return PossibleParents(WTDP);
        }

        public override string FKColumnName
        {
            get
            {
                return "ClassGroup2Nr";
            }
        }

        public override int ParentId
        {
            get
            {
                // Convert.ToInt32 throws OverflowException when ClassGroup2Nr exceeds
                // Int32.MaxValue.
                return Convert.ToInt32(ClassGroup2Nr);
            }
            set
            {
                ClassGroup2Nr = Convert.ToInt64(value);
            }
        }

        [DBFieldLong]
        public long ClassGroup2Nr
        {
            get
            {
                return _ClassGroup2Nr;
            }
            set
            {
                _ClassGroup2Nr = value;
            }
        }

        public Class()
        {
        }

        public Class(WTDataProvider _wtdp, long _activeNr)
            : base(_wtdp, _activeNr)
        {
        }

        public override long DBInsert()
        {
            // An unset parent (0) is replaced by the Nr of the first ClassGroups2 row; if that
            // table is empty, GetFirst yields 0 and the insert goes ahead with 0.
            if (0 == ClassGroup2Nr) {
                ClassGroup2Nr = ClassGroup2.GetFirst(WTDP);
            }
            return base.DBInsert();
        }

        public override string ToString()
        {
            return string.Format(
                "Class instance: Nr={0}, Name='{1}', Comment='{2}', ClassGroup2Nr={3};",
                Nr,
                Name,
                Comment,
                ClassGroup2Nr
            );
        }

        public override bool IsReferenced()
        {
            // Any Parts row whose UClass equals this Nr counts as a reference; for example, Nr 12
            // runs SELECT UClass FROM Parts WHERE UClass=12.
            using (WTDataSet wds = WTDP.OpenDataset(string.Format("SELECT UClass FROM Parts WHERE UClass={0}", Nr))) {
                return !wds.IsEmpty();
            }
        }

        public override void FillDataFromWTDataSet(DataRow dr)
        {
            // Own columns are read first, then the base fills Name.
            Comment = WTDataProvider.GetFieldValueAsString(dr, "Comment");
            ClassGroup2Nr = WTDataProvider.GetFieldValueAsLong(dr, "ClassGroup2Nr");
            base.FillDataFromWTDataSet(dr);
        }
    }

    /// <summary>
    /// Represents the data (and the related methods) of the ClassGroups1 DB table.</summary>
    [DBTable("ClassGroups1", KeyName = "Nr")]
    [ComVisible(false)]
    public class ClassGroup1 : ClassBase
    {
        /// <summary>
        /// Cached list of this group's ClassGroups2 children, created on first access.
        /// </summary>
        ClassGroups2List _CG2List;

        public ClassGroups2List CG2List
        {
            get
            {
                if (null == _CG2List) {
                    _CG2List = new ClassGroups2List(WTDP, 0);
                }
                // Reloads whenever the list was loaded for a different parent, so after Nr changes
                // the list shows the new Nr's children; with Nr 5 and a list loaded for 4, Load(5)
                // runs.
                if (_CG2List.ParentId != Nr) {
                    _CG2List.Load(Convert.ToInt32(Nr));
                }
                return _CG2List;
            }
            set
            {
                _CG2List = value;
            }
        }

        public override bool IsReferenced()
        {
            // A group counts as referenced as soon as it has one ClassGroups2 child.
            return CG2List.Count > 0;
        }

        public override DataTable GetPossibleParents()
        {
            // Top level of the tree, so there are no parents to offer.
            return null;
        }

        public ClassGroup1()
        {
        }
    }

    /// <summary>
    /// Represents the data (and the related methods) of the ClassGroups2 DB table.
    /// </summary>
    [DBTable("ClassGroups2", KeyName = "Nr")]
    [ComVisible(false)]
    public class ClassGroup2 : ClassBase
    {
        long _ClassGroup1Nr;
        ClassesList _Classes;

        public override int ParentId
        {
            get
            {
                return Convert.ToInt32(ClassGroup1Nr);
            }
            set
            {
                ClassGroup1Nr = Convert.ToInt64(value);
            }
        }

        [DBFieldLong]
        public long ClassGroup1Nr
        {
            get
            {
                return _ClassGroup1Nr;
            }
            set
            {
                _ClassGroup1Nr = value;
            }
        }

        public ClassesList Classes
        {
            get
            {
                if (null == _Classes) {
                    _Classes = new ClassesList(WTDP, 0);
                }
                // Same lazy reload rule as CG2List: the Classes list follows the current Nr.
                if (_Classes.ParentId != Nr) {
                    _Classes.Load(Convert.ToInt32(Nr));
                }
                return _Classes;
            }
            set
            {
                _Classes = value;
            }
        }

        public override string ToString()
        {
            // Nr 3, Name Mills and ClassGroup1Nr 1 give: ClassGroup2 instance: Nr=3, Name='Mills',
            // ClassGroup1Nr=1;
            return string.Format(
                "{0} instance: Nr={1}, Name='{2}', ClassGroup1Nr={3};",
                GetType().Name,
                Nr,
                Name,
                ClassGroup1Nr
            );
        }

        static public long GetFirst(WTDataProvider wtdp)
        {
            // Returns the Nr of one ClassGroups2 row, or 0 when the table has no rows;
            // Class.DBInsert uses it as a fallback parent.
            using (WTDataSet wds = wtdp.OpenDataset("SELECT TOP 1 Nr FROM ClassGroups2;")) {
                if (!wds.IsEmpty()) {
                    return wds.GetFieldValueAsLong("Nr");
                }
            }
            return 0;
        }

        public override void FillDataFromWTDataSet(DataRow dr)
        {
            ClassGroup1Nr = WTDataProvider.GetFieldValueAsLong(dr, "ClassGroup1Nr");
            base.FillDataFromWTDataSet(dr);
        }

        public override bool IsReferenced()
        {
            // Referenced while at least one Class still points at this group.
            return Classes.Count > 0;
        }

        public override DataTable GetPossibleParents()
        {
            // Candidates are all ClassGroups1 rows sorted by Name.
            return WTDP.OpenDataset("SELECT Nr, Name FROM ClassGroups1 ORDER BY Name;").GetDefaultTable();
        }

        public override string FKColumnName
        {
            get
            {
                return "ClassGroup1Nr";
            }
        }

        public ClassGroup2()
        {
        }
    }
}
