using System.Security.Cryptography;
using Halcyon.Security.Cryptography;
using Xunit;

namespace Backend.Tests.Security
{
    public class SaltedHashTests
    {
        [Fact]
        public void TheRightPasswordIsAcceptedAndAWrongOneRefused()
        {
            var hash = new SaltedHash(new SHA256Managed(), 8);
            hash.GetHashAndSaltString("s3cret", out var stored, out var salt);

            Assert.True(hash.VerifyHashString("s3cret", stored, salt));
            Assert.False(hash.VerifyHashString("S3cret", stored, salt));
            Assert.False(new SaltedHash(new SHA256Managed(), 0).VerifyHashString("s3cret", stored, ""));
        }
    }
}
