/*
 * Builds and checks salted password strings: a 5-character salt, then the MD5 of salt, password
 * and a second salt, then that second 5-character salt. Checking reads both salts back from the
 * ends and rebuilds the string for comparison.
 */
using System.Web;

namespace ValtaVik
{
    public class Security
    {
        public string CreatePasswordHash(string password)
        {
            string salt1 = Common.RandomString(5);
            string salt2 = Common.RandomString(5);
            string hash = salt1 + Common.Md5Hash(salt1 + password + salt2) + salt2;
            return hash;
        }
        public bool ComparePasswordHash(string hash, string password)
        {
            if (hash != null)
            {
                // A value of 10 characters or fewer has no digest between the two salts, so it is
                // rejected.
                if (hash.Length > (5 + 5))
                {
                    string salt1 = hash.Substring(0, 5);
                    string salt2 = hash.Substring(hash.Length - 5);
                    string checkHash = salt1 + Common.Md5Hash(salt1 + password + salt2) + salt2;
                    return (checkHash == hash);
                }
                else return false;
            }
            else return false;
        }
    }
}
