namespace Datos.WTNT.Util
{
    /// <summary>
    /// Windows constants sent through NativeMethods.
    /// </summary>
    public static class Enums
    {
        /// <summary>
        /// Window messages.
        /// </summary>
        public enum WM
        {
            WM_SETREDRAW = 0x000B
        }
    }
}
