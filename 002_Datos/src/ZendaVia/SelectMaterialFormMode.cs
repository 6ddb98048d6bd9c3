namespace Datos.ZendaVia
{
    /// <summary>What MaterialForm is asked to select: nothing (the last tab the user had), a material or a classification.</summary>
    public enum SelectMaterialFormMode
    {
        None,
        SelectMaterial,
        SelectClassification
    }
}
