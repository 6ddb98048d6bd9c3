using System;
using System.Threading;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.ZendaVia;
using Datos.ZendaVia.WTEntities;

namespace Datos.Example
{
    /// <summary>
    /// A host of the ZendaVia library, as the library expects one: ZendaViaApplication on a database, the current
    /// appUser, then the job named on the command line, run by the library's own classes.
    /// bin/example JOB DATABASE OWNERNR [FILE]   (JOB: ImportCat, ExportCat, ImportPrices, ExportPrices, DeleteCat)
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            // The library's Ready events arrive on the thread that starts them: this one, in Application.Run.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            int ready = 0;
            EventHandler go = (s, e) => { if (++ready == 2) { Run(args); Application.ExitThread(); } };
            WTApplication.WTDataProviderReady += (s, e) => go(s, e);
            WTApplication.WTLangReady += (s, e) => go(s, e);
            WTApplication.WTDataProviderFailed += (s, e) => Fail(e.Value);
            WTApplication.WTLangFailed += (s, e) => Fail(e.Value);
            ZendaViaApplication.Initialize("Admin", args[1], "en-US", "WTT", "WTT");
            Application.Run();
            return Environment.ExitCode;
        }

        static void Run(string[] args)
        {
            try
            {
                ZendaViaApplication.appUser = AppUser.GetUserByName(WTApplication.WTDP, WTApplication.UserId);
                if (DialogJobs.Run(args)) return;
                Catalog catalog = CatalogFactory.GetCatalog(WTApplication.WTDP, int.Parse(args[2]));
                catalog.FilePath = args.Length > 3 ? args[3] : "";
                switch (args[0])
                {
                    case "ImportCat": catalog.ImportCat(); break;
                    case "ExportCat": catalog.ExportCat(); break;
                    case "ImportPrices": catalog.ImportPrices(); break;
                    case "ExportPrices": catalog.ExportPrices(); break;
                    case "DeleteCat": catalog.DeleteCat(); break;
                    default: throw new ArgumentException("unknown job " + args[0]);
                }
            }
            catch (Exception ex)
            {
                Fail(ex);
            }
        }

        static void Fail(Exception ex)
        {
            Console.Error.WriteLine("example: " + ex.Message + (ex.InnerException == null ? "" : ": " + ex.InnerException.Message));
            Environment.ExitCode = 1;
            Application.ExitThread();
        }
    }
}
