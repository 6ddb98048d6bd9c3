/*
 * Holds the result a material picker hands back, factories for read-only text grid columns, and
 * grid views that each load one table and show a fixed column layout. Each grid subclass overrides
 * its query and extends the inherited column list, which starts with a hidden Nr column.
 * FillColumns places the visible columns first, in list order, and appends the hidden ones behind
 * them. LoadData runs the query, keys the table on Nr and passes it to the inherited loader. A
 * boolean criterion adds a filter for rows whose User field is non-empty.
 */
namespace Datos.ZendaVia
{
	#region Using directives

	using System;
	using System.Data;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	
	using Datos.WTNT.Controls;
	using Datos.WTNT.Util;
	
	#endregion
	#region Public classes ---------------------------------------------------------
	
	#region MaterialForm result
	[ ComVisible ( false ) ]
	public class MaterialFormResult : EventArgs
	{
		public int? MatNr { get; set; }
		public int? ClassNr { get; set; }
		
		/// <summary>
		/// Maps null to 0, so a caller using this cannot tell "none" from a real 0.
		/// </summary>
		public int MatNrAsInt {
			get {
				return MatNr ?? 0;
			}
		}
		public int ClassNrAsInt {
			get {
				return ClassNr ?? 0;
			}
		}
		
		/// <summary>
		/// True only when both numbers are null; a result with just a class number set still counts
		/// as a choice.
		/// </summary>
		public bool IsCancelled {
			get {
				return ( MatNr == null && ClassNr == null );
			}
		}
		
		public MaterialFormResult ( int? matNr, int? classNr )
		{
			this.MatNr = matNr;
			this.ClassNr = classNr;
		}
	}
	#endregion
	#region DGVColumn Classes ------------------------------------------------------
	/// <summary>
	/// A read-only text column whose one-argument Initialize uses the same string for the column
	/// name, the bound property and the header.
	/// </summary>
	internal class DGVColumnBase : DataGridViewTextBoxColumn
	{
		internal DGVColumnBase ( ) {}
		
		protected internal virtual void Initialize ( string name )
		{
			Initialize ( name, name );
		}
		
		protected internal virtual void Initialize ( string name, string dataPropertyName )
		{
			this.Name = name;
			// The header shows the bound field name, so custom columns display the underlying
			// database field.
			this.DataPropertyName = this.HeaderText = dataPropertyName;
			this.ReadOnly = true;
		}
	}
	
	/// <summary>
	/// Hidden column; FillColumns appends these after all visible columns.
	/// </summary>
	internal class DGVColumnInvisible : DGVColumnBase
	{
		internal DGVColumnInvisible ( ) {}
		
		protected internal override void Initialize ( string name )
		{
			base.Initialize ( name );
			this.Visible = false;
		}
		
		internal static DGVColumnInvisible GetDGVColumn ( string name )
		{
			DGVColumnInvisible column = new DGVColumnInvisible();
			column.Initialize ( name );
			return column;
		}
	}
	
	/// <summary>
	/// Sized to fit the content of every cell.
	/// </summary>
	internal class DGVColumnNumeric : DGVColumnBase
	{
		internal DGVColumnNumeric ( ) {}
		
		protected internal override void Initialize ( string name )
		{
			base.Initialize ( name );
			this.Visible = true;
			this.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
		}
		
		internal static DGVColumnNumeric GetDGVColumn ( string name )
		{
			DGVColumnNumeric column = new DGVColumnNumeric();
			column.Initialize ( name );
			return column;
		}
	}
	
	/// <summary>
	/// Fill mode lets these columns share whatever width is left over.
	/// </summary>
	internal class DGVColumnString : DGVColumnBase
	{
		internal DGVColumnString ( ) {}
		
		protected internal override void Initialize ( string name )
		{
			base.Initialize ( name );
			this.Visible = true;
			this.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
		}
		
		internal static DGVColumnString GetDGVColumn ( string name )
		{
			return GetCustomDGVColumn ( name, name );
		}
		
		/// <summary>
		/// Keeps a fixed column name while binding to a different field, so MCMaterialsDGV can use
		/// the names Custom0 to Custom2 whatever fields they show.
		/// </summary>
		internal static DGVColumnString GetCustomDGVColumn ( string name, string dataPropertyName )
		{
			DGVColumnString column = new DGVColumnString();
			column.Initialize ( name, dataPropertyName );
			return column;
		}
	}
	#endregion
	#region DataGridView classes ---------------------------------------------------
	internal class MaterialBaseDGV : WTDGVCriteriaSetDataGridView
	{
		protected virtual string DSQuery {
			get {
				return "";
			}
		}
		
		/// <summary>
		/// Columns come only from GetColumns, not from the table schema.
		/// </summary>
		internal MaterialBaseDGV ( )
		{
			this.AutoGenerateColumns = false;
		}
		
		/// <summary>
		/// Returns -1 when no row is selected; otherwise the Nr cell is cast to int, which requires
		/// the value to be a boxed int.
		/// </summary>
		public int Nr {
			get {
				if ( ! this.IsItemSelected() ) {
					return -1;
				}
				return ( int ) this.CurrentRow.Cells["Nr"].Value;
			}
		}
		
		/// <summary>
		/// Visible columns are inserted at a rising index, so they keep their list order at the
		/// front. Example: [Nr hidden, Pos, Description] gives Nr, then Pos Nr, then Pos
		/// Description Nr.
		/// </summary>
		protected void FillColumns ( List<DataGridViewColumn> colsList )
		{
			int i = 0;
			foreach ( DataGridViewColumn column in colsList ) {
				if ( column.Visible ) {
					this.Columns.Insert ( i++, column );
				} else {
					this.Columns.Add ( column );
				}
			}
		}
		
		protected internal void InitializeColumns ( )
		{
			this.Columns.Clear();
			FillColumns ( GetColumns() );
		}
		
		protected virtual List<DataGridViewColumn> GetColumns ( )
		{
			List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
			cols.Add ( DGVColumnInvisible.GetDGVColumn ( "Nr" ) );
			return cols;
		}
		
		/// <summary>
		/// The query must return an Nr column, because the table's primary key is set on it before
		/// loading.
		/// </summary>
		public override void LoadData ( WTDataProvider wtdp )
		{
			DataTable table = wtdp.OpenDataTable ( DSQuery );
			table.PrimaryKey = new DataColumn[] { table.Columns["Nr"] };
			LoadData ( table );
		}
	}
	
	internal class MatGroupsDGV : MaterialBaseDGV
	{
		protected override string DSQuery {
			get {
				return "SELECT Nr, Pos, Description FROM MatGroups1 ORDER BY MatGroups1.Pos;";
			}
		}
		public MatGroupsDGV ( ) { }
		
		protected override List<DataGridViewColumn> GetColumns ( )
		{
			List<DataGridViewColumn> cols = base.GetColumns();
			cols.Add ( DGVColumnNumeric.GetDGVColumn ( "Pos" ) );
			cols.Add ( DGVColumnString.GetDGVColumn ( "Description" ) );
			return cols;
		}
	}
	
	/// <summary>
	/// Reuses the Pos and Description layout of MatGroupsDGV and adds the parent group number as a
	/// hidden column.
	/// </summary>
	internal class MatGroups2DGV : MatGroupsDGV
	{
		protected override string DSQuery {
			get {
				return "SELECT Nr, Pos, Description, MatGroup1Nr FROM MatGroups2 ORDER BY MatGroups2.Pos;";
			}
		}
		public MatGroups2DGV ( ) { }
		
		protected override List<DataGridViewColumn> GetColumns ( )
		{
			List<DataGridViewColumn> cols = base.GetColumns();
			cols.Add ( DGVColumnInvisible.GetDGVColumn ( "MatGroup1Nr" ) );
			return cols;
		}
	}
	
	internal class MatClassesDGV : MaterialBaseDGV
	{
		protected override string DSQuery {
			get {
				return "SELECT Nr, MatGroup2Nr, Pos, Description, Quality, DMC FROM MatClasses ORDER BY Pos;";
			}
		}
		public MatClassesDGV ( ) { }
		
		/// <summary>
		/// Turns the -1 "no selection" value of Nr into null.
		/// </summary>
		public int? MatClassNr {
			get {
				return ( Nr > -1 ) ? Nr : ( int? ) null ;
			}
		}
		
		protected override List<DataGridViewColumn> GetColumns ( )
		{
			List<DataGridViewColumn> cols = base.GetColumns();
			cols.Add ( DGVColumnNumeric.GetDGVColumn ( "Pos" ) );
			cols.Add ( DGVColumnString.GetDGVColumn ( "Quality" ) );
			
			cols.Add ( DGVColumnInvisible.GetDGVColumn ( "Description" ) );
			cols.Add ( DGVColumnInvisible.GetDGVColumn ( "DMC" ) );
			cols.Add ( DGVColumnInvisible.GetDGVColumn ( "MatGroup2Nr" ) );
			return cols;
		}
	}
	
	/// <summary>
	/// CustomColumns needs at least three field names before DSQuery or GetColumns runs;
	/// InitializeColumns(string[]) sets it.
	/// </summary>
	internal class MCMaterialsDGV : MaterialBaseDGV
	{
		protected string[] CustomColumns;
		
		protected override string DSQuery {
			get {
				// The first custom field is both selected and used for ordering; {3} filters by
				// parent class, so parentMatClassNr 7 gives WHERE MatClassNr=7.
				string query = "SELECT Nr, MatClassNr, {0}, {1}, {2}, Description, Quality FROM Materials WHERE MatClassNr={3} ORDER BY {0};";
				return string.Format ( query, this.CustomColumns[0], this.CustomColumns[1], this.CustomColumns[2], this.parentMatClassNr );
			}
		}
		public MCMaterialsDGV ( ) { }
		
		public int? MatNr {
			get {
				return ( Nr > -1 ) ? Nr : ( int? ) null ;
			}
		}
		
		public int? MatClassNr {
			get {
				// Reads the class number from the hidden MatClassNr cell of the current row.
				return this.IsItemSelected()
					? ( int? ) this.CurrentRow.Cells["MatClassNr"].Value
					: ( int? ) null ;
			}
		}
		
		/// <summary>
		/// Must be set before LoadData, because the query reads it.
		/// </summary>
		public int parentMatClassNr { get; set; }
		
		/// <summary>
		/// Columns already present stay in place; only the parameterless overload clears them
		/// first.
		/// </summary>
		protected internal void InitializeColumns ( string[] customColumns )
		{
			this.CustomColumns = customColumns;
			FillColumns ( GetColumns() );
		}
		
		protected override List<DataGridViewColumn> GetColumns ( )
		{
			List<DataGridViewColumn> cols = base.GetColumns();
			cols.Add ( DGVColumnString.GetCustomDGVColumn ( "Custom0", CustomColumns[0] ) );
			cols.Add ( DGVColumnString.GetCustomDGVColumn ( "Custom1", CustomColumns[1] ) );
			cols.Add ( DGVColumnString.GetCustomDGVColumn ( "Custom2", CustomColumns[2] ) );
			cols.Add ( DGVColumnString.GetDGVColumn ( "Description" ) );
			cols.Add ( DGVColumnString.GetDGVColumn ( "Quality" ) );
			
			cols.Add ( DGVColumnInvisible.GetDGVColumn ( "MatClassNr" ) );
			return cols;
		}
	}
	
	/// <summary>
	/// Lists materials of every class and adds the User field as a hidden column.
	/// </summary>
	internal class MaterialsDGV : MCMaterialsDGV
	{
		protected override string DSQuery {
			get {
				return string.Format ( "SELECT Nr, MatClassNr, {0}, {1}, {2}, Description, Quality, User FROM Materials ORDER BY {0};",
					this.CustomColumns[0],
					this.CustomColumns[1],
					this.CustomColumns[2] );
			}
		}
		public MaterialsDGV ( ) { }
		
		protected override List<DataGridViewColumn> GetColumns ( )
		{
			List<DataGridViewColumn> cols = base.GetColumns();
			cols.Add ( DGVColumnInvisible.GetDGVColumn ( "User" ) );
			return cols;
		}
	}
	#endregion
	#region Criteria ---------------------------------------------------------------
	
	#region MineOnly BoolValueCriteria
	
	[ ComVisible ( false ) ]
	public class MineOnlyCriterion : BoolValueCriterion
	{	
		static private readonly Logger log = Datos.WTNT.Util.LogManager.GetLogger ( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );
		
		public MineOnlyCriterion ( string name ) : base ( name ) {}
		
		/// <summary>
		/// Acts only when the new value differs from LastValue, so setting the same value again
		/// raises no event. True sets the filter to rows with a non-empty User, and false clears
		/// it.
		/// </summary>
		public override void Set ( object valueExpression )
		{
			bool val = ( bool ) valueExpression;
			if ( val != LastValue ) {
				LastValue = val;
				FilterString = val ? "Len(User)>0" : "";
				OnValueChanged ( ( bool ) valueExpression );	
			}
		}		
		
		public override string SQLFilterString {
			get {
				return FilterString;
			}
		}
	}
	
	#endregion
	#endregion
	#endregion Public classes ------------------------------------------------------
}
