/*
 * Offers a case-insensitive string equality test using invariant-culture rules, independent of the
 * current thread culture.
 */
using System;
using System.Data.SqlClient;
using System.Data.Common;

namespace ValtaVik
{
    internal static class StringUtilities
    {
        public static bool EqualsIgnoreCase(string a, string b)
        {
            return System.String.Compare(a, b, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
        }
    }
}
