/*
 * Prints each message on its own console line in its level's colour: cyan for info, red for error,
 * green for success, yellow for data. All four methods go through one static Write.
 */
using System;
using Gartavia.Utilities.Interface;

namespace Gartavia.Utilities.Logs
{
    /// <summary>
    /// Writes each level in its own colour, as the controllers colour their lines.
    /// </summary>
    public class ConsoleLogger : IGartaviaLogger
    {
        /// <summary>
        /// Static so that writes from separate ConsoleLogger instances also wait for each other,
        /// and one thread's colour cannot land on another's line.
        /// </summary>
        private static readonly object _lock = new object();

        public void LogInfo(string message)
        {
            Write(ConsoleColor.Cyan, message);
        }

        public void LogError(string message)
        {
            Write(ConsoleColor.Red, message);
        }

        public void LogSuccess(string message)
        {
            Write(ConsoleColor.Green, message);
        }

        public void LogData(string message)
        {
            Write(ConsoleColor.Yellow, message);
        }

        private static void Write(ConsoleColor color, string message)
        {
            lock (_lock)
            {
                Console.ForegroundColor = color;
                Console.WriteLine(message);
                // Restores the default colour, so later console output that does not go through
                // this logger is not tinted.
                Console.ResetColor();
            }
        }
    }
}
