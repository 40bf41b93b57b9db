using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using ValtaVik;
using System.Web.UI;

namespace CRM
{
	/// <summary>
	/// Reads and writes mailbox rows in SkCRMMailboxes. All reads are cached under the
	/// "CRM/mailboxes" category, which DropSqlCache clears.
	/// </summary>
	public static class Mailboxes
	{
		/// <summary>
		/// Codes passed as obj to AddLog and stored unchanged in the log's object column.
		/// </summary>
		public static class LogObjects
		{
			public static string Mailbox = "M";
			public static string Message = "S";
		}

		/// <summary>
		/// Loads Mailbox objects with all data from database
		/// </summary>
		/// <param name="id">Id of the Mailbox object to be loaded</param>
		/// <returns>Mailbox object</returns>
		public static Mailbox Load(int id)
		{
			DataTable dataTable = Cache.LoadQuery("SELECT parentId, siteId, type, name, email, server, " +
				"port, username, password, ssl, leaveCopy, useReplyTo, userTemplateFile, " +
				"genericTemplateFile, genericTemplateContent, autoReply, autoReplyToSentItems, " +
				"autoReplyTemplateContent, autoReplyEmbedImages, dkimSignature, dkimSignatureKeySelector, " +
				"dkimSignaturePrivateKey, dkimSignaturePublicKey, movedMessageStatusId, " +
				"roleId, sendEmailsViaMailboxId " +
				"FROM SkCRMMailboxes WHERE id=" + id, "CRM/mailboxes");

			// A null table means no row; otherwise only the first row is read. The parent and the
			// send-via mailbox are built by recursive Load calls, so the whole chain above this
			// mailbox is loaded at once.
			if (dataTable != null)
				return new Mailbox(id, Common.SqlToInt(dataTable.Rows[0]["siteId"]),
					Load(Common.SqlToInt(dataTable.Rows[0]["parentId"])),
					Common.SqlToString(dataTable.Rows[0]["type"]),
					Common.SqlToString(dataTable.Rows[0]["name"]), Common.SqlToString(dataTable.Rows[0]["email"]),
					Common.SqlToString(dataTable.Rows[0]["server"]), Common.SqlToInt(dataTable.Rows[0]["port"]),
					Common.SqlToString(dataTable.Rows[0]["username"]),
					Common.SqlToString(dataTable.Rows[0]["password"]), Common.SqlToBit(dataTable.Rows[0]["ssl"]),
					Common.SqlToBit(dataTable.Rows[0]["leaveCopy"]), Common.SqlToBit(dataTable.Rows[0]["useReplyTo"]),
					Common.SqlToString(dataTable.Rows[0]["userTemplateFile"]),
					Common.SqlToString(dataTable.Rows[0]["genericTemplateFile"]),
					Common.SqlToString(dataTable.Rows[0]["genericTemplateContent"]),
					(bool)dataTable.Rows[0]["autoReply"], (bool)dataTable.Rows[0]["autoReplyToSentItems"],
					Common.SqlToString(dataTable.Rows[0]["autoReplyTemplateContent"]),
					Common.SqlToBit(dataTable.Rows[0]["autoReplyEmbedImages"]), (bool)dataTable.Rows[0]["dkimSignature"],
					Common.CheckStr(dataTable.Rows[0]["dkimSignatureKeySelector"]),
					Common.CheckStr(dataTable.Rows[0]["dkimSignaturePrivateKey"]),
					Common.CheckStr(dataTable.Rows[0]["dkimSignaturePublicKey"]),
					MailboxStatuses.Load(Common.CheckNum(dataTable.Rows[0]["movedMessageStatusId"])),
					Common.CheckNum(dataTable.Rows[0]["roleId"]), Load(Common.CheckNum(dataTable.Rows[0]["sendEmailsViaMailboxId"])));
			else
				return null;
		}

		/// <summary>
		/// Add log of connection to mailbox server
		/// </summary>
		/// <param name="mailboxId">Mailbox id</param>
		/// <param name="obj">Logged object type</param>
		/// <param name="message">Message with log</param>
		/// <param name="success">Did it succeed</param>
		/// <param name="messageId">Message id</param>
		public static void AddLog(int mailboxId, string obj, string message, bool success, int messageId)
		{
			Sql sql = new Sql();
			sql.ExecuteQuery("INSERT INTO SkCRMMailboxLog " +
				"(mailboxId, object, [date], message, success, messageId) " +
				"VALUES (" + mailboxId + ", '" + Common.StringToSql(obj) + "', getdate(), '" + Common.StringToSql(message) + "', " +
				Common.BitToSql(success) + ", " + Common.IntToSql(messageId, 0) + ");");
		}

		/// <summary>
		/// Gets menu path for mailboxes with site tree menu
		/// </summary>
		/// <param name="id">Mailbox id</param>
		/// <param name="isPopup">Is it a popup window or normal admin window</param>
		/// <returns>Array with menu path of every element in menu tree</returns>
		public static string[] MenuPath(int id, bool isPopup)
		{
			return Mailboxes.MenuPath(id, isPopup, false);
		}

		/// <summary>
		/// Gets menu path for mailboxes with site tree menu
		/// </summary>
		/// <param name="id">Item id</param>
		/// <param name="isPopup">Is it a popup window or normal admin window</param>
		/// <param name="ignoreIsPopup">Should we ignore isPopup parameter</param>
		/// <returns>Array with menu path of every element in menu tree</returns>
		public static string[] MenuPath(int id, bool isPopup, bool ignoreIsPopup)
		{
			List<string> path = new List<string>();
			DataTable dataTable =
					Cache.LoadQuery("SELECT parentId FROM SkCRMMailboxes WHERE id=" + id,
						"CRM/mailboxes");
			// Walks parent links upward, adding "id/isPopup" (or the bare id when ignoreIsPopup)
			// for each level. An unknown id gives an empty array; a missing parent row ends the
			// walk without the root entry.
			while (dataTable != null)
			{
				if (ignoreIsPopup)
					path.Add(id.ToString());
				else
					path.Add(id + "/" + isPopup.ToString().ToLower());

				if (Common.IsNull(dataTable.Rows[0]["parentId"]))
				{
					// The root entry always carries isPopup, even when ignoreIsPopup is set.
					path.Add("0/" + isPopup.ToString().ToLower());
					break;
				}

				id = (int)dataTable.Rows[0]["parentId"];
				dataTable =
					Cache.LoadQuery("SELECT parentId FROM SkCRMMailboxes WHERE id=" + id,
						"CRM/mailboxes");
			}
			// Root first: mailbox 7 under 3 under the top, with isPopup false, gives "0/false",
			// "3/false", "7/false".
			path.Reverse();

			return path.ToArray();
		}

		/// <summary>
		/// Returns mailbox path in a string format
		/// </summary>
		/// <param name="id">Mailbox id</param>
		/// <returns>Mailbox path</returns>
		public static string MenuPathAsString(int id)
		{
			List<string> path = new List<string>();
			DataTable dataTable =
					Cache.LoadQuery("SELECT parentId, [name] FROM SkCRMMailboxes WHERE id=" + id,
						"CRM/mailboxes");
			while (dataTable != null)
			{
				path.Add((string)dataTable.Rows[0]["name"]);

				if (Common.IsNull(dataTable.Rows[0]["parentId"]))
				{
					break;
				}

				id = (int)dataTable.Rows[0]["parentId"];
				dataTable =
					Cache.LoadQuery("SELECT parentId, [name] FROM SkCRMMailboxes WHERE id=" + id,
						"CRM/mailboxes");
			}
			// Names run from the top down, joined by "/", e.g. "Sales/Inbox"; an unknown id gives
			// an empty string.
			path.Reverse();

			string strPath = "";
			for (int i = 0; i < path.Count; i++)
			{
				if (i > 0)
					strPath += "/";
				strPath += path[i];
			}

			return strPath;
		}

		/// <summary>
		/// Drops cached data related to Mailboxes
		/// </summary>
		public static void DropSqlCache()
		{
			// MailboxStatuses reads under the same category, so this clears cached statuses too.
			Cache.DropSqlCacheCategory("CRM/mailboxes");
		}
	}
}
