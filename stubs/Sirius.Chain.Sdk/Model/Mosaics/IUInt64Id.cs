// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
namespace ProximaX.Sirius.Chain.Sdk.Model.Mosaics
{
    /// <summary>
    /// The 64-bit id that a mosaic is named by, from a mosaic id or a namespace alias.
    /// </summary>
    public interface IUInt64Id
    {
        ulong Id { get; }
    }
}
