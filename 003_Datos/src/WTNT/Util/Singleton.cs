using System.Reflection;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
	/// <summary>
	/// Metadata provider and instance holder for an object of particular type.
	/// Usage:
	/// 1. Write a class T. Add a private constructor to it according to the name of the class.
	///    The constructor must not have any parameters. 
	/// 2. Use T.Instance to get an instance of the class.
	/// Benefits:
	/// 1. Cannot create instances of type T using 'new T()'.
	/// 2. T.Instance is initialized in a thread-safe way.
	/// </summary>
	[ComVisible(false)]
	public static class Singleton<T>
		where T : class
	{
		// ReSharper disable once InconsistentNaming
		#pragma warning disable 0649
		public static T Instance;
		#pragma warning restore 0649

		/// <summary>
		/// The CLR runs this once per closed T, thread-safely. T needs a non-public parameterless
		/// constructor; with only a public one the lookup fails and every access throws
		/// TypeInitializationException.
		/// </summary>
		static Singleton() {
			Instance = (typeof(T).InvokeMember(typeof(T).Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance, null, null, null) as T);
		}
	}
}
