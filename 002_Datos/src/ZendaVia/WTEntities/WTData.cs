/*
 * Maps a version table of two integer columns, filled either by its select command or from a
 * catalog DataRow through IUpdatableFromCat. Both commands build their SQL from TableName, and
 * LanriNorWTData reuses them unchanged.
 */
using System;
using System.Data;
using System.Data.Common;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("WTData", KeyName = "MainVersion")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTData : WTDataBound, IUpdatableFromCat
    {
        public WTData(WTDataProvider wtdp)
            : base(wtdp)
        { }
        
        [DBFieldInt]
        public int MainVersion {
            get;
            set;
        }
        
        [DBFieldInt]
        public int Version {
            get;
            set;
        }

        public override DbCommand SelectCommand {
            get {
                return WTDP.GetCommand(String.Format("SELECT MainVersion, Version FROM {0};", TableName));
            }
        }

        protected override DbCommand UpdateCommand
        {
            get
            {
                // The placeholders are positional, so values must be bound in MainVersion, Version
                // order; with no WHERE clause the statement sets every row.
                return WTDP.GetCommand(String.Format("UPDATE {0} SET MainVersion=?, Version=?;", TableName));
            }
        }

        public void SetVer(int mainVer, int ver)
        {
            MainVersion = mainVer;
            Version = ver;
        }
		
		private float VersionAsSingle
		{
			get {
				// Joins the two numbers with the current culture's currency decimal separator and
				// parses them in that culture, e.g. MainVersion 3 and Version 12 give 3.12 where
				// the separator is '.'.
				return System.Convert.ToSingle(this.MainVersion.ToString () + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator + this.Version.ToString ());
			}
		}
		
        public override string ToString()
        {
			// GetType gives the runtime class, so the same data prints as "WTData: v3.12" or
			// "LanriNorWTData: v3.12".
			return String.Format ("{0}: v{1}.{2}", this.GetType().Name, this.MainVersion, this.Version);
        }

        protected override void AssignValuesToSelectParameters()
        {
            // kein Parameter
        }

        /// <summary>
        /// keyvalue is not used.
        /// </summary>
        public WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
        {
            // es gibt nur eine WTData-Zeile, diese kann bereits im entsprechenden Konstruktor abgefragt werden!
            return new WTData(wtdp);
        }

        #region IUpdatableFromCat implementation
        public void FillDataFromCatalog(DataRow dr)
        {
            // Fill and replace behave identically, overwriting both numbers from the row.
            this.ReplaceDataFromCatalog(dr);
        }
        public void ReplaceDataFromCatalog(DataRow dr)
        {
            Version = WTDataProvider.GetFieldValueAsInt(dr, "Version");
            MainVersion = WTDataProvider.GetFieldValueAsInt(dr, "MainVersion");
        }
        #endregion IUpdatableFromCat implementation

    }


    /// <summary>
    /// Same layout as WTData but bound to the LanriNor table.
    /// </summary>
    [DBTable("LanriNor", KeyName = "MainVersion")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class LanriNorWTData : WTData
    {
        /// <summary>
        /// Adds nothing beyond its DBTable attribute.
        /// </summary>
        public LanriNorWTData(WTDataProvider wtdp)
            : base(wtdp)
        { }
    }
}
