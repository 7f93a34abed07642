// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System;
using System.Net.Http;
using System.Reactive.Linq;
using System.Text.Json;
using ProximaX.Sirius.Chain.Sdk.Model.Transactions;

namespace ProximaX.Sirius.Chain.Sdk.Client
{
    public class TransactionHttp : BaseHttp
    {
        public TransactionHttp(string host) : base(host)
        {
        }

        /// <summary>
        /// PUT transaction with the signed payload; gives the node's message.
        /// </summary>
        public IObservable<string> Announce(SignedTransaction signedTransaction)
        {
            return Send<JsonElement>(HttpMethod.Put, "transaction", new { payload = signedTransaction.Payload })
                .Select(json => json.GetProperty("message").GetString());
        }

        /// <summary>
        /// GET transaction/{hash}/status; an unknown hash is an error.
        /// </summary>
        public IObservable<TransactionStatus> GetTransactionStatus(string hash)
        {
            return Send<TransactionStatus>(HttpMethod.Get, $"transaction/{hash}/status");
        }
    }
}
