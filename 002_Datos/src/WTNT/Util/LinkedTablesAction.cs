using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// This class is used to add to the Database Connection temporary the linked tables of other databases to the database in use by the connection, and removes the linked tables when the caller calls the Dispose method.
    /// The adding of the linked tables takes 6 seconds to prevent concurrently linking tables resulting in crashes, and because after the linking is done, it show take a second for the database to refresh.
    /// </summary>
    [ComVisible(false)]  //Only to be used inside one VSTO / WinNC user control library, comVisible false
    public class LinkedTablesAction : IDisposable
    {
        #region ===================================================================== Properties =====================================================================

        private WTADOConnectionWrapper ConnW { get; set; }
        private string[] LinkNames { get; set; }
        private string LinkedDBDatasourceString { get; set; }
        private string[] LinkedTableNames { get; set; }

        #endregion

        #region ===================================================================== Constructors =====================================================================

        /// <summary>
        /// Private so that an instance only exists with its tables already linked; GetInstance
        /// links them before returning, so Dispose always has something to unlink.
        /// </summary>
        private LinkedTablesAction(WTADOConnectionWrapper connW, string[] linkNames, string linkedDBDatasourceString, string[] linkedTableNames)  //private, use the static method instead
        {
            ConnW = connW;
            LinkNames = linkNames;
            LinkedDBDatasourceString = linkedDBDatasourceString;
            LinkedTableNames = linkedTableNames;
        }
        /// <summary>
        /// A SleepTime of 0 skips the wait entirely; any other value blocks the calling thread for
        /// that many milliseconds after linking.
        /// </summary>
        private void LinkTables(int SleepTime)
        {
            // The link is done inside an ADOConnectionAction scope on the same wrapper, and that
            // scope is closed before the wait starts.
            using (ADOConnectionAction.GetInstance(ConnW)) { ConnW.AddLinkedTables(LinkNames, LinkedDBDatasourceString, LinkedTableNames); }
            if (SleepTime != 0) { Thread.Sleep(SleepTime); } //Wait for the linked tables to be merged into the main database view
        }
        /// <summary>
        /// Fixed six second wait (6000 ms) so the linked tables are visible in the main database
        /// before the caller queries them.
        /// </summary>
        private void LinkTables()
        {
            LinkTables(6000);
        }

        #endregion

        #region ===================================================================== Static Methods =====================================================================

        /// <summary>
        /// Links the tables and returns the instance of the class, which shall be used within a Using statement (causing the linked tables to be removed upon exit)
        /// </summary>
        /// <param name="connW">The wrapper for the database that the other database will be added to / linked to this specified database.</param>
        /// <param name="linkNames">The locally previously configured names for the tables, for easier identification in the database (i.e. nn1, nn2, wtd, different for each database type)</param>
        /// <param name="linkedDBDatasourceString">The data source of the database whose tables are linked.</param>
        /// <param name="linkedTableNames">The base names for the tables to be linked (for example NNTest)</param>
        public static LinkedTablesAction GetInstance(WTADOConnectionWrapper connW, string[] linkNames, string linkedDBDatasourceString, string[] linkedTableNames)
        {
            // If linking throws here, the instance is never returned, so no Dispose runs and no
            // unlink is attempted for this call.
            var linkAction = new LinkedTablesAction(connW, linkNames, linkedDBDatasourceString, linkedTableNames);
            // Blocks the caller for about six seconds on every call, including on a UI thread.
            linkAction.LinkTables();
            return linkAction;
        }

        #endregion

        #region ===================================================================== Dispose() =====================================================================

        /// <summary>
        /// Removes the linked tables within the dispose.
        /// </summary>
        public void Dispose()
        {
            // Unlinks by LinkNames only, so the names must match the ones used when linking; uses
            // its own ADOConnectionAction scope on the same wrapper.
            using (ADOConnectionAction.GetInstance(ConnW))
            {
                ConnW.RemoveLinkedTables(LinkNames);
            }
        }

        #endregion
    }
}
