/*
 * Builds Customer objects from the SkCRMCustomers table and its joined custom-data row, looking
 * them up by numeric id, e-mail or guid. The string overloads only resolve an id and then delegate
 * to Load(int), so every column-to-property mapping lives in that one method. Every query is
 * cached under the "CRM/customers" category, and DropSqlCache clears that category so later loads
 * query the database again.
 */
using System;
using System.Data;
using ValtaVik;

namespace CRM
{
    /// <summary>
    /// Provides loaders of serialized Customer objects
    /// </summary>
    public static class Customers
    {
        /// <summary>
        /// Creates Customer object instance from customer_db.id field
        /// </summary>
        public static Customer Load(int id)
        {
            string query;

            query = 
                "SELECT C.company, C.email, C.name, C.surname, C.address1, C.address2, C.zip, C.city, C.country, C.phone1, C.phone2, c.fax, CD.customXml, C.password, C.guid, C.blockEmails, C.emailVerified "+
                "FROM SkCRMCustomers C ";

            // The LEFT JOIN keeps a customer whose dataId matches no SKCRMCustomerData row;
            // customXml then comes back as a database null.
            query += 
                "LEFT JOIN SKCRMCustomerData CD ON CD.id = C.dataId "+
                "WHERE C.id="+id;

            DataTable dt = Cache.LoadQuery(query, "CRM/customers");

            // A null table is treated as "no such customer". Only the first row is read, since the
            // filter is on the id.
            if (dt != null) {
                Customer Cu = new Customer();
                Cu.Id = id;
                Cu.Email = Common.SqlToString(dt.Rows[0]["email"]);
                Cu.Company = Common.SqlToString(dt.Rows[0]["company"]);
                Cu.Name = Common.SqlToString(dt.Rows[0]["name"]);
                Cu.Surname = Common.SqlToString(dt.Rows[0]["surname"]);
                Cu.Address1 = Common.SqlToString(dt.Rows[0]["address1"]);
                Cu.Address2 = Common.SqlToString(dt.Rows[0]["address2"]);
                // Zip is the one address field converted to an int rather than a string.
                Cu.Zip = Common.SqlToInt(dt.Rows[0]["zip"]);
                Cu.City = Common.SqlToString(dt.Rows[0]["city"]);
                Cu.Country = Common.SqlToString(dt.Rows[0]["country"]);
                Cu.Phone1 = Common.SqlToString(dt.Rows[0]["phone1"]);
                Cu.Phone2 = Common.SqlToString(dt.Rows[0]["phone2"]);
                Cu.Fax = Common.SqlToString(dt.Rows[0]["fax"]);
                Cu.CustomData = Support.XmlToHashtable(Common.SqlToString(dt.Rows[0]["customXml"]));
                Cu.SetPasswordHash(Common.SqlToString(dt.Rows[0]["password"]));
                Cu.BlockEmails = Common.SqlToBit(dt.Rows[0]["blockEmails"]);
                Cu.EmailVerified = Common.SqlToBit(dt.Rows[0]["emailVerified"]);
                Cu.Guid = (string)dt.Rows[0]["guid"];
                
                return Cu;
            }
            else
                return null; // customer not found
        }

        /// <summary>
        /// Creates Customer object instance from either customers_db.email or customers_db.guid field (whichever is not an empty string)
        /// </summary>
        public static Customer Load(string email)
        {
            // Passes an empty guid, so a blank e-mail falls through both branches of the
            // two-argument overload and yields null.
            return Load(email, "");
        }

        /// <summary>
        /// Creates Customer object instance from either customers_db.email or customers_db.guid field (whichever is not an empty string)
        /// </summary>
        public static Customer Load(string email, string guid)
        {
            // Both keys are run through CheckStr, lower-cased and trimmed before they are placed
            // in the SQL text. The comparison therefore matches stored values in their lower-cased
            // form.
            email = Common.CheckStr(email).ToLower().Trim();
            guid = Common.CheckStr(guid).ToLower().Trim();

            DataTable dt = null;
            // When both keys are given, the e-mail wins and the guid is ignored. When both are
            // empty, dt stays null and null is returned.
            if (email != "")
                dt = Cache.LoadQuery("SELECT id FROM SkCRMCustomers WHERE email='" + Common.StringToSql(email) + "'", "CRM/customers");
            else if (guid != "")
                dt = Cache.LoadQuery("SELECT id FROM SkCRMCustomers WHERE guid='" + Common.StringToSql(guid) + "'", "CRM/customers");

            // A hit costs two cached queries: this id lookup, then the full load by id.
            if (dt != null)
                return Load((int)dt.Rows[0]["id"]);
            else
                return null;
        }

        /// <summary>
        /// Call this after writing customer rows, so the cached results above are discarded and the
        /// next Load reads current data.
        /// </summary>
        public static void DropSqlCache()
        {
            Cache.DropSqlCacheCategory("CRM/customers", true);
        }
    }
}
