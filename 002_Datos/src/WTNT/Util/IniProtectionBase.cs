using System;
using System.IO;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// A site licence kept in an INI file beside the database: the entry KeyName of IniFileName
    /// must hold the hash of the licence Code for this machine.
    /// </summary>
    public abstract class IniProtection
    {
        private readonly string dbFilePath;

        protected IniProtection(string dbFilePath)
        {
            this.dbFilePath = dbFilePath;
        }

        /// <summary>
        /// Without its own file name and code (e.g. a plain RCToolIniProtection) there is no licence.
        /// </summary>
        protected virtual string IniFileName { get { return ""; } }
        protected abstract string KeyName { get; }
        protected virtual string Code { get { return ""; } }

        /// <summary>
        /// True only when the entry is present and matches; a missing file or entry gives false.
        /// </summary>
        public bool IsLOk()
        {
            if (Code.Length == 0 || IniFileName.Length == 0)
                return false;
            WTIniFile ini = WTINIFileFactory.GetWTINIFile(Path.Combine(Path.GetDirectoryName(dbFilePath), IniFileName), false);
            string expected = Hashing.ComputeMD5ForString(Code + "/" + Environment.MachineName);
            return string.Equals(ini.ReadValue(KeyName, ""), expected, StringComparison.OrdinalIgnoreCase);
        }
    }
}
