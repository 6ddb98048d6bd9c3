/*
 * Maps a three-level classification hierarchy onto database tables: ClassGroups1 rows own
 * ClassGroups2 rows through ClassGroup1Nr, and ClassGroups2 rows own Classes rows through
 * ClassGroup2Nr. Each child entity exposes its parent through ParentId and FKColumnName and
 * supplies a table of candidate parents. Child collections are lazy lists that reload whenever
 * their ParentId differs from the owner's Nr. IsReferenced reports whether a row is still in use:
 * groups check their child lists, and classes query Parts and Tools. The list classes supply the
 * SELECT text for their base list types.
 */
using System;
using Datos.WTNT.Util;
using System.Data;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("Classes", KeyName = "Nr")]
    public class Class : ClassBase
    {
        private string _Comment;
        private long _ClassGroup2Nr;

        [DBFieldString()]
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }

        /// <summary>
        /// Rem maps onto Comment, so the base type's remark reads and writes the value stored in
        /// the Comment column.
        /// </summary>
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
        /// Static, so candidates can be listed without an instance; it returns Nr and Name of every
        /// ClassGroups2 row, sorted by name.
        /// </summary>
        public static DataTable PossibleParents(WTDataProvider wtdp)
        {
            return wtdp.OpenDataset("SELECT Nr, Name FROM ClassGroups2 ORDER BY Name;").GetDefaultTable();
        }
        public override DataTable GetPossibleParents()
        {
            return PossibleParents(WTDP);
        }
        public override string FKColumnName { get { return "ClassGroup2Nr"; } }

        /// <summary>
        /// Narrows the long key to int; Convert.ToInt32 throws OverflowException for keys above
        /// int.MaxValue.
        /// </summary>
        public override int ParentId
        {
            get { return Convert.ToInt32(ClassGroup2Nr); }
            set { ClassGroup2Nr = Convert.ToInt64(value); }
        }

        [DBFieldLong()]
        public long ClassGroup2Nr
        {
            get { return _ClassGroup2Nr; }
            set { _ClassGroup2Nr = value; }
        }

        public Class()
        {
        }

        public Class(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr)
        { }
        /// <summary>
        /// A class with ClassGroup2Nr 0 is given the Nr of the first ClassGroups2 row before
        /// insertion; if that table is empty, GetFirst returns 0 and the row is inserted with 0.
        /// </summary>
        public override long DBInsert()
        {
            if (0 == ClassGroup2Nr)
            {
                ClassGroup2Nr = ClassGroup2.GetFirst(WTDP);
            }
            return base.DBInsert();
        }
        public override string ToString()
        {
            return string.Format("Class instance: Nr={0}, Name='{1}', Comment='{2}', ClassGroup2Nr={3};", Nr, Name, Comment, ClassGroup2Nr);
        }
        /// <summary>
        /// Runs two separate existence queries, so the class counts as referenced if its Nr appears
        /// as UClass in Parts or as ClassNr in Tools; for example, one Tools row with ClassNr=5 is
        /// enough for class 5.
        /// </summary>
        public override bool IsReferenced()
        {
            bool inParts;
            using (var wtds = WTDP.OpenDataset(string.Format("SELECT UClass FROM Parts WHERE UClass={0}", Nr)))
            {
                inParts = !wtds.IsEmpty();
            }
            bool inTools;
            using (var wtds = WTDP.OpenDataset(string.Format("SELECT ClassNr FROM Tools WHERE ClassNr={0}", Nr)))
            {
                inTools = !wtds.IsEmpty();
            }
            return inParts || inTools;
        }
        /// <summary>
        /// Reads Comment and ClassGroup2Nr from the row, then lets the base fill the shared fields.
        /// </summary>
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            Comment = WTDataProvider.GetFieldValueAsString(dr, "Comment");
            ClassGroup2Nr = WTDataProvider.GetFieldValueAsLong(dr, "ClassGroup2Nr");
            base.FillDataFromWTDataSet(dr);
        }
    }
    /// <summary>
    /// Top level of the hierarchy, so GetPossibleParents returns null because it has no parent.
    /// </summary>
    [DBTable("ClassGroups1", KeyName = "Nr")]
    public class ClassGroup1 : ClassBase
    {
        private ClassGroups2List _CG2List;
        /// <summary>
        /// Created on first access with parent 0, then reloaded whenever its ParentId differs from
        /// this group's Nr; for Nr=3, the first read builds the list and loads the ClassGroups2
        /// rows with ClassGroup1Nr=3.
        /// </summary>
        public @ClassGroups2List CG2List
        {
            get
            {
                if (_CG2List == null)
                {
                    _CG2List = new @ClassGroups2List(WTDP,  0);
                }
                if (_CG2List.ParentId !=  Nr)
                {
                    _CG2List.Load(Convert.ToInt32( Nr));
                }
                return _CG2List;
            }
            set { _CG2List = value; }
        }
        /// <summary>
        /// Referenced while at least one ClassGroups2 row points at this group; reading CG2List may
        /// trigger a database load.
        /// </summary>
        public override bool IsReferenced()
        {
            return  CG2List.Count > 0;
        }
        public override DataTable GetPossibleParents()
        {
            return null;
        }
    }
    [DBTable("ClassGroups2", KeyName = "Nr")]
    public class ClassGroup2 : ClassBase
    {
        private long _ClassGroup1Nr;
        private ClassesList _Classes;
        public override int ParentId
        {
            get { return Convert.ToInt32(ClassGroup1Nr); }
            set { ClassGroup1Nr = Convert.ToInt64(value); }
        }
        [DBFieldLong()]
        public long ClassGroup1Nr
        {
            get { return _ClassGroup1Nr; }
            set { _ClassGroup1Nr = value; }
        }
        /// <summary>
        /// Uses the same lazy reload rule as CG2List, keyed on ClassGroup2Nr of the Classes rows.
        /// </summary>
        public ClassesList Classes
        {
            get
            {
                if (_Classes == null)
                {
                    _Classes = new ClassesList(WTDP, 0);
                }
                if (_Classes.ParentId != Nr)
                {
                    _Classes.Load(Convert.ToInt32(Nr));
                }
                return _Classes;
            }
            set { _Classes = value; }
        }
        public override string ToString()
        {
            return string.Format("{0} instance: Nr={1}, Name='{2}, ClassGroup1Nr={3}';", GetType().Name, Nr, Name, ClassGroup1Nr);
        }
        /// <summary>
        /// TOP 1 has no ORDER BY, so the query does not fix which row's Nr is returned; an empty
        /// table yields 0.
        /// </summary>
        public static long GetFirst(WTDataProvider wtdp)
        {
            using (WTDataSet wtds = wtdp.OpenDataset("SELECT TOP 1 Nr FROM ClassGroups2;"))
            {
                if (!wtds.IsEmpty())
                {
                    return wtds.GetFieldValueAsLong("Nr");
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
            return Classes.Count > 0;
        }
        /// <summary>
        /// Candidate parents are all ClassGroups1 rows, sorted by name.
        /// </summary>
        public override DataTable GetPossibleParents()
        {
            return WTDP.OpenDataset("SELECT Nr, Name FROM ClassGroups1 ORDER BY Name;").GetDefaultTable();
        }
        public override string FKColumnName { get { return "ClassGroup1Nr"; } }
    }
    public class ClassGroups1List : EntitiesList<ClassGroup1>
    {
        public @ClassGroups1List(WTDataProvider wtdp) : base(wtdp) { }
        /// <summary>
        /// Lists every top-level group by name; the table name comes from the DBTable attribute via
        /// a throwaway instance.
        /// </summary>
        protected override string GetQuery()
        {
            return string.Format("SELECT Nr, Name FROM {0} ORDER BY Name;", new ClassGroup1().GetTableName());
        }
    }
    public class ClassGroups2List : ForeignEntitiesList<ClassGroup2>
    {
        /// <summary>
        /// The parent key is narrowed to int, as in ParentId; GetQuery filters on that ParentId.
        /// </summary>
        public @ClassGroups2List(WTDataProvider wtdp, long classGroup1Nr) : base(wtdp, Convert.ToInt32(classGroup1Nr)) { }
        protected override string GetQuery()
        {
            return string.Format("SELECT Nr, Name, ClassGroup1Nr FROM {0} WHERE (ClassGroup1Nr={1}) ORDER BY Name;", new ClassGroup2().GetTableName(), ParentId);
        }
    }
    public class ClassesList : ForeignEntitiesList<Class>
    {
        public ClassesList(WTDataProvider wtdp, long classGroup2Nr) : base(wtdp, Convert.ToInt32(classGroup2Nr)) { }
        protected override string GetQuery()
        {
            // Returns only the classes whose ClassGroup2Nr equals the list's ParentId.
            return string.Format("SELECT Nr, Name, Comment, ClassGroup2Nr FROM {0} WHERE (ClassGroup2Nr={1}) ORDER BY Name;", new Class().GetTableName(), ParentId);
        }
    }
    public class AllClassesList : EntitiesList<Class>
    {
        public AllClassesList(WTDataProvider wtdp) : base(wtdp) { }
        protected override string GetQuery()
        {
            // Unfiltered across all groups, with the table name written literally.
            return "SELECT Nr, Name, Comment, ClassGroup2Nr FROM Classes ORDER BY Name;";
        }
    }
}
