namespace Datos.ZendaVia
{
    /// <summary>How MaterialForm previews: SelectAndPreview shows the edit buttons.</summary>
    public enum MaterialFormPreviewMode
    {
        SelectAndPreview
    }
}
