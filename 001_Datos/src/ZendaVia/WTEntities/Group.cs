/*
 * Maps rows of the Groups table to objects of several widths and defines the lists that load them.
 * GroupMin carries only the key and the parent GroupID. GroupBase adds names and remarks read from
 * a DataRow. Group adds position, parent, flags, picture and URL, raises events when GroupID or
 * Pic is set, and keeps a static cache of occupied (GroupID, Pos) pairs for offering free
 * positions. Each list class supplies its SQL through GetQuery. A null GroupID marks a top-level
 * group, and positions are offered from 1 within each parent.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Datos.WTNT.Util;
using System.Data;

#pragma warning disable 1591, 1587
namespace Datos.ZendaVia.WTEntities
{
    #region GroupMin
    /// <summary>
    /// Lightest view of a Groups row: only the key and the parent GroupID.
    /// </summary>
    [DBTable("Groups", KeyName = "ID")]
    public class GroupMin : WTDataBoundWithNumNoAutoKey
    {
        #region Fields
        private int _ID;
        private int? _GroupID;
        #endregion

        #region Properties
        [DBFieldInt(Selectable = false)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        [DBFieldNullableLong]
        public int? GroupID
        {
            get { return _GroupID; }
            set { _GroupID = value; }
        }
        #endregion

        #region Constructors
        public GroupMin() : base() { }

        /// <summary>
        /// Unlike GroupBase, the key is assigned here instead of being passed to the base
        /// constructor.
        /// </summary>
        public GroupMin(WTDataProvider _wtdp, int id) : base(_wtdp)
        {
            this.ID = id;
        }
        #endregion

        #region Methods
        public override string ToString()
        {
            return String.Format("{0} instance: ID={1}, GroupID={2}", this.GetType().Name, this.ID, this.GroupID);
        }
        #endregion
    }
    #endregion

    #region GroupBase
    [DBTable("Groups", KeyName = "ID")]
    public class GroupBase : FKOwner
    {
        #region Fields
        private string _Name2;
        private string _Rem1;
        private string _Rem2;
        #endregion

        #region Properties
        [DBFieldString]
        public string Name1
        {
            get;
            set;
        }
        
        /// <summary>
        /// Name is redirected to Name1, so code that works through the base Name reads and writes
        /// the Name1 column.
        /// </summary>
        public override string Name
        {
            get
            {
                return Name1;
            }

            set
            {
                Name1 = value;
            }
        }

        [DBFieldString]

        public string Name2
        {
            get { return _Name2; }
            set { _Name2 = value; }
        }

        [DBFieldString]

        public string Rem1
        {
            get { return _Rem1; }
            set { _Rem1 = value; }
        }

        [DBFieldString]

        public string Rem2
        {
            get { return _Rem2; }
            set { _Rem2 = value; }
        }
        #endregion

        #region Constructors

        public GroupBase() : base() { }
        public GroupBase(WTDataProvider _wtdp, int id) : base(_wtdp, id) { }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the text prefixed with " - ", or an empty string for null or empty input, so
        /// blank parts add no separator.
        /// </summary>
        private string Pfx(string s)
        {
            return String.IsNullOrEmpty(s) ? "" : " - " + s;
        }

        /// <summary>
        /// Example: Name1 "Drills", Name2 "HSS", Rem1 null and Rem2 "short" give "Drills - HSS -
        /// short"; Name1 itself never gets a separator.
        /// </summary>
        public string Descr => Name1 + Pfx(Name2) + Pfx(Rem1) + Pfx(Rem2);

        /// <summary>
        /// Calls the base fill first so the inherited columns are set, then reads the four text
        /// columns from the row by name.
        /// </summary>
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            base.FillDataFromWTDataSet(dr);
            Name1 = WTDataProvider.GetFieldValueAsString(dr, "Name1");
            Name2 = WTDataProvider.GetFieldValueAsString(dr, "Name2");
            Rem1 = WTDataProvider.GetFieldValueAsString(dr, "Rem1");
            Rem2 = WTDataProvider.GetFieldValueAsString(dr, "Rem2");
        }

        /// <summary>
        /// Copies only key, names, remarks and owner number from a full Group; Pos, GroupID, the
        /// flags, Pic and URL are not carried over.
        /// </summary>
        public virtual void FillDataFromGroup(Group group)
        {
            this.ID = group.ID;
            this.Name1 = group.Name1;
            this.Name2 = group.Name2;
            this.Rem1 = group.Rem1;
            this.Rem2 = group.Rem2;
            this.OwnerNr = group.OwnerNr;
        }

        /// <summary>
        /// Runs a COUNT query on every read, joining Parts to Groups on Parts.GroupID, so the value
        /// is never cached; it relies on the instance's WTDP.
        /// </summary>
        public int AttachedPartsQuantity
        {
            get
            {
                string sql = String.Format("SELECT COUNT(Parts.ID) AS AttachedParts FROM Groups INNER JOIN Parts ON Parts.GroupID=Groups.ID WHERE Groups.ID={0}", this.ID);
                using (WTDataSet wtds = WTDP.OpenDataset(sql))
                { 
                    return wtds.GetFieldValueAsInt("AttachedParts");
                }
            }
        }

        public override string ToString()
        {
            return String.Format("{0}, Name1='{1}', Name2='{2}'", base.ToString(), Name1, Name2);
        }
        #endregion
    }
    #endregion

    #region Group
    /// <summary>
    /// Full Groups row, which can also be filled or overwritten from a catalog row through
    /// IUpdatableFromCat.
    /// </summary>
    [DBTable("Groups", KeyName = "ID")]
    public class Group : GroupBase, IUpdatableFromCat, IHasBLOBMember
    {
        #region Constants
        /// <summary>
        /// Feeds the static occupied-positions cache, with rows ordered by parent and then
        /// position.
        /// </summary>
        private const string all_groups_positions_query = "SELECT GroupID, Pos FROM Groups ORDER BY GroupID, Pos;";
        #endregion

        #region Events
        public event EventHandler GroupIDChanged;
        /// <summary>
        /// GroupIDChanged is raised only when the GroupID setter receives a different value, which
        /// also happens during FillDataFromWTDataSet and ReplaceDataFromCatalog.
        /// </summary>
        protected virtual void OnGroupIDChanged(EventArgs e)
        {
            if (GroupIDChanged != null)
            {
                GroupIDChanged(this, e);
            }
        }
        #endregion

        #region Fields
        private int? _GroupID;
        private int _Pos;
        private bool _Active;
        private bool _UpperGroup;
        #endregion

        #region Properties
        [DBFieldNullableLong]
        public int? GroupID
        {
            get { return _GroupID; }
            set
            {
                if (_GroupID != value)
                {
                    _GroupID = value;
                    OnGroupIDChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Integer view of GroupID in which 0 stands for null: reading a null gives 0, and writing
        /// 0 stores null, which raises GroupIDChanged if a parent was set.
        /// </summary>
        public int IntGroupID
        {
            get { return Convert.ToInt32(this.GroupID ?? 0); }
            set
            {
                if (value == 0)
                {
                    this.GroupID = null;
                }
                else
                {
                    this.GroupID = value;
                }
            }
        }

        /// <summary>
        /// Position within the parent group; GetAllAvailablePositions offers 1 to 100 for top-level
        /// groups and 1 to 10 for subgroups.
        /// </summary>
        [DBFieldInt(DefaultValue = 1, Copyable = false)]
        public int Pos
        {
            get { return _Pos; }
            set { _Pos = value; }
        }

        string _URL;
        [DBFieldString]
        public string URL
        {
            get { return _URL; }
            set { _URL = value; }
        }

        [DBFieldBool]
        public bool Active
        {
            get { return _Active; }
            set { _Active = value; }
        }

        [DBFieldBool]
        public bool UpperGroup
        {
            get { return _UpperGroup; }
            set { _UpperGroup = value; }
        }


        /// <summary>
        /// Raised on every assignment to Pic, even when the same array or null is assigned again,
        /// including while a row is being filled.
        /// </summary>
        public event EventHandler<ValueEventArgs<byte[]>> PicChanged;
        private byte[] _Pic;

        [DBFieldBLOB]
        public byte[] Pic
        {
            get
            {
                return _Pic;
            }

            set
            {
                _Pic = value;
                OnPicChanged(new ValueEventArgs<byte[]>(_Pic));
            }
        }

        private void OnPicChanged(ValueEventArgs<byte[]> e)
        {
            if (PicChanged != null)
            {
                PicChanged(this, e);
            }
        }
        #endregion

        #region Constructors

        public Group() : base() { }
        public Group(WTDataProvider _wtdp, int id) : base(_wtdp, id) { }
        #endregion

        #region Methods

        /// <summary>
        /// Pic is assigned before GroupID, so for one row PicChanged fires before any
        /// GroupIDChanged.
        /// </summary>
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            base.FillDataFromWTDataSet(dr);
            this.Pic = WTDataProvider.GetFieldValueAsByteArray(dr, "Pic");
            this.Pos = WTDataProvider.GetFieldValueAsInt(dr, "Pos");
            this.GroupID = WTDataProvider.GetFieldValueAsNullableInt(dr, "GroupID");
            this.Active = WTDataProvider.GetFieldValueAsBool(dr, "Active");
            this.UpperGroup = WTDataProvider.GetFieldValueAsBool(dr, "UpperGroup");
            this.URL = WTDataProvider.GetFieldValueAsString(dr, "URL");
        }

        /// <summary>
        /// Runs the base preparation, then SetKeyValue, then takes OName from the owner object,
        /// which must be set.
        /// </summary>
        public override void PrepareThisForCopy()
        {
            base.PrepareThisForCopy();
            this.SetKeyValue();
            this.OName = this.owner.OName;
        }

        /// <summary>
        /// A mutable pair, unlike the immutable KeyValuePair struct, so ReplaceCachedGroupPos can
        /// change Value in place inside the cached list.
        /// </summary>
        class KVPair<TKey, TValue>
        {
            public TKey Key;
            public TValue Value;
            public KVPair(TKey key, TValue value)
            {
                Key = key;
                Value = value;
            }
        }
        /// <summary>
        /// Static cache of (GroupID, Pos) pairs shared by all instances; a refresh replaces it as a
        /// whole, and only ReplaceCachedGroupPos edits single entries.
        /// </summary>
        private static volatile List<KVPair<int?, int>> OccupiedPositionsList;

        /// <summary>
        /// Updates the first cached pair that matches parent and old position; First throws
        /// InvalidOperationException when nothing matches, and the cache must already have been
        /// loaded by GetAllAvailablePositions.
        /// </summary>
        public static void ReplaceCachedGroupPos(int? GroupID, int oldPos, int newPos)
        {
            OccupiedPositionsList.First(kv => kv.Key == GroupID && kv.Value == oldPos).Value = newPos;
        }

        /// <summary>
        /// Passes the group's own Pos so that its current slot is still offered as available.
        /// </summary>
        public List<TypeWrapper<int>> GetAvailablePositions(bool refreshFromDB = false)
        {
           return GetAllAvailablePositions(this.GroupID, refreshFromDB, this.Pos);
        }

        /// <summary>
        /// Loads the cache on first use or when refreshFromDB is set. It collects the positions
        /// held under the same parent, where a null groupID matches top-level rows, and drops pos
        /// from them: Range(pos, 1) yields only pos, while Range(1, 0) yields nothing when pos is
        /// null. Example: parent 5 holds 2, 3 and 7 and pos is 3, so the others hold {2, 7} and the
        /// result is 1, 3, 4, 5, 6, 8, 9, 10.
        /// </summary>
        public static List<TypeWrapper<int>> GetAllAvailablePositions(int? groupID = null, bool refreshFromDB = false, int? pos = null)
        {
            if (refreshFromDB || OccupiedPositionsList == null)
            {
                var data = WTDataProvider.GetDefaultInstance().OpenDataTable(all_groups_positions_query).AsEnumerable();
                // Pos is read as Int16, so Field<short> throws if the column holds another type;
                // GroupID is read as nullable to allow top-level rows.
                OccupiedPositionsList = data.Select(dr => new KVPair<int?, int>(dr.Field<int?>("GroupID"), dr.Field<Int16>("Pos"))).ToList();
            }

            var occupiedPositions = from kv in OccupiedPositionsList where kv.Key == groupID select kv.Value into value select value;
            var occupiedByOthers = (occupiedPositions.Except(Enumerable.Range(pos ?? 1, pos==null ? 0 : 1))).OrderBy(e => e);

            // Candidates are 1 to 100 for top-level groups and 1 to 10 under a parent; cached
            // positions above those limits do not appear in the result.
            return TypeWrapper<int>.WrapList((from e in Enumerable.Range(1, groupID == null ? 100 : 10) where !occupiedByOthers.Contains(e) select e).ToList());
        }

        /// <summary>
        /// Checks that no two top-level groups have the same Pos value
        /// </summary>
        /// <returns>true if all are OK, false if any are duplicated</returns>
        public static bool IsPosIntegrityOK(WTDataProvider wtdp)
        {
            // GROUP BY Pos with HAVING yields one row for each Pos used by more than one top-level
            // group, so an empty result means there are no duplicates.
            const string query = "SELECT COUNT(Pos) FROM Groups WHERE (GroupID Is NULL) GROUP BY Pos HAVING COUNT(Pos) > 1;";
            using (WTDataSet wtds = wtdp.OpenDataset(query))
            {
                return wtds.IsEmpty();
            }
        }

        /// <summary>
        /// Highest Pos over the whole table, whatever the parent.
        /// </summary>
        public static int GetMaxPos(WTDataProvider WTDP)
        {
            string sql = "SELECT Max(Pos) AS MaxPos FROM Groups;";
            using (WTDataSet wtds = WTDP.OpenDataset(sql))
            {
                return wtds.GetFieldValueAsInt("MaxPos");
            }
        }

        /// <summary>
        /// The same maximum, restricted to one parent, or to top-level groups when subtreeID is
        /// null.
        /// </summary>
        public static int GetMaxPosForSubtree(WTDataProvider WTDP, int? subtreeID)
        {
            string sql = "SELECT Max(Pos) AS MaxPos FROM Groups WHERE " + ListQueryFilter(subtreeID) + ";";
            using (WTDataSet wtds = WTDP.OpenDataset(sql))
            {
                return wtds.GetFieldValueAsInt("MaxPos");
            }
        }

        /// <summary>
        /// Example: 7 gives "GroupID = 7" and null gives "GroupID IS NULL", since in SQL a
        /// comparison with NULL using = matches no rows.
        /// </summary>
        public static string ListQueryFilter(int? subtreeID)
        {
            return subtreeID != null ? String.Format("GroupID = {0}", subtreeID) : "GroupID IS NULL";
        }

        /// <summary>
        /// Factory for catalog updates: a new Group bound to the given provider and key.
        /// </summary>
        public WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
        {
            return new Group(wtdp, keyvalue);
        }

        /// <summary>
        /// Catalog rows are read exactly like database rows.
        /// </summary>
        public void FillDataFromCatalog(DataRow dr)
        {
            this.FillDataFromWTDataSet(dr);
        }

        /// <summary>
        /// Overwrites the catalog columns but leaves ID and OwnerNr untouched; GroupID is set
        /// before Pos because a missing Pos is computed from the maximum of the new subtree.
        /// </summary>
        public void ReplaceDataFromCatalog(DataRow dr)
        { 
            this.Name1 = WTDataProvider.GetFieldValueAsString(dr, "Name1");
            this.Name2 = WTDataProvider.GetFieldValueAsString(dr, "Name2");
            this.Rem1 = WTDataProvider.GetFieldValueAsString(dr, "Rem1");
            this.Rem2 = WTDataProvider.GetFieldValueAsString(dr, "Rem2");
            this.GroupID = WTDataProvider.GetFieldValueAsNullableInt(dr, "GroupID");
            this.Active = WTDataProvider.GetFieldValueAsBool(dr, "Active");
            this.Pic = WTDataProvider.GetFieldValueAsByteArray(dr, "Pic");
            this.UpperGroup = WTDataProvider.GetFieldValueAsBool(dr, "UpperGroup");
            // A null Pos in the catalog row keeps a non-zero position; a zero position is given
            // the slot after the highest position already used in the same subtree.
            if (dr["Pos"] == DBNull.Value) {
                if (this.Pos == 0) {
                    this.Pos = Group.GetMaxPosForSubtree(this.WTDP, this.GroupID) + 1;
                }
            }
            else {
                this.Pos = WTDataProvider.GetFieldValueAsInt(dr, "Pos");
            }
            this.URL = WTDataProvider.GetFieldValueAsString(dr, "URL");
        }

        public override string ToString()
        {
            return String.Format("{0}, Pos={1}", base.ToString(), Pos);
        }

        #endregion
    }
    #endregion

    #region ListableGroup
    /// <summary>
    /// List row for AllGroups: GroupBase plus the flags and the owner's description, which has no
    /// DB field attribute and is filled from the query's OwnerDescription alias or from the owner
    /// object.
    /// </summary>
    public class ListableGroup : GroupBase
    {
        #region Fields
        private string _OwnerDescription;
        private bool _Active;
        private bool _UpperGroup;
        #endregion

        #region Properties
        public string OwnerDescription
        {
            get { return _OwnerDescription; }
            set { _OwnerDescription = value; }
        }

        [DBFieldBool]
        public bool Active
        {
            get { return _Active; }
            set { _Active = value; }
        }

        [DBFieldBool]
        public bool UpperGroup
        {
            get { return _UpperGroup; }
            set { _UpperGroup = value; }
        }

        #endregion

        #region Constructors

        public ListableGroup() : base() { }
        public ListableGroup(WTDataProvider _wtdp, int id) : base(_wtdp, id) { }
        #endregion

        #region Methods
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            base.FillDataFromWTDataSet(dr);
            this.Active = WTDataProvider.GetFieldValueAsBool(dr, "Active");
            this.UpperGroup = WTDataProvider.GetFieldValueAsBool(dr, "UpperGroup");
            this.OwnerDescription = WTDataProvider.GetFieldValueAsString(dr, "OwnerDescription");
        }

        /// <summary>
        /// The base copy runs first, and the description is taken from group.owner, which must be
        /// loaded.
        /// </summary>
        public override void FillDataFromGroup(Group group)
        {
            base.FillDataFromGroup(group);
            this.Active = group.Active;
            this.UpperGroup = group.UpperGroup;
            this.OwnerDescription = group.owner.Description;
        }

        #endregion
    }
    #endregion

    #region AllGroups
    /// <summary>
    /// Lists all groups with their owner's description; the inner join leaves out groups whose
    /// OwnerNr matches no Owner row, and rows are sorted by Name1 and then Name2.
    /// </summary>
    public class AllGroups : WTDataBoundList<ListableGroup>
    {
        #region Constructors
        public AllGroups(WTDataProvider wtdp) : base(wtdp) { }
        #endregion

        #region Methods
        protected override string GetQuery()
        {
            return "SELECT Groups.ID, Groups.Nr As Nr, Groups.Name1, Groups.Name2, Owner.Description AS OwnerDescription, Groups.Rem1, Groups.Rem2, Groups.Active, Groups.UpperGroup, Groups.OwnerNr, Owner.OName AS OName FROM Owner INNER JOIN Groups ON Owner.Nr = Groups.OwnerNr ORDER BY Name1, Name2;";
        }

        /// <summary>
        /// Linear search over the loaded items; returns the first one with the ID, or null.
        /// </summary>
        public ListableGroup GetItemByID(int id)
        {
            foreach (ListableGroup item in this)
            {
                if (item.ID == id)
                {
                    return item;
                }
            }
            return null;
        }
        #endregion
    }
    #endregion

    #region UpperGroups
    /// <summary>
    /// Top-level groups only, in Pos order, with an empty OName column supplied for each row.
    /// </summary>
    public class UpperGroups : WTDataBoundList<Group>
    {
        #region Constructors
        public UpperGroups(WTDataProvider wtdp) : base(wtdp) { }
        #endregion

        #region Methods
        protected override string GetQuery()
        {
            return "SELECT Groups.*, '' AS OName FROM Groups WHERE GroupID IS NULL ORDER BY Pos;";
        }
        #endregion
    }
    #endregion

    #region OwnerGroups
    /// <summary>
    /// GroupBase rows of one owner that have UpperGroup set; ParentId holds the owner number passed
    /// to the constructor.
    /// </summary>
    public class OwnerGroups : WTDataBoundList<GroupBase>
    {
        #region Fields
        private int _parentID;
        #endregion

        #region Properties
        public int ParentId
        {
            get { return _parentID; }
            set { _parentID = value; }
        }
        #endregion

        #region Constructors
        public OwnerGroups(WTDataProvider wtdp, int ownerNr) : base(wtdp)
        {
            this.ParentId = ownerNr;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The table name is taken from a new GroupBase instance, and the owner number is formatted
        /// straight into the WHERE clause.
        /// </summary>
        protected override string GetQuery()
        {
            return String.Format("SELECT ID, Nr, Name1, Name2, Rem1, Rem2, OwnerNr, '' AS OName FROM {0} " +
                                                        " WHERE ((OwnerNr={1}) And (UpperGroup<>0))" +
                                                        " ORDER BY Name1, Name2;"
                                                        , (new GroupBase()).TableName 
                                                        , ParentId
                                                        );
        }

        /// <summary>
        /// Replaces ParentId before loading so the query uses the new owner; the blank item is
        /// appended after the rows, so it comes last.
        /// </summary>
        public void Load(int parentId)
        {
            ParentId = parentId;
            Load();
            Add(GetItemInstance());   // an empty item
        }
        #endregion
    }
    #endregion

    #region PageOfGroups
    /// <summary>
    /// A ten-position slice of the groups under one parent, selected by page number.
    /// </summary>
    public class PageOfGroups : WTDataBoundList<Group>
    {
        #region Fields
        private int? _groupId;
        private int _Page;
        #endregion

        #region Properties
        public int? GroupId
        {
            get { return _groupId; }
            set { _groupId = value; }
        }

        public virtual int Page
        {
            get { return _Page; }
            set { _Page = value; }
        }
        #endregion

        #region Constructors
        public PageOfGroups(WTDataProvider wtdp, int? groupID, int pageNr) : base(wtdp)
        {
            this.Page = pageNr;
            this.GroupId = groupID;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Page is zero-based: page 0 covers Pos 1 to 10 and page 2 covers 21 to 30. TOP 10 caps
        /// the rows even when several groups share a position, and the ORDER BY settles ties by
        /// Name1, Name2 and ID.
        /// </summary>
        protected override string GetQuery()
        {
            return String.Format("SELECT TOP 10 Groups.*, '' AS OName FROM {0} " +
                                                                   "WHERE ((Pos BETWEEN {1} AND {2}) AND ({3})) " +
                                                                   "ORDER BY Pos, Name1, Name2, ID;"
                                                                    , (new Group()).TableName.ToString()
                                                                    , //primerPos: 
                                                                    this.Page * 10 + 1
                                                                    , //ultimoPos: 
                                                                    this.Page * 10 + 10
                                                                    , //subtrees: 
                                                                    QueryFilter()
                                 );
        }

        /// <summary>
        /// Virtual so that a subclass can change the parent condition used in the WHERE clause.
        /// </summary>
        public virtual string QueryFilter()
        {
            return Group.ListQueryFilter(GroupId);
        }

        /// <summary>
        /// Sets the parent before loading; the page number set in the constructor is kept.
        /// </summary>
        public void Load(int groupId)
        {
            GroupId = groupId;
            Load();
        }


        /// <summary>
        /// Returns the first loaded group at the position, or null; GetAllGroupsByPos returns every
        /// match when positions are shared.
        /// </summary>
        public Group GetGroupByPos(int pos)
        {
            foreach (Group item in this)
            {
                if (item.Pos == pos)
                {
                    return item;
                }
            }
            return null;
        }

        public List<Group> GetAllGroupsByPos(int pos)
        {
            var list = new List<Group>();
            foreach (Group item in this)
            {
                if (item.Pos == pos)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Bounds are inclusive, items keep their load order, and the loop stops after quantity
        /// matches. With a quantity of 0 the counter check never matches, so every group in range
        /// is returned; a negative quantity makes the List constructor throw.
        /// </summary>
        public List<Group> GetInterval(int startPos, int endPos, int quantity)
        {
            var list = new List<Group>(quantity);
            int i = 0;
            foreach (Group item in this)
            {
                if (item.Pos <= endPos && item.Pos >= startPos)
                {
                    list.Add(item);
                    if (++i == quantity) break;
                }
            }
            return list;
        }
        #endregion
    }
    #endregion
}
