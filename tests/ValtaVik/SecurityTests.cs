/*
 * Checks that Security makes salted PBKDF2 password hashes, accepts only the exact password, still
 * accepts older salted MD5 hashes, and rejects null or short stored hashes.
 */
using ValtaVik;
using Xunit;

namespace Tests.ValtaVik
{
	public class SecurityTests
	{
		[Fact]
		public void PasswordHash_ChecksOnlyTheSamePassword()
		{
			Security security = new Security();
			string hash = security.CreatePasswordHash("Geslo 123");
			Assert.StartsWith("pbkdf2$100000$", hash);
			Assert.True(security.ComparePasswordHash(hash, "Geslo 123"));
			// Only one letter's case differs here, so the comparison must be case-sensitive.
			Assert.False(security.ComparePasswordHash(hash, "geslo 123"));
			Assert.NotEqual(hash, security.CreatePasswordHash("Geslo 123"));
			// A salted MD5 hash stored before still signs in.
			Assert.True(security.ComparePasswordHash("abcde" + Common.Md5Hash("abcdeGeslo 123fghij") + "fghij", "Geslo 123"));
		}

		[Theory]
		[InlineData(null)]
		[InlineData("abcde12345")]
		public void ComparePasswordHash_RejectsMissingOrShortHash(string hash)
		{
			// Both null and a ten-character hash must return false rather than throw.
			Assert.False(new Security().ComparePasswordHash(hash, ""));
		}
	}
}
