// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using ProximaX.Sirius.Chain.Sdk.Model.Accounts;
using ProximaX.Sirius.Chain.Sdk.Model.Blockchain;
using ProximaX.Sirius.Chain.Sdk.Model.Fees;

namespace ProximaX.Sirius.Chain.Sdk.Model.Transactions.Builders
{
    /// <summary>
    /// The settings that every kind of transaction takes.
    /// </summary>
    public abstract class TransactionBuilder<TBuilder> where TBuilder : TransactionBuilder<TBuilder>
    {
        protected NetworkType networkType;
        protected Deadline deadline;
        protected FeeCalculationStrategyType feeCalculationStrategy;
        protected PublicAccount signer;

        public TBuilder SetNetworkType(NetworkType networkType)
        {
            this.networkType = networkType;
            return (TBuilder)this;
        }

        public TBuilder SetDeadline(Deadline deadline)
        {
            this.deadline = deadline;
            return (TBuilder)this;
        }

        public TBuilder SetFeeCalculationStrategy(FeeCalculationStrategyType feeCalculationStrategy)
        {
            this.feeCalculationStrategy = feeCalculationStrategy;
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets the common fields, then MaxFee: the serialized size times the fee strategy's
        /// multiplier (none set, no fee).
        /// </summary>
        protected T Complete<T>(T transaction, int version) where T : Transaction
        {
            transaction.Version = version;
            transaction.NetworkType = networkType;
            transaction.Deadline = deadline;
            transaction.Signer = signer;
            transaction.MaxFee = (ulong)transaction.ToBytes().Length * (ulong)feeCalculationStrategy;
            return transaction;
        }
    }
}
