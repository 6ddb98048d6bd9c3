/*
 * Maps an entity object to one database table row through reflection. A descriptor for each type
 * (DBMeta, kept in a static cache) holds the mapped properties, their DBField settings and the
 * prepared select, update, insert and delete commands. Reads run FillData, then
 * AssignValuesToSelectParameters, WTDP.OpenDataset and FillDataFromDataRow, which copies each
 * selectable column into its property. Writes copy property values into command parameters and run
 * the commands through WTDP. Dirtiness is tracked by State and Changed, and by the instance's own
 * PropertyChanged event, which records each raised name; the provider must be set before any
 * database call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

using System.Diagnostics;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
	public class WTDataBound : IWTDataBound
    {

        /// <summary>
        /// Counts every attempted property set in FillDataFromDataRow across all instances;
        /// propSetArgExceptionCounter counts the ones that fell back to the field default.
        /// </summary>
        public static int propSetValueCounter = 0;
        public static int propSetArgExceptionCounter = 0;
        static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        #region Fields
        /// <summary>
        /// Provider used for every command and dataset this instance opens; null until set in the
        /// constructor or through WTDP.
        /// </summary>
        WTDataProvider _WTDP;
        #endregion

        #region Delegates and Events
        /// <summary>
        /// Backing delegate for PropertyChanged, changed only through the compare-and-swap loops in
        /// the event accessors.
        /// </summary>
        private PropertyChangedEventHandler eh;
        #endregion

        #region Properties

        #region General

        public static WTDataProvider GetWTDataProvider() { return WTApplication.WTDP; }
        public virtual WTDataProvider WTDP 
        {
            get { return _WTDP; }
            // Also hands the provider to the descriptor when it has none, so descriptors created
            // before any provider was known can still build commands.
            set
            {
                _WTDP = value;

                if (DBMeta != null && DBMeta.WTDP == null)
                {
                    DBMeta.WTDP = _WTDP;
                }
            }
        }
        #endregion

        #region Items

        public virtual string TableName
        {
            get { return DBMeta.TableName; }
            // These setters write into DBMeta, the descriptor taken from the per-type cache, not
            // into a field of this instance.
            protected set { DBMeta.TableName = value; }
        }
        public virtual string KeyName
        {
            get { return DBMeta.KeyName; }
            protected set { DBMeta.KeyName = value; }
        }
        public virtual DbCommand SelectCommand
        {
            get { return DBMeta.SelectCommand; }
        }
        protected virtual DbCommand UpdateCommand
        {
            get { return DBMeta.UpdateCommand; }
        }
        protected virtual DbCommand DeleteCommand
        {
            get { return DBMeta.DeleteCommand; }
        }
        protected virtual DbCommand InsertCommand
        {
            get { return DBMeta.InsertCommand; }
        }

        public event PropertyChangedEventHandler
            PropertyChanged
        {
            // Lock-free subscribe: it combines the current list with the new handler and swaps it
            // in only if eh is still the value read. If another thread changed eh in between, it
            // retries with the newer value.
            add
            {
                PropertyChangedEventHandler handler = eh;
                PropertyChangedEventHandler tmp;
                do
                {
                    tmp = handler;
                    PropertyChangedEventHandler tmp2 = (PropertyChangedEventHandler)System.Delegate.Combine(tmp, value);
                    handler = System.Threading.Interlocked.
                        CompareExchange(ref eh, tmp2, tmp);
                } while (handler != tmp);
            }
            // Same retry loop as add, using Delegate.Remove; removing a handler that is not
            // subscribed leaves the list unchanged.
            remove
            {

                PropertyChangedEventHandler handler = eh;
                PropertyChangedEventHandler tmp;
                do
                {
                    tmp = handler;
                    PropertyChangedEventHandler tmp2 = (PropertyChangedEventHandler)System.Delegate.Remove(tmp, value);
                    handler = System.Threading.Interlocked.
                        CompareExchange(ref eh, tmp2, tmp);
                } while (handler != tmp);
            }
        }


        protected void OnPropertyChanged(String name)
        {
            // Copies the delegate to a local first, so a concurrent unsubscribe cannot turn it
            // null between the check and the call.
            PropertyChangedEventHandler tmp = eh;
            if (tmp != null)
            {
                tmp(this, new PropertyChangedEventArgs(name));
            }
        }
 
        private DataRowState _State;
        public virtual DataRowState State
        {
            // Setting Unchanged also empties ChangedProperties, so the list only holds names
            // changed since the last load or save.
            set
            {
                _State = value;

                if (_State == DataRowState.Unchanged)
                {
                    ChangedProperties.Clear();
                }
                
            }
            get
            {
                return _State;
            }
        }
        public virtual bool Changed
        {
            get { return (State == DataRowState.Modified || State == DataRowState.Added); }
            // true maps to Modified and false to Unchanged, so Changed = false also clears
            // ChangedProperties. Added is reported as changed but is never set here.
            set { State = value ? DataRowState.Modified : DataRowState.Unchanged;  }
        }
        protected List<string> ChangedProperties { get; set; }
        /// <summary>
        /// Subscribed by the constructor to the instance's own event, so every OnPropertyChanged
        /// call marks the entity dirty and appends the name. Repeated changes to one property add
        /// duplicate entries.
        /// </summary>
        void WTDataBound_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Changed = true;
            ChangedProperties.Add(e.PropertyName);
        }

        #region Entity Name
        private string _EntityName;
        public virtual string EntityName
        {
            set { _EntityName = value; }
            get { return _EntityName; }
        }
        #endregion EntityName
        private    string _DisplayedName;
        public virtual string DisplayedName
        {
            set { _DisplayedName = value; }
            get { return _DisplayedName; }
        }


        /// <summary>
        /// Defaults to EntityName; subclasses can override it to supply a different lookup name.
        /// </summary>
        public virtual string WTLangNameOfDisplayedName { get { return EntityName;  } }

        #endregion

        #endregion
    

        #region Methods

        #region General

        public virtual long RecordCount( ) 
        {
            // Counts all records of the table by its key column; the provider's result is
            // converted to long.
            return Convert.ToInt64(WTDP.GetAllRecordsCount(GetTableName(), GetKeyName())); 
        }

        /// <summary>
        /// This reads the stored record into this instance, overwriting its properties and
        /// resetting Changed. Only a not-found yields false. Other failures propagate.
        /// </summary>
        public virtual bool Exists()
        {
            try
            {
                FillData(false);
            }
            catch (WTRecordNotFoundException)
            {
                return false;
            }
            return true;
        }

        #region Constructors
        public WTDataBound() : this(null)
        {

        }

        public WTDataBound(WTDataProvider wtdp)
        {
            // The provider is assigned before the descriptor exists, so the setter's DBMeta check
            // finds null and skips. Initialize_DBMetaIfNull then passes this provider to a newly
            // built or cached descriptor.
            WTDP = wtdp;

            Initialize_DBMetaIfNull();

            // The list must exist before Changed or the handler is used, since both touch it. A
            // new instance starts as Modified.
            ChangedProperties = new List<string>();
            Changed = true;
            PropertyChanged +=
                new PropertyChangedEventHandler(WTDataBound_PropertyChanged);

        }
        #endregion

        #region DB metadata initialization

        private WTDataBoundMetaDescriptor _DBMeta;
        public virtual WTDataBoundMetaDescriptor DBMeta { get { return _DBMeta;} }

        /// <summary>
        /// The first instance of a runtime type builds the descriptor and registers it under
        /// GetType(); later instances take the registered one. They also give it this instance's
        /// provider if it still has none.
        /// </summary>
        private void Initialize_DBMetaIfNull()
        {
            if (_DBMeta is null)
            {
                if ( ! wtDataBoundMetaCache.ContainsKey(GetType()) ) 
                {
                    _DBMeta = InitializeDBMetaDescriptor();
                    wtDataBoundMetaCache.Register(GetType(), _DBMeta);
                }
                else
                {
                    _DBMeta = wtDataBoundMetaCache[GetType()];
                    if (_DBMeta.WTDP is null) _DBMeta.WTDP = wtDataBoundMetaCache[GetType()].WTDP = WTDP;
                }
            }
        }

        /// <summary>
        /// Factory hook: subclasses return a different descriptor type here, and
        /// InitializeDBMetaDescriptor initializes it for the runtime type before it is cached.
        /// </summary>
        protected virtual WTDataBoundMetaDescriptor GetDBMetaInstance(WTDataProvider wtdp) { return new WTDataBoundMetaDescriptor(wtdp); }

        protected virtual WTDataBoundMetaDescriptor InitializeDBMetaDescriptor()
        {
            WTDataBoundMetaDescriptor wtdbmd = GetDBMetaInstance(WTDP);
            wtdbmd.Initialize(GetType());
            return wtdbmd;
        }

        #endregion

        #region OleDb parameterized command initialization 

        /// <summary>
        /// Builds a provider command from the SQL text and lets the provider add a parameter for
        /// each name, using the table to resolve them.
        /// </summary>
        protected DbCommand InitializeCommand(String query, String tableName, String[] paramNames)
        {
            DbCommand cmd = WTDP.GetCommand(query);
            WTDP.AddCommandParameters(cmd, tableName, paramNames);
            return cmd;
        }

        protected virtual DbCommand InitializeSelectCommand()
        {
            return InitializeCommand( GetSelectQuery(), GetTableName(), GetSelectParamNames() );
        }
   #endregion

        #region Data access

        #region Filling with data 
        public virtual void ClearContent()
        {
            ClearContent(false);
        }
        /// <summary>
        /// Resets only the mapped properties whose names appear in clearedFields to their DBField
        /// default. Names in the list that are not mapped properties are ignored.
        /// </summary>
        public virtual void ClearContent(IList clearedFields)
        {
            foreach (PropertyInfo pinfo in DBMeta.ORMProperties.Values)
            {
                if ( ! clearedFields.Contains(pinfo.Name) ) continue;

                pinfo.SetValue(this, DBMeta.DBFields[pinfo.Name].GetDefaultValue(), null);
            }
        }

        /// <summary>
        /// false resets every mapped property; true resets only the fields not marked Copyable. Any
        /// failure is wrapped with the property name.
        /// </summary>
        public virtual void ClearContent(bool clearNotCopyableFieldsOnly)
        {
            bool clearAll = ! clearNotCopyableFieldsOnly;

            foreach (PropertyInfo pinfo in DBMeta.ORMProperties.Values)
            {
                try
                {
                    DBField dbfield = DBMeta.DBFields[pinfo.Name];
                    if (clearAll || (!dbfield.Copyable && clearNotCopyableFieldsOnly))
                    {
                        pinfo.SetValue(this, dbfield.GetDefaultValue(), null);
                    }
                }
                catch (System.Exception ex)
                {
                    throw new WTDataBoundException(String.Format("An error has occured when clearing entity {0}, relavant property=\"{1}\"", GetType().Name, pinfo.Name), ex);
                }

            }
        }


        public virtual string GetTableName() { return TableName; }
        public virtual string GetKeyName() { return KeyName; }

        /// <summary>
        /// Reads only the first row of the default table; callers must ensure the set is not empty,
        /// as FillData does.
        /// </summary>
        protected virtual void FillDataFromWTDataSet(WTDataSet wtds)
        {
            FillDataFromDataRow(wtds.GetDefaultTable().Rows[0]);
        }

        public virtual void FillDataFromWTDataSet(DataRow dr)
        {
            FillDataFromDataRow(dr);
        }


        protected virtual void FillDataFromDataRow(DataRow dr)
        {
            foreach (PropertyInfo pinfo in DBMeta.ORMProperties.Values)
            {
                DBField dbfield = DBMeta.DBFields[pinfo.Name];
                
                try
                {
                    // Non-selectable fields keep their current value. The column is the property
                    // name unless the descriptor gives an explicit DBFieldName, which is unwrapped
                    // first.
                    if (dbfield.Selectable)
                    {                        
                        ++propSetValueCounter;
                        pinfo.SetValue(
                                        this, 
                                        dr[ (dbfield.DBFieldName == "") ? pinfo.Name :  DBMetaConfigReader.UnwrapFName(dbfield.DBFieldName) ], 
                                        null
                                    );
                        
                    }
                }
                catch (System.ArgumentException)
                {
                    ++propSetArgExceptionCounter;
                    pinfo.SetValue(this, dbfield.GetDefaultValue(), null);
                    
                }
                catch (System.Exception ex)
                {
                    throw new WTDataBoundException(String.Format("An error has occured when filling entity {0} from a DataRow, relavant property=\"{1}\"", GetType().Name, pinfo.Name), ex);
                }
            }
        }

        public virtual void FillData(bool beQuiet = false)
        {
            try
            {
                // The select parameter must hold the current key value before the query runs, so
                // the key property must be set beforehand.
                AssignValuesToSelectParameters();

                using (WTDataSet wtds = WTDP.OpenDataset(SelectCommand))
                {
                    if (wtds.IsEmpty())
                    {
                        // With beQuiet an unmatched key resets all mapped properties instead of
                        // throwing. Both the quiet and the found paths end with Changed = false.
                        if (beQuiet) ClearContent();
                        else throw new WTRecordNotFoundException(GetType().Name + ": No active entity is found for the given arguments");
                    }
                    else FillDataFromWTDataSet(wtds);
                    Changed = false;

                }
            }
            catch (WTDataBoundException dbex)
            {
                // Already wrapped errors are logged with the select command and rethrown
                // unwrapped. Not-found passes straight through, and anything else is wrapped in
                // WTDataBoundException.
                log.Debug("FillData() failed for {0}", Diag.OleDbCommand2String(SelectCommand));
                throw dbex;
            }
            catch (WTRecordNotFoundException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                log.Debug("FillData() failed for {0}\n\tInner exception:\n\t{1}\n\tcaused by: {2}", Diag.OleDbCommand2String(SelectCommand), ex.Message, ToString());
                throw new WTDataBoundException(GetType().Name + ": An error while getting an active entity has occured", ex);
            }
        }
        #endregion
        #region Fetching the Code; the start point to DB input

        public virtual String GetSelectAllQuery()
        {
            // Lists every descriptor field. Example: fields "A, B" on table T give "SELECT A, B
            // FROM T;".
            return "SELECT " + DBMeta.GetFieldsAsString() + " FROM " + GetTableName() + ";";

        }
            
        [Obsolete("Moved to WTDataBoundMetaDescriptor")]
        public virtual string GetSelectQuery()
        {
            return DBMeta.GetSelectQuery();
        }

        [Obsolete("Moved to WTDataBoundMetaDescriptor")]
        protected virtual string[] GetSelectParamNames()
        {
            // Splits the key name list on ", ". A single key gives a one-element array.
            return GetFieldsAsArray(GetKeyName()); 
        }

        public static string[] NoParams()
        {
            return new String[0];
        }


        protected virtual void AssignValuesToSelectParameters()
        {
            AssignValueToCommandParameter(SelectCommand, GetKeyName());
        }
   
        #region Assignement of parameters' values
        /// <summary>
        /// The name is unwrapped and converted to the descriptor's parameter form before lookup. If
        /// the command has no such parameter, the value is silently not assigned.
        /// </summary>
        protected void AssignValueToCommandParameter(DbCommand cmd, String paramName, Object value)
        {
            paramName = WTDataBoundMetaDescriptor.FieldNameToParamName(DBMetaConfigReader.UnwrapFName(paramName));
            if (cmd.Parameters.Contains(paramName))
                cmd.Parameters[paramName].Value = value;
        }

        protected void AssignValueToCommandParameter(DbCommand cmd, String paramName)
        {
            // Reads the value from the public field or property of the same name on this instance.
            AssignValueToCommandParameter(cmd, paramName, this.GetFieldOrPropertyValueByName (paramName));
        }

        public Object GetFieldOrPropertyValueByName(String name)
        {
            return GetFieldOrPropertyValueByName(this, name);
        }

        #region Object properties by name/value access
        /// <summary>
        /// Looks for a public field first, then a public property, on the runtime type. If neither
        /// exists it throws WTDataBoundException with the name.
        /// </summary>
        public static Object GetFieldOrPropertyValueByName(Object o, String name)
        {
            FieldInfo finfo = o.GetType().GetField(name);
            if (finfo is null)
            {
                PropertyInfo pinfo = o.GetType().GetProperty(name);
                if (pinfo is null)
                {
                    throw new WTDataBoundException(String.Format("GetFieldOrPropertyValueByName: No field or property is found with Name={0}", name));
                }
                return pinfo.GetValue(o, null);
            }
            return finfo.GetValue(o);
        }

        /// <summary>
        /// Same lookup order as the getter. A property with no public setter or a value of the
        /// wrong type makes the reflection call throw.
        /// </summary>
        public static void SetFieldOrPropertyValueByName(Object o, String name, Object value)
        {
            FieldInfo finfo = o.GetType().GetField(name);
            if (finfo is null)
            {
                PropertyInfo pinfo = o.GetType().GetProperty(name);
                if (pinfo is null)
                {
                    throw new WTDataBoundException(String.Format("SetFieldOrPropertyValueByName: No field or property is found with Name={0}", name));
                }
                pinfo.SetValue(o, value, null);
                return;
            } 
            finfo.SetValue(o, value);

        }
       
        public void SetFieldOrPropertyValueByName(String name, Object value)
        {
            SetFieldOrPropertyValueByName(this, name, value);
        }
        #endregion Object properties by name/value access

        #endregion

        #endregion

        #region Updating
        [Obsolete("Migrated to WTDataBoundMetaDescriptor")]
        protected virtual string GetUpdateQuery()
        {
            // Builds the update with the key as the WHERE parameter, using the layout produced by
            // GetUpdateFieldsAsString.
            return  "UPDATE " + GetTableName() + " SET " + GetUpdateFieldsAsString() + " WHERE " + GetKeyName() + "=@" + GetKeyName() + ";";
        }

        [Obsolete("Migrated to WTDataBoundMetaDescriptor")]
        protected virtual string GetUpdateFieldsAsString()
        {
            // Turns each separator into a placeholder assignment. Example: "A, B" becomes "A=?, B"
            // plus "=?", giving "A=?, B=?".
            return GetUpdateFieldsList().Replace(",", "=?,") + "=?";
        }

        [Obsolete("Migrated to WTDataBoundMetaDescriptor")]
        protected virtual string GetUpdateFieldsList()
        {
            return DBMeta.GetUpdateFieldsList();
        }

        [Obsolete("Migrated to WTDataBoundMetaDescriptor")]
        protected virtual string[] GetUpdateParamNames()
        {
            return DBMeta.GetUpdateParamNames();
        }

        protected virtual void AssignValuesToUpdateParameters()
        {
            // Fills every matching mapped parameter first, then the key parameter, so the WHERE
            // clause gets the current key.
            AssignValuesToCommandParameters(UpdateCommand);
            AssignValueToCommandParameter(UpdateCommand, GetKeyName());
        }

        public virtual int DBUpdate()
        {
            int affected = 0;

            try
            {
                AssignValuesToUpdateParameters();
                affected = WTDP.ExecuteNonQuery(UpdateCommand);
            }
            catch (Exception ex)
            {
                // Wraps any provider error with a text form of the update command and the inner
                // message.
                throw new WTDataBoundException(String.Format("DBUpdate() failed for {0}\n\tInner exception:\n\t{1}", Diag.OleDbCommand2String(UpdateCommand), ex.Message), ex);
            }

            // A matched row clears Changed (true and 1 gives false). With 0 rows Changed keeps its
            // value, so DBUpdateOrInsert can still insert it.
            Changed = Changed && affected == 0;

            return affected;
        }


        public virtual int DBUpdateOrInsert()
        {
            // Update first; only when no row matched is an insert attempted. The insert's own row
            // count is not used, so that path always returns 1.
            int affected = DBUpdate();
            if (affected > 0) return affected;

            try
            {
                DBInsert();
            }
            catch (InvalidOperationException ex) { throw ex; }

            return 1;
        }

        #endregion

        #region Deletion
        [Obsolete("Moved to WTDataBoundMetaDescriptor")]
        protected virtual String GetDeleteQuery()
        {
            return DBMeta.GetDeleteQuery();
        }

        [Obsolete("Moved to WTDataBoundMetaDescriptor")]
        protected virtual String[] GetDeleteParamNames()
        {
            return GetFieldsAsArray(GetKeyName());
        }

        protected virtual void AssignValuesToDeleteParameters()
        {
            AssignValueToCommandParameter(DeleteCommand, GetKeyName());
        }

        public virtual int DBDelete()
        {
            // Only the key parameter is filled, so the descriptor's delete command removes rows by
            // key. The result is the provider's affected-row count.
            AssignValuesToDeleteParameters();
            return WTDP.ExecuteNonQuery(DeleteCommand);
        }

        public virtual void DBDeleteAll()
        {
            // Runs the command directly on the DbCommand instead of through WTDP.ExecuteNonQuery
            // as the other writes do.
            DbCommand cmd = WTDP.GetCommand("DELETE * FROM " + GetTableName() + ";");
            cmd.ExecuteNonQuery();
        }

        #endregion

        #region Insertion

        public virtual 
         long DBInsert()
        {
            int affected = 0;

            // The row count is discarded; the result is the key value, as in the out overload.
            return DBInsert(out affected);
        }

        [Obsolete("Moved to WTDataBoundMetaDescriptor")]
        protected virtual string GetInsertFieldsAsString()
        {
            return GetFieldsAsString("", true);
        }
        
        [Obsolete("Moved to WTDataBoundMetaDescriptor")]
        protected virtual String GetInsertQuery()
        {
            return DBMeta.GetInsertQuery();
        }

        [Obsolete("Moved to WTDataBoundMetaDescriptor")]
        protected virtual String[] GetInsertParamNames()
        {
            // Splits the insert field list, which skips autonumbered fields, into one parameter
            // name per field.
            return GetFieldsAsArray(GetInsertFieldsAsString());
        }

        protected virtual void AssignValuesToInsertParameters()
        {
            AssignValuesToCommandParameters(InsertCommand);
            // Assigns the key parameter too, so entities that supply their own key have it
            // included when the insert command has that parameter.
            AssignValueToCommandParameter(InsertCommand, GetKeyName());
        }

        protected virtual void SetKeyValue(Object value)
        {
            SetFieldOrPropertyValueByName(GetKeyName(), value);
        }
        protected virtual Object GetKeyValue()
        {
            return GetFieldOrPropertyValueByName(GetKeyName());
        }

        public virtual long DBInsert(out int affected)
        {
            // Parameters are filled outside the try, so mapping errors arrive already wrapped by
            // AssignValuesToCommandParameters rather than by the insert handler.
            AssignValuesToInsertParameters();
            
            try
            {
                affected = WTDP.ExecuteNonQuery(InsertCommand);
            }
            catch (Exception ex)
            {
                throw new WTDataBoundException(String.Format("DBInsert(out int affected) failed for {0}\n\tInner exception:\n\t{1}", Diag.OleDbCommand2String(InsertCommand), ex.Message), ex);
            }

            // Returns the key property as read after the insert. A string key returns 0; other
            // types go through Convert.ToInt64, so a null key also gives 0.
            var key = GetKeyValue();
            return key is string ? 0 : Convert.ToInt64(key);
        }

        protected virtual void AssignValuesToCommandParameters(DbCommand cmd)
        {

            String fieldName = "";
            DBField dbfield = null;

            foreach (PropertyInfo pinfo in DBMeta.ORMProperties.Values)
            {
                try
                {
                    dbfield = DBMeta.DBFields[pinfo.Name];
                    // The parameter name comes from the same column name FillDataFromDataRow uses:
                    // the property name or the unwrapped DBFieldName.
                    fieldName = WTDataBoundMetaDescriptor.FieldNameToParamName((dbfield.DBFieldName == "") ? pinfo.Name : DBMetaConfigReader.UnwrapFName(dbfield.DBFieldName));
                    if ( cmd.Parameters.Contains(fieldName) ) {
                        Object val;
                        val = pinfo.GetValue(this, null);
                        // Null and zero-length byte arrays are both sent as DBNull, so an empty
                        // BLOB is stored as NULL.
                        if (val is null || (val is byte[] && (val as byte[]).Length == 0)) {
                            cmd.Parameters[fieldName].Value = DBNull.Value;
                        }
                        else
                            cmd.Parameters[fieldName].Value = val;
                    }
                }
                catch (System.Exception ex)
                {
                    throw new WTDataBoundException(String.Format("An error has occured when assigning values to command parameters for entity {0}, relavant property name=\"{1}\", command=\"{2}\"", GetType().Name, pinfo.Name, cmd.CommandText), ex);
                }

            }
        }

        #endregion

        #endregion

        #region WT standard field name list

        [Obsolete("Migrated to WTDataBoundMetaDescriptor")]
        public virtual String GetFieldsAsString()
        {
            return GetFieldsAsString("", false);
        }

        [Obsolete("Migrated to WTDataBoundMetaDescriptor")]
        public virtual String GetFieldsAsString(String theOnlyFieldToBeProcessed, bool skipAutonumbered)
        {
            return DBMeta.GetFieldsAsString(theOnlyFieldToBeProcessed, skipAutonumbered);
        }

        public virtual String[] GetFieldsAsArray()
        {
            return GetFieldsAsArray(GetFieldsAsString());
        }

        public virtual String[] GetFieldsAsArray(String fieldsAsString)
        {
            // Splits on ", " exactly, dropping empty entries. Example: "A, B" gives {"A", "B"},
            // and "" gives an empty array.
            return fieldsAsString.Split(new String[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
        }

        protected string GetInsertParamWildString()
        {
            // Produces one placeholder per insert field. Example: 3 fields give "?, ?, ?", and 0
            // fields give "".
            int index = GetFieldsAsArray(GetInsertFieldsAsString()).Length;
            if (index == 0) return "";
            String s = "?";
            for (int i = 1; i < index; i++)
            {
                s = s + ", ?";
            }
            return s;
        }
        #endregion

        #region Copying support
        public virtual void PrepareThisForCopy()
        {
            // Keeps the Copyable fields and resets the rest to defaults, so the instance can be
            // stored as a new record.
            ClearContent(true);
        }

        #endregion

        #region Aggregating
        protected virtual DbCommand GetLastKeyCommand()
        {
            // The maximum key value under the alias LastKey; an empty table gives a single NULL
            // cell.
            return WTDP.GetCommand("SELECT Max(" + GetKeyName() + ") AS LastKey FROM " + GetTableName() + ";");
        }

        /// <summary>
        /// A call with no arguments binds to this overload rather than the all-optional one, by C#
        /// overload resolution, so it throws when no key exists.
        /// </summary>
        public virtual int GetLastKey()
        {
            return GetLastKey(GetLastKeyCommand());
        }

        public virtual int GetLastKey(bool raiseExceptionIfNotFound)
        {
            return GetLastKey(GetLastKeyCommand(), raiseExceptionIfNotFound);
        }

        public virtual int GetLastKey(DbCommand cmd)
        {
            return GetLastKey(cmd, true);
        }

        public virtual int GetLastKey(DbCommand cmd, bool raiseExceptionIfNotFound)
        {
            using (var ds = WTDP.OpenDataset(cmd))
            {
                // An empty set or a NULL maximum means no keys. The result is then 0 or a
                // WTRecordNotFoundException, depending on raiseExceptionIfNotFound.
                if (ds.IsEmpty() || ds.GetDefaultTable().Rows[0][0] == DBNull.Value)
                {
                    if (raiseExceptionIfNotFound) throw new WTRecordNotFoundException(String.Format("No records found."));
                    else return 0;
                }
                // Only the first cell of the first row is read, converted to int.
                return Convert.ToInt32(ds.GetDefaultTable().Rows[0][0]);
            }
        }

        /// <summary>
        /// The form the newer entities call: the largest key (selectQuery, when given, replaces the
        /// Max query), read on the given connection and transaction, which is committed afterwards
        /// when commitTransaction is set. An empty table gives 0. The key is always read from the
        /// database, so forceRefresh changes nothing here.
        /// </summary>
        public virtual int GetLastKey(string selectQuery = null, bool forceRefresh = false, DbConnection useProvidedConnection = null, DbTransaction useProvidedTransaction = null, bool commitTransaction = false)
        {
            int lastKey;
            using (var ds = WTDP.OpenDataset(selectQuery == null ? GetLastKeyCommand() : WTDP.GetCommand(selectQuery), useProvidedConnection, useProvidedTransaction))
            {
                lastKey = (ds.IsEmpty() || ds.GetDefaultTable().Rows[0][0] == DBNull.Value) ? 0 : Convert.ToInt32(ds.GetDefaultTable().Rows[0][0]);
            }
            // The commit happens after the dataset is disposed and only when asked, so callers
            // that pass their own transaction keep control of it by default.
            if (commitTransaction) useProvidedTransaction.Commit();
            return lastKey;
        }

        #endregion
        #region BLOB utils

        public virtual bool IsBLOBSizeAcceptable(string BLOBName, string filter)
        {
            // The instance must implement IHasBLOBMember or the cast throws; the description
            // column names come from that interface.
            IHasBLOBMember ibb = (IHasBLOBMember)this;
            using (WTDataSet wtds = WTDataSet.BLOBLenDataSet(WTDP, TableName, BLOBName, ibb.BLOBDescriptionName1, ibb.BLOBDescriptionName2, 256000, filter))
            {
                // Any returned row makes the result false. If the user asks, rows are shown one at
                // a time until they decline; an empty result gives true.
                if (!wtds.IsEmpty())
                {
                    if (ibb.DisplayingOfAllBLOBEntriesRequested())
                    {
                        foreach (DataRow drow in wtds.GetRows())
                        {
                            if (!ibb.DisplayOneBLOBEntry(drow)) break;
                        }
                    }
                    return false;
                }
            }
            return true;
        }

        public virtual bool DisplayingOfAllBLOBEntriesRequested()
        {
            WTLanguage wtl = WTLanguage.GetInstance("WTT");
            // Shows the table name and a localized prompt, with built-in fallback text; only OK
            // counts as a request.
            return (WTForms.ShowResultMessageBox(
                        TableName + "\n\n" +
                        wtl.GetMsgSafe ( 90, "There may be problems with the size of pictures in the database.\r\n\r\nList those pictures?"), 
                        wtl) == DialogResult.OK);
        }

        public virtual bool DisplayOneBLOBEntry(DataRow drow)
        {
            IHasBLOBMember ibb = (IHasBLOBMember)this;
            WTLanguage wtl = WTLanguage.GetInstance("WTT");
            // One row is shown as table name, its two description columns and a "more records"
            // prompt. OK continues the listing and anything else stops it.
            return (WTForms.ShowResultMessageBox(
                        String.Format("{0}: {1}/{2}\n\n{3}", 
                                    TableName, 
                                    WTDataProvider.GetFieldValueAsString(drow, ibb.BLOBDescriptionName1),
                                    WTDataProvider.GetFieldValueAsString(drow, ibb.BLOBDescriptionName2),
                                    wtl.GetMsgSafe ( 92, "Display more records?" )),
                        wtl) == DialogResult.OK);
        }

        /// <summary>
        /// Default column names used to label rows in DisplayOneBLOBEntry, for entities that do not
        /// override them.
        /// </summary>
        public virtual string BLOBDescriptionName1 { get { return "Name1"; } }
        public virtual string BLOBDescriptionName2 { get { return "Name2"; } }
        #endregion BLOB utils
        #endregion

        #endregion

        #region Caching
        /// <summary>
        /// Static cache used by Initialize_DBMetaIfNull, holding one descriptor for each runtime
        /// entity type.
        /// </summary>
        public static 
            WTDataBoundMetaCache wtDataBoundMetaCache = new WTDataBoundMetaCache();
        #endregion

    }

}
