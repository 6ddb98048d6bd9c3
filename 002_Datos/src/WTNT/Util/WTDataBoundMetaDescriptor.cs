using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using System.Data.OleDb;
using DNCLib;
using Microsoft.VisualBasic;
using System.Runtime.InteropServices;
using Datos.WTNT.Util.Collections;

namespace Datos.WTNT.Util
{
	using DataTable = System.Data.DataTable;
	/// <summary>
	/// It contains enough information to save to and load from database(table) the described object.
	/// </summary>
	[ComVisible(false)]
	public class WTDataBoundMetaDescriptor
	{
		public WTDataProvider WTDP;
		private OleDbCommand _SelectCommand;
		private OleDbCommand _InsertCommand;
		private OleDbCommand _UpdateCommand;
		private OleDbCommand _DeleteCommand;

        /// <summary>
        /// The linked table name of current WTDataBound
        /// </summary>
		public virtual string TableName { get; set; }

        /// <summary>
        /// The key field name.
        /// </summary>
        public virtual string KeyName { get; set; }

        /// <summary>
        /// The linked ORM Entity type that holds fields.
        /// </summary>
        protected Type EntityType { get; set; }

        /// <summary>
        /// It contains connection between fields of the Entity object with database.
        /// </summary>
        public Dictionary<string, DBField> DBFields { get; set; }

        /// <summary>
        /// It points to the getter/setter props of the Entity object.
        /// </summary>
        public Dictionary<string, PropertyInfo> ORMProperties { get; set; }
        /// <summary>
        /// Built on first read and then reused, so later changes to TableName, KeyName or the field
        /// maps do not rebuild it. Assigning null makes the next read build it again.
        /// </summary>
        public OleDbCommand SelectCommand
        {
            get
            {
                if (_SelectCommand == null)
                {
                    _SelectCommand = InitializeCommand(GetSelectQuery(), TableName, GetSelectParamNames());
                }

                return _SelectCommand;
            }
            set
            {
                _SelectCommand = value;
            }
        }

        public OleDbCommand InsertCommand
        {
            get
            {
                if (_InsertCommand == null)
                {
                    _InsertCommand = InitializeCommand(GetInsertQuery(), TableName, GetInsertParamNames()); // We use '?' parameter markers
                }

                return _InsertCommand;
            }
            set
            {
                _InsertCommand = value;
            }
        }

        public OleDbCommand UpdateCommand
        {
            get
            {
                if (_UpdateCommand == null)
                {
                    _UpdateCommand = InitializeCommand(GetUpdateQuery(), TableName, GetUpdateParamNames()); // We use '?' parameter markers
                }

                return _UpdateCommand;
            }
            set
            {
                _UpdateCommand = value;
            }
        }

        public OleDbCommand DeleteCommand
        {
            get
            {
                if (_DeleteCommand == null)
                {
                    _DeleteCommand = InitializeCommand(GetDeleteQuery(), TableName, GetDeleteParamNames()); // We use '?' parameter markers
                }

                return _DeleteCommand;
            }
            set
            {
                _DeleteCommand = value;
            }
        }

		public WTDataBoundMetaDescriptor()
		{
            this.DBFields = new Dictionary<string, DBField>();
            this.ORMProperties = new Dictionary<string, PropertyInfo>();
		}

		public WTDataBoundMetaDescriptor(WTDataProvider wtdp) : this()
		{
			this.WTDP = wtdp;
		}
        /// <summary>
        /// Step-2, extracts Database related information from 'entityType' that's the ORM entity that deals with database directly.
        /// </summary>
        /// <param name="entityType"></param>
        /// <remarks>Fills out this.DBFields, this.ORMProperties(at a time actually corresponds to EntityType) 
        /// and returns this itself.</remarks>
		public virtual WTDataBoundMetaDescriptor Initialize(Type entityType)
		{
			// DBTable attribute check
			object[] attrs;
            // DBTable is looked up with inheritance, so a base class attribute applies here. If
            // several are found, the last one processed wins; if none are found, TableName and
            // KeyName stay null.
            attrs = entityType.GetCustomAttributes(typeof(DBTable),true);

			foreach (object attr in attrs)
			{
				if (attr is DBTable)
				{
					this.SetDBTable(((DBTable)attr).TableName, ((DBTable)attr).KeyName);
				}
				else 
				{
					throw new WTDataBoundException(string.Format("TableName/KeyName pair missed for {0}", this.GetType().Name));
				}
			}

			// DBField attribute check
			PropertyInfo[] props = entityType.GetProperties();
			foreach (PropertyInfo prop in props)
			{
				// Only properties carrying exactly one DBField attribute are mapped, and all
				// others are ignored.
				object[] attArray = prop.GetCustomAttributes(typeof(DBField), false);
				if (attArray.Length == 1)
				{
                   
					DBField field = attArray[0] as DBField;
					if (field.DBFieldName.Length == 0)
					{
						// If no field name is stated, assume that same as the property name.
						field.DBFieldName = prop.Name;
					}

					// Add throws on a repeated property name, while the DBFields indexer would
					// overwrite. Both maps must hold the same keys for GetFieldsAsString.
					this.ORMProperties.Add(prop.Name, prop);
					this.DBFields[prop.Name] = field;
				}
			}

            this.EntityType = entityType;

			return this;
		}

		/// <summary>
		/// Step-1, returns the cached descriptor of 'entityType' or creates and registers one.
		/// </summary>
		/// <param name="entityType"></param>
		public static WTDataBoundMetaDescriptor GetDBMetaInstance(Type entityType)
		{
			// If this WTDataBound has encountered before, return registered one.
            WTDataBoundMetaDescriptor result; 
            // The first call for a type builds and registers the descriptor. Every later call
            // returns that same instance, including its cached commands and the provider that
            // WTDataProvider.GetInstance() gave at first use.
            if (WTDataBound.wtDataBoundMetaCache.TryGetValue(entityType, out result) == false)
			{
				// Just link one for general use because meta data of WTDataBound objects of current derived object are same.
                result = new WTDataBoundMetaDescriptor(WTDataProvider.GetInstance());
                WTDataBound.wtDataBoundMetaCache.Register(entityType, result.Initialize(entityType));
			}

			return result;
		}

		private WTDataBoundMetaDescriptor SetDBTable(string tableName, string keyName)
		{
            this.TableName = tableName;
            this.KeyName = keyName;
            return this;
		}

        /// <summary>
        /// A shortcut to instantiate a database command object and preset the field parameters.
        /// </summary>
        /// <param name="query">The SQL command to give.</param>
        /// <param name="tableName">The name of target table in Database.</param>
        /// <param name="paramNames">The list of target table's fields.</param>
        /// <remarks>Command instance will be created. Database command parameters will be 
        /// registered based on the given list. 'PARAMETERS.Append' stuff.
        /// </remarks>
		protected OleDbCommand InitializeCommand(string query, string tableName, string[] paramNames)
		{
			// WTDP must be set before any command property is read, because the parameterless
			// constructor leaves it null.
			OleDbCommand command = new OleDbCommand(query, this.WTDP.WTConnection);
			// OLE DB binds '?' markers by position, so paramNames must list the fields in the same
			// order as the markers in the query.
			this.WTDP.DBMetaCfg.AddCommandParameters(command, tableName, paramNames);
			return command;
		}

        /// <summary>
        /// Makes a 'field names' string from ORM properties(actually DBFields Dictionary).
        /// </summary>
        /// <returns>A 'comma-separated' string.</returns>
        /// <remarks>Aims to easy fields categorization and command creations.</remarks>
		public virtual string GetFieldsAsString()
		{
            return GetFieldsAsString("", false);
		}

		public virtual string GetFieldsAsString(string theOnlyFieldToBeProcessed, bool skipAutonumbered)
		{
			return GetFieldsAsString(theOnlyFieldToBeProcessed, skipAutonumbered, false);
		}

        /// <summary>
        /// Creates a 'comma-separated' string of fields that're expected to be processed.
        /// </summary>
        /// <param name="theOnlyFieldToBeProcessed">The variable field. Choose it to be a Key field or a variable/scoped field that should be processed uniquely.</param>
        /// <param name="skipAutonumbered">Flag that skips current field out of 'fields as string'. Use specifically for 'insert'.</param>
        /// <param name="skipKeyField">Flag that skips the key field out.</param>
		public virtual string GetFieldsAsString(string theOnlyFieldToBeProcessed, bool skipAutonumbered, bool skipKeyField)
		{
			string fieldName = "";
			string result = "";

			// Field order follows the enumeration of ORMProperties. The insert and update texts
			// and their parameter-name arrays are all built here, which keeps them aligned.
			foreach (PropertyInfo prop in this.ORMProperties.Values)
			{
				try 
				{
					fieldName = this.DBFields[prop.Name].DBFieldName;

					// WHERE name = fieldName when fieldName is given directly.
					if (theOnlyFieldToBeProcessed == prop.Name) 
					{
						// A match on the property name returns that DB field name alone, even when
						// it is not Selectable. If no property matches, the full list is built.
						return fieldName;
					}

					// Non-selectable fields are always left out. KeyName is compared with the
					// property name here, not with the DB field name.
					if (this.DBFields[prop.Name].Selectable == true && !((this.DBFields[prop.Name].Autonumber == true && skipAutonumbered == true) || (prop.Name == this.KeyName && skipKeyField == true)))
					{
						if (result.Length > 0)
						{
							result += ", ";
						}

						result += fieldName;
					}
				}
				catch (KeyNotFoundException e)
				{
					// This is reached only when DBFields lacks a key that ORMProperties has. The
					// error is logged and then rethrown unchanged.
					Console.WriteLine("An error has happened when processing property='{0}'", prop.Name);
					WTDebug.Exception2Console(e);
					throw;
				}
			}

			return result;
		}

		public virtual string[] GetFieldsAsArray()
		{
			return this.GetFieldsAsArray(this.GetFieldsAsString());
		}
		public virtual string[] GetFieldsAsArray(string fieldsAsString)
		{
			// Splits on the exact ", " separator built above, so "a, b, c" gives three names. An
			// empty string gives an empty array.
			return fieldsAsString.Split(new string[] { ", " }, System.StringSplitOptions.RemoveEmptyEntries);
		}

		public virtual string GetSelectQuery()
		{
			// For table T, key K and fields a, b the text is: SELECT a, b FROM T WHERE ((K=@K));
			return string.Format("SELECT {0} FROM {1} WHERE (({2}=@{2}));", this.GetFieldsAsString(), this.TableName, this.KeyName);
		}

		public virtual string GetSelectAllQuery()
		{
			return "SELECT " + this.GetFieldsAsString() + " FROM " + this.TableName + ";";
		}

		protected internal virtual string[] GetSelectParamNames()
		{
			// This splits the key name string itself, so the result is a one-element array holding
			// KeyName.
			return this.GetFieldsAsArray(this.KeyName);
		}

		public virtual string GetInsertQuery()
		{
			return string.Format("INSERT INTO {0} ({1}) VALUES ({2});", this.TableName, this.GetInsertFieldsAsString(), this.GetInsertParamWildString());
		}

		protected internal virtual string[] GetInsertParamNames()
		{
			return this.GetFieldsAsArray(this.GetInsertFieldsAsString());
		}

        /// <summary>
        /// Creates the field list for inserting a record into table.
        /// </summary>
        /// <remarks>Autonumber fields are excluded out.</remarks>
		protected internal virtual string GetInsertFieldsAsString()
		{
			return this.GetFieldsAsString("", true);
		}

		protected string GetInsertParamWildString()
		{
			// There is one marker per insert field, so three fields give "?, ?, ?".
			int l = this.GetFieldsAsArray(this.GetInsertFieldsAsString()).Length;
			if (l == 0)
			{
				return "";
			}

			string result = "?";
			for (int i = 1; i < l; i++)
			{
				result += ", ?";
			}
			return result;
		}

		protected internal virtual string GetDeleteQuery()
		{
			// The single '?' is bound from GetDeleteParamNames, which yields KeyName only.
			return "DELETE FROM " + this.TableName + " WHERE " + this.KeyName + "=?;";
		}

		protected internal virtual string[] GetDeleteParamNames()
		{
			return this.GetFieldsAsArray(this.KeyName);
		}

		protected internal virtual string GetUpdateQuery()
		{
			return string.Format("UPDATE {0} SET {1} WHERE {2}=?;", this.TableName, this.GetUpdateFieldsAsString(), this.KeyName);
		}

		protected internal virtual string GetUpdateFieldsAsString()
		{
			// "a, b, c" becomes "a=?, b=?, c=?".
			return this.GetUpdateFieldsList().Replace(",", "=?,") + "=?";
		}

		protected internal virtual string GetUpdateFieldsList()
		{
			return this.GetFieldsAsString("", false, true);
		}

		protected internal virtual string[] GetUpdateParamNames()
		{
			// SET fields come first and the key last, matching the marker order of the UPDATE
			// text: "a, b" gives [a, b, K].
			return this.GetFieldsAsArray(this.GetUpdateFieldsList() + ", " + this.KeyName);
		}
	}
}
