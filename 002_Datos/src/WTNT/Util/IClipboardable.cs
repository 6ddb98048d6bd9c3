namespace Datos.WTNT.Util
{
    /// <summary>An object put on the clipboard (WTClipboard.Set) as plain text, as HTML and as itself.</summary>
    public interface IClipboardable
    {
        string SelfToString();
        string SelfToHtml();
    }
}
