// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System;
using System.IO;
using ProximaX.Sirius.Chain.Sdk.Model.Accounts;
using ProximaX.Sirius.Chain.Sdk.Model.Blockchain;

namespace ProximaX.Sirius.Chain.Sdk.Model.Transactions
{
    /// <summary>
    /// The fields that every transaction carries. Its bytes are this stand-in's own form: type,
    /// version, network, deadline, fee and signer's key, then the body of its kind.
    /// </summary>
    public abstract class Transaction
    {
        protected Transaction(EntityType type)
        {
            Type = type;
        }

        public EntityType Type { get; internal set; }
        public int Version { get; set; }
        public NetworkType NetworkType { get; internal set; }
        public Deadline Deadline { get; internal set; }
        public ulong? MaxFee { get; internal set; }
        public PublicAccount Signer { get; internal set; }

        /// <summary>
        /// A copy to put inside an aggregate, signed for by signer.
        /// </summary>
        public Transaction ToAggregate(PublicAccount signer)
        {
            var inner = (Transaction)MemberwiseClone();
            inner.Signer = signer;
            return inner;
        }

        public byte[] ToBytes()
        {
            using var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
                Write(writer);
            return stream.ToArray();
        }

        /// <summary>
        /// Reads back the transaction in a signed payload (hex), after its 64-byte signature.
        /// </summary>
        public static Transaction FromPayload(string payload)
        {
            using var reader = new BinaryReader(new MemoryStream(Convert.FromHexString(payload), 64, payload.Length / 2 - 64));
            return Read(reader);
        }

        internal void Write(BinaryWriter writer)
        {
            writer.Write((ushort)Type);
            writer.Write((byte)Version);
            writer.Write((byte)NetworkType);
            writer.Write(Deadline?.Ticks ?? 0);
            writer.Write(MaxFee ?? 0);
            writer.Write(Signer == null ? new byte[32] : Convert.FromHexString(Signer.PublicKey));
            WriteBody(writer);
        }

        internal static Transaction Read(BinaryReader reader)
        {
            var type = (EntityType)reader.ReadUInt16();
            Transaction transaction = type == EntityType.TRANSFER ? new TransferTransaction() : new AggregateTransaction(type);
            transaction.Version = reader.ReadByte();
            transaction.NetworkType = (NetworkType)reader.ReadByte();
            transaction.Deadline = new Deadline(reader.ReadUInt64());
            transaction.MaxFee = reader.ReadUInt64();
            var signer = reader.ReadBytes(32);
            if (Array.Exists(signer, b => b != 0))
                transaction.Signer = new PublicAccount(Convert.ToHexString(signer), transaction.NetworkType);
            transaction.ReadBody(reader);
            return transaction;
        }

        protected abstract void WriteBody(BinaryWriter writer);

        protected abstract void ReadBody(BinaryReader reader);
    }
}
