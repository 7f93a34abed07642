// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
namespace ProximaX.Sirius.Chain.Sdk.Model.Fees
{
    /// <summary>
    /// Each value is the fee in atomic units per byte of the serialized transaction.
    /// </summary>
    public enum FeeCalculationStrategyType : ulong
    {
        LOW_FEE = 250
    }
}
