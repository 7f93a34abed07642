using Gartavia.Utilities.Interface;
using Gartavia.Utilities.Models;

namespace Gartavia.Utilities.Logs
{
    public static class LoggerFactory
    {
        /// <summary>
        /// A logger that writes where logger says; the console when nothing is said.
        /// </summary>
        public static IGartaviaLogger GetLogger(ELogger logger = ELogger.Console)
        {
            switch (logger)
            {
                case ELogger.FILE:
                    return new FileLogger();
                case ELogger.NLog:
                    return new NLogLogger();
                case ELogger.Seq:
                    return new SeqLogger();
                default:
                    return new ConsoleLogger();
            }
        }
    }
}
