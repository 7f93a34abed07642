using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Gartavia.Core.Interface;

namespace Gartavia.Core.Crypto
{
    /// <summary>
    /// Keeps the developer's key and the access token in memory for the life of the process;
    /// nothing goes to disk, so after a restart the service must be initialized again.
    /// </summary>
    public class CryptographyService : ICryptographyService
    {
        public static class Encryption
        {
            private const int NonceSize = 12;
            private const int TagSize = 16;
            /// <summary>
            /// Made once per process; only its holder can read what EncryptAsymmetric keeps.
            /// </summary>
            private static readonly RSA _rsa = RSA.Create(2048);
            private static readonly ConcurrentDictionary<string, byte[]> _asymmetric = new ConcurrentDictionary<string, byte[]>();
            private static string _encrypted;

            /// <summary>
            /// A fresh token on every call: 32 random bytes mixed with seed through SHA-256, in hex.
            /// </summary>
            public static string RandomTokenString(string seed)
            {
                var bytes = RandomNumberGenerator.GetBytes(32).Concat(Encoding.UTF8.GetBytes(seed ?? "")).ToArray();
                return Convert.ToHexString(SHA256.HashData(bytes)).ToLowerInvariant();
            }

            /// <summary>
            /// Encrypts plainText with AES-GCM under a key derived from key, keeps the result for
            /// Decrypt and returns it in base64 (nonce, tag, cipher text).
            /// </summary>
            public static string Encrypt(string plainText, string key)
            {
                var nonce = RandomNumberGenerator.GetBytes(NonceSize);
                var plain = Encoding.UTF8.GetBytes(plainText);
                var cipher = new byte[plain.Length];
                var tag = new byte[TagSize];
                using (var aes = new AesGcm(DeriveKey(key), TagSize))
                {
                    aes.Encrypt(nonce, plain, cipher, tag);
                }
                _encrypted = Convert.ToBase64String(nonce.Concat(tag).Concat(cipher).ToArray());
                return _encrypted;
            }

            /// <summary>
            /// The plain text that Encrypt kept, or null for any key but its own.
            /// </summary>
            public static string Decrypt(string key)
            {
                if (_encrypted == null || key == null)
                    return null;
                var data = Convert.FromBase64String(_encrypted);
                var plain = new byte[data.Length - NonceSize - TagSize];
                try
                {
                    using var aes = new AesGcm(DeriveKey(key), TagSize);
                    aes.Decrypt(data.AsSpan(0, NonceSize), data.AsSpan(NonceSize + TagSize), data.AsSpan(NonceSize, TagSize), plain);
                }
                catch (CryptographicException)
                {
                    return null;
                }
                return Encoding.UTF8.GetString(plain);
            }

            /// <summary>
            /// Encrypts plainText with the process's RSA key, keeps it under salt and returns it in
            /// base64.
            /// </summary>
            public static string EncryptAsymmetric(string plainText, string salt)
            {
                var cipher = _rsa.Encrypt(Encoding.UTF8.GetBytes(plainText), RSAEncryptionPadding.OaepSHA256);
                _asymmetric[salt ?? ""] = cipher;
                return Convert.ToBase64String(cipher);
            }

            /// <summary>
            /// The plain text kept under salt, or null where none is.
            /// </summary>
            public static string DecryptAsymmetric(string salt)
            {
                return _asymmetric.TryGetValue(salt ?? "", out var cipher)
                    ? Encoding.UTF8.GetString(_rsa.Decrypt(cipher, RSAEncryptionPadding.OaepSHA256))
                    : null;
            }

            private static byte[] DeriveKey(string key)
            {
                return SHA256.HashData(Encoding.UTF8.GetBytes(key));
            }
        }
    }
}
