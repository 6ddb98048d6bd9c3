using System;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
	/// <summary>
	/// Attributes to specify Table Name for class
	///
	/// Example:
	/// [DBTable("WTPROJEKTE")]
	/// public class ProjektVerwaltung
	/// {
	/// }
	///
	/// If table name is empty, the class will be created with all properties
	/// but will not use this object to read and write columns.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=true)]
	[ComVisible(false)]
	public class DBTable : Attribute 
	{
		public string TableName;
		public string KeyName;

		public DBTable()
		{
			// An empty name marks a class not read from or written to a table.
			TableName = "";
			KeyName = "ID";
		}

		/// <summary>
		/// Chains to the default constructor so KeyName stays "ID".
		/// </summary>
		public DBTable(string tableName)
			: this()
		{
			TableName = tableName;
		}
	}

	/// <summary>
	/// Attributes to specify Field Attributes for a structure or
	/// class.
	///
	/// using Datos.WTNT.Util;
	/// Example:
	/// [DBTable("WTPROJEKTE")]
	/// public class ProjektVerwaltung
	/// {
	///		[DBField("TYP")]
	///		public short Typ;
	/// }
	///
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple=false, Inherited=true)]
		[ComVisible(false)]
	public class DBField : Attribute
	{
		public string DBFieldName;
		public bool Selectable;
		public object DefaultValue;
		public bool Autonumber;
		public bool Copyable;
		public DBField()
		{
			DBFieldName = "";
			Selectable = true;
			DefaultValue = null;
			Autonumber = false;
			Copyable = true;
		}

		public DBField(string fieldName)
			: this()
		{
			this.DBFieldName = fieldName;
		}
		
		/// <summary>
		/// Chains through the fieldName constructor, so all other defaults still apply.
		/// </summary>
		public DBField(string fieldName, object defaultValue)
			: this(fieldName)
		{
			this.DefaultValue = defaultValue;
		}

		/// <summary>
		/// Virtual so a subclass can compute the default rather than return the stored value.
		/// </summary>
		public virtual object GetDefaultValue()
		{
			return DefaultValue;
		}
	}
}
