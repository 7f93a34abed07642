using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Gartavia.API;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Gartavia.Tests
{
    /// <summary>
    /// The API in a test host, as Startup joins it, and the stand-in server on the address that
    /// the tests' appsettings.json names; both live for the whole test run.
    /// </summary>
    public static class Api
    {
        public const string PrivateKey = "5D8E7F1A2B3C4D5E6F708192A3B4C5D6E7F8091A2B3C4D5E6F708192A3B4C5D6";
        public const string Salt = "test-salt";
        private static readonly IHost _host = Start();

        public static HttpClient Client { get; } = _host.GetTestClient();
        public static string Token { get; private set; }

        public static T Service<T>()
        {
            return _host.Services.GetRequiredService<T>();
        }

        /// <summary>
        /// Posts the initialization form once (multipart, as the page does) and keeps the token
        /// from the key page.
        /// </summary>
        public static async Task<HttpResponseMessage> Initialize(string node = "staging2")
        {
            var form = new MultipartFormDataContent
            {
                { new StringContent(PrivateKey), "privateKey" },
                { new StringContent(Salt), "salt" },
                { new StringContent(node), "node" }
            };
            var response = await Client.PostAsync("/", form);
            var token = Regex.Match(await response.Content.ReadAsStringAsync(), "[0-9a-f]{64}");
            if (token.Success)
                Token = token.Value;
            return response;
        }

        public static async Task<string> GetToken()
        {
            if (Token == null)
                await Initialize();
            return Token;
        }

        public static Task<HttpResponseMessage> Send(HttpMethod method, string path, string bearer, params (string Key, string Value)[] form)
        {
            return SendWithAuthorization(method, path, bearer == null ? null : "Bearer " + bearer, form);
        }

        /// <summary>
        /// Sends with the Authorization header exactly as given, or none for null.
        /// </summary>
        public static async Task<HttpResponseMessage> SendWithAuthorization(HttpMethod method, string path, string authorization, params (string Key, string Value)[] form)
        {
            var request = new HttpRequestMessage(method, path);
            if (authorization != null)
                request.Headers.TryAddWithoutValidation("Authorization", authorization);
            if (form.Length > 0)
                request.Content = new FormUrlEncodedContent(form.Select(f => new KeyValuePair<string, string>(f.Key, f.Value)));
            return await Client.SendAsync(request);
        }

        /// <summary>
        /// Sends with the access token and reads the JSON answer.
        /// </summary>
        public static async Task<JsonElement> Json(HttpMethod method, string path, params (string Key, string Value)[] form)
        {
            var response = await Send(method, path, await GetToken(), form);
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        }

        /// <summary>
        /// Runs the action and gives what was printed meanwhile, the stand-in server's platform
        /// notices among it.
        /// </summary>
        public static async Task<string> Printed(Func<Task> action)
        {
            var output = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(printed));
            try
            {
                await action();
            }
            finally
            {
                Console.SetOut(output);
            }
            return printed.ToString();
        }

        private static IHost Start()
        {
            var settings = new ConfigurationBuilder().AddJsonFile("appsettings.json").Build();
            Gartavia.Stubs.Server.Program.Create(new[] { "--urls", settings["ProximaxTestnet2NodeURL"] }).StartAsync().Wait();
            return new HostBuilder().ConfigureWebHost(web => web.UseTestServer().UseStartup<Startup>()).Start();
        }
    }
}
