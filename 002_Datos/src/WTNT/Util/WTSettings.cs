/*
 * Keeps a set of named settings in the WTDataExchange registry under SettingRoot and copies them
 * to and from a database table through WTDataProvider. A derived class supplies its settings as
 * public properties, along with the table, the name column (Mode), whether rows are per user, and
 * the registry root. The constructor sorts the property names into boolean, string and other
 * lists, which select the ValB, ValC or ValL column. ReRead empties the registry values and then
 * loads each row, and WriteToDB deletes, updates or inserts one row per setting. The typed getters
 * read the registry and fall back to a default only when the value is absent, and every SetSetting
 * raises PropertyChanged.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.OleDb;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace Datos.WTNT.Util
{
	[ComVisible(false)]
	public abstract class WTSettings : INotifyPropertyChanged, ISettingsContainer
	{
		/// <summary>
		/// Names of properties that are neither string nor boolean; stored in ValL and read back as
		/// integers.
		/// </summary>
		protected List<string> SettingListL;

		/// <summary>
		/// Names of string properties, stored in ValC.
		/// </summary>
		protected List<string> SettingListC;

		/// <summary>
		/// Names of boolean and nullable boolean properties, stored in ValB.
		/// </summary>
		protected List<string> SettingListB;

		/// <summary>
		/// Backing delegate for PropertyChanged, swapped atomically by the event accessors.
		/// </summary>
		private PropertyChangedEventHandler cp;

		protected abstract string TableName
		{
			get;
		}

		protected abstract bool UserDependent
		{
			get;
		}

		/// <summary>
		/// Name of the column in TableName that holds each setting's name.
		/// </summary>
		protected abstract string Mode
		{
			get;
		}

		/// <summary>
		/// Registry root under which every setting value is read, written and removed.
		/// </summary>
		protected abstract string SettingRoot
		{
			get;
		}

		public event PropertyChangedEventHandler PropertyChanged
		{
			// Adds without a lock: it combines from the current delegate and retries if another
			// thread replaced cp between the read and the CompareExchange.
			add
			{
				PropertyChangedEventHandler propertyChangedEventHandler = cp;
				PropertyChangedEventHandler propertyChangedEventHandler2;
				do
				{
					propertyChangedEventHandler2 = propertyChangedEventHandler;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)global::System.Delegate.Combine(propertyChangedEventHandler2, value);
					propertyChangedEventHandler = Interlocked.CompareExchange(ref cp, value2, propertyChangedEventHandler2);
				}
				while ((object)propertyChangedEventHandler != propertyChangedEventHandler2);
			}
			// Same retry loop as add, removing the handler instead.
			remove
			{
				PropertyChangedEventHandler propertyChangedEventHandler = cp;
				PropertyChangedEventHandler propertyChangedEventHandler2;
				do
				{
					propertyChangedEventHandler2 = propertyChangedEventHandler;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)global::System.Delegate.Remove(propertyChangedEventHandler2, value);
					propertyChangedEventHandler = Interlocked.CompareExchange(ref cp, value2, propertyChangedEventHandler2);
				}
				while ((object)propertyChangedEventHandler != propertyChangedEventHandler2);
			}
		}

		public WTSettings()
		{
			SettingListB = new List<string>();
			SettingListC = new List<string>();
			SettingListL = new List<string>();
			// Properties are sorted by the type's full name, so a nullable boolean joins the
			// boolean list, while nullable numbers, like every other type, fall to the default
			// list.
			PropertyInfo[] properties = GetType().GetProperties();
			foreach (PropertyInfo propertyInfo in properties)
			{
				string text;
				switch (text = propertyInfo.PropertyType.ToString())
				{
				case "System.String":
					SettingListC.Add(propertyInfo.Name);
					break;
				default:
					SettingListL.Add(propertyInfo.Name);
					break;
				case "System.Nullable`1[System.Boolean]":
				case "System.Boolean":
					SettingListB.Add(propertyInfo.Name);
					break;
				}
			}
		}

		/// <summary>
		/// Tests presence only, because castResult false skips the property lookup and the
		/// conversion.
		/// </summary>
		public bool SettingExists(string settingName)
		{
			try
			{
				GetSetting(settingName, castResult: false);
				return true;
			}
			catch (WTItemNotFoundException)
			{
				return false;
			}
		}

		public object GetSetting(string SettingName, object defaultValue)
		{
			try
			{
				return GetSetting(SettingName, castResult: false);
			}
			catch (WTItemNotFoundException)
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Reads the raw registry value and treats null as absent. With castResult, the value is
		/// converted to the type of the public property of the same name, matched
		/// case-insensitively among properties declared on the concrete type; for example, an int?
		/// property maps to Convert.ToInt32. Types not listed become their ToString form.
		/// </summary>
		protected object GetSetting(string SettingName, bool castResult = true)
		{
			object registry = WTDataExchange.GetRegistry(SettingRoot, SettingName, null);
			if (registry == null)
			{
				throw new WTItemNotFoundException($"Setting value is not found: {SettingName}");
			}
			if (castResult)
			{
				PropertyInfo property = GetType().GetProperty(SettingName, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.IgnoreCase);
				switch (property.PropertyType.ToString())
				{
				case "System.Nullable`1[System.Int16]":
				case "System.Int16":
					return Convert.ToInt16(registry);
				case "System.Nullable`1[System.Int]":
				case "System.Int":
				case "System.Nullable`1[System.Int32]":
				case "System.Int32":
					return Convert.ToInt32(registry);
				case "System.Nullable`1[System.Double]":
				case "System.Double":
					return Convert.ToDouble(registry);
				case "System.String":
					return Convert.ToString(registry);
				case "System.Nullable`1[System.Boolean]":
				case "System.Boolean":
					return Convert.ToBoolean(registry);
				}
				return registry.ToString();
			}
			return registry;
		}

		/// <summary>
		/// Copies the delegate first, so a concurrent unsubscribe cannot null it between the check
		/// and the call.
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler propertyChangedEventHandler = cp;
			if (propertyChangedEventHandler != null)
			{
				propertyChangedEventHandler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// A null value removes the registry entry instead of storing null, and GetSetting later
		/// reports that entry as not found.
		/// </summary>
		public void SetSetting(string SettingName, object Value)
		{
			if (Value == null)
			{
				WTDataExchange.RemoveRegistryValue(SettingRoot, SettingName);
			}
			else
			{
				WTDataExchange.SetRegistry(SettingRoot, SettingName, Value);
			}
			OnPropertyChanged(SettingName);
		}

		public string GetStringSetting(string SettingName, string DefaultValue)
		{
			try
			{
				return (string)GetSetting(SettingName);
			}
			catch (WTItemNotFoundException)
			{
				return DefaultValue;
			}
		}

		public string GetStringSetting(string SettingName)
		{
			try
			{
				return (string)GetSetting(SettingName);
			}
			catch (WTItemNotFoundException)
			{
				return null;
			}
		}

		/// <summary>
		/// The unboxing cast needs the converted value to be an int, meaning the property named
		/// SettingName must be int or int?; only a missing value yields the default, and cast
		/// errors propagate.
		/// </summary>
		public int GetIntSetting(string SettingName, int DefaultValue)
		{
			try
			{
				return (int)GetSetting(SettingName);
			}
			catch (WTItemNotFoundException)
			{
				return DefaultValue;
			}
		}

		public int? GetIntSetting(string SettingName)
		{
			try
			{
				return (int)GetSetting(SettingName);
			}
			catch (WTItemNotFoundException)
			{
				return null;
			}
		}

		public short? GetShortSetting(string SettingName)
		{
			try
			{
				return (short)GetSetting(SettingName);
			}
			catch (WTItemNotFoundException)
			{
				return null;
			}
		}

		/// <summary>
		/// Unlike the other getters, this one converts with Convert.ToInt16 rather than unboxing,
		/// so any convertible numeric value is accepted.
		/// </summary>
		public short GetShortSetting(string SettingName, short DefaultValue)
		{
			try
			{
				return Convert.ToInt16(GetSetting(SettingName));
			}
			catch (WTItemNotFoundException)
			{
				return DefaultValue;
			}
		}

		public double GetDoubleSetting(string SettingName, double DefaultValue)
		{
			try
			{
				return (double)GetSetting(SettingName);
			}
			catch (WTItemNotFoundException)
			{
				return DefaultValue;
			}
		}

		public bool GetBooleanSetting(string SettingName, bool DefaultValue)
		{
			try
			{
				return (bool)GetSetting(SettingName);
			}
			catch (WTItemNotFoundException)
			{
				return DefaultValue;
			}
		}

		/// <summary>
		/// Deletes every row of TableName, or only the given user's rows when settings are per
		/// user.
		/// </summary>
		public void DBRemoveAll(WTDataProvider wtdp, int AppUserId)
		{
			string text = "";
			if (UserDependent)
			{
				text = $" WHERE AppUserId = {AppUserId}";
			}
			wtdp.ExecuteNonQuery($"DELETE * FROM {TableName}" + text);
		}

		/// <summary>
		/// Aliases the value column as the setting name so readers can fetch it by that name.
		/// Example: TableName T, Mode Name, setting Foo and type B give SELECT [ValB] AS [Foo] FROM
		/// [T] WHERE Name = "Foo"; callers append the user filter.
		/// </summary>
		protected virtual string GetSelectQuery(string FieldName, string SettingType)
		{
			return $"SELECT [Val{SettingType}] AS [{FieldName}] FROM [{TableName}] WHERE {Mode} = \"{FieldName}\"";
		}

		/// <summary>
		/// Flushes first so that settings with no row end up absent. Each setting therefore raises
		/// PropertyChanged twice, once from the flush and once from the load. The user filter is
		/// appended to the WHERE clause of each select.
		/// </summary>
		public void ReRead(WTDataProvider wtdp, int AppUserId)
		{
			Flush();
			string text = "";
			if (UserDependent)
			{
				text = $" AND AppUserId = {AppUserId}";
			}
			foreach (string item in SettingListB)
			{
				using (WTDataSet wTDataSet = wtdp.OpenDataset(GetSelectQuery(item, "B") + text))
				{
					if (!wTDataSet.IsEmpty())
					{
						SetSetting(item, wTDataSet.GetFieldValueAsBool(item));
					}
					else
					{
						SetSetting(item, null);
					}
				}
			}
			foreach (string item2 in SettingListC)
			{
				using (WTDataSet wTDataSet2 = wtdp.OpenDataset(GetSelectQuery(item2, "C") + text))
				{
					if (!wTDataSet2.IsEmpty())
					{
						SetSetting(item2, wTDataSet2.GetFieldValueAsString(item2));
					}
					else
					{
						SetSetting(item2, null);
					}
				}
			}
			foreach (string item3 in SettingListL)
			{
				using (WTDataSet wTDataSet3 = wtdp.OpenDataset(GetSelectQuery(item3, "L") + text))
				{
					if (!wTDataSet3.IsEmpty())
					{
						SetSetting(item3, wTDataSet3.GetFieldValueAsInt(item3));
					}
					else
					{
						SetSetting(item3, null);
					}
				}
			}
		}

		/// <summary>
		/// Drops any existing view of the same name first so its definition can be replaced.
		/// </summary>
		protected void CreateView(WTDataProvider WTDP, string viewName, string selectQuery)
		{
			if (WTDP.ViewExists(viewName))
			{
				WTDP.ExecuteNonQuery("DROP VIEW " + viewName);
			}
			WTDP.ExecuteNonQuery($"CREATE VIEW {viewName} as {selectQuery}");
		}

		/// <summary>
		/// Writes the three lists in turn, each to its own value column.
		/// </summary>
		public void WriteToDB(WTDataProvider wtdp, int AppUserId)
		{
			WriteSettingList(wtdp, AppUserId, SettingListB, "B");
			WriteSettingList(wtdp, AppUserId, SettingListC, "C");
			WriteSettingList(wtdp, AppUserId, SettingListL, "L");
		}

		private void WriteSettingList(WTDataProvider wtdp, int AppUserId, List<string> settingList, string settingType)
		{
			object obj = null;
			string uDepFilter = "";
			if (UserDependent)
			{
				uDepFilter = $" AND AppUserId = {AppUserId}";
			}
			foreach (string item in settingList)
			{
				// Any failure to read or convert the setting is treated as an absent value, and
				// its row is deleted.
				try
				{
					obj = GetSetting(item);
				}
				catch
				{
					obj = null;
				}
				if (obj == null)
				{
					wtdp.ExecuteNonQuery(GetDeleteQuery(item) + uDepFilter);
					continue;
				}
				// The select only tests whether a row exists, which chooses between update and
				// insert; the value itself is bound as the @SettingVal parameter.
				using (WTDataSet wTDataSet = wtdp.OpenDataset(GetSelectQuery(item, settingType) + uDepFilter))
				{
					wtdp.ExecuteNonQuery(GetUpdateOrInsertQuery(item, settingType, AppUserId, !wTDataSet.IsEmpty(), uDepFilter), new string[1]
					{
						"@SettingVal"
					}, new object[1]
					{
						obj
					});
				}
			}
		}

		private string GetUpdateOrInsertQuery(string FieldName, string settingType, int AppUserId, bool dataExists, string uDepFilter)
		{
			if (!dataExists)
			{
				return GetInsertQuery(FieldName, settingType, AppUserId);
			}
			// Updates carry the user filter, while inserts instead write AppUserId as a column
			// value.
			return GetUpdateQuery(FieldName, settingType) + uDepFilter;
		}

		protected virtual string GetUpdateQuery(string FieldName, string settingType)
		{
			return $"UPDATE [{TableName}] SET [Val{settingType}] = @SettingVal WHERE [{Mode}] = \"{FieldName}\"";
		}

		/// <summary>
		/// Adds the AppUserId column and its value only for per-user settings.
		/// </summary>
		protected virtual string GetInsertQuery(string FieldName, string settingType, int AppUserId)
		{
			string text = "";
			if (UserDependent)
			{
				text = "[AppUserId], ";
			}
			string text2 = "";
			if (UserDependent)
			{
				text2 = AppUserId + ", ";
			}
			return $"INSERT INTO [{TableName}] ({text}[{Mode}], [Val{settingType}]) VALUES({text2}\"{FieldName}\", @SettingVal)";
		}

		protected virtual string GetDeleteQuery(string FieldName)
		{
			return $"DELETE [{TableName}].* FROM [{TableName}] WHERE [{Mode}] = \"{FieldName}\"";
		}

		/// <summary>
		/// Removes every setting from the registry and raises PropertyChanged for each.
		/// </summary>
		protected void Flush()
		{
			foreach (string item in SettingListB)
			{
				SetSetting(item, null);
			}
			foreach (string item2 in SettingListC)
			{
				SetSetting(item2, null);
			}
			foreach (string item3 in SettingListL)
			{
				SetSetting(item3, null);
			}
		}
	}
}
