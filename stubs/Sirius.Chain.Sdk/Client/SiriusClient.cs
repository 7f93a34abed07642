// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
namespace ProximaX.Sirius.Chain.Sdk.Client
{
    /// <summary>
    /// Groups the node's REST routes under the node URL that it was made with.
    /// </summary>
    public class SiriusClient
    {
        public SiriusClient(string host)
        {
            Host = host;
            NetworkHttp = new NetworkHttp(host);
            AccountHttp = new AccountHttp(host);
            BlockHttp = new BlockHttp(host);
            TransactionHttp = new TransactionHttp(host);
        }

        public string Host { get; }
        public NetworkHttp NetworkHttp { get; }
        public AccountHttp AccountHttp { get; }
        public BlockHttp BlockHttp { get; }
        public TransactionHttp TransactionHttp { get; }
    }
}
