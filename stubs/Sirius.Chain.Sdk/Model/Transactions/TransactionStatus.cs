// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
namespace ProximaX.Sirius.Chain.Sdk.Model.Transactions
{
    /// <summary>
    /// Where the node holds a transaction: its group, status, deadline and block height.
    /// </summary>
    public class TransactionStatus
    {
        public string Group { get; set; }
        public string Status { get; set; }
        public string Hash { get; set; }
        public ulong Deadline { get; set; }
        public ulong Height { get; set; }
    }
}
