namespace Datos.ZendaVia.WTEntities
{
    /// <summary>Verb of an NC object (the Nr of its NCObjectVerbs row).</summary>
    public enum NCVerb
    {
    }
}
