// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
namespace ProximaX.Sirius.Chain.Sdk.Model.Transactions
{
    /// <summary>
    /// Each value is its length in seconds.
    /// </summary>
    public enum ChronoUnit
    {
        HOURS = 3600
    }
}
