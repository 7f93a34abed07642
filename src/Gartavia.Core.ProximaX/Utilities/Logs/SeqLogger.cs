/*
 * Sends each message to Seq through one Serilog logger shared by every instance. Success goes out
 * as Information with a "Success: " prefix, and data goes out at Debug.
 */
using System;
using Gartavia.Utilities.Interface;
using Microsoft.Extensions.Configuration;
using Serilog;

namespace Gartavia.Utilities.Logs
{
    /// <summary>
    /// Logs through Serilog's Seq sink to the SeqURL of appsettings.json.
    /// </summary>
    public class SeqLogger : IGartaviaLogger
    {
        /// <summary>
        /// Lazy puts off building the logger, and reading the config, until the first log call, and
        /// builds it only once. The JSON file is optional, so a missing file or key hands the Seq
        /// sink a null URL.
        /// </summary>
        private static readonly Lazy<ILogger> _seq = new Lazy<ILogger>(() => new LoggerConfiguration()
            .MinimumLevel.Debug()
            .WriteTo.Seq(new ConfigurationBuilder().AddJsonFile("appsettings.json", optional: true).Build()["SeqURL"])
            .CreateLogger());

        public void LogInfo(string message)
        {
            // Passing the text as the {Message} property keeps any braces in it from being read as
            // template holes.
            _seq.Value.Information("{Message}", message);
        }

        public void LogError(string message)
        {
            _seq.Value.Error("{Message}", message);
        }

        public void LogSuccess(string message)
        {
            _seq.Value.Information("Success: {Message}", message);
        }

        public void LogData(string message)
        {
            _seq.Value.Debug("{Message}", message);
        }
    }
}
