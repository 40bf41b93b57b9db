using System;
using System.Data;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CRM;

namespace ValtaVik.CRM
{
    public class Campaign
    {
        public int Id;
        public int ParentId;
        public bool Folder;
        public string Name;
        public string _publicName;
        public string FromName;
        public string FromEmail;
        public bool FromNameEditable;
        public bool FromEmailEditable;
        public string Filters;
        public string TemplateUrl;
		public string AutoCreateRules;
		public string ImportRules;
		public int Order;
        public global::CRM.Mailbox Mailbox;

        public Campaign Parent
        {
            get
            {
                return Campaigns.Load(ParentId);
            }
        }
        public string PublicName
		{
			get
			{
				if (_publicName != null && _publicName != "")
					return _publicName;
				else
					return Name;
			}
		}

        public Campaign(int id, int parentId, global::CRM.Mailbox mailbox, bool folder, string name, string publicName, string filters, string templateUrl, string fromName, string fromEmail, bool fromEmailEditable, bool fromNameEditable, string autoCreateRules, string importRules, int order)
        {
            Id = id;
            ParentId = parentId;
            Mailbox = mailbox;
            Folder = folder;
            Name = name;
            _publicName = publicName;
            FromName = fromName;
            FromEmail = fromEmail;
            FromEmailEditable = fromEmailEditable;
            FromNameEditable = fromNameEditable;
            Filters = filters;
            TemplateUrl = templateUrl;
            AutoCreateRules = autoCreateRules;
            ImportRules = importRules;
            Order = order;
        }

        /// <summary>
        /// Fills this campaign from the campaigns and mailboxes listed in ImportRules, skipping
        /// customers with blockEmails set. Counts are added to the values passed in, not reset, so
        /// a caller can total several campaigns.
        /// </summary>
        public void ImportCustomers(ref int added, ref int deleted)
        {
            Xml xml = new Xml();

            // Each comma-separated entry that converts to an id above zero is kept; entries 3 and
            // 7 give "3, 7" for the IN list below.
            string idsString = "";
            string campaignString = Common.CheckStr(xml.GetTagValue(ImportRules, "campaign")).Trim();
            if (campaignString != "")
            {
                string[] campaignStrings = campaignString.Split(',');
                if (campaignStrings != null && campaignStrings.Length > 0)
                {
                    for (int n = 0; n < campaignStrings.Length; n++)
                    {
                        int id = Common.CheckNum(campaignStrings[n]);
                        if (id > 0)
                        {
                            if (idsString != "")
                                idsString += ", ";
                            idsString += id;
                        }
                    }
                }
            }

            string mailboxIdsString = "";
            string mailboxString = Common.CheckStr(xml.GetTagValue(ImportRules, "mailbox")).Trim();
            if (mailboxString != "")
            {
                string[] mailboxStrings = mailboxString.Split(',');
                if (mailboxStrings != null && mailboxStrings.Length > 0)
                {
                    for (int n = 0; n < mailboxStrings.Length; n++)
                    {
                        int id = Common.CheckNum(mailboxStrings[n]);
                        if (id > 0)
                        {
                            if (mailboxIdsString != "")
                                mailboxIdsString += ", ";
                            mailboxIdsString += id;
                        }
                    }
                }
            }

            // With neither list set nothing runs, so existing imported rows stay as they are.
            if (idsString != "" || mailboxIdsString != "")
            {
                Sql sql = new Sql();
                
                // Holds every current member, including ones added directly, so none of them is
                // inserted a second time.
                Hashtable current = new Hashtable();
                DataTable dt = sql.LoadQuery("SELECT customerId FROM SkCRMCampaignCustomers WHERE campaignId=" + Id);
                if (dt != null)
                {
                    for (int n = 0; n < dt.Rows.Count; n++)
					{
						current[(int)dt.Rows[n]["customerId"]] = true;
					}
                }

                string query = "";
                query += "SELECT DISTINCT T.customerId FROM\n";
                query += "(\n";

                if (idsString != "")
                {
                    query += "	SELECT CC.customerId FROM SkCRMCampaignCustomers CC\n";
                    query += "	WHERE CC.campaignId IN (" + idsString + ")\n";
                }

                if (mailboxIdsString != "")
                {
                    if (idsString != "")
                    {
                        // UNION plus the outer DISTINCT list a customer once even when found in
                        // several sources.
                        query += "	UNION\n";
                    }
                    query += "	SELECT M.customerId FROM SkCRMMessages M\n";
                    query += "	WHERE M.mailboxId IN (" + mailboxIdsString + ") AND NOT M.customerId IS NULL\n";
                }
                
                query += ") T\n";
                // Blocked customers drop out here, so any imported row they still hold is deleted
                // below.
                query += "INNER JOIN SkCRMCustomers C ON C.id = T.customerId AND C.blockEmails=0\n";

                Hashtable result = new Hashtable();

                dt = sql.LoadQuery(query);
                if (dt != null)
                {
                    for (int n = 0; n < dt.Rows.Count; n++)
                        result[(int)dt.Rows[n]["customerId"]] = true;
                }
                
                StringBuilder queryBuilder = new StringBuilder();
                foreach (DictionaryEntry entry in result)               
                {
                    // Only customers not yet in the campaign get a row, flagged secondary=1 to
                    // mark it as imported.
                    if (current[(int)entry.Key] == null)
                    {
                        queryBuilder.Append("INSERT INTO SkCRMCampaignCustomers (campaignId, customerId, secondary) VALUES (" +
                            Id + ", " + entry.Key + ", 1)\n");
                        added++;
                    }
                }

                foreach (DictionaryEntry entry in current)
                {
                    if (result[(int)entry.Key] == null)
                    {
                        // Limited to secondary=1 so rows added directly survive when they match no
                        // import source.
                        queryBuilder.Append("DELETE FROM SkCRMCampaignCustomers WHERE campaignId=" + Id + " AND customerId=" + entry.Key + " AND secondary=1\n");
                        deleted++;
                    }
                }
                
                // All inserts and deletes are sent as one transaction so the membership changes
                // apply together.
                query = "BEGIN TRANSACTION Import\n";
                query += queryBuilder.ToString() + "\n";
                query += "COMMIT TRANSACTION\n";
                sql.ExecuteQuery(query);

                // Cached campaign queries such as CustomerExists would otherwise keep the old
                // membership.
                Campaigns.DropSqlCache();
                
            }
        }

        /// <summary>
        /// Inserts only when no row exists for this pair, so repeated calls add one row. The cache
        /// is not dropped here; Campaigns.AddCustomer does that.
        /// </summary>
        public void AddCustomer(int customerId)
        {
            Sql sql = new Sql();
            if (sql.LoadQuery("SELECT id FROM SkCRMCampaignCustomers WHERE campaignId=" + Id + " AND customerId=" + customerId) == null)
            {
                sql.ExecuteQuery("INSERT INTO SkCRMCampaignCustomers (campaignId, customerId) VALUES (" + Id + ", " + customerId  + ")");
            }
        }

        /// <summary>
        /// Deletes imported and directly added rows alike.
        /// </summary>
        public void RemoveCustomer(int customerId)
        {
            Sql sql = new Sql();
            sql.ExecuteQuery("DELETE FROM SkCRMCampaignCustomers WHERE campaignId=" + Id + " AND customerId=" + customerId);
        }

    }
}
