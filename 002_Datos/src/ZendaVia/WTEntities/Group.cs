using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	/// <summary>
	/// Maps the same Groups table as GroupBase and Group but carries only the key and the parent
	/// link.
	/// </summary>
	[DBTable("Groups", KeyName = "ID")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class GroupMin : WTDataBoundWithNumNoAutoKey
	{

		#region DBFields' Accessors

		int _ID;
		/// <summary>
		/// Non editable from the program fields.
		/// </summary>
		[DBFieldInt(Selectable = false)]
		public int ID
		{
			get { return _ID; }
			set { _ID = value; }
		}

		/// <summary>
		/// A null GroupID marks a top-level group; ListQueryFilter turns it into "GroupID IS NULL".
		/// </summary>
		int? _GroupID;
		[DBFieldNullableLong]
		public int? GroupID
		{
			get { return _GroupID; }
			set { _GroupID = value; }
		}
		#endregion
		public GroupMin() : base() {}

		public GroupMin(WTDataProvider _wtdp, int id)
			: base(_wtdp)
		{
			this.ID = id;
		}

		/// <summary>
		/// Returns a string representation of this object
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} instance: ID={1}, GroupID={2}",
				this.GetType().Name,
				this.ID,
				this.GroupID
				);
		}
	}

	[DBTable("Groups", KeyName = "ID")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class GroupBase : FKOwner
	{
		#region DBFields' Accessors

		[DBFieldString]
		public string Name1
		{
			get;
			set;
		}

		/// <summary>
		/// Name is stored in Name1, so code that goes through the base Name reads and writes that
		/// column.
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

		string _Name2;
		[DBFieldString]
		public string Name2
		{
			get { return _Name2; }
			set { _Name2 = value; }
		}

		string _Rem1;
		[DBFieldString]
		public string Rem1
		{
			get { return _Rem1; }
			set { _Rem1 = value; }
		}

		string _Rem2;
		[DBFieldString]
		public string Rem2
		{
			get { return _Rem2; }
			set { _Rem2 = value; }
		}

		#endregion

		private string Pfx(string s)
		{
			// Null and empty parts both give no text, so a missing part leaves no stray " - "
			// separator.
			return (s == null || s == "") ? "" : " - " + s;
		}

		public string Descr
		{
			get
			{
				// Example: Name1 "Bolts", Name2 null, Rem1 "M8", Rem2 "" gives "Bolts - M8". A
				// null Name1 concatenates as empty, so the result then starts with " - ".
				return Name1 + Pfx(Name2) + Pfx(Rem1) + Pfx(Rem2);
			}
		}

		/// <summary>
		/// Returns the amount of parts that are assigned to this group.
		/// </summary>
		public int AttachedPartsQuantity
		{
			get
			{
				// COUNT over the inner join returns one row with 0 for a group that has no parts.
				using (WTDataSet ds = WTDP.OpenDataset(
					"SELECT COUNT(Parts.ID) AS AttachedParts " + 
					"FROM Groups INNER JOIN Parts ON Parts.GroupID=Groups.ID " +
					"WHERE Groups.ID={0}", ID))
				{
					return ds.GetFieldValueAsInt("AttachedParts");
				}
			}
		}

		public GroupBase()
			: base()
		{
		}

		public GroupBase(WTDataProvider _wtdp, int id)
			: base(_wtdp, id)
		{
		}

		/// <summary>
		/// Fills the data fields of this instance from a <see cref="DataRow"/>.
		/// </summary>
		/// <param name="dr"></param>
		public override void FillDataFromWTDataSet(DataRow dr)
		{
			base.FillDataFromWTDataSet(dr);
			Name1 = WTDataProvider.GetFieldValueAsString(dr, "Name1");
			Name2 = WTDataProvider.GetFieldValueAsString(dr, "Name2");
			Rem1 = WTDataProvider.GetFieldValueAsString(dr, "Rem1");
			Rem2 = WTDataProvider.GetFieldValueAsString(dr, "Rem2");
		}

		/// <summary>
		/// Copies data fields from another group instance.
		/// </summary>
		/// <param name="group"></param>
		public virtual void FillDataFromGroup(Group group)
		{
			// Only the GroupBase columns, ID and OwnerNr are copied; Pos, GroupID, Pic and the
			// other Group fields keep their values.
			this.ID = group.ID;
			this.Name1 = group.Name1;
			this.Name2 = group.Name2;
			this.Rem1 = group.Rem1;
			this.Rem2 = group. Rem2;
			this.OwnerNr = group.OwnerNr;
		}

		/// <summary>
		/// Returns a string representation of this object
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}, Name1='{1}', Name2='{2}'", base.ToString(), Name1, Name2);
		}
	}

	[DBTable("Groups", KeyName = "ID")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class Group : GroupBase, IUpdatableFromCat, IHasBLOBMember
	{

		#region DPFields' Accessors

		/// <summary>
		/// Disparado cuando el valor de GroupID es cambiado.
		/// </summary>
		public event EventHandler GroupIDChanged;

		/// <summary>
		/// Group declares its own GroupID because it derives from GroupBase, not GroupMin; both map
		/// the same column.
		/// </summary>
		int? _GroupID;
		[DBFieldNullableLong]
		public int? GroupID
		{
			get { return _GroupID; }
			set
			{
				// The lifted comparison treats two nulls as equal, so setting null over null
				// raises no event.
				if (_GroupID != value)
				{
					_GroupID = value;
					OnGroupIDChanged(new EventArgs());
				}
			}
		}

		/// <summary>
		/// Disparado cuando el valor de la propiedad GroupID cambia.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnGroupIDChanged(EventArgs e)
		{
			if (GroupIDChanged != null)
			{
				GroupIDChanged(this, e);
			}
		}

		/// <summary>
		/// Gets or sets the value of GroupID as an integer value, instead of the <see cref="Nullable{Int32}"/> value.
		/// </summary>
		public int IntGroupID
		{
			// A null GroupID reads as 0.
			get { return Convert.ToInt32((GroupID == null) ? 0 : GroupID); }
			// 0 is stored as null, so 0 means "no parent" here and a parent with ID 0 cannot be
			// set through this property.
			set { if (value == 0) { GroupID = null; } else {GroupID = value; }}
		}

		int _Pos;
		[DBFieldInt(Copyable=false, DefaultValue=1)]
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

		bool _Active;
		[DBFieldBool]
		public bool Active
		{
			get { return _Active; }
			set { _Active = value; }
		}

		bool _UpperGroup;
		[DBFieldBool]
		public bool UpperGroup
		{
			get { return _UpperGroup; }
			set { _UpperGroup = value; }
		}

		/// <summary>
		/// Disparado cuando el valor de Pic es cambiado.
		/// </summary>
		public event EventHandler<ValueEventArgs<byte[]>> PicChanged;

		byte[] _Pic = null;
		[DBFieldBLOB]
		public byte[] Pic
		{
			get { return _Pic; }
			set
			{
				// Unlike GroupID, the event fires on every assignment, even with the same array or
				// null.
				_Pic = value;
				OnPicChanged(new ValueEventArgs<byte[]>(_Pic));
			}
		}

		/// <summary>
		/// Disparado cuando el valor de una propiedad Pic es cambiado.
		/// </summary>
		/// <param name="e"></param>
		private void OnPicChanged(ValueEventArgs<byte[]> e)
		{
			if (PicChanged != null)
			{
				PicChanged(this, e);
			}
		}

		#endregion

		public Group()
			: base()
		{
		}

		public Group(WTDataProvider _wtdp, int id)
			: base(_wtdp, id)
		{
		}

		/// <summary>
		/// Fills the data fields of this instance from a <see cref="DataRow"/>.
		/// </summary>
		/// <param name="dr"></param>
		public override void FillDataFromWTDataSet(DataRow dr)
		{
			base.FillDataFromWTDataSet(dr);
			// These go through the setters, so PicChanged always fires during a fill and
			// GroupIDChanged fires when the parent differs; handlers attached beforehand see both.
			Pic = WTDataProvider.GetFieldValueAsByteArray(dr, "Pic");
			Pos = WTDataProvider.GetFieldValueAsInt(dr, "Pos");
			GroupID = WTDataProvider.GetFieldValueAsNullableInt(dr, "GroupID");
			Active = WTDataProvider.GetFieldValueAsBool(dr, "Active");
			UpperGroup = WTDataProvider.GetFieldValueAsBool(dr, "UpperGroup");
			URL = WTDataProvider.GetFieldValueAsString(dr, "URL");
		}

		public override void PrepareThisForCopy()
		{
			base.PrepareThisForCopy();
			SetKeyValue();
			OName = owner.OName;
		}

		/// <summary>
		/// Returns the list of available positions in a subtree. This list does not
		/// contain the positions already taken, but does contain the current position of <see cref="Pos"/>.
		/// If <see cref="GroupID"/> is null, then the list ranges from 1 to 100, by the
		/// 1st-level subtrees to which the user can write. Otherwise, the list
		/// ranges from 1 to 10, of the descendant subtrees of <see cref="GroupID"/>.
		/// </summary>
		/// <returns></returns>
		public List<IntWrapper> GetAvailablePositions()
		{
			string query;
			int dimList;

			// First check if this.GroupID is null. In this case, get 1st. level free positions;
			// otherwise, get 2nd level free positions.
			if (this.GroupID == null)
			{
				// DESC order matters: positions are removed by index, and going from the highest
				// down keeps the indices of the lower ones valid. DISTINCT stops a shared position
				// from removing a second entry.
				query = "SELECT DISTINCT Pos FROM Groups WHERE (Groups.GroupID Is NULL) ORDER BY Pos DESC;";
				dimList = 100;
			}
			else
			{
				query = string.Format(
					"SELECT DISTINCT Pos FROM Groups WHERE (Groups.GroupID = {0}) ORDER BY Pos DESC", this.GroupID);
				dimList = 10;
			}

			// Create a list with all elements.
			List<IntWrapper> possibleValues = new List<IntWrapper>(dimList);

			// Fill the list with all positions.
			for (int i = 0; i < dimList; ++i)
			{
				possibleValues.Add(new IntWrapper(i + 1));
			}

			// Example with dimList 10 and taken positions 7 and 3: indices 6 then 2 are removed,
			// leaving 1,2,4,5,6,8,9,10; with Pos 3 added back and sorted the result is
			// 1,2,3,4,5,6,8,9,10.
			using (WTDataSet ds = WTDP.OpenDataset(query))
			{
				// Remove any positions already taken.
				foreach (DataRow dr in ds.GetDefaultTable().Rows)
				{
					// Positions outside 1..dimList are skipped so RemoveAt cannot go out of range.
					if (dimList >= WTDataProvider.GetFieldValueAsInt(dr, "Pos") &&
						WTDataProvider.GetFieldValueAsInt(dr, "Pos") >  0)
					{
						possibleValues.RemoveAt(WTDataProvider.GetFieldValueAsInt(dr, "Pos") - 1);
					}

				}
			}

			// Add elements to let it chose the current pos.
			possibleValues.Add(new IntWrapper(this.Pos));
			// List.Sort needs IntWrapper to be comparable and throws InvalidOperationException
			// otherwise.
			possibleValues.Sort();

			return possibleValues;
		}

		/// <summary>
		/// Tells whether the groups of level 1 has a correct Pos value; that is, if no two groups of level 1 have the
		/// same value in Pos field.
		/// </summary>
		/// <returns></returns>
		public static bool IsPosIntegrityOK(WTDataProvider wtdp)
		{
			// Rows come back only for a Pos shared by two or more top-level groups, so an empty
			// result means all positions are distinct. COUNT(Pos) skips NULLs, so several groups
			// with a NULL Pos are not reported.
			using (WTDataSet ds = wtdp.OpenDataset(
				"SELECT COUNT(Pos) FROM Groups WHERE (GroupID Is NULL) GROUP BY Pos HAVING COUNT(Pos) > 1;"))
			{
				return ds.IsEmpty();
			}
		}

		/// <summary>
		/// Dada una instancia de WTDataProvider, retrona la máxima posición que tiene
		/// asignada un grupo.
		/// </summary>
		/// <param name="WTDP"></param>
		/// <returns></returns>
		public static int GetMaxPos(WTDataProvider WTDP)
		{
			// Covers groups on every level, not one subtree. With no groups MAX yields a single
			// NULL row.
			using (WTDataSet ds = WTDP.OpenDataset(
				"SELECT Max(Pos) AS MaxPos FROM Groups;"))
			{
				return ds.GetFieldValueAsInt("MaxPos");
			}
		}

		/// <summary>
		/// Retorna la máxima posición que tiene asignada un grupo que es descendiente
		/// del subtree especificado.
		/// </summary>
		/// <param name="WTDP"></param>
		/// <returns></returns>
		public static int GetMaxPosForSubtree(WTDataProvider WTDP, int? subtreeID)
		{
			using (WTDataSet ds = WTDP.OpenDataset(
				"SELECT Max(Pos) AS MaxPos FROM Groups WHERE " + ListQueryFilter(subtreeID) + ";"))
			{
				return ds.GetFieldValueAsInt("MaxPos");
			}
		}

		/// <summary>
		/// Retorna los miembros Groups de PageOfGroups o ListableGroup.
		/// Recibe el identificador del grupo a listar, el cual es especificado por el parámetro <paramref name="subtreeID"/>.
		/// Si <paramref name="subtreeID"/> es null, entonces se habrá devuelto desde el servidor todos los grupos
		/// de nivel 0 (los de nivel más alto; esto es, la primera generación).
		/// </summary>
		/// <param name="subtreeID"></param>
		/// <returns></returns>
		public static string ListQueryFilter(int? subtreeID)
		{
			// NULL has to be tested with IS NULL, since "GroupID = NULL" matches no row in SQL.
			return
				(subtreeID == null) ?
				"GroupID IS NULL" :
				string.Format("GroupID = {0}", subtreeID);
		}

		#region IUpdatableFromCat Members

		/// <summary>
		/// Gets a new instance of <see cref="Group"/>.
		/// </summary>
		/// <param name="wtdp"></param>
		/// <param name="keyvalue"></param>
		/// <returns></returns>
		public WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
		{
			return new Group(wtdp, keyvalue);
		}

		/// <summary>
		/// Copies all data fields from an instance of <see cref="DataRow"/> that represents
		/// an instance of Groups entity.
		/// </summary>
		/// <param name="dr"></param>
		public void FillDataFromCatalog(DataRow dr)
		{
			FillDataFromWTDataSet(dr);
		}

		/// <summary>
		/// Copies or replaces all the data of this instance from an instance of <see cref="DataRow"/>.
		/// </summary>
		/// <param name="dr"></param>
		public void ReplaceDataFromCatalog(DataRow dr)
		{
			Name1 = WTDataProvider.GetFieldValueAsString(dr, "Name1");
			Name2 = WTDataProvider.GetFieldValueAsString(dr, "Name2");
			Rem1 = WTDataProvider.GetFieldValueAsString(dr, "Rem1");
			Rem2 = WTDataProvider.GetFieldValueAsString(dr, "Rem2");
			GroupID = WTDataProvider.GetFieldValueAsNullableInt(dr, "GroupID");
			Active = WTDataProvider.GetFieldValueAsBool(dr, "Active");
			Pic = WTDataProvider.GetFieldValueAsByteArray(dr, "Pic");
			UpperGroup = WTDataProvider.GetFieldValueAsBool(dr, "UpperGroup");
			// GroupID is assigned above before this, so the maximum is taken within the new
			// parent's subtree. When the row has no Pos, a current Pos of 0 is set past that
			// maximum and any other current Pos is kept as is.
			if (dr["Pos"] == System.DBNull.Value)
			{
				if (this.Pos == 0)
				Pos = GetMaxPosForSubtree(WTDP, GroupID) + 1;
			}
			else
			{
				this.Pos = WTDataProvider.GetFieldValueAsInt(dr, "Pos");
			}
			URL = WTDataProvider.GetFieldValueAsString(dr, "URL");
		}

		#endregion
	}

	/// <summary>
	/// Represents a ListableGroup record.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ListableGroup : GroupBase
	{

		#region DBFields' Accessors

		/// <summary>
		/// Not marked as a DB field; it is read from an OwnerDescription column that the list query
		/// must supply.
		/// </summary>
		string _OwnerDescription;
		public string OwnerDescription
		{
			get { return _OwnerDescription; }
			set { _OwnerDescription = value; }
		}

		bool _Active;
		[DBFieldBool]
		public bool Active
		{
			get { return _Active; }
			set { _Active = value; }
		}

		bool _UpperGroup;
		[DBFieldBool]
		public bool UpperGroup
		{
			get { return _UpperGroup; }
			set { _UpperGroup = value; }
		}

		#endregion

		public ListableGroup()
			: base()
		{
		}

		public ListableGroup(WTDataProvider _wtdp, int id)
			: base(_wtdp, id)
		{
		}

		/// <summary>
		/// Instruction block for children classes.
		/// </summary>
		/// <param name="dr"></param>
		public override void FillDataFromWTDataSet(DataRow dr)
		{
			base.FillDataFromWTDataSet(dr);

			Active = WTDataProvider.GetFieldValueAsBool(dr, "Active");
			UpperGroup = WTDataProvider.GetFieldValueAsBool(dr, "UpperGroup");

			OwnerDescription = WTDataProvider.GetFieldValueAsString(dr, "OwnerDescription");
		}

		public override void FillDataFromGroup(Group group)
		{
			base.FillDataFromGroup(group);
			Active = group.Active;
			UpperGroup = group.UpperGroup;
			// Needs group.owner to be set; a null owner throws NullReferenceException here.
			OwnerDescription = group.owner.Description;
		}

	}

	/// <summary>
	/// For listing the owner Groups
	/// </summary>
	/// <remarks>
	/// <para>For changing screen of root groups.</para>
	/// </remarks>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class OwnerGroups : WTDataBoundList<GroupBase>
	{
		int _parentID;
		public int ParentId
		{
			get { return _parentID; }
			set { _parentID = value; }
		}

		public OwnerGroups(WTDataProvider wtdp, int ownerNr)
			: base(wtdp)
		{
			ParentId = ownerNr;
		}

		protected override string GetQuery()
		{
			GroupBase gb = new GroupBase();
			// Only groups flagged UpperGroup under the given owner are listed; OName is returned
			// empty.
			return string.Format(
				"SELECT ID, Nr, Name1, Name2, Rem1, Rem2, OwnerNr, '' AS OName " +
				"FROM {0} " +
				" WHERE ((OwnerNr={1}) And (UpperGroup=True)) " +
				"ORDER BY Name1, Name2;",
				gb.TableName, ParentId);
		}

		public void Load(int parentId)
		{
			ParentId = parentId;
			this.Load();

			// One more item from GetItemInstance is appended after the loaded rows, so it always
			// comes last.
			this.Add(GetItemInstance());
		}
	}

	/// <summary>
	/// For listing groups by page.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class PageOfGroups : WTDataBoundList<Group>
	{
		int? _groupId;
		public int? GroupId
		{
			get { return _groupId; }
			set { _groupId = value; }
		}

		int _Page;
		/// <summary>
		/// Tells which group of 10 items should be shown.
		/// </summary>
		/// <remarks>
		/// <para>Pages are taken from 0 to 99. Some <see cref="Group"/> entities must be
		/// created on tables, since _Page 0 is shown when starting the program on 1st. level 
		/// when there are no groups created by user.</para>
		/// </remarks>
		public virtual int Page
		{
			get { return _Page; }
			set { _Page = value; }
		}

		public PageOfGroups(WTDataProvider wtdp, int? groupID, int pageNr) : 
			base(wtdp) 
		{
			// The constructor does not load; call Load to run the query.
			Page = pageNr;
			GroupId = groupID;
		}
		
		protected override string GetQuery()
		{
			// Page n covers Pos n*10+1 to n*10+10, e.g. page 2 gives 21..30. With duplicate
			// positions more than ten rows can match and the rest are cut off; ID at the end of
			// ORDER BY makes the cut stable.
			return string.Format(
				"SELECT TOP 10 Groups.*, '' AS OName FROM {0} " +
				"WHERE ((Pos BETWEEN {1} AND {2}) AND ({3})) ORDER BY Pos, Name1, Name2, ID;",
				new Group().TableName, Page * 10 + 1, Page * 10 + 10, QueryFilter());
		}

		public virtual string QueryFilter()
		{
			return Group.ListQueryFilter(GroupId);
		}

		public void Load(int groupId)
		{
			// This overload cannot list top-level groups; for those set GroupId to null and call
			// Load().
			GroupId = groupId;
			Load();
		}

		/// <summary>
		/// Returns the first group whose Pos is equal to <paramref name="pos"/>.
		/// If no group is found, returns null.
		/// </summary>
		/// <param name="pos"></param>
		/// <returns></returns>
		public Group GetGroupByPos(int pos)
		{
			// The first match follows the query order of Pos, Name1, Name2, ID.
			foreach (Group g in this)
			{
				if (g.Pos == pos)
				{
					return g;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a <see cref="List{Group}"/> that contains all groups whose Pos is equal to <paramref name="pos"/>.
		/// The returning list might be empty, but not null.
		/// </summary>
		/// <param name="pos"></param>
		/// <returns></returns>
		public List<Group> GetAllGroupsByPos(int pos)
		{
			List<Group> gl = new List<Group>();

			foreach (Group g in this)
			{
				if (g.Pos == pos)
				{
					gl.Add(g);
				}
			}
			return gl;
		}

		/// <summary>
		/// Returns a list of groups whose positions are within the range [<paramref name="startPos"/>, <paramref name="endPos"/>].
		/// </summary>
		/// <param name="startPos"></param>
		/// <param name="endPos"></param>
		/// <param name="quantity"></param>
		/// <returns></returns>
		public List<Group> GetInterval(int startPos, int endPos, int quantity)
		{
			// A negative quantity throws ArgumentOutOfRangeException here. With 0, ++i never
			// equals it, so every group in range is returned.
			List<Group> gl = new List<Group>(quantity);
			int i = 0;

			foreach (Group g in this)
			{
				// Both bounds are inclusive; if startPos exceeds endPos nothing matches.
				if (g.Pos <= endPos && g.Pos >= startPos)
				{
					gl.Add(g);
					if (++i == quantity)
					{
						break;
					}

				}
			}
			return gl;
		}

	}
}
