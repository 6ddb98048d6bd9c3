/*
 * Times code with one shared, process-wide stopwatch and prints exception chains to the console.
 * StartWatch creates the watch on first use and tags it with the measured type. MarkLap returns
 * the milliseconds since the previous lap, and StopWatch returns the total and resets the watch.
 * Because the watch, lap counter and lap mark are static, all callers share a single measurement
 * at a time.
 */
using System;
using System.Reflection;

namespace Datos.WTNT.Util
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public static class WTDebug
    {
        private static readonly Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Null until the first StartWatch; until then ElapsedMS, MarkLap and StopWatch return 0.
        /// </summary>
        private static WTStopWatch Watch = null;
        private static int CurrentLap = 0;
        private static long LastLapMark = 0;

        public static long ElapsedMS
        {
            get
            {
                if (Watch != null)
                    return Watch.ElapsedMilliseconds;
                return 0;
            }
        }

        /// <summary>
        /// Lap state is cleared here, but if the watch is already running, Start does nothing and
        /// elapsed time keeps counting from the earlier start.
        /// </summary>
        public static void StartWatch(Type measuredType)
        {
            if (Watch == null)
                Watch = new WTStopWatch();
            Watch.MeasuredType=measuredType;
            CurrentLap = 0;
            LastLapMark = 0;
            Watch.Start();
        }

        /// <summary>
        /// Returns 0 when there is no watch or it is stopped; the logged lap number advances only
        /// on laps that are logged.
        /// </summary>
        public static long MarkLap(bool logResult = true)
        {
            if (Watch != null)
            {
                if (Watch.IsRunning)
                {
                    // obtengo el tiempo actual y calculo el tiempo transcurrido desde el paso anterior
                    long ElapsedMS = Watch.ElapsedMilliseconds;
                    // With laps marked at 120 ms and 300 ms, the second call returns 300 - 120 =
                    // 180.
                    long LapElapsedMS = ElapsedMS - LastLapMark;

                    // registro fecha de último paso, a id del paso
                    LastLapMark = ElapsedMS;

                    // imprimo el resultado, si se desea
                    if (logResult)
                        log.Debug(String.Format("{0}, lap {1} execution time: {2}", Watch.MeasuredType.Name, CurrentLap++, LapElapsedMS));

                    return LapElapsedMS;
                }
            }
            return 0;
        }

        public static long StopWatch(bool logResult = true)
        {
            long ElapsedMS = 0;
            if (Watch != null)
            {
                // registro fecha de última parada
                if (Watch.IsRunning)
                    Watch.Stop();
                
                // registro el tiempo total
                ElapsedMS = Watch.ElapsedMilliseconds;
                // After this reset, the next StartWatch measures from zero.
                Watch.Reset();

                if(logResult)
                    log.Debug(String.Format("{0}" + " overall execution time: {1}", Watch.MeasuredType.Name, ElapsedMS));
            }
            return ElapsedMS;
        }

        /// <summary>
        /// True only when a debugger is attached and the machine name is exactly "ALK-WS".
        /// </summary>
        public static bool Is_alk_ws
        {
            get
            {
                return System.Diagnostics.Debugger.IsAttached && System.Environment.MachineName == "ALK-WS";
            }
        }

        /// <summary>
        /// Same check as Is_alk_ws, but for the machine name "HOME".
        /// </summary>
        public static bool Is_alk_local
        {
            get
            {
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    return System.Environment.MachineName == "HOME";
                }
                return false;
            }
        }

        public static void Exception2Console(Exception ex)
        {
            Exception2Console(ex, false);
        }

        /// <summary>
        /// The outer exception gets a line of '=' and each inner one a line of '-', recursing down
        /// the InnerException chain.
        /// </summary>
        private static void Exception2Console(Exception ex, bool isInnerException)
        {
            if (isInnerException)
            {
                Console.WriteLine("--------------------------");
            }
            else
            {
                Console.WriteLine("==========================");
            }
            Console.WriteLine(ex.Message);
            Console.WriteLine(ex.StackTrace);
            // Printed even when there is no inner exception.
            Console.WriteLine("Expanding inner exception:");
            if (ex.InnerException != null)
            {
                Exception2Console(ex.InnerException, true);
            }
        }
    }
}
