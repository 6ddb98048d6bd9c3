using System.Runtime.InteropServices;

namespace Datos.WTNT.Util {
    #region Structures
    /// <summary>
    /// [+]
    /// Encapsulates caption, tooltip text and help ID of a translated UI item. Files of <c>WTLanguageEntry</c> items
    /// are meant to store the translations of user interface elements in multiple languages. Entries are grouped by language,
    /// and an entry for the 'current' language can be accessed when needed via the key used to store the entries.
    /// </summary>
    [ComVisible(false)]
    public struct WTLanguageEntry {
        #region Fields
        /// <summary>
        /// Localized caption
        /// </summary>
        public string Caption;
        /// <summary>
        /// Localized tooltip text
        /// </summary>
        public string ToolTip;
        /// <summary>
        /// Associated Help page
        /// </summary>
        public int HelpContextId;
        #endregion
        #region Constructors
        /// <summary>
        /// [+]
        /// Instantiates a new instance of the <c>WTLanguageEntry</c> structure.
        /// </summary>
        /// <param name="caption">Localized caption</param>
        /// <param name="toolTip">Localized tooltip text</param>
        /// <param name="helpContextId">Associated Help page</param>
        public WTLanguageEntry(string caption, string toolTip, int helpContextId) {
            // A struct constructor must assign every field, so a new field needs its assignment
            // here. Arrays and default(WTLanguageEntry) skip this constructor, leaving both texts
            // null and HelpContextId zero.
            Caption = caption;
            // Arguments are stored as given, with no check for null or empty text.
            ToolTip = toolTip;
            HelpContextId = helpContextId;
        }
        #endregion
    }
    #endregion
}
