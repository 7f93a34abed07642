// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System;
using System.Net.Http;
using System.Reactive.Linq;
using System.Text.Json;
using ProximaX.Sirius.Chain.Sdk.Model.Blockchain;

namespace ProximaX.Sirius.Chain.Sdk.Client
{
    public class NetworkHttp : BaseHttp
    {
        public NetworkHttp(string host) : base(host)
        {
        }

        /// <summary>
        /// GET network: the node's network type by name.
        /// </summary>
        public IObservable<NetworkType> GetNetworkType()
        {
            return Send<JsonElement>(HttpMethod.Get, "network")
                .Select(json => Enum.Parse<NetworkType>(json.GetProperty("name").GetString()));
        }
    }
}
