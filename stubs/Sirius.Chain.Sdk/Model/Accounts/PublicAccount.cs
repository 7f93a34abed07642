// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using ProximaX.Sirius.Chain.Sdk.Model.Blockchain;

namespace ProximaX.Sirius.Chain.Sdk.Model.Accounts
{
    /// <summary>
    /// A public key (64 hex digits) and the address that it has on a network.
    /// </summary>
    public class PublicAccount
    {
        public PublicAccount(string publicKey, NetworkType networkType)
        {
            PublicKey = publicKey.ToUpperInvariant();
            Address = Address.CreateFromPublicKey(publicKey, networkType);
        }

        public string PublicKey { get; }
        public Address Address { get; }
    }
}
