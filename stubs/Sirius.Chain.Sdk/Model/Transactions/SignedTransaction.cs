// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
namespace ProximaX.Sirius.Chain.Sdk.Model.Transactions
{
    public class SignedTransaction
    {
        public SignedTransaction(string payload, string hash, EntityType transactionType)
        {
            Payload = payload;
            Hash = hash;
            TransactionType = transactionType;
        }

        /// <summary>
        /// Hex of the signature followed by the transaction's bytes.
        /// </summary>
        public string Payload { get; }
        /// <summary>
        /// Hex of the SHA-256 of the payload's bytes.
        /// </summary>
        public string Hash { get; }
        public EntityType TransactionType { get; }
    }
}
