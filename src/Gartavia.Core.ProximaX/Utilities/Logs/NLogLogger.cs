/*
 * Forwards messages to one NLog logger named Gartavia, built once per process when the class is
 * first used. Info and error map to the same NLog levels, success goes out at Info with a
 * "Success: " prefix, and data goes out at Debug.
 */
using Gartavia.Utilities.Interface;
using NLog;

namespace Gartavia.Utilities.Logs
{
    /// <summary>
    /// Logs through NLog: an nlog.config beside the program decides where; without one, the
    /// console.
    /// </summary>
    public class NLogLogger : IGartaviaLogger
    {
        private static readonly Logger _nlog = CreateLogger();

        public void LogInfo(string message)
        {
            _nlog.Info(message);
        }

        public void LogError(string message)
        {
            _nlog.Error(message);
        }

        public void LogSuccess(string message)
        {
            _nlog.Info($"Success: {message}");
        }

        public void LogData(string message)
        {
            _nlog.Debug(message);
        }

        private static Logger CreateLogger()
        {
            // Only when NLog has found no configuration: it then writes to the console from Debug
            // up, so data messages still show. A loaded configuration is left as it is, and its
            // own levels decide what appears.
            if (LogManager.Configuration == null)
                LogManager.Setup().LoadConfiguration(builder => builder.ForLogger().FilterMinLevel(LogLevel.Debug).WriteToConsole("${longdate} ${level:uppercase=true} ${message}"));
            return LogManager.GetLogger("Gartavia");
        }
    }
}
