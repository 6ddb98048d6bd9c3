namespace Datos.ZendaVia
{
    /// <summary>Texts of the ZendaVia forms (ZendaViaForm.WTLangHelper).</summary>
    public enum MsgId
    {
        ExUserAlreadyExists,
        ExRoleAlreadyExists
    }
}
