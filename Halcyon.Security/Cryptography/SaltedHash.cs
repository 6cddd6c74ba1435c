/*
 * Hashes text with a random salt and checks text against a stored hash. Both public methods build
 * their input through ComputeHash as the UTF-8 bytes of the text followed by the salt. That input
 * is hashed with the algorithm given to the constructor and passed in and out as base64 strings,
 * so this byte order must stay fixed for stored hashes to keep verifying.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Halcyon.Security.Cryptography
{
    /// <summary>
    /// Hashes a password with a random salt of the given length and checks a password against a
    /// stored hash; hash and salt are kept as base64 strings.
    /// </summary>
    public class SaltedHash
    {
        private readonly HashAlgorithm hashAlgorithm;
        private readonly int saltLength;

        public SaltedHash(HashAlgorithm hashAlgorithm, int saltLength)
        {
            this.hashAlgorithm = hashAlgorithm;
            this.saltLength = saltLength;
        }

        public void GetHashAndSaltString(string data, out string hash, out string salt)
        {
            var saltBytes = new byte[saltLength];
            using (var random = new RNGCryptoServiceProvider())
                random.GetBytes(saltBytes);

            hash = Convert.ToBase64String(ComputeHash(data, saltBytes));
            salt = Convert.ToBase64String(saltBytes);
        }

        public bool VerifyHashString(string data, string hash, string salt)
        {
            // A null stored hash never matches, while a null salt is read as an empty one.
            if (hash == null)
                return false;

            return Convert.ToBase64String(ComputeHash(data, Convert.FromBase64String(salt ?? string.Empty))) == hash;
        }

        private byte[] ComputeHash(string data, byte[] salt)
        {
            var dataBytes = Encoding.UTF8.GetBytes(data ?? string.Empty);
            // The text comes first and the salt follows, so 3 text bytes and a 16-byte salt make a
            // 19-byte input.
            var salted = new byte[dataBytes.Length + salt.Length];
            Buffer.BlockCopy(dataBytes, 0, salted, 0, dataBytes.Length);
            Buffer.BlockCopy(salt, 0, salted, dataBytes.Length, salt.Length);
            return hashAlgorithm.ComputeHash(salted);
        }
    }
}
