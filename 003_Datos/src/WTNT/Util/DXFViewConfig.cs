namespace Datos.WTNT.Util
{
    /// <summary>Views of the WTComp XML configuration a DXF is read with (WTComp.read_dxf: the name is the view name).</summary>
    public enum DXFViewConfig
    {
        Metafile_Coil_Curve_Data
    }
}
