/*
 * Holds one instance for each type T, created once in the static constructor by calling T's
 * non-public instance constructor through reflection.
 */
namespace Datos.WTNT.Util
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public static class Singleton<T> where T: class
    {
        public static T Instance;

        static Singleton()
        {
            Instance = typeof(T).InvokeMember(typeof(T).Name,
              System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.NonPublic
                | System.Reflection.BindingFlags.CreateInstance,
              null, null, null) as T;
        }
    }
}
