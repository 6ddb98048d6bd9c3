/*
 * Exposes revision tracking settings kept in the AppSettings singleton. TrackMode converts the
 * stored int to and from TrackModes. Windows authorization is required only in FDA mode.
 */
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Revision Settings Enums und extra Types
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class RevisionControlSettingsBase
    {
        protected AppSettings AppSettings;
        
        #region Constructors and Destructors

        public RevisionControlSettingsBase(WTDataProvider wtdp)
        {
            AppSettings = AppSettings.GetInstance();
        }

        #endregion Constructors and Destructors

        #region Member Properties

        /// <summary>
        /// The setter writes to the shared AppSettings, so a change is seen by every holder of that
        /// instance.
        /// </summary>
        public TrackModes TrackMode
        {
            get { return (TrackModes)AppSettings.TrackMode; }
            set { AppSettings.TrackMode = (int)value; }
        }

        #endregion Member Properties

        #region Member Methods

        public virtual bool IsWindowsAuthorizationRequired()
        {
            return TrackMode == TrackModes.FDA;
        }

        public virtual bool IsEvaluationMethod()
        {
            // Returns false in this class.
            return false;
        }

        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        public static RevisionControlSettingsBase LoadRCSettings(RevisionControlSettingsBase rcsb)
        {
            // in case of overrides
            // must be implemented in the sub class
            return rcsb;
        }

        #endregion Member Methods
    }
}
