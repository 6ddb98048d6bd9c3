/*
 * Stores and reads per-user settings as columns of a UserSettings row selected by UserID, using a
 * WTDataProvider connection. It also reads, writes and removes Windows registry values, wrapping
 * every failure in a WTRegistryException. Writing a registry value also serves to notify other
 * processes that watch that key. A null or empty user is treated as "Admin" on both the read and
 * write paths, so they refer to the same row.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices; 

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class WTDataExchange
    {
        /// <summary>
        /// Each pair is {column name, value}. Null values are skipped, and the rest are converted
        /// to strings and bound as positional OLE DB parameters. For example,
        /// {{"A",1},{"B",null},{"C","x"}} gives "UPDATE UserSettings SET A=?,C=? WHERE UserID = ?;"
        /// with parameters "1", "x", user.
        /// </summary>
        public static void UpdateLanriNorActiveData(List<object[]> pairs
                , string currentUser
                , WTDataProvider wtDP)
        {
            if (pairs.Count == 0)
            {
                return;
            }

            String updateQuery = "";
            List<object> values = new List<object>();
            foreach (object[] pair in pairs)
            {
                if (pair[1] != null)
                {
                    updateQuery += String.Concat(pair[0], "=?,");
                    values.Add(Convert.ToString(pair[1]));
                }
            }

            // If every value was null, nothing runs and no connection is opened.
            if (updateQuery != "")
            {
                // The connection is opened only when needed and is left open afterwards.
                if (!wtDP.IsConnectionActive) wtDP.WTConnection.Open();
                OleDbCommand oleDbCmd;
                // Remove drops the trailing comma left by the loop.
                String query = "UPDATE UserSettings SET "
                    + updateQuery.Remove(updateQuery.Length - 1)
                    + " WHERE UserID = ?;";
                oleDbCmd = new OleDbCommand(query, (OleDbConnection)wtDP.WTConnection);
                // OLE DB binds "?" by position, so values must be added in SET order, with the
                // user added last for the WHERE clause.
                foreach (object value in values)
                {
                    oleDbCmd.Parameters.AddWithValue("?", value);
                }
                // A null or empty user is sent as "Admin", as GetLanriNorActiveData does, so reads
                // and writes use the same row.
                oleDbCmd.Parameters.AddWithValue("?", String.IsNullOrEmpty(currentUser) ? "Admin" : currentUser);
                oleDbCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Pairs fieldNames[i] with values[i] and delegates to the list overload; both arrays must
        /// be the same length.
        /// </summary>
        public static void UpdateLanriNorActiveData(string[] fieldNames, object[] values, string currentUser, WTDataProvider wtDP)
        {
            if (fieldNames.Length != values.Length)
            {
                throw new Exception("Fieldnames array size differs from Values array size");
            }
            List<object[]> pairs = new List<object[]>();
            for (int i = 0; i < fieldNames.Length; i++)
            {
                pairs.Add(new object[] { fieldNames[i], values[i] });
            }
            UpdateLanriNorActiveData(pairs, currentUser, wtDP);
        }

        /// <summary>
        /// Reads one column for the user ("Admin" when null or empty). The field name is bracketed,
        /// and quotes in the user name are doubled for the literal. DBNull and null both come back
        /// as null.
        /// </summary>
        public static object GetLanriNorActiveData(string fieldName
            , string currentUser
            , WTDataProvider wtDP)
        {
            string cUser = currentUser;
            if (currentUser == null) cUser = "";
            if (cUser == "") cUser = "Admin";

            object value;

            using (WTDataSet WTSet
                = wtDP.OpenDataset(
                    String.Concat("SELECT [", fieldName, "] FROM UserSettings WHERE UserID = '", cUser.Replace("'", "''"), "';")
                )
            )
            {
                value = WTDataProvider.GetFieldValue(WTSet.DataSet, fieldName);
            }

            if (value is DBNull || value == null)
            {
                return null;
            }
            else
            {
                return value;
            }
        }

        #region Registry code

        /// <summary>
        /// Registry.GetValue returns null when the key itself is missing, so that case also falls
        /// back to defaultValue.
        /// </summary>
        public static object GetRegistry(string keyName, string valueName, object defaultValue)
        {
            try
            {
                object value = Registry.GetValue(keyName, valueName, defaultValue);
                if (value == null)
                {
                    value = defaultValue;
                }
                return value;
            }
            catch (Exception e)
            {
                throw new WTRegistryException(string.Format("Retrieving from registry ({0}\\{1}) failed", keyName, valueName), e);
            }
        }

        public static void SetRegistry(string keyName, string valueName, object value)
        {
            try
            {
                // Registry.SetValue creates the key if it does not exist.
                Registry.SetValue(keyName, valueName, value);
            }
            catch (Exception e)
            {
                throw new WTRegistryException(string.Format("Storing to registry ({0}\\{1}={2}) failed", keyName, valueName, value), e);
            }
        }

        /// <summary>
        /// Always works under HKEY_CURRENT_USER: TrimHKEY removes any root name in keyName. A
        /// missing key or value is silently ignored.
        /// </summary>
        public static void RemoveRegistryValue(string keyName, string valueName)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(TrimHKEY(keyName), true);
                if (key != null)
                {
                    using (key)
                    {
                        key.DeleteValue(valueName, false); // False: No exception should be thrown when value does not exist
                    }
                }
            }
            catch (Exception e)
            {
                throw new WTRegistryException(string.Format("Removing registry value ({0}\\{1}) failed", keyName, valueName), e);
            }
        }

        /* Use registry notify for inter-process communication. 
         * Sets a registry value under specified key after which all apps that are listening 
         * on registry changes on the specified registry key can be notified on this change.
         */
        public static void NotifyLanriNorUserSettingIsChanged(string keyName, string valueName, object value)
        {
            SetRegistry(keyName, valueName, value);
        }

        /// <summary>
        /// Returns substring that starts directly after "value" in "str"
        /// </summary>
        /// <param name="str">string to be trimmed</param>
        /// <param name="value">string to cut off (and everything that precedes it) in "str"</param>
        /// <returns>the trimmed (substring) string</returns>
        public static string TrimStart(string str, string value)
        {
            // Skips one character past the first occurrence of value; if value is absent, IndexOf
            // gives -1 and the whole string is returned.
            return str.Substring(str.IndexOf(value) + 1);
        }

        /// <summary>
        /// Strips the root, e.g. "HKEY_CURRENT_USER\Software\X" becomes "Software\X"; keys not
        /// starting with "HKEY" are returned unchanged.
        /// </summary>
        public static string TrimHKEY(string registryKey)
        {
            if (registryKey.StartsWith("HKEY"))
            {
                return TrimStart(registryKey, @"\");
            }
            else
            {
                return registryKey;
            }
        }

        #endregion
    }
}
