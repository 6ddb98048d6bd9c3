namespace Datos.ZendaVia
{
	using System;
	using System.Data.Common;
	using System.Linq;

	using Datos.WTNT.Util;

	public class WTCatalogChunksDbCommandBuilder : WTCatalogDbCommandBuilder
    {
		#region CONSTANTS

		/// <summary>
		/// The inner select takes the first offset+chunk_size filtered keys ascending. The middle select
		/// drops the first offset keys and keeps the last chunk_size of the rest, and the outer select reorders them ascending.
		/// Example: chunk_size 50, offset 100 gives TOP 150, then TOP 50, which is keys 101-150.
		/// </summary>
		const string SELECT_CMD_CHUNKS_TEMPLATE = "SELECT {0} FROM {1} WHERE {2}{3} IN ( SELECT TOP {4} A.{3} FROM [SELECT TOP {5} {3} FROM {1} {6}ORDER BY {3}]. AS A {7}ORDER BY A.{3} DESC) ORDER BY {3};";
		
		#endregion CONSTANTS

		#region CONSTRUCTORS

		public WTCatalogChunksDbCommandBuilder(WTDataProvider wtdp, string tableName = "", string csvFieldNames = "", string primaryKeyName = "")
			: base(wtdp, tableName, csvFieldNames, primaryKeyName)
        {

        }

		public DbCommand GetSelectCommand(string where = null, string orderBy = null, int chunk_size = 0, int offset = 0)
		{
			// Without a chunk size the whole filtered table is selected, as the base builder does.
			if (chunk_size == 0) return base.GetSelectCommand(where, orderBy);
			where = where ?? WhereClause;
			orderBy = orderBy ?? OrderByClause;
			string filterWhere = where.Length > 0 ? "WHERE " + where + " " : "";

			return WTDP.GetCommand(string.Format(SELECT_CMD_CHUNKS_TEMPLATE
				, CsvFieldNames
				, TableName
				, where.Length > 0 ? where + " AND " : ""
				, PrimaryKeyName
				, chunk_size
				, offset + chunk_size
				, filterWhere
				, offset > 0 ? string.Format("WHERE A.{0} NOT IN (SELECT TOP {1} {0} FROM {2} {3}ORDER BY {0}) ", PrimaryKeyName, offset, TableName, filterWhere) : ""));
		}

		#endregion CONSTRUCTORS
	}

	/// <summary>
	/// The CSV properties are views over the arrays: setting splits, getting joins with commas.
	/// </summary>
	public class SQLQueryTokens
	{
		public string TableName;
		public string CsvFieldNames
		{
			get { return string.Join(",", FieldNames); }
			set { FieldNames = CsvToArray(value); }
		}
		public string CsvOrderBy
		{
			get { return string.Join(",", this.OrderBy); }
			set { this.OrderBy = CsvToArray(value); }
		}

		public static string[] CsvToArray(string csv_string)
		{
			// Splits on both commas and spaces, so "A, B" gives ["A","B"]. A null string throws.
			return csv_string.Split(new string[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// These start as empty arrays, so the CSV getters return "" before anything is set.
		/// </summary>
		public string[] FieldNames = new String[] { };
		public string[] OrderBy = new String[] { };
		public string Where = "";
	}
}
