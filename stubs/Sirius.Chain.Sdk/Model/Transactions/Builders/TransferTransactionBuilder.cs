// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System.Collections.Generic;
using ProximaX.Sirius.Chain.Sdk.Model.Accounts;
using ProximaX.Sirius.Chain.Sdk.Model.Mosaics;
using ProximaX.Sirius.Chain.Sdk.Model.Transactions.Messages;

namespace ProximaX.Sirius.Chain.Sdk.Model.Transactions.Builders
{
    public class TransferTransactionBuilder : TransactionBuilder<TransferTransactionBuilder>
    {
        private List<Mosaic> mosaics = new List<Mosaic>();
        private Recipient recipient;
        private PlainMessage message;

        public TransferTransactionBuilder SetMosaics(List<Mosaic> mosaics)
        {
            this.mosaics = mosaics;
            return this;
        }

        public TransferTransactionBuilder SetRecipient(Recipient recipient)
        {
            this.recipient = recipient;
            return this;
        }

        public TransferTransactionBuilder SetMessage(PlainMessage message)
        {
            this.message = message;
            return this;
        }

        public TransferTransactionBuilder SetSigner(PublicAccount signer)
        {
            this.signer = signer;
            return this;
        }

        /// <summary>
        /// A new transfer on every call, with its own copy of the mosaics.
        /// </summary>
        public TransferTransaction Build()
        {
            return Complete(new TransferTransaction
            {
                Recipient = recipient,
                Mosaics = new List<Mosaic>(mosaics),
                Message = message
            }, 3);
        }
    }
}
