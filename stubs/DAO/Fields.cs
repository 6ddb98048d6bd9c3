// Stand-in for DAO.Fields and DAO.Field of the DAO COM interop: the columns of the current row of a Recordset.
namespace DAO
{
	public class Fields
	{
		private readonly Recordset rs;

		internal Fields(Recordset rs) { this.rs = rs; }

		/// <summary>By column name, or "Table.Column" as Jet names a column that two tables of a join share.</summary>
		public Field this[string Name] => new Field(rs, rs.IndexOf(Name));
	}

	public class Field
	{
		private readonly Recordset rs;
		private readonly int index;

		internal Field(Recordset rs, int index) { this.rs = rs; this.index = index; }

		public object Value
		{
			get => rs.GetValue(index);
			set => rs.SetValue(index, value);
		}
	}
}
