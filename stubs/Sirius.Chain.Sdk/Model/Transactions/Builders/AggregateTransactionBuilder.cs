// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System.Collections.Generic;

namespace ProximaX.Sirius.Chain.Sdk.Model.Transactions.Builders
{
    public class AggregateTransactionBuilder : TransactionBuilder<AggregateTransactionBuilder>
    {
        private readonly EntityType type;
        private readonly int version;

        public AggregateTransactionBuilder(EntityType type, int version)
        {
            this.type = type;
            this.version = version;
        }

        public List<Transaction> InnerTransactions { get; } = new List<Transaction>();

        public AggregateTransaction Build()
        {
            return Complete(new AggregateTransaction(type)
            {
                InnerTransactions = new List<Transaction>(InnerTransactions)
            }, version);
        }
    }
}
