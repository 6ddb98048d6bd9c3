using System;
using System.IO;
using System.Text;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// A configuration file of key=value lines (sections, blank lines and ';' comments are
    /// passed over; keys are found in any section, case-insensitively, first one wins).
    /// </summary>
    public class WTIniFile
    {
        public string FileName { get; private set; }

        public WTIniFile(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>
        /// Throws WTINIFileException when the file or the key is missing.
        /// </summary>
        public string ReadValue(string key)
        {
            if (!File.Exists(FileName))
                throw new WTINIFileException("INI file not found: " + FileName);
            foreach (string line in File.ReadAllLines(FileName, Encoding.Default))
            {
                string l = line.Trim();
                int eq = l.IndexOf('=');
                if (l.StartsWith(";") || l.StartsWith("[") || eq < 0)
                    continue;
                if (string.Equals(l.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return l.Substring(eq + 1).Trim();
            }
            throw new WTINIFileException(string.Format("Key {0} not found in {1}", key, FileName));
        }

        public string ReadValue(string key, string defaultValue)
        {
            try
            {
                return ReadValue(key);
            }
            catch (WTINIFileException)
            {
                return defaultValue;
            }
        }
    }
}
