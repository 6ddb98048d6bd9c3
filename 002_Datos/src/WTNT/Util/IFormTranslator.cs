using System.Windows.Forms;

namespace Datos.WTNT.Util
{
    /// <summary>Translates the controls of a form or user control (the container).</summary>
    public interface IFormTranslator : ITranslator
    {
        ContainerControl _containerControl { get; set; }
    }
}
