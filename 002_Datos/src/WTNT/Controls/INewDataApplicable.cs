namespace Datos.WTNT.Controls
{
    /// <summary>A form that can load the data of an ID the user enters.</summary>
    public interface INewDataApplicable
    {
        void ApplyNewData(string newID);
    }
}
