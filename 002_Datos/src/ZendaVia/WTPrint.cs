using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;


namespace Datos.ZendaVia
{
    /// <summary>
    /// Handles Print request to WTReporting. 
    /// Suppose that server path is common with WTLight application.
    /// Uses IDList entry with [IDList] pseudo ID as intermediate parameter for requested print list.
    /// </summary>
    [ComVisible(false)]
    public class WTPrint
    {
        /// <summary>
        /// There is one shared instance, replaced whenever a different data provider is passed in.
        /// </summary>
        private static WTPrint instance;
        private WTDataProvider WTDP { get; set; }

        /// <summary>
        /// Returns instance of this singleton class always connected the same WTDataProvider object
        /// </summary>
        /// <param name="wtdp">data provider to use when printing</param>
        /// <returns>WTPrint object</returns>
        public static WTPrint GetInstance(WTDataProvider wtdp)
        {
            // The object casts force a reference comparison, bypassing any == overload on
            // WTDataProvider.
            if (instance == null || (object)instance.WTDP != (object)wtdp)
                instance = new WTPrint(wtdp);
            return instance;
        }

        /// <summary>
        /// creates WTPrint object
        /// </summary>
        /// <param name="wtdp">data provider to use when printing</param>
        private WTPrint(WTDataProvider wtdp)
        {
            WTDP = wtdp;               
        }

        /// <summary>
        /// Clears the IDList table and fills it with the given value(s); it is used by WTReporting as intermediate table for 
        /// parametraized reports.
        /// </summary>
        /// <param name="val">value to set into the IDList
        /// <list type="">
        ///     <item>value can be</item>
        ///     <item><code>List&lt;object&gt;</code> WTPrint.SetParameter will add all list values to IDList table</item>
        /// </list>
        /// </param>
        public void SetParameter(Object val)
        {
            if (WTDP == null)
                throw new WTPrintException("Error! WTPrint has not been initialized properly.");
            try
            {
                // The key-0 entry is used only to call DBDeleteAll, which empties the whole IDList
                // table first.
                IDListEntry id_entry = new IDListEntry(WTDP, Convert.ToInt64(0));       // creates IDList entry with oldNr of 0
                id_entry.DBDeleteAll();
                // Only an actual List<object> is expanded; an empty one leaves the table empty.
                if (val is List<Object>)
                {
                    foreach (var item in ((List<Object>)val))
                    {
                        id_entry = new IDListEntry(WTDP, Convert.ToInt64(item));           
                        id_entry.DBInsert();                                        // update Nr as well
                    }

                }
                else
                {
                    // Other lists or arrays make Convert.ToInt64 throw InvalidCastException, which
                    // is wrapped below. A null value becomes key 0.
                    id_entry = new IDListEntry(WTDP, Convert.ToInt64(val));
                    id_entry.DBInsert();      
                }
            }
            catch (InvalidCastException iex)
            {
                throw new WTPrintException("WTPrint.SetParameter: Provided value cannot be casted to long, see inner exception for details",  iex);
            }
            catch ( InvalidOperationException ioex)
            {
                throw new WTPrintException("WTPrint.SetParameter: Operation with IDList table failed, see inner exception for details", ioex);
            }
        }

        /// <summary>
        /// Launches WT-Reporting app with parameter according to reportTreeLocation which should correspond to report tree entries.
        /// </summary>
        /// <param name="reportTreeLocation">format XXXX.NNN, e.g. "Tools.102"</param>
        public void LaunchWTReporting(string reportTreeLocation)
        {
            // The culture comes from the "WT" language instance.
            LaunchWTReporting(reportTreeLocation, WTLanguage.GetInstance("WT").culture);       // default language
        }

        /// <summary>
        /// Launches WT-Reporting with selected language, 
        /// where selected language must comply with string specified by WTSoftwareLanguages table
        /// </summary>
        /// <param name="reportTreeLocation">report tree entry, e.g. "Tools.102"</param>
        /// <param name="culture">language to launch the reporting app with</param>
        public void LaunchWTReporting(string reportTreeLocation, string culture)
        {
            if (WTDP == null)
                throw new WTPrintException("Error! WTPrint has not been initialized properly.");
            try
            {
                WTReportingAppLauncher wtap = new WTReportingAppLauncher(WTDP.ServerPath);
                // For "Tools.102", the arguments are " /id:IDList /location:root\Tools.102", run
                // as user Admin.
                wtap.LaunchWTApp(" /id:IDList /location:root\\" + reportTreeLocation, "Admin", culture);
            }
            catch (Exception ex)
            {
                // Any launch failure is wrapped, with the cause kept as the inner exception.
                throw new WTPrintException("WTPrint error occurs when launching WT-Reporting app, see inner exception for details", ex);
            }
        }

        public static void Print(WTDataProvider wtdp, Object keyValueOrList, string reportTreeLocation)
        {
            WTPrint wtp = WTPrint.GetInstance(wtdp);
            // IDList must be filled before launching, because the reporting app reads its
            // parameters from that table.
            wtp.SetParameter(keyValueOrList);
            wtp.LaunchWTReporting(reportTreeLocation);
        }

    }
}
