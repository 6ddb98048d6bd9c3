/*
 * Revision control settings whose track flags and track method pass straight through to
 * AppSettings instead of being stored in this object.
 */
namespace Datos.ZendaVia.WTEntities
{
    using System.Runtime.InteropServices;

    using Datos.WTNT.Util;
    using System;

    [ComVisible(false)]
    public class RevisionControlSettings : RevisionControlSettingsBase
    {
        public bool TrackParts { get { return AppSettings.TrackParts; } set { AppSettings.TrackParts = value; } }
        public bool TrackTools { get { return AppSettings.TrackTools; } set { AppSettings.TrackTools = value; } }
        public bool TrackToolLists { get { return AppSettings.TrackToolLists; } set { AppSettings.TrackToolLists = value; } }

        [Obsolete("ref: jdoe, #2217")]
        public bool AutoDoc { get; set; }
        [Obsolete("ref: jdoe, #2217")]
        public string AutoDocPath { get; set; }
        
        /// <summary>
        /// The method is stored as the int AppSettings.TrackMode, so TrackMethods values must equal
        /// the stored numbers.
        /// </summary>
        public TrackMethods TrackMethod { get { return (TrackMethods)this.AppSettings.TrackMode; } set { this.AppSettings.TrackMode = (int)value; } }

        public RevisionControlSettings(WTDataProvider wtdp) : base(wtdp)
        {
        }

        public override bool IsWindowsAuthorizationRequired()
        {
            // Uses the inherited TrackMode compared with TrackModes.FDA, not the TrackMethod
            // property above.
            return this.TrackMode == TrackModes.FDA;
        }
    }
}
