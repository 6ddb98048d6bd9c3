using System;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Provides smart connection management
    /// </summary>
    [ComVisible(false)]
    public class ADOConnectionAction : IDisposable
    {
        private bool CloseAfterCompletion;
        private bool SleepAfterCompletion;

        private WTADOConnectionWrapper ConnW { get; set; }
        
        /// <summary>
        /// Meant for a using block: only a connection that was closed gets opened, and Dispose
        /// closes only that one, so a connection already open stays open for the caller.
        /// </summary>
        private ADOConnectionAction(WTADOConnectionWrapper connw, bool sleepAfterCompletion = false, bool closeAfterCompletion = false)
        {
            this.ConnW = connw;
            this.SleepAfterCompletion = sleepAfterCompletion;

        }


        /// <summary>
        /// Returns a new instance of ADOConnectionAction: 
        /// opens a connection to database on demand
        /// </summary>
        /// <param name="connw"></param>
        /// <param name="sleepAfterCompletion">sleep for several seconds after the Dispose() has been called</param>
        /// <returns></returns>
        public static ADOConnectionAction GetInstance(WTADOConnectionWrapper connw, bool sleepAfterCompletion = false, bool closeAfterCompletion = false)
        {
            ADOConnectionAction result = new ADOConnectionAction(connw, sleepAfterCompletion, closeAfterCompletion);

            try
            {
                //ensure that ADO connection is opened or open a new one
                if (!result.ConnW.IsOpened)
                {
                    // Records that this instance opened the connection, so Dispose will close it.
                    result.CloseAfterCompletion = true;
                    result.ConnW.Open();
                }
            }

            catch (Exception e)
            {
                throw e;
            }

            return result;
        }
        
        public void Dispose()
        {
            if (CloseAfterCompletion)
            {
                ConnW.Close();

                // The 6-second pause happens only when this instance closed the connection.
                if (SleepAfterCompletion)
                    System.Threading.Thread.Sleep(6000);
            }
        }
    }
}
