// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System.Collections.Generic;
using System.IO;
using ProximaX.Sirius.Chain.Sdk.Model.Accounts;
using ProximaX.Sirius.Chain.Sdk.Model.Mosaics;
using ProximaX.Sirius.Chain.Sdk.Model.Transactions.Messages;

namespace ProximaX.Sirius.Chain.Sdk.Model.Transactions
{
    /// <summary>
    /// Moves Mosaics from the signer to the recipient, with a message.
    /// </summary>
    public class TransferTransaction : Transaction
    {
        internal TransferTransaction() : base(EntityType.TRANSFER)
        {
        }

        public Recipient Recipient { get; internal set; }
        public List<Mosaic> Mosaics { get; internal set; } = new List<Mosaic>();
        public PlainMessage Message { get; internal set; }

        protected override void WriteBody(BinaryWriter writer)
        {
            writer.Write(Recipient?.Address.Plain ?? "");
            writer.Write((byte)Mosaics.Count);
            foreach (var mosaic in Mosaics)
            {
                writer.Write(mosaic.Id.Id);
                writer.Write(mosaic.Amount);
            }
            writer.Write(Message?.Text ?? "");
        }

        protected override void ReadBody(BinaryReader reader)
        {
            var address = reader.ReadString();
            Recipient = address.Length == 0 ? null : Recipient.From(Address.CreateFromRawAddress(address));
            for (int count = reader.ReadByte(); count > 0; count--)
                Mosaics.Add(new Mosaic(new MosaicId(reader.ReadUInt64().ToString("X16")), reader.ReadUInt64()));
            Message = PlainMessage.Create(reader.ReadString());
        }
    }
}
