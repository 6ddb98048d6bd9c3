namespace Datos.WTNT.Util
{
    /// <summary>
    /// A progress display that long jobs (catalogue import, BLOB conversion) step forward.
    /// </summary>
    public interface IProgressIndicator
    {
        void Show();
        void Hide();
        void Init(int minValue, int maxValue, int step, int initValue);
        void Init(int maxValue);
        int Step { get; set; }
        void PerformStep();
        void PerformStep(string stepDescription);
        void SetText(string text);
    }
}
