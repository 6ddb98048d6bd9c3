using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
#if LEFT_OUT_COPY
    [ComVisible(false)]
    public static class InvocationExtensionMethods
    {
        /// <summary>
        /// Calls the delegate which should modify the form directly, in thread-safe way.
        /// </summary>
        public static TResult SafeInvoke<T, TResult>(this T isi, Func<T, TResult> call) where T : ISynchronizeInvoke
        {
            // On the thread that owns the handle the delegate runs directly, with no marshalling.
            if (isi.InvokeRequired == false)
            {
                return call(isi);
            }
            else
            {
                // EndInvoke blocks until the owning thread has run the delegate, so the caller
                // gets its result synchronously.
                var res = isi.BeginInvoke(call, new object[] { isi });
                var res2 = isi.EndInvoke(res);
                return (TResult)res2;
            }
        }

        public static void SafeInvoke<T>(this T isi, Action<T> call) where T : ISynchronizeInvoke
        {
            if (isi.InvokeRequired == false)
            {
                call(isi);
            }
            else
            {
                // Queued asynchronously, so this returns before the delegate runs and the caller
                // cannot see when it completes.
                isi.BeginInvoke(call, new object[] { isi });
            }
        }
    }
#endif

    [ComVisible(false)]
    public class FormsGroup : List<System.Windows.Forms.Form>
    {
        /// <summary>
        /// This hides List.Add rather than overriding it, so duplicates are only rejected when
        /// called through a FormsGroup reference.
        /// </summary>
        public new void Add(Form f)
        {
            if (!Contains(f))
                base.Add(f);
        }

        public void CloseAll()
        {
            RemoveGarbage();
            foreach (System.Windows.Forms.Form f in this)
                if (f != null && !f.IsDisposed)
                    f.Close();
        }

        private void RemoveGarbage()
        {
            
            try
            {
            foreach (System.Windows.Forms.Form f in this)
                if (f == null || f.IsDisposed)
                    Remove(f);
            }
            catch (InvalidOperationException)
            {

            }

        }

        public void CancelAll()
        {
            RemoveGarbage();
            foreach (System.Windows.Forms.Form f in this)
                if (f != null && !f.IsDisposed)
                    if (f is WTForm)
                        ((WTForm)f).CancelForm();
        }


    }
}
