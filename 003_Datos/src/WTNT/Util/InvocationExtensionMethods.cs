/*
 * Extension methods that run a delegate on the thread an ISynchronizeInvoke target belongs to, or
 * call it directly when already on that thread.
 */
using System;
using System.ComponentModel;

namespace Datos.WTNT.Util
{
    public static class InvocationExtensionMethods
    {
        public static TResult SafeInvoke<T, TResult>(this T isi, Func<T, TResult> call) where T : ISynchronizeInvoke
        {
            if (isi.InvokeRequired)
            {
                // EndInvoke blocks until the call has run on the owning thread, so the result is
                // returned synchronously.
                IAsyncResult asyncResult = isi.BeginInvoke(call, new object[] { isi });
                object invokeResult = isi.EndInvoke(asyncResult);
                return (TResult)invokeResult;
            }
            return call(isi);
        }

        public static void SafeInvoke<T>(this T isi, Action<T> call) where T : ISynchronizeInvoke
        {
            if (isi.InvokeRequired)
            {
                // Unlike the overload above, this does not wait: the caller returns before the
                // action has run.
                isi.BeginInvoke(call, new object[] { isi });
                return;
            }
            call(isi);
        }
    }
}
