using System;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Thin own logger over NLog: messages (with optional string.Format arguments, or an
    /// exception as second argument) go to the NLog logger of the same name when its level is
    /// enabled. Subclasses may send the lines elsewhere by overriding WriteLine.
    /// </summary>
    public class Logger
    {
        private readonly NLog.Logger nlog;
        private readonly string loggerClassName;
        private readonly string format;

        /// <param name="format">line layout for GetLine: {0} time, {1} level, {2} logger name, {3} message</param>
        public Logger(string loggerClassName, string format)
        {
            this.loggerClassName = loggerClassName;
            this.format = format;
            nlog = NLog.LogManager.GetLogger(loggerClassName);
        }

        public void Debug(string msg, params object[] args) { Write(NLog.LogLevel.Debug, msg, args, null); }
        public void Info(string msg, params object[] args) { Write(NLog.LogLevel.Info, msg, args, null); }
        public void Warn(string msg, params object[] args) { Write(NLog.LogLevel.Warn, msg, args, null); }
        public void Error(string msg, params object[] args) { Write(NLog.LogLevel.Error, msg, args, null); }
        public void Debug(string msg, Exception ex) { Write(NLog.LogLevel.Debug, msg, null, ex); }
        public void Info(string msg, Exception ex) { Write(NLog.LogLevel.Info, msg, null, ex); }
        public void Warn(string msg, Exception ex) { Write(NLog.LogLevel.Warn, msg, null, ex); }
        public void Error(string msg, Exception ex) { Write(NLog.LogLevel.Error, msg, null, ex); }

        private void Write(NLog.LogLevel level, string msg, object[] args, Exception ex)
        {
            if (!nlog.IsEnabled(level))
                return;
            if (args != null && args.Length > 0)
                msg = string.Format(msg, args);
            if (ex != null)
                msg = msg + Environment.NewLine + ex;
            WriteLine(msg, level.Name);
        }

        protected virtual void WriteLine(string msg, string levelName)
        {
            nlog.Log(NLog.LogLevel.FromString(levelName), msg);
        }

        protected string GetLine(string msg, string levelName)
        {
            return string.Format(format, DateTime.Now, levelName, loggerClassName, msg);
        }
    }
}
