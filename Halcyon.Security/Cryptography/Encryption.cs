using System;
using System.Security.Cryptography;

namespace Halcyon.Security.Cryptography
{
    /// <summary>
    /// The product's own encryption of licence codes and stored passwords. Its key and cipher are
    /// not part of this code, so nothing encrypted can be read back here: the decrypting members
    /// refuse, and a licence code therefore never validates.
    /// </summary>
    public static class Encryption
    {
        public static byte[] DecryptStringToBytes(string value, string password, bool compressed)
        {
            throw new NotSupportedException("Encrypted values cannot be read here.");
        }

        public static string DecryptString(string value, string password)
        {
            throw new NotSupportedException("Encrypted values cannot be read here.");
        }

        public static byte[] ComputeHash(byte[] data)
        {
            using (var sha = SHA256.Create())
                return sha.ComputeHash(data);
        }
    }
}
