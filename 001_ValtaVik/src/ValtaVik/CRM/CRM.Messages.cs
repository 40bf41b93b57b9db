/*
 * Static helpers for CRM messages: single-letter codes for status, direction, recipient and
 * message types, loading a message with its related rows, and thread operations. Threads are
 * linked by referenceId, which points from each reply to its root message. GetThreadMessageId
 * resolves that root, and Delete and Move act on the root together with every message that
 * references it. The thread id also travels in subjects as a "[#...]" tag, which
 * SetReferenceToSubject writes and GetReferenceIdFromSubject reads back. Reads go through the
 * "CRM/messages" query cache, which DropSqlCache clears.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml.XPath;
using System.Web;
using System.Security.Cryptography;
using System.Net.Sockets;
using System.Net.Mime;
using System.Security.Cryptography.X509Certificates;
using System.Net.Mail;
using CRM;

namespace ValtaVik.CRM {
	public static class Messages {
		public static class Statuses {
			public const string Pending = "P";
			public const string New = "N";
			public const string Read = "R";

			public static string Describe(string status) {
				switch (status) {
					case Pending:
						return "Pending";
					case New:
						return "New";
					case Read:
						return "Read";
				}
				// Unknown codes are returned unchanged.
				return status;
			}
		}

		public static class AttachmentTypes {
			public static string File = "F";
			public static string Embedded = "E";
		}

		public static class Directions {
			public const string Incoming = "I";
			public const string Outgoing = "O";
		}

		public static class RecipientTypes {
			public const string To = "T";
			public const string Bcc = "B";
		}

		public static class Types {
			public const string Email = "E";
			public const string WebForm = "W";
		}

		public static Message Load(int id, bool loadContent) {
			// Body columns are selected only when loadContent is set; otherwise both bodies stay
			// empty strings. A null table means there is no such message, and the method returns
			// null.
			DataTable dt = Cache.LoadQuery("SELECT id, mailboxId, type, [date], subject, header " + (loadContent ? ", bodyHtml, bodyText" : "") + ", direction, customerId, fromEmail, fromEmailName, replyTo, userId, status, threadStatusId, referenceId FROM SkCRMMessages WHERE id=" + id, "CRM/messages");
			if (dt != null) {
				List<MessageRecipient> mr = null;
				// Recipients keep their stored [order], and each recipient's customer is loaded
				// separately.
				DataTable drdt = Cache.LoadQuery("SELECT email, [name], customerId, [order], type FROM SkCRMMessageRecipients WHERE messageId=" + id + " ORDER BY [order]", "CRM/messages");
				if (drdt != null) {
					mr = new List<MessageRecipient>();
					for (int i = 0; i <= drdt.Rows.Count - 1; i++)
						mr.Add(new MessageRecipient(
							Common.SqlToString(drdt.Rows[i]["email"]),
							Common.SqlToString(drdt.Rows[i]["name"]),
							Customers.Load(Common.SqlToInt(drdt.Rows[i]["customerid"])),
							Common.SqlToInt(drdt.Rows[i]["order"]),
							Common.SqlToString(drdt.Rows[i]["type"])
							));
				}

				List<MessageAttachment> att = null;
				DataTable dadt = Cache.LoadQuery("SELECT fileId, userId, type, contentId FROM SkCRMMessageAttachments WHERE messageId=" + id + " ORDER BY id", "CRM/messages");
				if (dadt != null) {
					att = new List<MessageAttachment>();
					for (int i = 0; i <= dadt.Rows.Count - 1; i++)
						att.Add(new MessageAttachment(Common.SqlToString(dadt.Rows[i]["contentId"]), "", (int)dadt.Rows[i]["fileId"], Common.SqlToInt(dadt.Rows[i]["userId"]), Common.SqlToString(dadt.Rows[i]["type"])));
				}

				string bodyHtml = loadContent ? Common.SqlToString(dt.Rows[0]["bodyHtml"]) : "";
				string bodyText = loadContent ? Common.SqlToString(dt.Rows[0]["bodyText"]) : "";
				int threadStatusId = Common.SqlToInt(dt.Rows[0]["threadStatusId"], 0);
				Customer customer = Customers.Load(Common.SqlToInt(dt.Rows[0]["customerId"]));
				Message referenceMessage = null;
				// The referenced message is loaded without content, so its bodies and form fields
				// are not read, and its own reference is followed the same way.
				if (dt.Rows[0]["referenceId"] != null) referenceMessage = Load(Common.SqlToInt(dt.Rows[0]["referenceId"]), false);

				List<MessageFormField> formFields = null;
				if (loadContent) {
					// Form fields are read only with content. Each field gets its position in the
					// [order]-sorted result as its order, not the stored value.
					DataTable ff = Cache.LoadQuery("SELECT uniqueId, [type], [name], [description], value, valueString, valueInteger, valueDecimal, valueDateTime, valueBoolean, [order] FROM SkCRMMessageFormFields WHERE messageId=" + id + " ORDER BY [order]", "CRM/messages");
					if (ff != null) {
						formFields = new List<MessageFormField>();
						for (int i = 0; i < ff.Rows.Count; i++) {
							formFields.Add(new MessageFormField(
								(string)ff.Rows[i]["uniqueId"],
								(string)ff.Rows[i]["type"],
								(string)ff.Rows[i]["name"],
								(string)ff.Rows[i]["description"],
								(string)ff.Rows[i]["value"],
								Common.CheckStr(ff.Rows[i]["valueString"]),
								Common.IsNull(ff.Rows[i]["valueInteger"]) ? (int?)null : (int?)ff.Rows[i]["valueInteger"],
								Common.IsNull(ff.Rows[i]["valueDecimal"]) ? (decimal?)null : (decimal?)ff.Rows[i]["valueDecimal"],
								Common.IsNull(ff.Rows[i]["valueDateTime"]) ? (DateTime?)null : (DateTime?)ff.Rows[i]["valueDateTime"],
								Common.IsNull(ff.Rows[i]["valueBoolean"]) ? (bool?)null : (bool?)ff.Rows[i]["valueBoolean"],
								i));
						}
					}
				}

				Mailbox mailbox = Mailboxes.Load((int)dt.Rows[0]["mailboxId"]);
				return new Message(id, mailbox, (string)dt.Rows[0]["type"], (DateTime)dt.Rows[0]["date"], (string)dt.Rows[0]["subject"], Common.SqlToString(dt.Rows[0]["header"]), bodyHtml, bodyText, (string)dt.Rows[0]["direction"], customer, Common.SqlToString(dt.Rows[0]["fromEmail"]), Common.SqlToString(dt.Rows[0]["fromEmailName"]), Common.SqlToString(dt.Rows[0]["replyTo"]), mr, Common.SqlToInt(dt.Rows[0]["userId"]), (string)dt.Rows[0]["status"], Common.SqlToInt(dt.Rows[0]["threadStatusId"]), referenceMessage, att, formFields);
			} else return null;
		}

		public static Message GetReferenceFromSubject(string subject) {
			int referenceId = GetReferenceIdFromSubject(subject);
			return Load(referenceId, false);
		}

		public static int GetReferenceIdFromSubject(string subject) {
			string bareSubject = "";
			return GetReferenceIdFromSubject(subject, ref bareSubject);
		}

		public static int GetReferenceIdFromSubject(string subject, ref string bareSubject) {
			bareSubject = subject;
			// The tag is recognised only after the first character (startIndex > 0) and runs up to
			// the next ']'. "Re: Order [#0000042]" yields 42 and bareSubject "Re: Order". The text
			// between the markers goes through Common.CheckNum with a default of 0, and a subject
			// without a tag returns 0.
			int startIndex = subject.IndexOf("[#");
			if (startIndex > 0) {
				int endIndex = subject.IndexOf(']', startIndex);
				if (endIndex > 0) {
					string s = subject.Substring(startIndex + 2, endIndex - startIndex - 2);
					bareSubject = bareSubject.Replace("[#" + s + "]", "").Trim();
					return Common.CheckNum(s, 0);
				}
			}
			return 0;
		}

		public static string SetReferenceToSubject(string subject, int referenceId) {
			string id = referenceId.ToString();
			// The bound is re-evaluated as id grows, so padding stops early. 42 (two digits) gets
			// five zeros and becomes "0000042", and a ten-digit id gets one zero.
			for (int i = 0; i <= 10 - id.Length; i++) id = "0" + id;
			return subject + " [#" + id + "]";
		}

		public static int GetThreadMessageId(int id) {
			DataTable dt = Cache.LoadQuery("SELECT referenceId FROM SkCRMMessages WHERE id=" + id, "CRM/messages");
			if (dt != null) {
				// A message with a positive referenceId belongs to that thread root; otherwise it
				// is the root itself. A result of 0 means the message was not found.
				int referenceId = Common.CheckNum(dt.Rows[0]["referenceId"]);
				if (referenceId > 0)
					return referenceId;
				else
					return id;
			} else return 0;
		}

		public static void DropSqlCache() {
			Cache.DropSqlCacheCategory("CRM/messages", true);
		}

		public static void Delete(int id, int userId) {
			Sql sql = new Sql();
			// Deletion only marks rows inactive with a date and user, and the second statement
			// does the same for every reply in the thread.
			sql.ExecuteQuery("UPDATE SkCRMMessages SET active=0, dateDeleted=getdate(), deletedById=" + Common.IntToSql(userId, 0) + " WHERE id=" + id, false);
			sql.ExecuteQuery("UPDATE SkCRMMessages SET active=0, dateDeleted=getdate(), deletedById=" + Common.IntToSql(userId, 0) + " WHERE referenceId=" + id, false);
			sql.Close();
		}

		public static void Move(int messageId, int mailboxId, int userId) {
			// The thread root is resolved first, so moving any reply moves the whole thread. The
			// root is loaded before the update, so its Mailbox still names the source mailbox.
			Message thisMessage = Messages.Load(Messages.GetThreadMessageId(messageId), false);
			if (thisMessage != null) {
				Sql sql = new Sql();
				sql.ExecuteQuery("UPDATE SkCRMMessages SET mailboxId=" + mailboxId + " WHERE id=" + thisMessage.Id, false);
				sql.ExecuteQuery("UPDATE SkCRMMessages SET mailboxId=" + mailboxId + " WHERE referenceId=" + thisMessage.Id, false);

				string xml = "";
				// The event stores both an XML record of the move and a readable description of
				// it.
				xml = "<move_to_mailbox id=\"" + thisMessage.Id + "\" from=\"" + thisMessage.Mailbox.Id + "\" to=\"" + mailboxId + "\" />";

				string eventString = "Moved from '" + Mailboxes.MenuPathAsString(thisMessage.Mailbox.Id) + "' to '" + Mailboxes.MenuPathAsString(mailboxId) + "'";
				// The author name is appended only for a positive user id.
				if (userId > 0) eventString = eventString + " by " + Core.GetAuthorName(userId);
				sql.ExecuteQuery("INSERT INTO SkCRMMessageEvents (messageId, userId, [event], [xml]) VALUES (" + thisMessage.Id + ", " + Common.IntToSql(userId, 0) + ", '" + Common.StringToSql(eventString) + "', '" + Common.StringToSql(xml) + "');");
				sql.Close();
			}
		}
	}
}
