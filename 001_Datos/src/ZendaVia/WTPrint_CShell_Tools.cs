using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia
{
    /// <summary>
    /// WTPrint class provides methods to start WT-Reporting app externally
    /// </summary>
    public class WTPrint
    {
        /// <summary>
        /// Single shared instance; it is replaced whenever GetInstance is called with a different
        /// data provider, so the last caller's provider wins.
        /// </summary>
        private static WTPrint instance;

        private WTDataProvider WTDP { get; set; }

        /// <summary>
        /// Standard constructor
        /// </summary>
        private WTPrint(WTDataProvider wtdp)
        {
            WTDP = wtdp;
        }

        /// <summary>
        /// Retrieves WTPrint instance and initialize it with database connection
        /// </summary>
        public static WTPrint GetInstance(WTDataProvider wtdp)
        {
            // recreate instance if not exists or if WTDataProvider has been changed
            if (instance == null || instance.WTDP != wtdp)
            {
                // The comparison is by reference, so an equal but distinct provider object still
                // creates a new instance.
                instance = new WTPrint(wtdp);
            }
            return instance;
        }

        /// <summary>
        /// Set parameter for data import
        /// </summary>
        /// <param name="val">Just a simple parameter e.g. [long] or [string]; or List of simple parameters</param>
        public void SetParameter(object val)
        {
            if (WTDP == null)
            {
                throw new WTPrintException("Error! WTPrint has not been initialized properly.");
            }

            try
            {
                // Id 0 is used only to get an entity bound to the provider so the whole IDList
                // table can be cleared before the new ids are written.
                WTDIDListEntry instance = new WTDIDListEntry(WTDP, Convert.ToInt64(0));
                // The table is emptied before any insert, so each call replaces the previous
                // parameter set rather than adding to it; an empty list leaves the table empty.
                instance.DBDeleteAll();

                // Only List<Object> is treated as a list; any other collection type falls through
                // to the single-value branch and fails the conversion to long.
                if (val is List<Object>) 
                {
                    List<Object> valList = (List<Object>) val;

                    // Rows are inserted one by one without a transaction, so a failing item leaves
                    // the earlier items (and the cleared table) in place.
                    foreach(Object item in valList)
                    {
                        instance = new WTDIDListEntry(WTDP, Convert.ToInt64(item));
                        instance.DBInsert();
                    }
                }
                else
                {
                    instance = new WTDIDListEntry(WTDP, Convert.ToInt64(val));
                    instance.DBInsert();
                }
            }
            catch (InvalidCastException exc)
            {
                throw new WTPrintException("WTPrint.SetParameter: Provided value cannot be casted to long, see inner exception for details", exc);
            }
            catch (InvalidOperationException exc)
            {
                throw new WTPrintException("WTPrint.SetParameter: Operation with IDList table failed, see inner exception for details", exc);
            }
        }

        /// <summary>
        /// Launch WT-Reporting app with specified report. The parameter is set with SetParameter() method
        /// </summary>
        /// <param name="reportTreeLocation">Path to the report in the WT-Reporting tree below its root part, the parts delimited with backslashes. Example: "WT-Process\Laundry\Outgoing\Laundry_wash_List".</param>
        public void LaunchWTReporting(string reportTreeLocation)
        {
            // get actual WT language
            string culture = WTLanguage.GetInstance("WT", false).culture;

            // launch the app
            LaunchWTReporting(reportTreeLocation, culture);
        }

        /// <summary>
        /// Launch WT-Reporting app with specified report. The parameter is set with SetParameter() method
        /// </summary>
        /// <param name="reportTreeLocation">Path to the report in the WT-Reporting tree below its root part, the parts delimited with backslashes. Example: "WT-Process\Laundry\Outgoing\Laundry_wash_List".</param>
        /// <param name="culture">Language with which the WTP-App will be launched, e.g. 'en-US' or 'cs-CZ'</param>
        public void LaunchWTReporting(string reportTreeLocation, string culture)
        {
            if (WTDP == null)
            {
                throw new WTPrintException("Error! WTPrint has not been initialized properly.");
            }

            try
            {
                // Create AppLauncher instance and launch the application via it
                WTReportingAppLauncher launcher = new WTReportingAppLauncher();
                // The caller's path is appended after "root\", so a path that already starts with
                // "root" ends up with the root part twice.
                launcher.LaunchWTApp(" /id:IDList /location:root\\" + reportTreeLocation, "Admin", culture);
            }
            catch (Exception exc)
            {
                throw new WTPrintException("WTPrint error occurs when launching WT-Reporting app, see inner exception for details", exc);
            }
        }

        /// <summary>
        /// Prints specified WT-Reporting list with the specified value, sets the value and launched the WT-Reporting
        /// </summary>
        /// <param name="wtdp">WTDataProvider to be used</param>
        /// <param name="keyValueOrList">Simple value or list of simple values to be used for printing, specifically for data import</param>
        /// <param name="reportTreeLocation">Path to the report in the WT-Reporting tree below its root part, the parts delimited with backslashes. Example: "WT-Process\Laundry\Outgoing\Laundry_wash_List".</param>
        public static void Print(WTDataProvider wtdp, object keyValueOrList, string reportTreeLocation)
        {
            // Print fills the IDList table first and launches afterwards, because the reporting
            // app reads its ids from that table via /id:IDList.
            WTPrint instance = WTPrint.GetInstance(wtdp);
            instance.SetParameter(keyValueOrList);
            instance.LaunchWTReporting(reportTreeLocation);
        }
    }

    /// <summary>
    /// Specific WT-Print exception
    /// </summary>
    public class WTPrintException : Exception
    {
        public WTPrintException() : base("WTPrint operation failed.") { }
        public WTPrintException(string message) : base(message) { }
        public WTPrintException(string message, Exception innerException)
            : base(message, innerException) { }
    }

}
