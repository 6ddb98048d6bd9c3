// Stand-in for the ADOX COM interop (ADO Extensions 2.x for the Jet provider) on the Jet stand-in (ADODB.JetDatabase:
// a SQLite file): Catalog/CatalogClass, Tables, Table/TableClass, Columns, Column, Keys, Key, Properties, Property.
// A table link is kept as Jet keeps it, a row of MSysObjects (Name, Type 6, Database, ForeignName, Connect) in the file.
// Only the members the code calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using ADODB;

namespace ADOX
{
	public class Catalog
	{
		JetDatabase db;
		internal JetDatabase Db => db ?? throw new COMException("Operation is not allowed when the object is closed.", -2146824584);

		/// <summary>
		/// An open ADODB connection, or a connection string. The catalog keeps a session of its own on that database, which
		/// stays usable when the ADODB connection is closed afterwards.
		/// </summary>
		public void let_ActiveConnection(object pVal)
		{
			try { db = pVal is ADODB.Connection c ? c.Session() : JetDatabase.Open((string)pVal); }
			catch (JetException e) { throw new COMException(e.Message, e.ErrorCode); }
		}

		/// <summary>Makes a new empty database file and connects to it.</summary>
		public object Create(string ConnectString)
		{
			var cs = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = ConnectString };
			try { JetDatabase.Create(Convert.ToString(cs["Data Source"])); }
			catch (JetException e) { throw new COMException(e.Message, e.ErrorCode); }
			var connection = new ConnectionClass();
			connection.Open(ConnectString);
			let_ActiveConnection(connection);
			return connection;
		}

		public Tables Tables => new Tables(this);
	}

	public class CatalogClass : Catalog { }

	public class Tables : IEnumerable
	{
		readonly Catalog catalog;
		readonly List<Table> items;

		internal Tables(Catalog catalog)
		{
			this.catalog = catalog;
			var links = catalog.Db.Links();
			items = catalog.Db.Tables().Rows.Cast<DataRow>().Select(r => new Table((string)r["TABLE_NAME"], (string)r["TABLE_TYPE"], catalog,
				links.TryGetValue((string)r["TABLE_NAME"], out string[] l) ? l : null)).ToList();
		}

		public Table this[object Item] => Find(Item) ?? throw NotFound();

		Table Find(object item) => item is string s ? items.FirstOrDefault(t => string.Equals(t.Name, s, StringComparison.OrdinalIgnoreCase)) : items[Convert.ToInt32(item)];

		static COMException NotFound() => new COMException("Item cannot be found in the collection corresponding to the requested name or ordinal.", -2146825023);

		/// <summary>Appends a link (a table with "Jet OLEDB:Create Link" = true); the link's properties say what it points to.</summary>
		public void Append(object Item)
		{
			var t = (Table)Item;
			if (!(t.Properties[Table.CreateLink].Value is bool link && link))
				throw new NotSupportedException("Only table links are appended here.");
			if (Find(t.Name) != null) throw new COMException($"Table '{t.Name}' already exists.", JetException.E_FAIL);
			catalog.Db.AddLink(t.Name, (string)t.Properties[Table.LinkDatasource].Value, (string)t.Properties[Table.RemoteTableName].Value,
				(string)t.Properties[Table.LinkProviderString].Value);
		}

		/// <summary>Removes a link (the linked table stays) or drops a table.</summary>
		public void Delete(object Item)
		{
			Table t = Find(Item) ?? throw NotFound();
			catalog.Db.DeleteTable(t.Name);
		}

		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public class Table
	{
		internal const string CreateLink = "Jet OLEDB:Create Link", LinkDatasource = "Jet OLEDB:Link Datasource",
			LinkProviderString = "Jet OLEDB:Link Provider String", RemoteTableName = "Jet OLEDB:Remote Table Name";

		public Table() : this(null, "TABLE", null, null) { }

		internal Table(string name, string type, Catalog catalog, string[] link)
		{
			Name = name;
			Type = type;
			ParentCatalog = catalog;
			Properties = new Properties(new[] {
				new Property(CreateLink, link != null), new Property(LinkDatasource, link?[1] ?? ""),
				new Property(LinkProviderString, link?[3] ?? ""), new Property(RemoteTableName, link?[2] ?? "") });
		}

		public string Name { get; set; }
		/// <summary>"TABLE", "VIEW", "SYSTEM TABLE", "LINK" or "PASS-THROUGH".</summary>
		public string Type { get; }
		public Catalog ParentCatalog { get; set; }
		public Properties Properties { get; }

		public Columns Columns => new Columns(ParentCatalog.Db.ColumnNames(Name).Select(c => new Column(this, c)));
		public Keys Keys => new Keys(ParentCatalog.Db.RelatedTables(Name).Select(t => new Key { RelatedTable = t }));
	}

	public class TableClass : Table { }

	public class Column
	{
		internal Column(Table table, string name)
		{
			Name = name;
			bool auto = table.ParentCatalog.Db.AutoNumberColumns(table.Name).Contains(name);
			var seed = new Property("Seed", null,
				() => table.ParentCatalog.Db.GetSeed(table.Name, name), v => table.ParentCatalog.Db.SetSeed(table.Name, Convert.ToInt32(v)));
			Properties = new Properties(auto ? new[] { new Property("Autoincrement", true), seed } : new[] { new Property("Autoincrement", false) });
		}

		public string Name { get; }
		/// <summary>"Autoincrement" (the rowid column) and, for it, "Seed" (the next number).</summary>
		public Properties Properties { get; }
	}

	public class Columns : IEnumerable
	{
		readonly List<Column> items;
		internal Columns(IEnumerable<Column> items) { this.items = items.ToList(); }

		public Column this[object Item] => (Item is string s ? items.FirstOrDefault(c => string.Equals(c.Name, s, StringComparison.OrdinalIgnoreCase)) : items[Convert.ToInt32(Item)])
			?? throw new COMException("Item cannot be found in the collection corresponding to the requested name or ordinal.", -2146825023);
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public class Key
	{
		/// <summary>The table a foreign key refers to.</summary>
		public string RelatedTable { get; internal set; }
	}

	public class Keys : IEnumerable
	{
		readonly List<Key> items;
		internal Keys(IEnumerable<Key> items) { this.items = items.ToList(); }
		public int Count => items.Count;
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public class Property
	{
		object value;
		readonly Func<object> get;
		readonly Action<object> set;

		internal Property(string name, object value, Func<object> get = null, Action<object> set = null)
		{
			Name = name; this.value = value; this.get = get; this.set = set;
		}

		public string Name { get; }
		public object Value
		{
			get => get != null ? get() : value;
			set { if (set != null) set(value); else this.value = value; }
		}
	}

	public class Properties : IEnumerable
	{
		readonly List<Property> items;
		internal Properties(IEnumerable<Property> items) { this.items = items.ToList(); }

		public Property this[object Item] => (Item is string s ? items.FirstOrDefault(p => p.Name == s) : items[Convert.ToInt32(Item)])
			?? throw new COMException("Item cannot be found in the collection corresponding to the requested name or ordinal.", -2146825023);

		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}
}
