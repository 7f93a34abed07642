// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
namespace ProximaX.Sirius.Chain.Sdk.Model.Blockchain
{
    /// <summary>
    /// The network byte that starts every address of that network.
    /// </summary>
    public enum NetworkType : byte
    {
        MAIN_NET = 0xb8,
        TEST_NET = 0xa8,
        PRIVATE = 0xc8,
        PRIVATE_TEST = 0xb0
    }
}
