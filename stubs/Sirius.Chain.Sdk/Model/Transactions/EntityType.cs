// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
namespace ProximaX.Sirius.Chain.Sdk.Model.Transactions
{
    public enum EntityType : ushort
    {
        TRANSFER = 0x4154,
        AGGREGATECOMPLETE = 0x4141
    }
}
