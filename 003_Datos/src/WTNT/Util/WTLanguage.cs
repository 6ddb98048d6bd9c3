using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using Datos.WTNT.Util.Controls;
using Datos.WTNT.Util.COMInterop;

namespace Datos.WTNT.Util
{
    using Controls;
    /// <summary>
    /// Loads caption, tooltip and help-id rows from the translations table for one application and
    /// caches them in a DataView sorted by CKey. Instances are pooled per database path and
    /// application name.
    /// </summary>
    public class WTLanguage
    {
        //This is the default culture for WTLanguage
        public const string DEFAULT_CULTURE = "en-US";
        public const string ZENDAVIA_APPCODE = "WTT";

        #region .NET Logging features
        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        /// <summary>
        /// Keyed first by translations database path, then by application name. GetInstance adds
        /// entries under a lock and never removes them.
        /// </summary>
        private static Dictionary<string, Dictionary<string, WTLanguage>> WTLanguagesPool = new Dictionary<string, Dictionary<string, WTLanguage>>();
        
        public string AppName { get; set; }
        public string AppVersion { get; set; }

        private WTDataProvider _WTDP = null;

        private DataView _DataSource = null;
        protected WTDataProvider WTDP
        {
            get { return _WTDP; }
            set { _WTDP = value; }
        }
        /// <summary>
        /// Set to DEFAULT_CULTURE when the pooling constructor receives null or empty.
        /// GetInstance(WTLanguage, string) passes it on to the derived instance.
        /// </summary>
        public string culture; // package variable -- used by GetInstance()

        private bool IsInitialized
        {
            // The parameterless constructor and GetDummyInstance leave this false, so GetMsgEntry
            // throws WTDataNotReadyException on such instances.
            get { return _WTDP != null; }
        }

        private bool IsDataSourceLoaded
        {
            // A view with zero rows counts as not loaded.
            get { return _DataSource != null && _DataSource.Count > 0; }
        }
        /// <summary>
        /// Data structure that caches the current Application's WTLang entries for later usage.
        /// </summary>
        private DataView DataSource
        {
            get
            {
                if (_DataSource == null)
                {
                    // Built on first access only. Sorting by CKey is what lets Find do the key
                    // lookups. OriginalRows keeps the rows as read. A null or empty AppName loads
                    // the rows of every application.
                    _DataSource = new DataView(GetTranslationsDataTable(WTDP, AppName==null || AppName.Length==0 ? null : new string[] { AppName }), "", "CKey", DataViewRowState.OriginalRows);
                }

                return _DataSource;
            }
        }


        #region v02.00.01.06102015 - Static methods to handle WTLang.mdb retrieval more efficiently
        /// <summary>
        /// Depending on the testing environment
        /// </summary>
        /// <returns></returns>
        private static string GetWTLangPath()
        {
            return Path.Combine(WTIO.CurrentLanriNorRootDirectory, "WTLang.mdb");
        }

        private static WTDataProvider GetWTLangDataProvider()
        {
            return WTDataProvider.GetInstance(GetWTLangPath());
        }
        /// <summary>
        /// SQL-Query that collects data from WTLang.mdb.
        /// </summary>
        /// <param name="wtdp"></param>
        /// <param name="appNames"></param>
        /// <returns></returns>
        private static DataTable GetTranslationsDataTable(WTDataProvider wtdp = null, string[] appNames = null)
        {
            wtdp = GetWTLangDataProvider();

            // CKey joins Application, Object and Name with no separator. Lookups build the same
            // string, e.g. 'WTT' + 'Msg' + '005' gives 'WTTMsg005'.
            string query = "SELECT Application, Object, Name, Caption, ToolTip, HelpContextID, Application+Object+Name AS CKey FROM Translations{0} ORDER BY Application+Object+Name";
            string appFilter = "";

            if (appNames != null && appNames.Length > 0)
            {
                // The first name opens the WHERE clause and each further name adds an OR. Each
                // name becomes a quoted literal.
                appFilter = appFilter + " WHERE Application='" + EscapeSqlLiteral(appNames[0]) + "'";

                for (int i = 1; i < appNames.Length; i++)
                    appFilter = appFilter + " OR Application='" + EscapeSqlLiteral(appNames[i]) + "'";
            }

            // {0} takes the filter. With no names the query has no WHERE clause and returns every
            // row.
            query = string.Format(query, appFilter);

            log.Debug("Retrieving WTLang entries from '{0}' using query: '{1}'", wtdp, query);
            DataTable dt = wtdp.OpenDataTable(query + ";");

            log.Debug(dt.Rows.Count + " WTLang entries loaded");

            return dt;
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubling single quotes keeps a name inside its literal, e.g. a'b becomes 'a''b'.
            // Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        public void EnforceLoadingDataSource()
        {
            // Any lookup on the instance's own AppName makes the DataSource getter load the table.
            // The not-found result for an empty object and name is expected and ignored.
            try { this.GetWTLanguageEntry(AppName, "", ""); }
            catch (WTRecordNotFoundException) { }
        }

        public static void SetAppScope(string[] appNames)
        {
        }
        #endregion

        /// <summary>
        /// Class Constructor that creates a dummy WTLanguage instance without a connection.
        /// </summary>
        public WTLanguage()
        {
            //Just for ensuring that some call-backs don't throw null-pointer Exceptions.
            AppName = "";
        }

        /// <summary>
        /// Used by the pool. An empty culture falls back to DEFAULT_CULTURE and an empty version
        /// falls back to the version of this library's assembly.
        /// </summary>
        private WTLanguage(WTDataProvider wtDP, string appName, string _culture, string _appVersion)
            : this(wtDP, appName)
        {
            this.culture = string.IsNullOrEmpty(_culture) ? DEFAULT_CULTURE : _culture;
            this.AppVersion = string.IsNullOrEmpty(_appVersion) ? WTApplication.GetVersionString(Assembly.GetExecutingAssembly()) : _appVersion;
        }

        private WTLanguage(WTDataProvider wtDP, string appName)
        {
            Initialize(wtDP, appName);
        }

        /// <summary>
        /// Accesses a message from WTLang.mdb with the current application-filter. Throws an Exception if the value was not found.
        /// </summary>
        /// <param name="msgNo"></param>
        /// <returns></returns>
        public string GetMsg(int msgNo)
        {
            return GetMsgEntry(msgNo, "Msg");
        }

        /// <summary>
        /// Accesses a MessageBox Text from WTLang.mdb with the current application-filter. Throws an Exception if the value was not found.
        /// </summary>
        /// <param name="msgNo"></param>
        /// <returns></returns>
        public string GetBoxMsg(int msgNo)
        {
            return GetMsgEntry(msgNo, "Box");
        }

        public string GetMsgEntry(int msgNo, string suffix)
        {
            if (!IsInitialized)
                throw new WTDataNotReadyException(@"WTLanguage: data provider is not yet initialized");

            // Pads the number to three digits: AppName 'WTT', suffix 'Box' and msgNo 7 give
            // 'WTTBox007'. Numbers above 999 keep all their digits.
            string CKey = AppName + suffix + string.Format("{0:000}", msgNo);

            int RowIndex = DataSource.Find(CKey);

            if (RowIndex > -1)
            {
                // A DBNull caption comes back as null, not as an exception.
                return DataSource[RowIndex]["Caption"] as string;
            }

            throw new WTRecordNotFoundException("Key not found: " + CKey);
        }

        /// <summary>
        /// Only the not-found and not-ready cases fall back to defaultMsg. Other exceptions still
        /// propagate.
        /// </summary>
        public string GetMsgEntrySafe(int msgNo, string defaultMsg, string suffix="Msg")
        {
            try
            {
                return GetMsgEntry(msgNo, suffix);
            }
            catch (WTRecordNotFoundException)
            {
                return defaultMsg;
            }
            catch (WTDataNotReadyException)
            {
                return defaultMsg;
            }
        }

        public string GetMsgSafe(int msgNo, string defaultMsg)
        {
            return GetMsgEntrySafe(msgNo, defaultMsg, "Msg");
        }

        public string GetBoxMsgSafe(int msgNo, string defaultMsg)
        {
            return GetMsgEntrySafe(msgNo, defaultMsg, "Box");
        }


        protected void Initialize(WTDataProvider wtDP, string appName)
        {
            this.AppName = appName;
            this.WTDP = wtDP;

            log.Debug("Intializing WTLanguage with <{0}> and AppName = '{1}'", WTDP, appName);
        }

        public void TranslateTreeView(string AppName, Control ctrl, string rptF)
        {
            // Only tree views whose Tag contains /T, in any case, are translated. Only the first
            // root node and its subtree are handled, so the tree needs at least one root.
            if (ctrl is TreeView && ctrl.Tag != null && ctrl.Tag.ToString().ToUpper().Contains("/T"))
            {
                TreeNode n = ((TreeView)ctrl).Nodes[0];
                // The lookup name is the control name, '-', then the node text, e.g.
                // 'tvMain-Root'. Lookup errors are swallowed, so the text changes only when the
                // returned entry has a Caption.
                WTLanguageEntry e = GetEntry(AppName, rptF, ctrl.Name, n.Text);
                if (e.Caption!=null)
                    n.Text = e.Caption;

                foreach (TreeNode child in n.Nodes)
                {
                    if (ctrl.Tag!=null && ctrl.Tag.ToString().ToUpper().Contains("/T"))
                    {
                        TranslateTreeViewNode(AppName, child, rptF);
                    }
                }
            }
        }

        public void TranslateTreeViewNode(string AppName, TreeNode n, string rptF)
        {
            // Uses the owning TreeView's name, so the node must be attached to a tree. A child is
            // visited only when its Tag is a NodeConfig with Translate set.
            WTLanguageEntry e = GetEntry(AppName, rptF, n.TreeView.Name, n.Text);
            if (e.Caption != null)
                n.Text = e.Caption;

            foreach (TreeNode child in n.Nodes)
            {
                if (child.Tag is NodeConfig && ((NodeConfig)child.Tag).Translate)
                {
                    TranslateTreeViewNode(AppName, child, rptF);
                }
            }
        }

        public string GetCaptionSafe(string application, string obj, string name, string defaultCaption)
        {
            try
            {
                return GetEntry(application, obj, name, false).Caption;
            }
            catch (WTRecordNotFoundException)
            {
                return defaultCaption;
            }
        }
        public string GetCaptionSafe(string obj, string name, string defaultCaption)
        {
            try
            {
                return GetEntry(AppName, obj, name, false).Caption;
            }
            catch (WTRecordNotFoundException)
            {
                return defaultCaption;
            }
        }
        public WTLanguageEntry GetEntry(string application, string obj, string name, string userdefined_text)
        {
            WTLanguageEntry TWTL = new WTLanguageEntry();
            // An empty userdefined_text looks up the name alone. Every exception is swallowed and
            // a default entry is returned.
            try { TWTL = GetWTLanguageEntry(application, obj, userdefined_text == "" ? name : name + "-" + userdefined_text); }
            catch { }
            return TWTL;
        }
        public WTLanguageEntry GetEntry(string application, string obj, string name)
        {
            try
            {
                return GetWTLanguageEntry(application, obj, name);
            }
            catch(WTRecordNotFoundException e)
            {
                throw (e);
            }
            catch(System.Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// Instead of calling the WTDB (which is slow), ask the caching-system for the results.
        /// </summary>
        /// <param name="application"></param>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private WTLanguageEntry GetWTLanguageEntry(string application, string obj, string name)
        {
            // Lookups for another application go to that application's pooled instance, so each
            // instance's cache holds only its own rows.
            if (AppName != application)
            {
                WTLanguage wtl = GetInstance(this, application);
                return wtl.GetWTLanguageEntry(application, obj, name);
            }

            int helpcontextid = 0;
            string CKey = application + obj + name;

            int RowIndex = DataSource.Find(CKey);
            if (RowIndex > -1)
            {
                // A DBNull help id becomes 0. Any other value must be a boxed int or the cast
                // throws.
                if (DataSource[RowIndex]["HelpContextID"] != DBNull.Value)
                    helpcontextid = (int)DataSource[RowIndex]["HelpContextID"];

                return new WTLanguageEntry(DataSource[RowIndex]["Caption"] as string,
                                           DataSource[RowIndex]["ToolTip"] as string,
                                           helpcontextid);
            }

            throw new WTRecordNotFoundException("Key not found: " + CKey);
        }

        public WTLanguageEntry GetEntry(string application, string obj, string name, bool noException)
        {
            try
            {
                return GetEntry(application, obj, name);
            }
            catch (WTRecordNotFoundException e)
            {
                if (noException)
                {
                    // A missing entry comes back with an empty caption, an empty tooltip and help
                    // id 0.
                    return new WTLanguageEntry("", "", 0);
                }
                else
                {
                    throw (e);
                }
            }
        }

        public WTLanguageEntry GetEntry(string obj, string name, bool noException)
        {
            return this.GetEntry(AppName, obj, name, noException);
        }

        public WTLanguageEntry GetEntry(string obj, string name)
        {
            return this.GetEntry(AppName, obj, name);
        }

        public void Translate(string application, string obj, Control ctrl, bool translateChildren)
        {
            this.Translate(application, obj, ctrl, translateChildren, false);
        }

        public void Translate(string application, string obj, Control ctrl, bool translateChildren, bool useTSwitch)
        {
            string i = ctrl.Text;

            // Without the T-switch every control is translated. With it, only controls whose Tag
            // contains /T in any case are translated.
            if (!useTSwitch || (useTSwitch && ctrl.Tag != null && ctrl.Tag.ToString().ToUpper().Contains("/T")))
            {
                this.Translate(application, obj, ctrl);
            }

            if (translateChildren && ctrl.Controls.Count > 0)
            {
                foreach (Control c in ctrl.Controls)
                {
                    // The recursion visits every child whatever its tag, so tagged controls inside
                    // untagged containers are still reached.
                    this.Translate(application, obj, c, true, useTSwitch);

                    // ToolStrip items and grid columns are not in Controls, so they are walked
                    // here after the recursive call.
                    if (c is ToolStrip)
                    {
                        foreach (ToolStripItem to in ((ToolStrip)c).Items)
                        {
                            // with the T-switch only items tagged "/t" are translated, otherwise all items
                            if ((useTSwitch && to.Tag != null && to.Tag.ToString().ToUpper().Contains("/T")) || (!useTSwitch))
                            {
                                Translate(application, obj, to);
                            }
                        }
                    }
                    // translation of DataGridViewColumns and their respective HeaderTexts
                    else if (c is DataGridView)
                    {
                        foreach (DataGridViewColumn col in ((DataGridView)c).Columns)
                        {
                            if ((useTSwitch && col.Tag != null && col.Tag.ToString().ToUpper().Contains("/T")) || (!useTSwitch))
                            {
                                Translate(application, obj, col);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Translate caller that can be called with a single control
        /// </summary>
        /// <param name="application"></param>
        /// <param name="obj"></param>
        /// <param name="ctrl"></param>
        public void Translate(string application, string obj, Control ctrl)
        {
            // The name is the lookup key. The text is copied out and back because the string
            // overload takes it by ref.
            string txtTemp = ctrl.Text;
            this.Translate(application, obj, ctrl.Name, ref txtTemp);
            ctrl.Text = txtTemp;
        }

        /// <summary>
        /// Translates a single ToolStripItem
        /// </summary>
        /// <param name="application"></param>
        /// <param name="obj"></param>
        /// <param name="tsi"></param>
        private void Translate(string application, string obj, ToolStripItem tsi)
        {
            string txtTemp = tsi.Text;
            this.Translate(application, obj, tsi.Name, ref txtTemp);
            tsi.Text = txtTemp;
        }

        /// <summary>
        /// Translates a DataGridViewColumn with back-link to WTLang's Translations-Table (settings for the column's HeadText.
        /// </summary>
        /// <param name="application"></param>
        /// <param name="obj"></param>
        /// <param name="column"></param>
        public void Translate(string application, string obj, DataGridViewColumn column)
        {
            string txtTemp = column.HeaderText;
            this.Translate(application, obj, column.Name, ref txtTemp);
            column.HeaderText = txtTemp;
        }

        public void Translate(string application, string obj, string name, ref string value)
        {
            try 
            {
                // Any failure, including a missing key, leaves value unchanged.
                value = this.GetEntry(application, obj, name).Caption;
            }
            catch
            {
                //otherwise, don't change anything..
            }
        }

        public void Translate(string application, string obj, ContainerControl containerControl)
        {
            this.Translate(application, obj, (Control)containerControl, true);
        }

        private void Translate(string application, string obj, ToolStripItemCollection tStripItems)
        {
            foreach (ToolStripItem tsi in tStripItems)
            {
                this.Translate(application, obj, tsi);
            }
        }

        /// <summary>
        /// Returns the message sting that should be put on top of a messagebox to easily differentiate between different applications in these messageboxes
        /// </summary>
        /// <returns>Message header variable string with AppName and AppVersion</returns>
        public string GetMessageHeader()
        {
            return this.AppName + " " + this.AppVersion;
        }

        #region v02.00.01.06102015
        /// <summary>
        /// Returns an instance of WTLanguage for another AppName, reusing the settings of the supplied instance. Will try to reuse a cached instance if possible.
        /// </summary>
        /// <param name="wtl"></param>
        /// <param name="newAppName"></param>
        /// <returns></returns>
        public static WTLanguage GetInstance(WTLanguage wtl, string newAppName)
        {
            // Passes on the culture and version of wtl, which are used only if a new pooled
            // instance has to be created. Always loads synchronously.
            return GetInstance(wtl.WTDP, newAppName, wtl.culture, wtl.AppVersion, false);
        }
        /// <summary>
        /// Initializes a WTLanguage with the current LanriNor-Root-Directory and a custom AppName
        /// </summary>
        /// <returns>Either a reused Instance the previously created ones or, if necessary, a newly created WTLanguage Instance</returns>
        public static WTLanguage GetInstance(WTDataProvider wtdp = null, string appName = "", string culture = "", string appVersion = "", bool async = false)
        {
            return GetInstance(WTIO.CurrentLanriNorRootDirectory, appName, culture, appVersion, async);
        }
        /// <summary>
        /// Initializes a WTLanguage with the current LanriNor-Root-Directory and a custom AppName
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="async">Whether to load asynchronously</param>
        /// <returns>Either a reused Instance the previously created ones or, if necessary, a newly created WTLanguage Instance</returns>
        public static WTLanguage GetInstance(string appName, bool async = false)
        {
            return GetInstance((WTDataProvider)null, appName, "", "", async);
        }
        /// <summary>
        /// Gets an instance of WTLanguage either by creating a new instance or by finding one in the internal instances pool.
        /// </summary>
        /// <param name="async">Whether to load it asynchronously and getting an event raised on later availability or loading it synchronously</param>
        /// <returns>A null if loading async (instance passed via event) or the data-ready instance if loading synchronously</returns>
        public static WTLanguage GetInstance(string wtPath, string appName, string culture = "", string appVersion = "", bool async = false)
        {
            // Point of attention: WTLanguage.GetInstance is called prior to the WT-Root-Dir is set. Then, GetWTLangPath returns a wrong directory and the API call misbehaves
            string dbpath = GetWTLangPath();
            // The pool key is the translations path under the current root directory, so a
            // different root directory gets its own set of instances.
            WTDataProvider wtdp = WTDataProvider.GetInstance(dbpath); 

            // The lock covers check-and-add, so concurrent requests for the same pair share one
            // instance. Reads after the lock rely on entries never being removed.
            lock (WTLanguagesPool)
            {
                if (!WTLanguagesPool.ContainsKey(dbpath))
                {
                    WTLanguagesPool[dbpath] = new Dictionary<string, WTLanguage>();
                }

                if (!WTLanguagesPool[dbpath].ContainsKey(appName))
                {
                    // Created without loading. The table is read on the first lookup or by the
                    // background loader.
                    WTLanguagesPool[dbpath][appName] = new WTLanguage(wtdp, appName, culture, appVersion);
                }
            }


            // Returns null here. The instance is delivered through InstanceReady once the worker
            // has loaded it.
            if (async)
            {
                InitializeWTLangAsync(WTLanguagesPool[dbpath][appName]);

                return null;
            }

            // Synchronous calls also raise InstanceReady, for cached and new instances alike.
            OnInstanceReady(new ValueEventArgs<WTLanguage>(WTLanguagesPool[dbpath][appName]));

            return WTLanguagesPool[dbpath][appName];
        }

        public static event EventHandler<ValueEventArgs<WTLanguage>> InstanceReady;

        private static void OnInstanceReady(ValueEventArgs<WTLanguage> e)
        {
            // The local copy keeps the null check and the call on the same delegate even if a
            // handler is removed in between. The sender is always null.
            EventHandler<ValueEventArgs<WTLanguage>> handler = InstanceReady;
            if (handler!=null)
            {
                handler(null, e);
            }
        }

        /// <summary>
        /// The supplied WTLanguage will receive its data in a background task, don't query it prior to the event InstanceReady!
        /// </summary>
        /// <param name="wtLang"></param>
        private static void InitializeWTLangAsync(WTLanguage wtLang)
        {
            BackgroundWorker worker = new BackgroundWorker();

            worker.DoWork += new DoWorkEventHandler(WTLangAsyncLoader_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WTLangAsyncLoader_RunWorkerCompleted);
           
            // DoWork runs on a pool thread. RunWorkerCompleted is raised through the caller's
            // synchronization context, if one exists.
            worker.RunWorkerAsync(wtLang);            
        }

        private static void WTLangAsyncLoader_DoWork(object sender, DoWorkEventArgs e)
        {
            try { e.Result = LoadWTL(e.Argument as WTLanguage); }
            catch (Exception ex)
            {
                WTDebug.Exception2Console(ex);

                // The exception is handed over as the result, so the completed handler tells
                // failure from success by the result's type.
                e.Result = ex;
            }
        }

        private static WTLanguage LoadWTL(WTLanguage wtLang)
        {
            if (!wtLang.IsDataSourceLoaded)
                wtLang.EnforceLoadingDataSource();
            return wtLang;
        }

        private static void WTLangAsyncLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            WTLanguage wtLang = e.Result as WTLanguage;

            if (wtLang != null)
            {
                OnInstanceReady(new ValueEventArgs<WTLanguage>(e.Result as WTLanguage));
            }
            else
            {
                // Thrown from the completed handler, so it surfaces where RunWorkerCompleted is
                // raised, not to the caller of GetInstance.
                throw new Exception("WTLanguage has not been initialized properly. See inner exception for details.", e.Result as Exception);
            }
        }

        public static WTLanguage GetDefaultInstance()
        {
            // Falls back to a fresh, unpooled instance with no data provider when the application
            // has none.
            return WTApplication.WTLang ?? GetDummyInstance();
        }
        #endregion

        /// <summary>
        /// Initializes a WTLanguage without a data provider
        /// </summary>
        /// <returns></returns>
        public static WTLanguage GetDummyInstance()
        {
            // With a null provider, message lookups throw WTDataNotReadyException, which the Safe
            // variants turn into their defaults.
            return new WTLanguage(null, "WT", "", "");
        }
    }
}
