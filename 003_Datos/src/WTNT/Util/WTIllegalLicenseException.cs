/*
 * Exception with a fixed message, thrown by ModuleLicense.GetClipboardLicenses when a pasted code
 * matches no module.
 */
namespace Datos.WTNT.Util {
    public class WTIllegalLicenseException : WTException{
        public WTIllegalLicenseException() : base("Illegal License Code found!") {
        }
    }
}
