// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System;
using System.Globalization;

namespace ProximaX.Sirius.Chain.Sdk.Model.Mosaics
{
    public class MosaicId : IUInt64Id
    {
        /// <summary>
        /// Takes exactly 16 hex digits; anything else throws.
        /// </summary>
        public MosaicId(string hex)
        {
            if (hex?.Length != 16 || !ulong.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var id))
                throw new ArgumentException($"{hex} is not a mosaic id");
            Id = id;
        }

        public ulong Id { get; }
    }
}
