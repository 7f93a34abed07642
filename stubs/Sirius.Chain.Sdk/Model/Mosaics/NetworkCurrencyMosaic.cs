// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System;
using ProximaX.Sirius.Chain.Sdk.Model.Namespaces;

namespace ProximaX.Sirius.Chain.Sdk.Model.Mosaics
{
    /// <summary>
    /// The network's currency, under the namespace prx.xpx, with 6 decimal places.
    /// </summary>
    public class NetworkCurrencyMosaic : Mosaic
    {
        public const int Divisibility = 6;

        private NetworkCurrencyMosaic(ulong amount) : base(new NamespaceId("prx.xpx"), amount)
        {
        }

        /// <summary>
        /// amount whole units.
        /// </summary>
        public static NetworkCurrencyMosaic CreateRelative(ulong amount)
        {
            return new NetworkCurrencyMosaic(checked(amount * (ulong)Math.Pow(10, Divisibility)));
        }

        /// <summary>
        /// amount atomic units.
        /// </summary>
        public static NetworkCurrencyMosaic CreateAbsolute(ulong amount)
        {
            return new NetworkCurrencyMosaic(amount);
        }
    }
}
