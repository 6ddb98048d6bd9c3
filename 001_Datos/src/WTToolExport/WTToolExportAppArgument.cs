using Datos.WTNT.Util;

namespace Datos.WTToolExport
{
    /// <summary>
    /// Command line of WTToolExport: the arguments of every WT application (/w:, /u:, /c:) plus the
    /// search modes offered (/m:, letters T, L, M) and the CAM-Interface application (/p:). Given
    /// here, each one overrides its setting in WT-ToolExport.cfg.
    /// </summary>
    public class WTToolExportAppArgument : WTAppArguments
    {
        [CommandLineParser.Argument(CommandLineParser.ArgumentType.AtMostOnce, ShortName = "m", HelpText = "Optional parameter. Available search modes: T (tools), L (tool lists), M (machines), e.g. TL. Taken from WT-ToolExport.cfg if omitted.")]
        public string StartMode = "";
        [CommandLineParser.Argument(CommandLineParser.ArgumentType.AtMostOnce, ShortName = "p", HelpText = "Optional parameter. Path to the CAM-Interface application. Taken from WT-ToolExport.cfg if omitted.")]
        public string PortName = "";
    }
}
