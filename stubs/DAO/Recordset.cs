// Stand-in for DAO.Recordset of the DAO COM interop: the rows of a query on a SQLite file (Mono.Data.Sqlite).
// Edit/AddNew/Update write back to the one table the query reads from. Only the members the code calls.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace DAO
{
	public class Recordset
	{
		private readonly SqliteConnection conn;
		private readonly string sql;
		private readonly List<object[]> rows = new List<object[]>();
		private string[] names, tables, baseNames;
		private int cur;
		private object[] buffer; // the row being edited or added, null otherwise
		private bool adding;

		internal Recordset(SqliteConnection conn, string sql)
		{
			this.conn = conn;
			// Jet's Table!Column is Table.Column in SQLite
			this.sql = Regex.Replace(sql, @"(\w)!(\w)", "$1.$2").Trim().TrimEnd(';');
			Fields = new Fields(this);
			Requery();
		}

		public Fields Fields { get; }

		public bool EOF => cur >= rows.Count;

		public bool BOF => rows.Count == 0;

		/// <summary>Runs the query again and stands on its first row.</summary>
		public void Requery()
		{
			rows.Clear();
			cur = 0;
			buffer = null;
			using (var cmd = new SqliteCommand(sql, conn))
			using (var r = cmd.ExecuteReader())
			{
				var schema = r.GetSchemaTable();
				names = new string[r.FieldCount];
				tables = new string[r.FieldCount];
				baseNames = new string[r.FieldCount];
				for (int i = 0; i < names.Length; i++)
				{
					names[i] = r.GetName(i);
					tables[i] = Convert.ToString(schema.Rows[i]["BaseTableName"]);
					baseNames[i] = Convert.ToString(schema.Rows[i]["BaseColumnName"]);
				}
				while (r.Read())
				{
					var row = new object[r.FieldCount];
					r.GetValues(row);
					rows.Add(row);
				}
			}
		}

		public void MoveFirst()
		{
			if (rows.Count == 0) throw new InvalidOperationException("No current record.");
			cur = 0;
		}

		public void MoveNext()
		{
			if (EOF) throw new InvalidOperationException("No current record.");
			cur++;
		}

		/// <summary>Stands on the first row that meets the criteria (a WHERE clause); stays where it is if none does.</summary>
		public void FindFirst(string Criteria)
		{
			using (var cmd = new SqliteCommand("SELECT * FROM (" + sql + ") WHERE " + Criteria + " LIMIT 1", conn))
			using (var r = cmd.ExecuteReader())
			{
				if (!r.Read()) return;
				var found = new object[r.FieldCount];
				r.GetValues(found);
				int i = rows.FindIndex(row => ((System.Collections.IStructuralEquatable)row).Equals(found, EqualityComparer<object>.Default));
				if (i >= 0) cur = i;
			}
		}

		public void Edit()
		{
			buffer = (object[])Current().Clone();
			adding = false;
		}

		public void AddNew()
		{
			buffer = new object[names.Length];
			for (int i = 0; i < buffer.Length; i++) buffer[i] = DBNull.Value;
			adding = true;
		}

		/// <summary>Writes the edited or added row (its changed columns) to the table the query reads from; an edited
		/// row is found by the table's primary key, or by all its read values when the table has none.</summary>
		public void Update(int UpdateType, bool Force)
		{
			if (buffer == null) throw new InvalidOperationException("Update or CancelUpdate without AddNew or Edit.");
			string table = "[" + tables[0] + "]";
			var keys = new List<string>();
			using (var pk = new SqliteCommand("PRAGMA table_info(" + table + ")", conn))
			using (var r = pk.ExecuteReader())
				while (r.Read())
					if (Convert.ToInt32(r["pk"]) > 0) keys.Add(Convert.ToString(r["name"]));
			using (var cmd = new SqliteCommand(conn))
			{
				var cols = new List<string>();
				var vals = new List<string>();
				var sets = new List<string>();
				var where = new List<string>();
				for (int i = 0; i < names.Length; i++)
				{
					if (!adding && (keys.Count == 0 || keys.Exists(k => string.Equals(k, baseNames[i], StringComparison.OrdinalIgnoreCase))))
					{
						where.Add("[" + baseNames[i] + "] IS @o" + i);
						cmd.Parameters.AddWithValue("@o" + i, rows[cur][i]);
					}
					if (adding ? buffer[i] == DBNull.Value : Equals(rows[cur][i], buffer[i])) continue;
					cols.Add("[" + baseNames[i] + "]");
					vals.Add("@v" + i);
					sets.Add("[" + baseNames[i] + "] = @v" + i);
					cmd.Parameters.AddWithValue("@v" + i, buffer[i]);
				}
				if (adding)
					cmd.CommandText = "INSERT INTO " + table + " (" + string.Join(", ", cols) + ") VALUES (" + string.Join(", ", vals) + ")";
				else if (cols.Count > 0)
					cmd.CommandText = "UPDATE " + table + " SET " + string.Join(", ", sets) + " WHERE " + string.Join(" AND ", where);
				if (!string.IsNullOrEmpty(cmd.CommandText)) cmd.ExecuteNonQuery();
			}
			if (!adding) rows[cur] = buffer;
			buffer = null;
		}

		public void Close()
		{
			rows.Clear();
			buffer = null;
		}

		internal int IndexOf(string name)
		{
			for (int i = 0; i < names.Length; i++)
				if (string.Equals(names[i], name, StringComparison.OrdinalIgnoreCase)) return i;
			for (int i = 0; i < names.Length; i++)
				if (string.Equals(tables[i] + "." + names[i], name, StringComparison.OrdinalIgnoreCase)) return i;
			throw new IndexOutOfRangeException("Item not found in this collection: " + name);
		}

		internal object GetValue(int i) => buffer != null ? buffer[i] : Current()[i];

		internal void SetValue(int i, object value)
		{
			if (buffer == null) throw new InvalidOperationException("Update or CancelUpdate without AddNew or Edit.");
			buffer[i] = value ?? DBNull.Value;
		}

		private object[] Current()
		{
			if (EOF) throw new InvalidOperationException("No current record.");
			return rows[cur];
		}
	}
}
