/*
 * Maps one revision record to its database fields: revision number, change date, users, signature,
 * reason, the from and to states, and the tracking mode. Each enum-typed property casts to and
 * from an int property, and the int property carries the database attribute and its default value.
 * After an insert, the shared change observer is notified.
 */
using System;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class RevisionBase : WTEntity
    {
        #region Member Properties

        /// <summary>
        /// ID is another name for Nr; reading or writing either one affects the same value.
        /// </summary>
        public long ID
        {
            set { Nr = value; }
            get { return Nr; }
        }

        [DBFieldInt]
        public int Revision { get; set; }

        [DBFieldDateTime]
        public DateTime ChangeDate { get; set; } // by sql-trigger to be inserted

        [DBFieldString]
        public String LanriNorUser { get; set; }

        [DBFieldString]
        public String WindowsUser { get; set; }

        [DBFieldString]
        public String Signed { get; set; }

        [DBFieldString]
        public String ChangeReason { get; set; }

        // member for int WTType properties
        public int _IntChangeFromState;
        public int _IntChangeToState;
        private int _IntMode;

        /// <summary>
        /// Stored in the ChangeFromState column through this int property, with a default of 1; the
        /// enum property below has no database attribute.
        /// </summary>
        [DBFieldInt(DBFieldName = "ChangeFromState", DefaultValue = 1)]
        public int IntChangeFromState
        {
            get { return _IntChangeFromState; }
            set { _IntChangeFromState = value; }
        }

        /// <summary>
        /// Revision enum for ChangeFreigabe
        /// </summary>
        public RevisionStates ChangeFromState
        {
            // The cast has no range check, so a stored int that RevisionStates does not define
            // comes back as an unnamed enum value.
            get { return (RevisionStates)IntChangeFromState; }
            set { IntChangeFromState = (int)value; }
        }

        [DBFieldInt(DBFieldName = "ChangeToState", DefaultValue = 1)]
        public int IntChangeToState
        {
            get { return _IntChangeToState; }
            set { _IntChangeToState = value; }
        }

        /// <summary>
        /// Revision enum for ChangeToFreigabe
        /// </summary>
        public RevisionStates ChangeToState
        {
            get { return (RevisionStates)IntChangeToState; }
            set { IntChangeToState = (int)value; }
        }

        [DBFieldInt(DBFieldName = "Mode", DefaultValue = 0)]
        public int IntMode
        {
            get { return _IntMode; }
            set { _IntMode = value; }
        }

        /// <summary>
        /// Mode has no database attribute; it is persisted only through IntMode, which defaults to
        /// 0.
        /// </summary>
        public TrackModes Mode
        {
            get { return (TrackModes)IntMode; }
            set { IntMode = (int)value; }
        }

        #endregion Member Properties

        #region Constructors and Destructors

        protected RevisionBase()
        {
        }

        protected RevisionBase(WTDataProvider wtdp, int nr) : base(wtdp, nr)
        {
        }

        #endregion Constructors and Destructors

        #region Member Methods

        /// <summary>
        /// Empty in this class; it does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void FillValuesFromEntity(WTDataBound entity)
        {
        }

        /// <summary>
        /// Returns the affected row count from the out parameter; the long returned by the base
        /// insert is discarded.
        /// </summary>
        public override long DBInsert(out int affected)
        {
            base.DBInsert(out affected);

            // send a message to the app - entity has been updated
            WTEntityChangeObserver.GetInstance().NotifyRevisionUpdate(this, NrAsInt);
            return affected;
        }

        #endregion Member Methods
    }
}
