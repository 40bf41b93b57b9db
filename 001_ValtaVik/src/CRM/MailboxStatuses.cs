using System.Data;
using System.Web;
using ValtaVik;
using System.Web.UI;

namespace CRM
{
	public static class MailboxStatuses
	{
		/// <summary>
		/// Loads MailboxStatus object with all data from database
		/// </summary>
		/// <param name="id">Id of the MailboxStatus object to be loaded</param>
		/// <returns>MailboxStatus object</returns>
		public static MailboxStatus Load(int id)
		{
			// Cached in the same "CRM/mailboxes" category as mailboxes, so Mailboxes.DropSqlCache
			// clears it. mailboxId, name and allowAll are cast directly and must not be NULL.
			DataTable dataTable = Cache.LoadQuery("SELECT mailboxId, [name], allowAll, rules " +
				"FROM SkCRMMailboxStatuses WHERE id=" + id, "CRM/mailboxes");

			if (dataTable != null)
				return new MailboxStatus(id, (int)dataTable.Rows[0]["mailboxId"], (string)dataTable.Rows[0]["name"],
					(bool)dataTable.Rows[0]["allowAll"], Common.CheckStr(dataTable.Rows[0]["rules"]));
			else
				return null;
		}
	}
}
