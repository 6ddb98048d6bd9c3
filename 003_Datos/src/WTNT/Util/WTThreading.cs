/*
 * Runs a parameterless delegate on a new thread, either returning at once or blocking until it
 * ends; both helpers are private and hand back the Thread.
 */
using System.Linq;
using System.Threading;

namespace Datos.WTNT.Util
{
    public static class WTThreading
    {
        public delegate void ThreadedProc();

        private static Thread RunInAnotherThreadAndWait(ThreadedProc target)
        {
            var thread = new Thread(new ThreadStart(target));
            thread.Start();
            // Join blocks the caller, so the returned thread has already finished.
            thread.Join();
            return thread;            
        }

        private static Thread RunInAnotherThread(ThreadedProc target)
        {
            var thread = new Thread(new ThreadStart(target));
            thread.Start();
            return thread;
        }
    }
}
