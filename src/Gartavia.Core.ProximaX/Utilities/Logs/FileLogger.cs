/*
 * Appends each message as one line to gartavia.log. Each line starts with a round-trip local
 * timestamp, then the level in brackets, as in "... [ERROR] text".
 */
using System;
using System.IO;
using Gartavia.Utilities.Interface;

namespace Gartavia.Utilities.Logs
{
    /// <summary>
    /// Appends one line a message to gartavia.log beside the program.
    /// </summary>
    public class FileLogger : IGartaviaLogger
    {
        private static readonly object _lock = new object();
        /// <summary>
        /// AppContext.BaseDirectory is the running program's folder, so the log does not follow the
        /// working directory.
        /// </summary>
        private static readonly string _path = Path.Combine(AppContext.BaseDirectory, "gartavia.log");

        public void LogInfo(string message)
        {
            Write("INFO", message);
        }

        public void LogError(string message)
        {
            Write("ERROR", message);
        }

        public void LogSuccess(string message)
        {
            Write("SUCCESS", message);
        }

        public void LogData(string message)
        {
            Write("DATA", message);
        }

        private static void Write(string level, string message)
        {
            // AppendAllText creates the file if it is missing and opens and closes it on every
            // call; the static lock keeps lines from this process's instances whole, not lines
            // from other processes.
            lock (_lock)
            {
                File.AppendAllText(_path, $"{DateTime.Now:O} [{level}] {message}{Environment.NewLine}");
            }
        }
    }
}
