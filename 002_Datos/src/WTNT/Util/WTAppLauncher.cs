/*
 * Launches the application's own programs with a database path, user and culture on the command
 * line. LaunchWTApp stores the user and culture in fields before calling Launch, because the
 * overridden CmdLine getter reads those fields while the arguments are built. A null culture
 * becomes en-US.
 */
using System;
using System.Reflection;

namespace Datos.WTNT.Util
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class WTAppLauncher : AppLauncher
    {
        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected string DBPath;
        protected string UserID;
        protected string Culture;

        protected WTAppLauncher(): this("") { }

        public WTAppLauncher(string dbpath) { DBPath = dbpath; }

        virtual protected string GetCmdLine(string cmdLineBase, string userId, string culture)
        {
            // Places the caller's base arguments between the database path and the culture.
            return String.Format(" /dbpath:\"{0}\" {1} /culture:{2} /user:{3}", DBPath, cmdLineBase, culture ?? "en-US", userId);
        }

        /// <summary>
        /// Launches with an empty user and a null culture, which CmdLine turns into en-US, and
        /// waits for exit.
        /// </summary>
        virtual public int LaunchWTApp(string cmdLineBase) { return LaunchWTApp(cmdLineBase, "", null, true); }

        virtual public int LaunchWTApp(string cmdLineBase, string userId, string culture) { return LaunchWTApp(cmdLineBase, userId, culture, true); }

        virtual public int LaunchWTApp(string cmdLineBase, string userId, string culture, bool waitForExit)
        {
            // These two assignments must come before CmdLine is read below; without them the
            // arguments would carry the previous call's user and culture.
            UserID = userId;
            Culture = culture;
            return AppLauncher.Launch(AppPath, cmdLineBase + " " + this.CmdLine, waitForExit, this.IsAccessApplication);
        }

        override public string CmdLine {
            // With DBPath "C:\d\LanriNor.mde", a null culture and user "u1", this gives `
            // /dbpath:"C:\d\LanriNor.mde" /culture:en-US /user:u1`.
            get { return String.Format(" /dbpath:\"{0}\" /culture:{1} /user:{2}", DBPath, Culture ?? "en-US", UserID); }
        }
    }
}
