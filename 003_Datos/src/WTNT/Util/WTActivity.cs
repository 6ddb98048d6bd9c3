/*
 * Models a unit of work that finishes with a WTResult and can depend on other units, forming a
 * graph of activities shared process-wide by integer id. GetInstance hands out one instance per
 * id, and RegisterDependency links dependencies whose Completed and Restarted events drive the
 * dependent. In strict mode a dependent completes itself with the OR-combined result of its
 * dependencies once all are done or a critical error appears. A dependency's Restart cascades to
 * every activity that registered it. MarkAsCompleted stops optional timing, logs, and raises
 * Completed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

namespace Datos.WTNT.Util
{
    public class WTActivity
    {                
        public int Id;
        private bool _IsCompleted;
        public bool IsCompleted
        {
            get { return _IsCompleted; }
            private set {_IsCompleted = value;}
        }

        private WTResult _result;
        public WTResult Result
        {
            get { return _result; }
            protected set { _result = value; }
        }        

        /// <summary>
        /// Activities this one waits on, in registration order; an activity registered twice
        /// appears twice, each time with its own event subscriptions.
        /// </summary>
        private List<WTActivity> Dependencies = new List<WTActivity>();

        #region values capturing

        /// <summary>
        /// Private: outside code gets instances only through the per-id cache in GetInstance.
        /// </summary>
        private WTActivity(int id, bool strictCheckForDependencies = true, bool trackExecutionTimes = false)
        {
            Id = id;
            StrictCheckForDependencies = strictCheckForDependencies;
            IsCompleted = false;
            TrackExecutionTimes = trackExecutionTimes;
        }

        /// <summary>
        /// Returns the cached activity for id, creating it under a lock on the shared dictionary.
        /// The two flags take effect only on the first call for an id; later calls get the existing
        /// object with its original settings.
        /// </summary>
        public static WTActivity GetInstance(int id, bool strictCheckForDependencies = true, bool trackExecutionTimes = false) {
            lock(UsedWTActivities) {
                if(!UsedWTActivities.ContainsKey(id)) { UsedWTActivities[id] = new WTActivity(id, strictCheckForDependencies, trackExecutionTimes); }
                return UsedWTActivities[id];
            }
        }

        /// <summary>
        /// Finds a registered dependency by its Id, not by position; First throws
        /// InvalidOperationException when none matches.
        /// </summary>
        public WTActivity this[int i] { get { return Dependencies.First(activity => activity.Id == i); } }
        private string IdAsEnumString
        {
            // Uses the WTActivities member name when Id is defined in that enum, otherwise the
            // plain number.
            get { return Enum.IsDefined(typeof(WTActivities), Id) ? ((WTActivities)Id).ToString() : Id.ToString(); }
        }
        public string DisplayName
        {
            get { return String.Format("WTActivity({0})", IdAsEnumString); }
        }
        public override string ToString() 
        {
            // For 3 dependencies of which 1 is completed, the suffix reads ": 2 dependencies from
            // 3 are in progress"; with no dependencies the suffix is empty.
            return string.Format("<WTActivity({0}, state={1}){2}>",
                            IdAsEnumString, Result, 
                            Dependencies.Count == 0 ? ""
                                                    : String.Format(": {0} dependencies from {1} are in progress", Dependencies.Count - CompletedDependenciesCount, Dependencies.Count));
        }

        private const char IndentationChar = ' ';
        private const int IndentationCharsNum = 4;
        public string VerboseState(int level = 0) 
        {            
            // Indents four spaces per level and recurses into each dependency, so a line at level
            // 2 starts with eight spaces.
            return new string(IndentationChar, IndentationCharsNum * level)
                    + ToString() + ":" + String.Concat(Dependencies.Select((d) => Environment.NewLine + d.VerboseState(level + 1)));
        }

        public void Restart()
        {
            // Result is reset to the combined dependency result rather than cleared. The Restarted
            // event then makes every activity that registered this one restart too, so a restart
            // climbs the whole chain of dependents.
            Result = DependenciesResult;
            IsCompleted = false;
            OnRestarted(EventArgs.Empty);
        }

        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static Dictionary<int, WTActivity> UsedWTActivities = new Dictionary<int, WTActivity>();
        public void MarkAsCompleted(WTResult result = WTResult.Success)
        {
            // Completing twice does nothing, so the first result stands until Restart.
            if (!IsCompleted)
            {
                // In strict mode only a Success result is checked; failure results may be set
                // while dependencies still run.
                if (StrictCheckForDependencies && result == WTResult.Success && !AreAllDependenciesCompleted)
                    throw new InvalidOperationException(String.Format("Can't mark <{0}> as successfully completed with running dependencies", this));

                // Timing stops before the result check below, so a throw there still leaves the
                // stop time recorded.
                StopTimeTracking();

                // The OR of all dependency results must equal Success, so any dependency that
                // ended with another result forbids Success here.
                if (StrictCheckForDependencies && result == WTResult.Success && result != DependenciesResult)
                    throw new InvalidOperationException(String.Format("Can't assign result {0} to the <{1}>  as some of dependencies have completed with another result",
                                                                        result, this));
                log.Debug("{0} completed with {1}", this, result);
                IsCompleted = true;
                Result = result;
                // Raising Completed runs dependency_Completed in each dependent, which may
                // complete that dependent in turn.
                OnCompleted(new ValueEventArgs<WTResult>(result));
            }
        }

        public event EventHandler<ValueEventArgs<WTResult>> Completed;
        private void OnCompleted(ValueEventArgs<WTResult> e) 
        {
            var handler = Completed;
            if (handler!=null)
                handler(this, e);
        }

        public event EventHandler<EventArgs> Restarted;
        private void OnRestarted(EventArgs e)
        {
            var handler = Restarted;
            if (handler != null)
                handler(this, e);
        }

        public WTActivity RegisterDependency(WTActivity activity)
        {
            RegisterDependencies(new[] { activity });
            return activity;
        }

        public void RegisterDependencies(IEnumerable<WTActivity> dependencies)
        {
            var depArray = dependencies.ToList();            
            // ToList enumerates the input once. Each dependency gets one Completed and one
            // Restarted subscription per registration.
            depArray.ForEach(dep => dep.Completed += dependency_Completed);
            depArray.ForEach(dep => dep.Restarted += dependency_Restarted);
            Dependencies.AddRange(depArray);
        }

        public int CompletedDependenciesCount
        {
            get { return Dependencies.Count(dep => dep.IsCompleted); }
        }

        public int FailedDependenciesCount
        {
            // A bit test: a result counts as failed when it carries every bit of WTResult.Fail,
            // even if other flags are set too.
            get { return Dependencies.Count(dep => dep.IsCompleted && (dep.Result & WTResult.Fail) == WTResult.Fail); }
        }

        public int SucceededDependenciesCount
        {
            get { return Dependencies.Count(dep => dep.IsCompleted && dep.Result == WTResult.Success); }
        }

        private WTResult DependenciesResult
        {
            get
            {
                // The guard is needed because Aggregate without a seed throws on an empty
                // sequence; with no dependencies the result is Success.
                if (Dependencies.Count == 0)
                    return WTResult.Success;
                // Includes the results of dependencies not yet completed, such as a value left by
                // their Restart.
                return Dependencies.Select(activity => activity.Result).Aggregate((integralResult, result) => integralResult | result);
            }
        }

        public bool AreAllDependenciesCompleted
        {
            // True when there are no dependencies, since 0 equals 0.
            get { return CompletedDependenciesCount == Dependencies.Count; }
        }

        private void dependency_Completed(object sender, ValueEventArgs<WTResult> e)
        {
            log.Debug("Dependency({1}) completed, current state is {0}", this, (sender as WTActivity).IdAsEnumString);
            // Without strict mode, dependents are never completed automatically. In strict mode
            // this activity completes as soon as all dependencies are done, or earlier when the
            // combined result holds every CriticalError bit, passing the combined result on.
            if (StrictCheckForDependencies)
                if (AreAllDependenciesCompleted || (DependenciesResult & WTResult.CriticalError) == WTResult.CriticalError)
                    MarkAsCompleted(DependenciesResult);
        }

        private bool StrictCheckForDependencies;

        private void dependency_Restarted(object sender, EventArgs e)
        {
            log.Debug("Dependency restarted, current state is {0}", this);
            Restart();
        }
        #endregion

        #region time tracking

        private bool TrackExecutionTimes;
        private long startTime;        
        private long ExecutionTime
        {
            get { return stopTime - startTime; }
        }
        private long stopTime;
        private string ExecutionTimeString { get { return String.Format("{0} executed for {1}ms", DisplayName, ExecutionTime); } }
        private string WTStopWatchId { get {return IdAsEnumString; } }
        public void StartTimeTracking()
        {
            if (TrackExecutionTimes)
            {
                // startTime stays 0, so ExecutionTime equals the value the stopwatch returns on
                // stop.
                startTime = 0;
                WTStopWatch.GetRunning(WTStopWatchId);                
            }
        }

        private void StopTimeTracking()
        {
            if (TrackExecutionTimes)
            {
                // Reads the time from the stopwatch looked up by this activity's name or id;
                // durations of zero or less are not logged.
                stopTime = WTStopWatch.Get(WTStopWatchId: WTStopWatchId).StopWatch();
                if (ExecutionTime > 0)
                    log.Debug(ExecutionTimeString);
            }
        }    

        #endregion
    }
}
