// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System;
using System.Linq;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using ProximaX.Sirius.Chain.Sdk.Model.Blockchain;
using ProximaX.Sirius.Chain.Sdk.Model.Transactions;

namespace ProximaX.Sirius.Chain.Sdk.Model.Accounts
{
    /// <summary>
    /// An Ed25519 key pair that signs transactions.
    /// </summary>
    public class Account
    {
        private readonly Ed25519PrivateKeyParameters _privateKey;

        private Account(Ed25519PrivateKeyParameters privateKey, NetworkType networkType)
        {
            _privateKey = privateKey;
            PublicAccount = new PublicAccount(Convert.ToHexString(privateKey.GeneratePublicKey().GetEncoded()), networkType);
        }

        public PublicAccount PublicAccount { get; }
        public Address Address => PublicAccount.Address;

        public static Account CreateFromPrivateKey(string privateKey, NetworkType networkType)
        {
            return new Account(new Ed25519PrivateKeyParameters(Convert.FromHexString(privateKey), 0), networkType);
        }

        /// <summary>
        /// Signs the generation hash followed by the transaction's bytes, with this account as
        /// signer. The payload is the signature followed by those bytes; the hash is the SHA-256
        /// of the payload.
        /// </summary>
        public SignedTransaction Sign(Transaction transaction, string generationHash)
        {
            transaction.Signer = PublicAccount;
            var bytes = transaction.ToBytes();
            var signed = Convert.FromHexString(generationHash).Concat(bytes).ToArray();
            var signer = new Ed25519Signer();
            signer.Init(true, _privateKey);
            signer.BlockUpdate(signed, 0, signed.Length);
            var payload = signer.GenerateSignature().Concat(bytes).ToArray();
            return new SignedTransaction(Convert.ToHexString(payload), Convert.ToHexString(SHA256.HashData(payload)), transaction.Type);
        }
    }
}
