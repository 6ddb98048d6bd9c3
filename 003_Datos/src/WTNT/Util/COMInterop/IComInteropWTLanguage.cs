namespace Datos.WTNT.Util.COMInterop
{
    /// <summary>
    /// The COM face of WTLanguageDotNet (its class interface is None): open the texts, read a
    /// message, read an entry as caption, tooltip and help id.
    /// </summary>
    public interface IComInteropWTLanguage
    {
        bool Initialize(string dbpath, string user, string appName);
        string GetMsg(int msgNo);
        string[] GetEntry(string application, string obj, string name);
    }
}
