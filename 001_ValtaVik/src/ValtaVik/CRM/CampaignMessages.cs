/*
 * Static data access for campaign messages. Load and GetName read through Cache under the
 * "CRM/campaigns" category, Delete removes a message together with its link, recipient and
 * attachment rows, and DropSqlCache clears that category so that later loads go to the database.
 * Statuses holds the one-letter status codes and their labels.
 */
using System.Data;

namespace ValtaVik.CRM
{
	public static class CampaignMessages
	{
		public static CampaignMessage Load(int id)
		{
			DataTable dt = Cache.LoadQuery("SELECT campaignId, jobId, googleCampaignName, subject, content, contentEditable, fromEmail, fromName, status, measureStats, embedAllImages FROM SkCRMCampaignMessages WHERE id=" + id, "CRM/campaigns");
			// Returns null when no table comes back and reads only the first row. Columns that may
			// be NULL go through SqlToString or CheckStr.
			if (dt != null) return new CampaignMessage(id, Campaigns.Load((int)dt.Rows[0]["campaignId"]), (int)dt.Rows[0]["jobId"], Common.SqlToString(dt.Rows[0]["googleCampaignName"]), (string)dt.Rows[0]["subject"], Common.CheckStr(dt.Rows[0]["content"]), (bool)dt.Rows[0]["contentEditable"], Common.CheckStr(dt.Rows[0]["fromEmail"]), Common.CheckStr(dt.Rows[0]["fromName"]), (string)dt.Rows[0]["status"], (bool)dt.Rows[0]["measureStats"], (bool)dt.Rows[0]["embedAllImages"]);
			else return null;
		}

		/// <summary>
		/// Loads the campaign of the message with this id. Falls back to "Message " plus the id, for example
		/// "Message 7".
		/// </summary>
		public static string GetName(int id)
		{
			DataTable dt = Cache.LoadQuery("SELECT campaignId FROM SkCRMCampaignMessages WHERE id=" + id, "CRM/campaigns");
			Campaign campaign = dt != null ? Campaigns.Load((int)dt.Rows[0]["campaignId"]) : null;
			if (campaign != null) return campaign.Name;
			else return "Message " + id;
		}

		public static void Delete(int id)
		{
			Sql sql = new Sql();
			// Child rows are deleted before the message row.
			sql.ExecuteQuery("DELETE FROM SkCRMCampaignMessageLinks WHERE messageId=" + id, false);
			sql.ExecuteQuery("DELETE FROM SkCRMCampaignMessageCustomers WHERE messageId=" + id, false);
			sql.ExecuteQuery("DELETE FROM SkCRMCampaignMessageAttachments WHERE messageId=" + id, false);
			sql.ExecuteQuery("DELETE FROM SkCRMCampaignMessages WHERE id=" + id, true);
		}

		public static void DropSqlCache()
		{
			Cache.DropSqlCacheCategory("CRM/campaigns", true);
		}

		public static class Statuses
		{
			public const string New = "N";
			public const string Sent = "F";
			public const string Failed = "X";
			public const string Pending = "P";
			public const string Cancelled = "C";
			public const string Sending = "S";

			/// <summary>
			/// Unknown codes come back as given; for example "Z" returns "Z".
			/// </summary>
			public static string Describe(string status)
			{
				switch (status)
				{
					case New: return "New";
					case Sent: return "Sent";
					case Failed: return "Failed";
					case Pending: return "Pending";
					case Cancelled: return "Cancelled";
					case Sending: return "Sending";
					default: return status;
				}
			}
		}
	}
}
