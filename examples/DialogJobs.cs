using System;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.ZendaVia;
using Datos.ZendaVia.Controls;
using Datos.ZendaVia.WTEntities;

namespace Datos.Example
{
    /// <summary>
    /// The dialog jobs: bin/example DIALOG DATABASE [ARG [ARG2]] opens the ZendaVia dialog as the library's callers
    /// construct it, on the database given, and prints what it hands back to its caller (or what it saved).
    /// ARG: ChangePassword/ChangeUser the user edited (default: the current user), EditMaterialForm the material Nr,
    /// WTPrint the key printed, ARG2 its report tree location.
    /// </summary>
    static class DialogJobs
    {
        internal static bool Run(string[] args)
        {
            WTDataProvider wtdp = WTApplication.WTDP;
            WTLanguage wtl = WTLanguage.GetInstance(wtdp, "WTT");
            string arg = args.Length > 2 ? args[2] : null;
            AppUser me = ZendaViaApplication.appUser;
            var rcs = new RevisionControlSettings(wtdp);
            Form f;
            switch (args[0])
            {
                case "RCWinNCSettingsForm": f = RCWinNCSettingsForm.GetInstance(new DummyCaller(), wtdp, wtl, rcs); break;
                case "RCSettingsForm": f = RCSettingsForm.GetInstance(new DummyCaller(), wtdp, wtl, rcs); break;
                case "frmAddUser": f = new frmAddUser(wtdp); break;
                case "ChangePassword": f = new ChangePassword(wtdp, wtl, arg == null ? me : AppUser.GetUserByName(wtdp, arg), me); break;
                case "ChangeUser": f = new ChangeUser(wtdp, wtl, arg == null ? me : AppUser.GetUserByName(wtdp, arg), me); break;
                case "frmRolesAdd": f = new frmRolesAdd(wtdp); break;
                case "frmAppUsers": f = new frmAppUsers(wtdp); break;
                case "ClassSearchBaseForm":
                    var csf = ClassSearchBaseForm.GetInstance(wtdp, wtl);
                    csf.DataCommitted += (s, e) => Console.WriteLine("class Nr " + e.ValueAsInt);
                    f = csf; break;
                case "SelectOwnerForm":
                    var sof = new SelectOwnerForm(new DummyCaller(), wtdp, wtl);
                    sof.DataChanged += (s, e) => Console.WriteLine("owner Nr " + e.ValueAsInt);
                    f = sof; break;
                case "MaterialForm":
                    var mf = MaterialForm.GetInstance(wtdp, SelectMaterialFormMode.SelectMaterial);
                    mf.DataCommitted += (s, e) => Console.WriteLine("material Nr " + e.MatNr + ", class Nr " + e.ClassNr);
                    mf.Cancelled += (s, e) => Console.WriteLine("cancelled");
                    f = mf; break;
                case "EditMaterialForm": f = EditMaterialForm.GetInstance(wtdp, arg == null ? 0 : int.Parse(arg)); break;
                case "ExpertHandlingForm": f = new ExpertHandlingForm(wtdp, wtl, new Form()); break;   // a host hands in the form it is opened from; it is closed with it
                case "SetSentinelServer": f = new SetSentinelServer(wtdp); break;
                case "WTPrint": WTPrint.Print(wtdp, int.Parse(arg), args.Length > 3 ? args[3] : ""); return true;
                default: return false;
            }
            Console.WriteLine(args[0] + ": " + f.ShowDialog());
            if (f is RCWinNCSettingsForm)
                Console.WriteLine("TrackMode " + rcs.TrackMode + ", TrackParts " + rcs.TrackParts + ", TrackTools " + rcs.TrackTools + ", TrackToolLists " + rcs.TrackToolLists);
            return true;
        }
    }
}
