// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System;
using System.Net.Http;
using System.Reactive.Linq;
using System.Text.Json;

namespace ProximaX.Sirius.Chain.Sdk.Client
{
    public class BlockHttp : BaseHttp
    {
        public BlockHttp(string host) : base(host)
        {
        }

        /// <summary>
        /// GET block/1: the generation hash of the node's chain, which signatures are bound to.
        /// </summary>
        public IObservable<string> GetGenerationHash()
        {
            return Send<JsonElement>(HttpMethod.Get, "block/1")
                .Select(json => json.GetProperty("generationHash").GetString());
        }
    }
}
