namespace Datos.ZendaVia.WTEntities
{
    /// <summary>Operation group of a tool part, by its mask number (None for a mask of no group).</summary>
    public enum OperationTypes
    {
        None,
        Drill_Finish_MillFinish_Profile_Look_LookAlternate_DrillAdvanced_AndSpecialGrinding,
        Drill_Profile_SpecialGrinding,
        Screw,
        Slot_Advanced_Look_LookAlternate,
        Lathe
    }
}
