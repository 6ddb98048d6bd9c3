/*
 * Builds SELECT, UPDATE and INSERT commands for one table from a table name, field list, filter,
 * sort and primary key, all kept in a SQLQueryTokens object. String templates produce the SQL
 * text, and the WTDataProvider turns it into a DbCommand and adds the parameters for update and
 * insert.
 */
namespace Datos.ZendaVia
{
	using System;
	using System.Linq;
	using System.Data.Common;
	using System.Data.SqlClient;
	using System.Data.OleDb;

	using Datos.WTNT.Util;

	public class WTCatalogDbCommandBuilder
	{
		#region CONSTANTS

		const string SELECT_CMD_TEMPLATE = "SELECT {0} FROM {1}{2}{3};";
		const string UPDATE_CMD_TEMPLATE = "UPDATE {0} SET {1}{2};";
		const string INSERT_CMD_TEMPLATE = "INSERT INTO {0} ({1}) VALUES ({2});";

		#endregion CONSTANTS

		#region FIELDS

		public WTDataProvider WTDP;

		SQLQueryTokens queryTokens;

		public string TableName
		{
			get { return this.queryTokens.TableName; }
			set { this.queryTokens.TableName = value; }
		}

		public string CsvFieldNames
		{
			get { return this.queryTokens.CsvFieldNames; }
			set { this.queryTokens.CsvFieldNames = value; }
		}

		public string WhereClause
		{
			get { return this.queryTokens.Where.Length <= 0 ? "" : " " + this.queryTokens.Where; }
			set { this.queryTokens.Where = value; }
		}

		public string OrderByClause
		{
			get
			{
				// Falls back to ordering by the primary key, and to no ordering when there is no
				// key; for example, sort "Name" gives "  ORDER BY Name" with two leading spaces.
				return " " + (this.queryTokens.CsvOrderBy.Length > 0
					? " ORDER BY " + this.queryTokens.CsvOrderBy
					: this.PrimaryKeyName.Length > 0
						? " ORDER BY " + this.PrimaryKeyName
						: "");
			}
			set { this.queryTokens.CsvOrderBy = value; }
		}
		public string PrimaryKeyName = "";

		#endregion FIELDS

		#region CONSTRUCTORS

		public WTCatalogDbCommandBuilder(WTDataProvider wtdp, string tableName = "", string csvFieldNames = "", string primaryKeyName = "")
		{
			this.queryTokens = new SQLQueryTokens();

			this.WTDP = wtdp;

			this.PrimaryKeyName = primaryKeyName;

			this.TableName = tableName;
			this.CsvFieldNames = csvFieldNames;
		}

		#endregion CONSTRUCTORS

		#region METHODS

		#region CREATE COMMANDS

		public virtual DbCommand GetSelectCommand(string where = null, string orderBy = null)
		{
			where = where ?? WhereClause;
			orderBy = orderBy ?? OrderByClause;

			// Null arguments take the stored clauses, while an empty string drops them; for
			// example, fields "Nr,Name", table T, where "Nr>5" and orderBy "" give "SELECT Nr,Name
			// FROM T WHERE Nr>5 ;".
			return WTDP.GetCommand(string.Format(SELECT_CMD_TEMPLATE, CsvFieldNames, TableName, where.Length > 0 ? " WHERE " + where + " " : "", orderBy));
		}

		public virtual DbCommand GetUpdateCommand()
		{
			var c = WTDP.GetCommand(string.Format(UPDATE_CMD_TEMPLATE
					, TableName
					, GetUpdateFieldString(CsvFieldNames)
					, string.Format(" WHERE {0}=@{0}", PrimaryKeyName)));

			// Field parameters are added before the key parameter, which matches their order in
			// the SQL text; providers that bind parameters by position depend on that order.
			WTDP.AddCommandParameters(c, TableName, queryTokens.FieldNames);
			WTDP.AddCommandParameters(c, TableName, new string[] { PrimaryKeyName });

			return c;
		}

		public virtual DbCommand GetInsertCommand()
		{
			var sql = string.Format(INSERT_CMD_TEMPLATE, TableName, CsvFieldNames, GetInsertParamString(queryTokens.FieldNames));

			var c = WTDP.GetCommand(sql);
			WTDP.AddCommandParameters(c, TableName, queryTokens.FieldNames);

			return c;
		}

		#endregion CREATE COMMANDS

		#region PRIVATE METHODS

		private static string FName2PName(string fieldName)
		{
			return WTDataBoundMetaDescriptor.FieldNameToParamName(fieldName.UnwrapSquareBrackets());
		}

		private static string GetUpdateFieldString(string csvFields)
		{
			// Splits on commas only; CsvFieldNames rejoins the parsed names without spaces, so
			// none are left here.
			var fieldNames = csvFields.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
			return string.Join(",", fieldNames.Select(fn => fn + "=" + FName2PName(fn)).ToArray());
		}

		private static string GetInsertParamString(string[] fieldNames)
		{
			return string.Join(",", fieldNames.Select(fn => FName2PName(fn)).ToArray());
		}

		/// <summary>
		/// Keeps only the field list between SELECT and FROM and the token after FROM, so any WHERE
		/// or ORDER BY part of the query is dropped.
		/// </summary>
		public static SQLQueryTokens ParseSimpleQuery(string sqlQuery)
		{
			return new SQLQueryTokens()
			{
				CsvFieldNames = sqlQuery.GetTextBetween("SELECT", "FROM"),
				TableName = sqlQuery.GetTokenAfter("FROM")
			};
		}

		#endregion PRIVATE METHODS
		#endregion METHODS
	}
}
