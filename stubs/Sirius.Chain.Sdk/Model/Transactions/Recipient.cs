// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using ProximaX.Sirius.Chain.Sdk.Model.Accounts;

namespace ProximaX.Sirius.Chain.Sdk.Model.Transactions
{
    public class Recipient
    {
        private Recipient(Address address)
        {
            Address = address;
        }

        public Address Address { get; }

        public static Recipient From(Address address)
        {
            return new Recipient(address);
        }
    }
}
