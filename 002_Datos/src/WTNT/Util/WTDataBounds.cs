using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Datos.WTNT.Util
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTDataBoundWithNoAutoKeyMetaDescriptor : WTDataBoundMetaDescriptor
    {
        public WTDataBoundWithNoAutoKeyMetaDescriptor(WTDataProvider wtdp)
            : base(wtdp)
        {
            // Nothin else contributed by this derived class.
        }
        protected internal override String GetInsertFieldsAsString()
        {
            // Non-key fields come first and the key column last; the insert parameters must be
            // bound in this same order.
            return GetFieldsAsString("", false, true) +
                   ", " +
                   GetFieldsAsString(this.KeyName, false, false);
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTDataBoundWithNumNoAutoKey : WTDataBoundWithNoAutoKey
    {
        public WTDataBoundWithNumNoAutoKey()
            : base()
        {
        }
        public WTDataBoundWithNumNoAutoKey(WTDataProvider wtdp)
            : base(wtdp)
        {
        }
        /// <summary>
        /// Insert new database object.
        /// <para>
        /// Convention: sets Key = GetLastKey(false)+1, the next available key.
        /// </para>
        /// <para>
        /// Throws WTDataBoundException if fails.
        /// </para>
        /// <returns>
        /// The newly assiged auto num key value.
        /// </returns>
        /// </summary>
        public override long DBInsert()
        {
            // The key is read before the insert, so a concurrent writer can take the same key;
            // DBInsert(true) then retries with a fresh key inside a transaction.
            this.SetFieldOrPropertyValueByName(this.GetKeyName(), GetLastKey(false) + 1);
            return DBInsert(true);
        }
        public virtual long DBInsert(bool insertNewIfExists)
        {
            long nuKey = 0L;
            try
            {
                base.DBInsert();
                nuKey = Convert.ToInt64(GetFieldOrPropertyValueByName(GetKeyName()));
            }
            catch (WTDataBoundException e)
            {
                // Any WTDataBoundException from the first attempt, not only a duplicate key, leads
                // to the retry when insertNewIfExists is true.
                if (insertNewIfExists)
                {
                    // The max-key read and the insert share one transaction so that no other
                    // insert on this connection can slip in between them.
                    OleDbTransaction tr = WTDP.WTConnection.BeginTransaction();
                    try
                    {
                        OleDbCommand cmd = GetLastKeyCommand();
                        cmd.Transaction = tr;
                        // Next key is one past the current maximum, e.g. last key 41 gives 42.
                        nuKey = GetLastKey(cmd) + 1;
                        // The key and the parameters must be set before the clone is taken, or the
                        // clone would carry the key that already failed.
                        SetKeyValue(nuKey);
                        AssignValuesToInsertParameters();
                        // A clone is used so the transaction is attached to a separate command instead
                        // of the shared InsertCommand.
                        cmd = InsertCommand.Clone();
                        cmd.Transaction = tr;
                        WTDP.ExecuteNonQuery(cmd);
                        tr.Commit();
                    }
                    catch (Exception e1)
                    {
                        // Rollback releases the transaction before the failure is wrapped, so the
                        // connection is free for the next call.
                        tr.Rollback();
                        throw new WTDataBoundException(String.Format("DBInsert(out int affected)" +
                                                                     " failed for {0}" +
                                                                     "\n\tInner exception:\n\t{1}",
                                                                     Diag.OleDbCommand2String(this.InsertCommand),
                                                                     e1.Message),
                                                       e1);
                    }

                }
                else
                {
                    // With insertNewIfExists false the first failure is rethrown as is, with no
                    // retry.
                    throw e;
                }
            }
            // Stays 0 only if no path assigned it, which the shown branches never allow on
            // success.
            return nuKey;
        }
    }

    /// <summary>
    /// Exception class for WTDataBound processing specificities.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTDataBoundException : Exception
    {
        public WTDataBoundException()
            : base("WTDataBound processing error.")
        { }
        public WTDataBoundException(String msg)
            : base(msg)
        { }
        public WTDataBoundException(String msg, Exception innerException)
            : base(msg, innerException)
        { }
    }

    /// <summary>
    /// Cache for WTDataBoundMetaDescriptors, 
    /// to be used by a WTDataProvider.
    /// This cache is internal to class WTDataProvider:
    /// use methods of WTDataProvider to method with this cache.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTDataBoundMetaCache : Dictionary<Type, WTDataBoundMetaDescriptor>
    {
        public WTDataBoundMetaCache()
            : base()
        { }
        /// <summary>
        /// Register descriptor for given type.
        /// <para>
        /// If registration for type already exists, overwrites it.
        /// </para>
        /// </summary>
        /// <param name="type">
        /// WTDataBound (i.e. "business object") Type for 
        /// which to register a corresponding db descriptor.
        /// </param>
        /// <param name="descriptor">
        /// The descriptor to register
        /// </param>
        public void Register(Type type, WTDataBoundMetaDescriptor descriptor)
        {
            // The indexer overwrites an existing entry instead of throwing on a duplicate type,
            // unlike Add.
            this[type] = descriptor;
        }
        /// <summary>
        /// Returns the WTDataBoundMetaDescriptor associated with
        /// the given WTDataBound-derived class,
        /// or null, if no such descriptor was previously assigned
        /// to the given WTDataProvider.
        /// </summary>
        /// <param name="type">
        /// A WTDataBound-derived class whose descriptor is to be returned.
        /// </param>
        /// <returns>
        /// A WTDataBoundMetaDescriptor for the given type or null if 
        /// none found.
        /// </returns>
        public WTDataBoundMetaDescriptor GetDescriptor(Type type)
        {
            try
            {
                // A missing type comes back as null rather than an exception, so callers must
                // check for null.
                return this[type];
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns a (possibly empty) string listing all keys (type names) 
        /// currently in the cache.
        /// </summary>
        /// <returns>
        /// String.Format("{0}: [{1}]", GetType().Name, keyNames,
        /// in which keyNames are the (comman separated) class names of
        /// types that are keys in the cache.
        /// </returns>
        public override String ToString()
        {
            String keyNames = "";
            foreach(Type key in this.Keys)
            {
                keyNames = keyNames + key.Name + ", ";
            }
            return String.Format("{0}: [{1}]",
                                 this.GetType().Name,
                                 keyNames.TrimEnd(new char[] {' ', ','}));
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class Diag
    {
        public static String QueryParametersValuesAsString(OleDbCommand cmd)
        {
            String parsString = "";
            foreach (OleDbParameter p in cmd.Parameters)
            {
                parsString = parsString + OleDbParameterAsString(p) + ", ";
            }
            // An empty string means the command has no parameters; the length check keeps
            // Substring from running with a negative length.
            if (parsString.Length != 0)
            {
                // Strip off last ", " pair.
                return parsString.Substring(0, parsString.Length - 2);
            }
            return parsString;
        }

        private static String OleDbParameterAsString(OleDbParameter p)
        {
            // Both a null Value and DBNull appear as null so an unset parameter and a database
            // NULL print the same.
            if (p.Value == null | p.Value == DBNull.Value)
            {
                return "null";
            }
            if (p.Value is String)
            {
                // Quotes mark string values, so '' shows an empty string apart from a missing
                // value.
                return String.Format("'{0}'", p.Value);
            }
            return p.Value.ToString();
        }

        public static String OleDbCommand2String(OleDbCommand cmd)
        {
            return String.Format("Query \"{0}\"\n\tparametrized with\n\t\"{1}\"",
                                  cmd.CommandText,
                                  QueryParametersValuesAsString(cmd));
        }
    }
    /// <summary>
    /// An EventArg that carries a WTDataProvider instance.
    /// WTDataBound operations can supply the WTDataBoundEventArgs
    /// with themselves as a WTDatabound instance, to serve as source of 
    /// an event concerning database oeprations pending on WTDataBound.
    /// This may become obsolete at some point, 
    /// unless new/other WTDataBound properties and methods are needed
    /// that WTDataProvider does not supply.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTDataBoundEventArgs : EventArgs
    {
        /// <summary>
        /// Property shadows the constructor-passed instance.
        /// </summary>
        public WTDataBound WTDB
        {
            get;
            set;
        }
        public WTDataBoundEventArgs(WTDataBound wtdb)
        {
            this.WTDB = wtdb;
        }
    }
}
