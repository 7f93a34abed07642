// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Reactive.Linq;
using System.Text.Json;

namespace ProximaX.Sirius.Chain.Sdk.Client
{
    /// <summary>
    /// Sends one JSON request to the node per subscription; a status other than 2xx is an error.
    /// </summary>
    public abstract class BaseHttp
    {
        private static readonly HttpClient Client = new HttpClient();
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web);
        private readonly string _host;

        protected BaseHttp(string host)
        {
            _host = host.TrimEnd('/');
        }

        protected IObservable<T> Send<T>(HttpMethod method, string path, object body = null)
        {
            return Observable.FromAsync(async () =>
            {
                var request = new HttpRequestMessage(method, $"{_host}/{path}");
                if (body != null)
                    request.Content = JsonContent.Create(body);
                var response = await Client.SendAsync(request);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadFromJsonAsync<T>(Json);
            });
        }
    }
}
