using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Stopwatch with a name and a measured type, used for debug timing logs. The static dictionary
    /// keys named watches only by name, so two types that use the same name share one watch.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTStopWatch : Stopwatch
    {
        private static readonly Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Static and unsynchronised. Entries are never removed.
        /// </summary>
        static Dictionary<string, WTStopWatch> WTStopWatchFactory = new Dictionary<string, WTStopWatch>();

        public Type MeasuredType;
        public string Name;
        private int CurrentLap = 0;
        private long LastLapMark = 0;

        internal WTStopWatch()
        {

        }

        internal WTStopWatch(Type measuredType = null, string name = "") : this()
        {
            MeasuredType = measuredType;
            Name = name;
        }

        /// <summary>
        /// Obtiene el contador de tiempo correspondiente a type y name del factory
        /// </summary>
        /// <param name="type">La clase para la que se solicita un contador</param>
        /// <param name="name">El nombre del contador para la clase</param>
        /// <returns>El contador solicitado o un nuevo contador en caso de no existir éste.</returns>
        public static WTStopWatch GetWTStopWatch(Type type = null, string name = "")
        {
            if (type == null)
            {
                type = typeof(WTStopWatch);
            }

            // An empty name falls back to the type name, so GetWTStopWatch() returns the watch
            // named "WTStopWatch". A null name throws here.
            if (name.Length == 0)
            {
                name = type.Name;
            }

            // The type is stored only when the entry is created. A later call with another type
            // returns the existing watch unchanged.
            if (!WTStopWatchFactory.ContainsKey(name))
            {
                WTStopWatchFactory[name] = new WTStopWatch(type, name);
            }

            return WTStopWatchFactory[name];
        }

        /// <summary>
        /// Obtiene el contador correspondiente a type y name del factory y, en caso de estar inactivo, lo pone en marcha.
        /// </summary>
        /// <param name="name">El nombre del contador</param>
        /// <param name="logResult">Indica si se quiere loguear o no</param>
        /// <returns>El contador solicitado o un nuevo contador en caso de no existir éste.</returns>
        public static WTStopWatch GetWTStopWatchRunning(string name, bool logResult = true)
        {
            // With a null type, MeasuredType is WTStopWatch unless an earlier call already created
            // this name with another type.
            WTStopWatch t = GetWTStopWatch(null, name);

            // A watch that is already running is returned as is, and its lap counters are not
            // reset.
            if (!t.IsRunning)
            {
                t.StartWatch(logResult);
            }

            return t;

        }


        /// <summary>
        /// The running watch of this id (see GetWTStopWatchRunning).
        /// </summary>
        public static WTStopWatch GetRunning(string WTStopWatchId)
        {
            return GetWTStopWatchRunning(WTStopWatchId);
        }

        /// <summary>
        /// The watch of this type and id (see GetWTStopWatch).
        /// </summary>
        public static WTStopWatch Get(Type type = null, string WTStopWatchId = "")
        {
            return GetWTStopWatch(type, WTStopWatchId);
        }
        
        /// <summary>
        /// Clears the lap counters but not the elapsed time. If the watch was stopped without
        /// Reset, Start continues from the old total, and the first lap then includes that time.
        /// </summary>
        public WTStopWatch StartWatch(bool logResult)
        {
            CurrentLap = 0;
            LastLapMark = 0;

            if (logResult)
            {
                log.Debug(String.Format("WTStopWatch({0}, {1}) is being started", Name, MeasuredType.Name));
            }

            // lanzamos el contador
            this.Start();

            return this;
        }

       public WTStopWatch StartWatch()
        {
            return StartWatch(true);
        }
        
        /// <summary>
        /// Registra un paso en el temporizador y opcionalmente emite un mensaje de debug con el tiempo transcurrido.
        /// </summary>
        /// <param name="logResult">Indica si se quiere loguear o no.</param>
        /// <returns>El tiempo que ha transcurrido desde el paso anterior, o el que hubiera en caso de ser el primero.</returns>
        public long MarkLap(bool logResult = true)
        {
            // An empty template turns off logging in the string overload.
            return MarkLap(logResult ? "WTStopWatch({0}, {1}), lap {2} execution time: {3}" : "");
        }

        /// <summary>
        /// Registra un paso en el temporizador y opcionalmente emite un mensaje de debug con el tiempo transcurrido.
        /// </summary>
        /// <param name="logMsgTemplate">El formato del mensaje de debug que se emitirá. Si la cadena está vacía, no se emite mensaje, 
        /// o si lo hace mediante la plantilla especificada.
        /// 
        /// Es un mensaje con formato como el usado por {0:s} en la función String.Format(). </param>
        /// <returns>El tiempo que ha transcurrido desde el paso anterior, o el que hubiera en caso de ser el primero.</returns>
        public long MarkLap(string logMsgTemplate)
        {
            // If the watch is not running, returns 0 and leaves the lap marks untouched.
            if (this.IsRunning)
            {
                // obtengo el tiempo actual y calculo el tiempo transcurrido desde el paso anterior
                long ElapsedMS = this.ElapsedMilliseconds;
                // For example, marks at 120 ms and 450 ms return 120 and then 330.
                long LapElapsedMS = ElapsedMS - LastLapMark;

                // registro fecha de último paso, a id del paso
                LastLapMark = ElapsedMS;

                // imprimo el resultado, si se desea
                if (logMsgTemplate.Length > 0)
                {
                    // The template receives Name, the type name, the lap number and the lap time
                    // as {0} to {3}. CurrentLap advances only when a message is logged.
                    log.Debug(String.Format(logMsgTemplate, Name, MeasuredType.Name, CurrentLap++, LapElapsedMS));
                }

                return LapElapsedMS;
            }
            else
                return 0;
        }

       /// <summary>
       /// Reads the total before Reset sets it to zero, so the watch can restart from zero. A
       /// second call returns 0.
       /// </summary>
       public long StopWatch(bool logResult=true)
        {
            // registro fecha de última parada
            if (this.IsRunning)
                this.Stop();
            
            // registro el tiempo total
            long ElapsedMS = this.ElapsedMilliseconds;
            this.Reset();

            if(logResult)
                log.Debug(String.Format("WTStopWatch({0}, {1}) overall execution time: {2}", Name, MeasuredType.Name, ElapsedMS));

            return ElapsedMS;
        }

        /// <summary>
        /// Stops like StopWatch(bool) and logs the overall time with logMsgTemplate ({0} Name, {1}
        /// type name, {2} milliseconds); an empty template logs nothing.
        /// </summary>
        public long StopWatch(string logMsgTemplate)
        {
            long ElapsedMS = StopWatch(false);
            if (logMsgTemplate.Length > 0)
                log.Debug(String.Format(logMsgTemplate, Name, MeasuredType.Name, ElapsedMS));
            return ElapsedMS;
        }

    }


}
