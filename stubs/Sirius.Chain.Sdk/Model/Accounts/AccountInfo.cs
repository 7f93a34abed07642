// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
namespace ProximaX.Sirius.Chain.Sdk.Model.Accounts
{
    /// <summary>
    /// An account as the node reports it.
    /// </summary>
    public class AccountInfo
    {
        public AccountInfo(PublicAccount publicAccount)
        {
            PublicAccount = publicAccount;
        }

        public PublicAccount PublicAccount { get; }
    }
}
