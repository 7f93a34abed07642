// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System;
using System.Net.Http;
using System.Reactive.Linq;
using System.Text.Json;
using ProximaX.Sirius.Chain.Sdk.Model.Accounts;

namespace ProximaX.Sirius.Chain.Sdk.Client
{
    public class AccountHttp : BaseHttp
    {
        public AccountHttp(string host) : base(host)
        {
        }

        /// <summary>
        /// GET account/{address}: the account that the node knows at that address; an unknown
        /// account is an error.
        /// </summary>
        public IObservable<AccountInfo> GetAccountInfo(Address address)
        {
            return Send<JsonElement>(HttpMethod.Get, $"account/{address.Plain}")
                .Select(json => new AccountInfo(new PublicAccount(json.GetProperty("publicKey").GetString(), address.NetworkType)));
        }
    }
}
