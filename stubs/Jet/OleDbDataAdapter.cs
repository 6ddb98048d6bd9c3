// Stand-in for System.Data.OleDb's OleDbDataAdapter and OleDbCommandBuilder with the provider Microsoft.Jet.OLEDB.4.0:
// the System.Data.Common machinery over the OleDb stand-in commands (SQLite underneath). Only the members the code calls.
using System.Data.Common;

namespace System.Data.OleDb
{
	public sealed class OleDbDataAdapter : DbDataAdapter
	{
		public OleDbDataAdapter() { }
		public OleDbDataAdapter(OleDbCommand selectCommand) { SelectCommand = selectCommand; }

		/// <summary>Raised before each row is written; OleDbCommandBuilder supplies the missing INSERT/UPDATE/DELETE here.</summary>
		public event EventHandler<RowUpdatingEventArgs> RowUpdating;
		protected override void OnRowUpdating(RowUpdatingEventArgs value) => RowUpdating?.Invoke(this, value);
	}

	/// <summary>Builds the INSERT/UPDATE/DELETE of a one-table SELECT, with ? markers (bound by position).</summary>
	public sealed class OleDbCommandBuilder : DbCommandBuilder
	{
		public OleDbCommandBuilder() { QuotePrefix = "["; QuoteSuffix = "]"; }
		public OleDbCommandBuilder(OleDbDataAdapter adapter) : this() { DataAdapter = adapter; }

		protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause) { }
		protected override string GetParameterName(int parameterOrdinal) => "p" + parameterOrdinal;
		protected override string GetParameterName(string parameterName) => "@" + parameterName;
		protected override string GetParameterPlaceholder(int parameterOrdinal) => "?";

		protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
		{
			if (adapter == DataAdapter) ((OleDbDataAdapter)adapter).RowUpdating -= Handler;
			else ((OleDbDataAdapter)adapter).RowUpdating += Handler;
		}

		void Handler(object sender, RowUpdatingEventArgs e) => RowUpdatingHandler(e);
	}
}
