/*
 * Relays change notifications through one shared instance. Code that changes an entity calls the
 * matching Notify method with a sender and an integer id. Every handler subscribed to the
 * corresponding public event then runs synchronously on the calling thread, in subscription order.
 * The four notifications are independent, each with its own private backing event.
 */
using System.Windows.Forms;

namespace Datos.WTNT.Util
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTEntityChangeObserver
    {
        private static WTEntityChangeObserver instance;

        public delegate void WTEntityChangeHandler(object sender, int id);

        /// <summary>
        /// Created on the first call and returned afterwards, so subscribers and notifiers meet
        /// only when both obtain the object here.
        /// </summary>
        public static WTEntityChangeObserver GetInstance()
        {
            if (instance == null)
            {
                instance = new WTEntityChangeObserver();
            }
            return instance;
        }

        private event WTEntityChangeHandler partLogisticsDataChanged;
        public event WTEntityChangeHandler PartLogisticsDataChanged
        {
            add { partLogisticsDataChanged += value; }
            remove { partLogisticsDataChanged -= value; }
        }

        public void NotifyPartLogisticsDataChange(object sender, int id)
        {
            // With no subscribers the backing event is null, so notifying does nothing. A handler
            // that throws stops the remaining handlers, and the exception reaches the caller.
            if (partLogisticsDataChanged != null)
            {
                partLogisticsDataChanged(sender, id);
            }
        }

        private event WTEntityChangeHandler partDataChanged;
        public event WTEntityChangeHandler PartDataChanged
        {
            add { partDataChanged += value; }
            remove { partDataChanged -= value; }
        }

        public void NotifyPartDataChange(object sender, int id)
        {
            if (partDataChanged != null)
            {
                partDataChanged(sender, id);
            }
        }

        private event WTEntityChangeHandler toolDataChanged;
        public event WTEntityChangeHandler ToolDataChanged
        {
            add { toolDataChanged += value; }
            remove { toolDataChanged -= value; }
        }

        public void NotifyToolDataChange(object sender, int id)
        {
            if (toolDataChanged != null)
            {
                toolDataChanged(sender, id);
            }
        }

        private event WTEntityChangeHandler revisionUpdated;
        public event WTEntityChangeHandler RevisionUpdated
        {
            add { revisionUpdated += value; }
            remove { revisionUpdated -= value; }
        }

        public void NotifyRevisionUpdate(object sender, int id)
        {
            if (revisionUpdated != null)
            {
                revisionUpdated(sender, id);
            }
        }

    }
}
