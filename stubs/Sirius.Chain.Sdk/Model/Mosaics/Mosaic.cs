// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
namespace ProximaX.Sirius.Chain.Sdk.Model.Mosaics
{
    /// <summary>
    /// An amount, in atomic units, of the mosaic that Id names.
    /// </summary>
    public class Mosaic
    {
        public Mosaic(IUInt64Id id, ulong amount)
        {
            Id = id;
            Amount = amount;
        }

        public IUInt64Id Id { get; }
        public ulong Amount { get; }

        public override string ToString()
        {
            return $"{Id.Id:X16} {Amount}";
        }
    }
}
