using System.IO;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Opens the application's configuration files.
    /// </summary>
    public static class WTINIFileFactory
    {
        /// <param name="mustExist">true: a missing file throws WTINIFileException at once; false: reads of a missing file fail (or give their default) later</param>
        public static WTIniFile GetWTINIFile(string fileName, bool mustExist)
        {
            if (mustExist && !File.Exists(fileName))
                throw new WTINIFileException("INI file not found: " + fileName);
            return new WTIniFile(fileName);
        }
    }
}
