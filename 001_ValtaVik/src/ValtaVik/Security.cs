/*
 * Creates and checks password hashes. New hashes use PBKDF2 with SHA-256, a random 16-byte salt
 * and 100000 iterations, and are stored as "pbkdf2$count$salt$hash". Checking reads that format
 * back and hashes the password again, and falls back to the older salted-MD5 layout for other
 * strings.
 */
using System;
using System.Security.Cryptography;
using System.Web;

namespace ValtaVik
{
    public class Security
    {
        private const int Iterations = 100000;

        public string CreatePasswordHash(string password)
        {
            byte[] salt = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create()) random.GetBytes(salt);
            // The fields are joined with '$' so ComparePasswordHash can split them back apart.
            string hash = "pbkdf2$" + Iterations + "$" + Convert.ToBase64String(salt) + "$" + Pbkdf2(password, salt, Iterations);
            return hash;
        }
        public bool ComparePasswordHash(string hash, string password)
        {
            if (hash != null)
            {
                if (hash.StartsWith("pbkdf2$"))
                {
                    string[] parts = hash.Split('$');
                    // The stored count and salt are used, so hashes made with another count still
                    // verify. A malformed count or salt throws instead of returning false.
                    return (parts.Length == 4 && parts[3] == Pbkdf2(password, Convert.FromBase64String(parts[2]), int.Parse(parts[1])));
                }
                // Hashes stored before: salted MD5 between its two five-letter salts.
                if (hash.Length > (5 + 5))
                {
                    string salt1 = hash.Substring(0, 5);
                    string salt2 = hash.Substring(hash.Length - 5);
                    // For example, "abcde…fghij" gives salt1 "abcde" and salt2 "fghij", and the
                    // MD5 of "abcde"+password+"fghij" is rebuilt between them.
                    string checkHash = salt1 + Common.Md5Hash(salt1 + password + salt2) + salt2;
                    return (checkHash == hash);
                }
                else return false;
            }
            else return false;
        }
        private static string Pbkdf2(string password, byte[] salt, int iterations)
        {
            // A null password is hashed as an empty string, and 32 bytes are derived.
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password ?? "", salt, iterations, HashAlgorithmName.SHA256))
                return Convert.ToBase64String(kdf.GetBytes(32));
        }
    }
}
