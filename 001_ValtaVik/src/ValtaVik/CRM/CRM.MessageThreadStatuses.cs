/*
 * Loads one message thread status row by id, resolves its mailbox status through
 * MailboxStatuses.Load, and returns null when no row is found.
 */
using System;
using System.Data;
using CRM;

namespace ValtaVik.CRM {
	public static class MessageThreadStatuses {
		public static MessageThreadStatus Load(int id) {
			DataTable dt = Cache.LoadQuery("SELECT messageId, mailboxStatusId, userId, [date] FROM SkCRMMessageStatuses WHERE id=" + id, "CRM/mailboxes");
			if (dt != null) {
				return new MessageThreadStatus(id, (int)dt.Rows[0]["messageId"], MailboxStatuses.Load((int)dt.Rows[0]["mailboxStatusId"]), (int)dt.Rows[0]["userId"], (DateTime)dt.Rows[0]["date"]);
			} else return null;
		}
	}
}
