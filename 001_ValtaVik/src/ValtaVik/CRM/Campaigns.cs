/*
 * Reads campaign rows and campaign membership from the database through a query cache filed under
 * the "CRM/campaigns" category, and adds, removes or moves customer links between campaigns.
 * Cached lookups such as Load, IsFolder and CustomerExists can go stale after a write, so
 * AddCustomer clears that category with DropSqlCache after linking a customer. The lower-level Id
 * methods write directly and leave the cache alone.
 */
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CRM;

namespace ValtaVik.CRM
{
    public static class Campaigns
    {
        public static Campaign Load(int id)
        {
            DataTable dt = Cache.LoadQuery("SELECT parentId, mailboxId, folder, [name], [publicName], fromEmail, fromName, fromEmailEditable, fromNameEditable, filters, templateUrl, autoCreateRules, importRules, [order] FROM SkCRMCampaigns WHERE id=" + id, "CRM/campaigns");
            if (dt != null)
            {
                // Only parentId goes through SqlToInt; mailboxId, folder, name and order are cast
                // directly, so the row must hold non-null values of those types. Only the first
                // row is read.
                return new Campaign(id, Common.SqlToInt(dt.Rows[0]["parentId"], 0), global::CRM.Mailboxes.Load((int)dt.Rows[0]["mailboxId"]), (bool)dt.Rows[0]["folder"], (string)dt.Rows[0]["name"], Common.CheckStr(dt.Rows[0]["publicName"]), Common.CheckStr(dt.Rows[0]["filters"]), Common.CheckStr(dt.Rows[0]["templateUrl"]), Common.CheckStr(dt.Rows[0]["fromName"]), Common.CheckStr(dt.Rows[0]["fromEmail"]), (bool)dt.Rows[0]["fromEmailEditable"], (bool)dt.Rows[0]["fromNameEditable"], Common.CheckStr(dt.Rows[0]["autoCreateRules"]), Common.CheckStr(dt.Rows[0]["importRules"]), (int)dt.Rows[0]["order"]);
            }
			else
				return null;
        }

        /// <summary>
        /// Falls back to a generated label when Load finds nothing, e.g. id 7 gives "Campaign 7".
        /// </summary>
        public static string GetName(int id)
        {
            Campaign campaign = Load(id);
            if (campaign != null)
                return campaign.Name;
            else
                return "Campaign " + id;
        }

        public static bool IsFolder(int id)
        {
            // Existence is judged only by LoadQuery returning a non-null table.
            if (Cache.LoadQuery("SELECT id FROM SkCRMCampaigns WHERE id=" + id + " AND folder=1", "CRM/campaigns") != null)
                return true;
            else
                return false;
        }

        public static void DropSqlCache()
        {
            Cache.DropSqlCacheCategory("CRM/campaigns", true);
        }

        public static void AddCustomer(int campaignId, global::CRM.Customer customer)
        {
            Campaign campaign = Load(campaignId);
            if (campaign != null)
            {
                // A customer with a positive Id is linked as is, without being saved.
                if (customer.Id > 0)
                {
                    campaign.AddCustomer(customer.Id);
					DropSqlCache();
                }
                else
                {
                    global::CRM.Customer c = null;

                    // With no Id and an empty email, nothing is saved or linked.
                    if (customer.Email != "")
                    {
                        c = global::CRM.Customers.Load(customer.Email);
                        if (c != null)
                        {
                            // Copies the Id of the record that already has this email before
                            // saving, so the stored record is matched by email.
                            customer.Id = c.Id;
                            customer.Save();
                        }
                        else
                            customer.Save();

                        campaign.AddCustomer(customer.Id);
						DropSqlCache();
                    }
                }
            }
        }

        /// <summary>
        /// Neither this nor RemoveCustomerId clears the cache, so callers must call DropSqlCache
        /// before cached reads see the change.
        /// </summary>
        public static void AddCustomerId(int campaignId, int customerId)
        {
            Sql sql = new Sql();
            sql.ExecuteQuery("INSERT INTO SkCRMCampaignCustomers (campaignId, customerId) VALUES (" + campaignId + ", " + customerId + ")");
        }

        public static void RemoveCustomerId(int campaignId, int customerId)
        {
            Sql sql = new Sql();
            sql.ExecuteQuery("DELETE FROM SkCRMCampaignCustomers WHERE campaignId=" + campaignId + " AND customerId=" + customerId);
        }

        public static void MoveCustomerId(int customerId, int sourceCampaignId, int destinationCampaignId)
        {
            Sql sql = new Sql();
            // The customer is unlinked from the source campaign before being linked to the
            // destination.
            RemoveCustomerId(sourceCampaignId, customerId);
            AddCustomerId(destinationCampaignId, customerId);
        }

        public static bool CustomerExists(int campaignId, string customerEmail)
        {
            Sql sql = new Sql();
            // The email is passed through StringToSql before it is placed inside the quotes.
            if (Cache.LoadQuery("SELECT email FROM SkCRMCampaignCustomers CC INNER JOIN SkCRMCustomers C ON C.id = CC.customerId WHERE CC.campaignId=" + campaignId + " AND email='" + Common.StringToSql(customerEmail) + "'", "CRM/campaigns") != null)
                return true;
            else
                return false;
        }


    }
}
