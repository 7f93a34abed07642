// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using ProximaX.Sirius.Chain.Sdk.Model.Mosaics;

namespace ProximaX.Sirius.Chain.Sdk.Model.Namespaces
{
    public class NamespaceId : IUInt64Id
    {
        private static readonly Regex NamePattern = new Regex(@"^[a-z0-9_-]+(\.[a-z0-9_-]+)*$");

        /// <summary>
        /// Takes a namespace name (lower-case letters, digits, '-' and '_', parts joined by dots);
        /// anything else throws. The id is the first 8 bytes of the name's SHA-256 with the top bit
        /// set.
        /// </summary>
        public NamespaceId(string name)
        {
            if (name == null || !NamePattern.IsMatch(name))
                throw new ArgumentException($"{name} is not a namespace name");
            Name = name;
            Id = BitConverter.ToUInt64(SHA256.HashData(Encoding.UTF8.GetBytes(name)), 0) | 0x8000000000000000UL;
        }

        public string Name { get; }
        public ulong Id { get; }
    }
}
