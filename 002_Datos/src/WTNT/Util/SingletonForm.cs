/*
 * Returns one form of type T at a time. It creates the form through T's non-public constructor on
 * the first request, and creates it again whenever the previous form has been disposed, such as a
 * closed non-modal form.
 */
using System.Windows.Forms;

namespace Datos.WTNT.Util
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public static class SingletonForm<T> where T: Form
    {
        private static T Instance;

        public static T GetInstance()
        {
            if (Instance == null || Instance.IsDisposed)
            {
                Instance = typeof(T).InvokeMember(typeof(T).Name,
                  System.Reflection.BindingFlags.Instance
                    | System.Reflection.BindingFlags.NonPublic
                    | System.Reflection.BindingFlags.CreateInstance,
                  null, null, null) as T;
            }
            return Instance;
        }
    }
}
