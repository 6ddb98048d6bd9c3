using System.Windows.Forms;

namespace Datos.WTNT.Util
{
    /// <summary>The application's main (menu) form: WTForm locks its menu while a single MDI client form is open.</summary>
    public interface IWTMainForm
    {
        /// <summary>Closes the other sub forms when the form given opens.</summary>
        void CloseAllSubforms(Form openingForm);

        bool MenuLocked { set; }
    }
}
