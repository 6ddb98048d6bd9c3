namespace Datos.ZendaVia
{
    /// <summary>Indexes of the three custom material fields in MaterialForm.</summary>
    public enum MatFormCustomFields
    {
        MatCustomField1,
        MatCustomField2,
        MatCustomField3
    }
}
