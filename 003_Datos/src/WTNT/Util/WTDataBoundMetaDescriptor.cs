/*
 * Describes how one entity type maps to a table and builds its SQL and parameterized DbCommands.
 * Initialize reads table and key names from the DBTable attribute and registers each property
 * carrying exactly one DBField attribute in ORMProperties and DBFields, both keyed by property
 * name. The query builders assemble SELECT, INSERT, UPDATE and DELETE text from GetFieldsAsString,
 * while the matching ParamNames methods give the bare field names that WTDP adds as parameters.
 * Each command property builds its command on first read and caches it, so Initialize and WTDP
 * must be set before any of them is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;

namespace Datos.WTNT.Util
{
	public class WTDataBoundMetaDescriptor
	{
		protected const string ParamPrefix="@";
		public WTDataProvider WTDP = null;
		
		/// <summary>
		/// Cached commands; assigning null through a setter makes the next read rebuild that
		/// command.
		/// </summary>
		private DbCommand
			_SelectCommand=null, 
			_InsertCommand=null,  
			_UpdateCommand=null,  
			_DeleteCommand=null;

		public virtual string TableName { get; set; }

		public virtual string KeyName { get; set; }

		protected Type EntityType { get; set; }

		public Dictionary<string, DBField> DBFields {get; set;}

		public Dictionary<string, PropertyInfo> ORMProperties { get; set; }

		public DbCommand SelectCommand {
			get {
				if (_SelectCommand==null) {
					_SelectCommand=InitializeCommand(GetSelectQuery(), TableName, GetSelectParamNames());
				}
				return _SelectCommand;
			}
			set {
				_SelectCommand=value;
			}
		}

		public DbCommand InsertCommand {
			get {
				if (_InsertCommand==null) {
					_InsertCommand=InitializeCommand(GetInsertQuery(), TableName, GetInsertParamNames());
				}
				return _InsertCommand;
			}
			set {
				_InsertCommand=value;
			}
		}

		public DbCommand UpdateCommand {
			get {
				if (_UpdateCommand==null) {
					_UpdateCommand=InitializeCommand(GetUpdateQuery(), TableName, GetUpdateParamNames());
				}
				return _UpdateCommand;
			}
			set {
				_UpdateCommand=value;
			}
		}

		public DbCommand DeleteCommand {
			get {
				if (_DeleteCommand==null) {
					_DeleteCommand=InitializeCommand(GetDeleteQuery(), TableName, GetDeleteParamNames());
				}
				return _DeleteCommand;
			}
			set {
				_DeleteCommand=value;
			}
		}

		/// <summary>
		/// Default fieldNameProc, returning each name unchanged.
		/// </summary>
		Func<string,string> NoChange	= (str) => str ;

		public WTDataBoundMetaDescriptor()
		{
			DBFields= new Dictionary<string, DBField>();
			ORMProperties = new Dictionary<string, PropertyInfo>();
		}
		
		public WTDataBoundMetaDescriptor(WTDataProvider wtdp) : this()
		{
			WTDP=wtdp;
		}

		public virtual WTDataBoundMetaDescriptor Initialize(Type entityType)
		{
			// Table/Key metadata
			object[] attrs=entityType.GetCustomAttributes(typeof(DBTable), true);
			// With several DBTable attributes the last one wins; with none, TableName and KeyName
			// stay unset.
			foreach (object attr in attrs) {
				if (attr is DBTable) {
					SetDBTable(((DBTable)attr).TableName, ((DBTable)attr).KeyName);
				} else {
					throw new WTDataBoundException(string.Format("TableName/KeyName pair missed for {0}", GetType().Name));
				}
			}
			// Fields metadata
			foreach (PropertyInfo pi in entityType.GetProperties()) {
				// Inherited DBField attributes are ignored, and a property with none or with
				// several is not mapped.
				attrs=pi.GetCustomAttributes(typeof(DBField), false);
				if (attrs.Length==1) {
					DBField attr=attrs[0] as DBField;
					// An empty DBFieldName falls back to the property name and is written into the
					// attribute itself.
					if (string.IsNullOrEmpty(attr.DBFieldName)) {
						attr.DBFieldName=pi.Name;
					}
					// Add throws on a repeated name, so calling Initialize twice on one descriptor
					// fails at its first mapped property.
					ORMProperties.Add(pi.Name, pi);
					DBFields[pi.Name]=attr; 
				}
			}
			EntityType=entityType;
			return this;
		}

		WTDataBoundMetaDescriptor SetDBTable(string tableName, string keyName)
		{
			TableName	= tableName;
			KeyName		= keyName;
			return this;
		}

		protected DbCommand InitializeCommand(string query, string tableName, string[] fieldNamesOfParams)
		{
			DbCommand cmd=WTDP.GetCommand(query);	// Sin parámetros
			// fieldNamesOfParams lists the names in the order their placeholders appear in the
			// query.
			WTDP.AddCommandParameters(cmd, tableName, fieldNamesOfParams);
			return cmd;
		}

		public static string FieldNameToParamName(string fieldName) 
		{
			// Every run of characters other than ASCII letters and digits is removed, so "[Order
			// Date]" becomes "@OrderDate".
			return ParamPrefix + Regex.Replace(fieldName, @"[^a-zA-Z0-9]+", "");
		}
	
		/// <summary>
		/// Joins the DBFieldName of each Selectable field with ", " in ORMProperties order, passing
		/// each through fieldNameProc. skipAutonumbered drops autonumber fields, and skipKeyField
		/// drops the key, matched by property name or by bracket-free field name. If
		/// theOnlyFieldToBeProcessed names a property, that field alone is returned as soon as it
		/// is reached, even when it is not Selectable.
		/// </summary>
		public virtual string GetFieldsAsString(string theOnlyFieldToBeProcessed="", bool skipAutonumbered=false, bool skipKeyField=false, Func<string, string> fieldNameProc=null) 
		{
			string
				retval="",
				fieldName;
			if (fieldNameProc == null) {
				fieldNameProc=NoChange;	// function that does nothing
			}
			foreach (PropertyInfo pi in  ORMProperties.Values) {
				try {
					// A mapped property missing from DBFields is logged and the
					// KeyNotFoundException is rethrown.
					DBField attr=DBFields[pi.Name];
					fieldName=attr.DBFieldName;
					if (theOnlyFieldToBeProcessed==pi.Name){
						return fieldNameProc(fieldName);
					}
					if (attr.Selectable && !((attr.Autonumber && skipAutonumbered) | (skipKeyField && (pi.Name==KeyName || fieldName.UnwrapSquareBrackets()==KeyName.UnwrapSquareBrackets())))) {
						if (retval.Length>0) {
							retval+=", ";
						}
						retval+=fieldNameProc(fieldName);
					}
				} 
				catch (KeyNotFoundException knfe) {
					Console.WriteLine("An error has happened when processing property='{0}'", pi.Name);
					WTDebug.Exception2Console(knfe);
					throw knfe;
				}
			}
			return retval;
		}
	
		public virtual string[] GetFieldsAsArray() 
		{
			return GetFieldsAsArray(GetFieldsAsString());
		}

		public virtual string[] GetFieldsAsArray(string fieldsAsString) 
		{
			// An empty string yields an empty array.
			return fieldsAsString.Split(new string[] {", "}, System.StringSplitOptions.RemoveEmptyEntries);
		}

		public virtual string GetSelectQuery() 
		{	
			// Table T, key Id and fields Id and Name give "SELECT Id, Name FROM T WHERE
			// ((Id=@Id));".
			return string.Format(@"SELECT {0} FROM {1} WHERE (({2}={3}));",
				GetFieldsAsString(),
				TableName, 
				KeyName,
				FieldNameToParamName(KeyName));
		}

		public virtual string GetSelectAllQuery() 
		{
			return "SELECT "+GetFieldsAsString()+
					" FROM "		+ TableName +
					";";
		}
	
		internal protected virtual string[] GetSelectParamNames() { 
			return GetFieldsAsArray(KeyName.UnwrapSquareBrackets());
		}

		public virtual string GetInsertQuery() 
		{
			return string.Format("INSERT INTO {0} ({1}) VALUES ({2});",
				TableName,
				GetInsertFieldsAsString(),
				GetInsertParamWildString());
		}
	
		internal protected virtual string[] GetInsertParamNames() { 
			// Names pass through UnwrapSquareBrackets so they line up with the placeholders in
			// GetInsertParamWildString.
			return GetFieldsAsArray(GetInsertFieldsAsString())
				.Select((fName)=>fName.UnwrapSquareBrackets())
				.ToArray();
		}

		internal protected virtual string GetInsertFieldsAsString() 
		{
			return GetFieldsAsString(skipAutonumbered: true);
		}

		protected string GetInsertParamWildString() 
		{
			// Insert fields Name and [Order Date] give "@Name,@OrderDate".
			return string.Join(",", GetInsertParamNames()
				.Select(p => FieldNameToParamName(p))
				.ToArray());
		}

		internal protected virtual string GetDeleteQuery() 
		{
			return string.Format("DELETE FROM {0} WHERE {1}={2};", 
				TableName, 
				KeyName, 
				FieldNameToParamName(KeyName));
		}

		internal protected virtual string[] GetDeleteParamNames() 
		{ 
			return GetFieldsAsArray(KeyName.UnwrapSquareBrackets());
		}

		internal protected virtual string GetUpdateQuery() 
		{
			// Key Id and fields Id and Name give "UPDATE T SET Name=@Name WHERE Id=@Id;".
			return string.Format("UPDATE {0} SET ", TableName) 
				+ GetUpdateFieldsAsString()
				+ string.Format(" WHERE {0}={1};",
					KeyName,
					FieldNameToParamName(KeyName));
		}
	
		internal protected virtual string GetUpdateFieldsAsString() 
		{
			string[] fieldsAsArray=GetFieldsAsArray(GetUpdateFieldsList());
			return string.Join(", ", fieldsAsArray.Select((f)=>f+"="+FieldNameToParamName(f.UnwrapSquareBrackets())).ToArray());
		}

		internal protected virtual string GetUpdateFieldsList() 
		{
			return GetFieldsAsString(skipKeyField: true);
		}
	
		internal protected virtual string[] GetUpdateParamNames() { 
			// The key comes last, matching its placeholder in the WHERE clause that follows the
			// SET list.
			return GetFieldsAsArray(GetUpdateFieldsList()+", "+KeyName)
				.Select((fName)=>fName.UnwrapSquareBrackets()).ToArray();
		}

	}
}
