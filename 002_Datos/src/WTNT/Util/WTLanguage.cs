/*
 * Looks up translated captions, tooltips, help-context ids and numbered messages in a Translations
 * table. Each instance lazily loads the rows for its AppName into a DataView sorted on CKey
 * (Application+Object+Name) and answers every lookup with an exact Find on that key. The data
 * provider is static, so all instances share it, and setting it through any instance or
 * constructor changes it for all. Lookups for another application are routed to the instance the
 * static factory returns for that name. A set of Translate methods copies captions onto WinForms
 * controls, tool strip items, grid columns and tree nodes.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NLog;
using Datos.WTNT.Util.Controls;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class WTLanguage
    {
        #region Private fields

        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string DEFAULT_CULTURE = "en-US";
        public const string ZENDAVIA_APPCODE = "WTT";

        /// <summary>
        /// Shared by every instance. It must be set before the first lookup, because DataSource
        /// queries through it.
        /// </summary>
        internal static WTDataProvider _WTDP;

        private static WTLanguageFactory WTLangFactory = new WTLanguageFactory();
        #endregion

        #region Fields
        private DataView _DataSource;

        public string culture;
        #endregion

        #region Properties
        public string AppName { get; set; }

        public string AppVersion { get; set; }

        public WTDataProvider WTDP { get { return _WTDP; } set { _WTDP = value; } }


        private DataView DataSource
        {
            get
            {
                // Loaded once on first use and then cached, so changing AppName afterwards does
                // not reload. A null or empty AppName loads the rows of every application.
                if (_DataSource == null)
                {
                    // Sorting on CKey is what lets Find do exact matches on the concatenated key.
                    _DataSource = 
                        new DataView(
                            GetTranslationsDataTable(AppName!=null && AppName.Length > 0 ? new string[] { AppName } : null),
                            "",
                            "CKey",
                            DataViewRowState.OriginalRows);
                }
                return _DataSource;
            }
        }

        private static string QuoteSqlValue(string value)
        {
            // Doubles single quotes so a name can sit inside a SQL literal: Bob's becomes Bob''s.
            // Null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        private static DataTable GetTranslationsDataTable(string[] appNames = null)
        {
            string qrFormat = "SELECT Key, Application, Object, Name, Caption, ToolTip, HelpContextID, Application+Object+Name AS CKey FROM Translations{0} ORDER BY Application+Object+Name";
            string filter = "";
            // With appNames {"Sales", "Stock"} the filter becomes " WHERE Application='Sales' OR
            // Application='Stock'". A null or empty array leaves it blank, and every row is read.
            if (appNames != null && appNames.Length > 0)
            {
                filter += " WHERE Application='" + QuoteSqlValue(appNames[0]) + "'";
                for (int i = 1; i < appNames.Length; i++)
                {
                    filter += " OR Application='" + QuoteSqlValue(appNames[i]) + "'";
                }
            }

            string qr = string.Format(qrFormat, filter);
            log.Debug("Retrieving WTLang entries using query: '{0}'", qr);
            DataTable wtl = _WTDP.OpenDataTable(qr + ";");
            log.Debug(wtl.Rows.Count + " WTLang entries loaded");

            return wtl;
        }

        public static void SetAppScope(string[] appNames)
        {
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves the shared data provider as it is, so lookups use whatever provider an earlier
        /// instance set.
        /// </summary>
        public WTLanguage()
        {
            AppName = "";
        }

        /// <summary>
        /// An empty or null culture falls back to en-US, and an empty or null version falls back to
        /// the executing assembly's version string. The two-argument constructor leaves both null.
        /// </summary>
        public WTLanguage(WTDataProvider wtDP, string appName, string _culture, string _appVersion)
            : this(wtDP, appName)
        {
            this.culture = _culture != null && _culture != "" ? _culture : DEFAULT_CULTURE;
            this.AppVersion = _appVersion != null && _appVersion != "" ? _appVersion : WTApplication.GetVersionString(Assembly.GetExecutingAssembly());
        }

        public WTLanguage(WTDataProvider wtDP, string appName, string _culture)
            : this(wtDP, appName, _culture, null)
        {
        }

        public WTLanguage(WTDataProvider wtDP, string appName)
        {
            Initialize(wtDP, appName);
        }
        #endregion

        #region Methods
        public string GetMsg(int msgNo)
        {
            return GetMsgEntry(msgNo, "Msg");
        }

        public string GetBoxMsg(int msgNo)
        {
            return GetMsgEntry(msgNo, "Box");
        }

        public string GetMsgEntry(int msgNo, string suffix)
        {
            // AppName "Sales", suffix "Msg" and msgNo 7 give "SalesMsg007"; numbers above 999 keep
            // all their digits, so 1234 gives "SalesMsg1234". The key matches any row whose
            // Application, Object and Name concatenate to that text, and it always searches this
            // instance's rows.
            string key = AppName + suffix + string.Format("{0:000}", msgNo);

            int index = DataSource.Find(key);
            if (index > -1)
            {
                return DataSource[index]["Caption"] as string;
            }
            else
            {
                throw new WTRecordNotFoundException("Key not found: " + key);
            }
        }

        /// <summary>
        /// Falls back to defaultMsg only for a missing key; other errors still propagate.
        /// </summary>
        public string GetMsgEntrySafe(int msgNo, string defaultMsg, string suffix)
        {
            string msg;
            try
            {
                msg = GetMsgEntry(msgNo, suffix);
            }
            catch (WTRecordNotFoundException)
            {
                msg = defaultMsg;
            };

            return msg;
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
            AppName = appName;
            WTDP = wtDP;
        }

        ////support for treeview translations
        public void TranslateTreeView(string AppName, Control ctrl, String rptF)
        {
            if ((ctrl is TreeView))
            {
                if (ctrl.Tag != null && ctrl.Tag.ToString().ToUpper().Contains("/T"))
                {
                    // Takes the first root node, so an empty tree makes Nodes[0] throw.
                    TreeNode root = ((TreeView)ctrl).Nodes[0];
                    // Looks up the tree's name plus the node text: tree tvReports with root text
                    // All gives name "tvReports-All". The text is replaced only when the returned
                    // Caption is not null.
                    WTLanguageEntry wtLangE = this.GetEntry(AppName, rptF, ctrl.Name, root.Text);
                    if (wtLangE.Caption != null)
                    {
                        root.Text = wtLangE.Caption;
                    }
                    // First-level nodes are always translated. Deeper ones are translated only
                    // when their Tag is a NodeConfig with Translate set, as checked in
                    // TranslateTreeViewNode.
                    foreach (TreeNode n in root.Nodes)
                    {
                        if (ctrl.Tag != null && ctrl.Tag.ToString().ToUpper().Contains("/T"))
                        {
                            this.TranslateTreeViewNode(AppName, n, rptF);
                        }
                    }
                }
            }
        }

        public void TranslateTreeViewNode(string AppName, TreeNode n, String rptF)
        {
            // The Name part comes from the node's TreeView, so the node must be attached to a
            // tree.
            WTLanguageEntry wtLangE = this.GetEntry(AppName, rptF, n.TreeView.Name, n.Text);
            if (wtLangE.Caption != null)
            {
                n.Text = wtLangE.Caption;
            }

            foreach (TreeNode nn in n.Nodes)
            {
                NodeConfig tNodeConfig = nn.Tag as NodeConfig;
                if ((tNodeConfig is NodeConfig) && tNodeConfig.Translate)
                {
                    this.TranslateTreeViewNode(AppName, nn, rptF);
                }
            }
        }

        /// <summary>
        /// A missing key yields defaultCaption, while an entry whose Caption is null returns null.
        /// </summary>
        public string GetCaptionSafe(String application, String obj, String name, String defaultCaption)
        {
            string cap;
            try
            {
                cap = GetEntry(application, obj, name, false).Caption;
            }
            catch (WTRecordNotFoundException)
            {
                cap = defaultCaption;
            };

            return cap;
        }

        public string GetCaptionSafe(String obj, String name, String defaultCaption)
        {
            string cap;
            try
            {
                cap = GetEntry(this.AppName, obj, name, false).Caption;
            }
            catch (WTRecordNotFoundException)
            {
                cap = defaultCaption;
            };

            return cap;
        }

        ////Support for userdefined captions
        public WTLanguageEntry GetEntry(String application, String obj, String name, String userdefined_text)
        {
            WTLanguageEntry wTLanguageEntry = new WTLanguageEntry();
            try
            {
                // An empty userdefined_text looks up name alone; otherwise the name is name, a
                // dash and the text. Every exception is swallowed, and a default-constructed entry
                // is returned instead.
                wTLanguageEntry = GetWTLanguageEntry(application, obj, userdefined_text == "" ? name : name + "-" + userdefined_text);
            }
            catch
            {
            }

            return wTLanguageEntry;
        }

        /// <summary>
        /// Passes every exception on to the caller; a missing key arrives as
        /// WTRecordNotFoundException.
        /// </summary>
        public WTLanguageEntry GetEntry(String application, String obj, String name)
        {
            WTLanguageEntry wTLanguageEntry;
            try
            {
                wTLanguageEntry = GetWTLanguageEntry(application, obj, name);
            }
            catch (WTRecordNotFoundException e)
            {
                throw (e);
            }
            catch (Exception e)
            {
                throw (e);
            }

            return wTLanguageEntry;
        }

        private WTLanguageEntry GetWTLanguageEntry(String application, String obj, String name)
        {
            // A key for another application is not searched in this instance's rows, even when
            // those rows were loaded. The lookup goes to the instance the factory returns for that
            // name.
            if (this.AppName != application)
            {
                return GetInstance(application).GetWTLanguageEntry(application, obj, name);
            }

            int helpContextID = 0;
            // "Sales" + "frmMain" + "btnOk" gives "SalesfrmMainbtnOk", matched exactly against
            // CKey.
            string key = application + obj + name;

            int index = DataSource.Find(key);
            if (index > -1)
            {
                // A DBNull help context becomes 0. A non-null value must be stored as a 32-bit
                // integer for the cast to work.
                if (DataSource[index]["HelpContextID"] != System.DBNull.Value)
                {
                    helpContextID = (int)DataSource[index]["HelpContextID"];
                }
                return new WTLanguageEntry(DataSource[index]["Caption"] as string, DataSource[index]["ToolTip"] as string, helpContextID);
            }

            throw new WTRecordNotFoundException("Key not found: " + key);
        }

        public WTLanguageEntry GetEntry(String application, String obj, String name, bool noException)
        {
            WTLanguageEntry wTLanguageEntry;
            try
            {
                wTLanguageEntry = GetEntry(application, obj, name);
            }
            catch (WTRecordNotFoundException e)
            {
                // Only a missing key turns into an empty entry ("", "", 0); other exceptions
                // propagate either way.
                if (noException)
                {
                    wTLanguageEntry = new WTLanguageEntry("", "", 0);
                }
                else
                {
                    throw (e);
                }
            }

            return wTLanguageEntry;
        }

        public WTLanguageEntry GetEntry(String obj, String name, bool noException)
        {
            return GetEntry(this.AppName, obj, name, noException);
        }

        public WTLanguageEntry GetEntry(String obj, String name)
        {
            return GetEntry(this.AppName, obj, name);
        }

        ////support for translateTabControls
        public void Translate(String application, String obj, Control ctrl, bool translateChildren)
        {
            // The /T switch is off by default here, unlike in FormTranslator, so every control is
            // translated.
            this.Translate(application, obj, ctrl, translateChildren, false);
        }

        public void Translate(String application, String obj, Control ctrl, bool translateChildren, bool useTSwitch)
        {
            string originalText = ctrl.Text;

            //only translate control labels with /T
            if (!(useTSwitch) || (useTSwitch && ctrl.Tag != null && ctrl.Tag.ToString().ToUpper().Contains("/T")))
            {
                this.Translate(application, obj, ctrl);
            }

            // Every child is recursed into with children on, whether or not the parent was
            // translated.
            if (translateChildren && ctrl.Controls.Count > 0)
            {
                foreach (Control c in ctrl.Controls)
                {
                    this.Translate(application, obj, c, true, useTSwitch);

                    // Tool strip items and grid columns are not in a control's Controls
                    // collection, so they are reached only when the strip or grid is a child of
                    // the control passed in.
                    if (c is ToolStrip)
                    {
                        foreach (ToolStripItem tsi in ((ToolStrip)c).Items)
                        {
                            if ((useTSwitch && tsi.Tag != null && tsi.Tag.ToString().ToUpper().Contains("/T")) || !(useTSwitch))
                            {
                                this.Translate(application, obj, tsi);
                            }
                        }
                    }
                    else if (c is DataGridView)
                    {
                        foreach (DataGridViewColumn dgvColumn in ((DataGridView)c).Columns)
                        {
                            if ((useTSwitch && dgvColumn.Tag != null && dgvColumn.Tag.ToString().ToUpper().Contains("/T")) || !(useTSwitch))
                            {
                                this.Translate(application, obj, dgvColumn);
                            }
                        }
                    }
                }
            }
        }

        public void Translate(String application, String obj, Control ctrl)
        {
            string text = ctrl.Text;
            this.Translate(application, obj, ctrl.Name, ref text);
            ctrl.Text = text;
        }

        //support for toolstrip item translations
        private void Translate(String application, String obj, ToolStripItem tsi)
        {
            string text = tsi.Text;
            this.Translate(application, obj, tsi.Name, ref text);
            tsi.Text = text;
        }

        //support for datagridview column translations
        public void Translate(String application, String obj, DataGridViewColumn column)
        {
            string text = column.HeaderText;
            this.Translate(application, obj, column.Name, ref text);
            column.HeaderText = text;
        }

        /// <summary>
        /// On success, value becomes the entry's Caption. On any failure, a missing key included,
        /// value keeps what it had, so the element keeps its text.
        /// </summary>
        public void Translate(String application, String obj, String name, ref string value)
        {
            try
            {
                WTLanguageEntry wTLanguageEntry = GetEntry(application, obj, name);
                value = wTLanguageEntry.Caption;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Translates the container and all its descendants with the /T switch off.
        /// </summary>
        public void Translate(String application, String obj, ContainerControl containerControl)
        {
            this.Translate(application, obj, containerControl, true);
        }

        private void Translate(String application, String obj, ToolStripItemCollection toolStripItems)
        {
            foreach (ToolStripItem tsi in toolStripItems)
            {
                Translate(application, obj, tsi);
            }
        }
        #endregion

        public string GetMessageHeader()
        {
            // "Sales" and "2.1" give "Sales 2.1". An instance from the two-argument constructor
            // has no version and yields "Sales ".
            return AppName + " " + AppVersion;
        }

        /// <summary>
        /// The new instance shares the provider, culture and version of wtl, but loads its own rows
        /// for newAppName on its first lookup.
        /// </summary>
        public static WTLanguage GetInstance(WTLanguage wtl, string newAppName)
        {
            return new WTLanguage(wtl.WTDP, newAppName, wtl.culture, wtl.AppVersion);
        }

        public static WTLanguage GetInstance(string appName)
        {
            return WTLangFactory.GetWTLang(appName);
        }
    }
}
