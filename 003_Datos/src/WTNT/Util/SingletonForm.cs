using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Datos.WTNT.Util
{
	[ComVisible(false)]
	public static class SingletonForm<T>
		where T : Form
	{
		private static T Instance;

		static SingletonForm()
		{
		}

		/* NOTE
		 * Whenever you need an instance of SingletonForm<T>, call SingletonForm<T>.GetInstance()
		 * instead of directly accessing it through 'static SingletonForm<T> Instance' variable
		 * (the latter - not so safe; the former - safe).
		 */
		public static T GetInstance()
		{
			// Closing a non-modal form disposes it, so a fresh one is built on next request. Not
			// synchronized; call from the UI thread.
			if (Instance == null || Instance.IsDisposed)
				Instance = (typeof(T).InvokeMember(typeof(T).Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance, null, null, null) as T);
			
			return Instance;
		}

	}
}
