namespace Datos.WTNT.Util
{
    /// <summary>
    /// Tag of a tree node: whether WTLanguage translates the node's text.
    /// </summary>
    public class NodeConfig
    {
        public bool Translate { get; set; }
    }
}
