// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System;

namespace ProximaX.Sirius.Chain.Sdk.Model.Transactions
{
    /// <summary>
    /// The time, in Unix milliseconds, after which the network rejects a transaction.
    /// </summary>
    public class Deadline
    {
        public Deadline(ulong ticks)
        {
            Ticks = ticks;
        }

        public ulong Ticks { get; }

        public static Deadline Create(int units, ChronoUnit unit)
        {
            return new Deadline((ulong)DateTimeOffset.UtcNow.AddSeconds(units * (int)unit).ToUnixTimeMilliseconds());
        }
    }
}
