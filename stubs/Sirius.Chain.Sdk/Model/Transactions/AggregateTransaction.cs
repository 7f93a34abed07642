// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System.Collections.Generic;
using System.IO;
using ProximaX.Sirius.Chain.Sdk.Model.Blockchain;

namespace ProximaX.Sirius.Chain.Sdk.Model.Transactions
{
    /// <summary>
    /// Inner transactions that the network applies together once all their signers have signed.
    /// </summary>
    public class AggregateTransaction : Transaction
    {
        internal AggregateTransaction(EntityType type) : base(type)
        {
        }

        public List<Transaction> InnerTransactions { get; internal set; } = new List<Transaction>();

        public static AggregateTransaction CreateComplete(Deadline deadline, List<Transaction> innerTransactions, NetworkType networkType)
        {
            return new AggregateTransaction(EntityType.AGGREGATECOMPLETE)
            {
                Version = 1,
                Deadline = deadline,
                NetworkType = networkType,
                InnerTransactions = innerTransactions,
                MaxFee = 0
            };
        }

        protected override void WriteBody(BinaryWriter writer)
        {
            writer.Write((byte)InnerTransactions.Count);
            foreach (var inner in InnerTransactions)
                inner.Write(writer);
        }

        protected override void ReadBody(BinaryReader reader)
        {
            for (int count = reader.ReadByte(); count > 0; count--)
                InnerTransactions.Add(Read(reader));
        }
    }
}
