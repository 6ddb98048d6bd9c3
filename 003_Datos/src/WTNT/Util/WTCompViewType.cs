namespace Datos.WTNT.Util
{
    /// <summary>
    /// The views of a drawing that WTComp.set_config_by_view configures. DXF1 and DXF2 are the component's view
    /// numbers of the two part picture drawings (PicDraft1, PicDraft2), passed as BLOB_MetafileConversion_Default_View.
    /// </summary>
    public enum WTCompViewType
    {
        Bitmap = 0,
        DXF1 = 1,
        DXF2 = 2,
        GroupPic = 3
    }
}
