/*
 * Starts the web host with Kestrel bound to an address and port read from appsettings.json, which
 * a static ConfigurationBuilder loads separately from the host's configuration. Request setup is
 * handed to Startup.
 */
using System;
using System.IO;
using System.Net;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Gartavia.API
{
    public class Program
    {
        private static IConfiguration config = new ConfigurationBuilder().AddJsonFile("appsettings.json", optional: true, reloadOnChange: true).Build();
        public static void Main(string[] args)
        {
            CreateHostBuilder(args).Build().Run();
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Microsoft.Extensions.Hosting.Host.CreateDefaultBuilder(args)
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    webBuilder.ConfigureKestrel(serverOptions =>
                    {
                        // IPAddress.Parse throws if AutosignerIP is missing or malformed, which
                        // stops the host at startup. A missing AutosignerPort reads as 0.
                        serverOptions.Listen(IPAddress.Parse(config.GetValue<string>("AutosignerIP")), config.GetValue<int>("AutosignerPort"));
                        
                        serverOptions.Limits.KeepAliveTimeout = TimeSpan.FromSeconds(300);
                        // null removes the request body size limit. The keep-alive timeout above
                        // is five minutes.
                        serverOptions.Limits.MaxRequestBodySize = null;
                    })
                    .UseIISIntegration()
                    .UseContentRoot(Directory.GetCurrentDirectory())
                    .UseStartup<Startup>();
                });


    }
}
