/*
 * Pairs a start mode with a numeric value and formats them either as a quoted display string or as
 * a command-line switch followed by the value.
 */
namespace Datos.WTToolExport
{
    public class ExportSearchResult
    {
        public string StartMode { get; set; }
        public int StartValue { get; set; }

        public ExportSearchResult(string startMode, int startValue)
        {
            StartMode = startMode;
            StartValue = startValue;
        }

        public override string ToString()
        {
            return string.Format("'{0}:{1}'", StartMode, StartValue);
        }

        public string ToCommandLineString()
        {
            // For example, mode X with value 42 gives "/X 42", while ToString gives "'X:42'".
            return string.Format("/{0} {1}", StartMode, StartValue);
        }
    }
}
