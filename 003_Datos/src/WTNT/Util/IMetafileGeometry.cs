namespace Datos.WTNT.Util
{
    /// <summary>Conversion area of a metafile drawing (origin and size), e.g. of a part picture.</summary>
    public interface IMetafileGeometry
    {
        float OriginX { get; }
        float OriginY { get; }
        float Width { get; }
        float Height { get; }
    }
}
