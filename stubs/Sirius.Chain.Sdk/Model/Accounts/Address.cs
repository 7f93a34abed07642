// Stand-in for the Sirius Chain SDK (no registry serves it): only the members that ProximaxBlockchainPortal calls.
using System;
using System.Linq;
using System.Security.Cryptography;
using ProximaX.Sirius.Chain.Sdk.Model.Blockchain;

namespace ProximaX.Sirius.Chain.Sdk.Model.Accounts
{
    /// <summary>
    /// 25 bytes in base32 (40 characters): the network byte, 20 bytes of the SHA-256 of the public
    /// key, and 4 bytes of checksum over those 21.
    /// </summary>
    public class Address
    {
        private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        private Address(string plain, NetworkType networkType)
        {
            Plain = plain;
            NetworkType = networkType;
        }

        public string Plain { get; }
        public NetworkType NetworkType { get; }

        public static Address CreateFromPublicKey(string publicKey, NetworkType networkType)
        {
            var raw = new byte[25];
            raw[0] = (byte)networkType;
            Array.Copy(SHA256.HashData(Convert.FromHexString(publicKey)), 0, raw, 1, 20);
            Array.Copy(SHA256.HashData(raw.AsSpan(0, 21)), 0, raw, 21, 4);
            var plain = string.Concat(Enumerable.Range(0, 40).Select(i => Alphabet[ReadBits(raw, i * 5)]));
            return new Address(plain, networkType);
        }

        /// <summary>
        /// Takes an address with or without dashes; anything else throws.
        /// </summary>
        public static Address CreateFromRawAddress(string rawAddress)
        {
            var plain = rawAddress.Replace("-", "").ToUpperInvariant();
            if (plain.Length != 40 || plain.Any(c => Alphabet.IndexOf(c) < 0))
                throw new ArgumentException($"{rawAddress} is not an address");
            var raw = new byte[25];
            for (var i = 0; i < 200; i++)
                if ((Alphabet.IndexOf(plain[i / 5]) & (16 >> (i % 5))) != 0)
                    raw[i / 8] |= (byte)(128 >> (i % 8));
            if (!SHA256.HashData(raw.AsSpan(0, 21)).AsSpan(0, 4).SequenceEqual(raw.AsSpan(21, 4)))
                throw new ArgumentException($"{rawAddress} has a wrong checksum");
            return new Address(plain, (NetworkType)raw[0]);
        }

        private static int ReadBits(byte[] raw, int start)
        {
            var value = 0;
            for (var i = start; i < start + 5; i++)
                value = (value << 1) | ((raw[i / 8] >> (7 - i % 8)) & 1);
            return value;
        }
    }
}
