namespace Datos.WTToolExport
{
    /// <summary>The outcome of a data request of a selection form, handed to SelectionForm.ActualizeData.</summary>
    public class DataRequestResult
    {
    }
}
