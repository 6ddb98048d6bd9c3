using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// An entry of a tool list (table ToolList, keyed by Nr): the tool it holds.
    /// </summary>
    [DBTable("ToolList", KeyName = "Nr")]
    public class ToolListTool : WTEntity
    {
        [DBFieldInt]
        public int ToolNr { get; set; }

        public ToolListTool() { }
        public ToolListTool(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }
    }
}
