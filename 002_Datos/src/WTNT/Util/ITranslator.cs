namespace Datos.WTNT.Util
{
    /// <summary>Something that translates its texts into the current language.</summary>
    public interface ITranslator
    {
        void Translate();
    }
}
