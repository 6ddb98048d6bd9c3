using System;
using System.IO;

namespace Datos.WTToolExport
{
    /// <summary>
    /// Settings of WT-ToolExport.cfg: plain key=value lines, lines starting with * or # are comments.
    /// StartMode holds the search modes offered (T tools, L tool lists, M machines), PortName the
    /// CAM-Interface application started with /&lt;mode&gt; &lt;Nr&gt;.
    /// </summary>
    public class WTToolExportConfig
    {
        public string AvailableStartModes { get; set; } = "";
        public string PortAppPath { get; set; } = "";

        public void Load(string path)
        {
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.StartsWith("*") || line.StartsWith("#") || line.IndexOf('=') < 0)
                    continue;
                string key = line.Substring(0, line.IndexOf('=')).Trim();
                string value = line.Substring(line.IndexOf('=') + 1).Trim();
                if (key.Equals("StartMode", StringComparison.OrdinalIgnoreCase))
                    AvailableStartModes = value;
                else if (key.Equals("PortName", StringComparison.OrdinalIgnoreCase))
                    PortAppPath = value;
            }
        }

        public bool IsToolSearchAllowed { get { return AvailableStartModes.ToUpper().Contains("T"); } }
        public bool IsToolListSearchAllowed { get { return AvailableStartModes.ToUpper().Contains("L"); } }
        public bool IsMachineSearchAllowed { get { return AvailableStartModes.ToUpper().Contains("M"); } }
        public bool IsSearchAllowed { get { return IsToolSearchAllowed || IsToolListSearchAllowed || IsMachineSearchAllowed; } }

        /// <summary>True when exactly one of the three searches is allowed.</summary>
        public bool OnlyOneSearchModeAvailable
        {
            get { return (IsToolSearchAllowed ? 1 : 0) + (IsToolListSearchAllowed ? 1 : 0) + (IsMachineSearchAllowed ? 1 : 0) == 1; }
        }

        public override string ToString()
        {
            return string.Format("StartMode='{0}', PortName='{1}'", AvailableStartModes, PortAppPath);
        }
    }
}
