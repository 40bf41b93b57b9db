/*
 * Holds an e-mail or web CRM message with its recipients, attachments and form fields, and stores
 * it in the SkCRM tables. Save writes the message row first, then uses the new id to store
 * recipients, move attachment files into a per-message folder, and store form fields, and finally
 * sets the attachment flags. When the HTML body is shown, PrepareBodyHtml passes it through an
 * allow-list writer, removes javascript: and vbscript: links, and points cid: references at stored
 * embedded files. ProcessNewMessage runs after an incoming message is saved: it renders web
 * message bodies and sends auto-replies through the template web service. Database reads go
 * through the "CRM/messages" cache category, which is dropped after writes.
 */
using System;
using System.IO;
using System.Xml.Schema;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Data;
using Sk = ValtaVik.CRM.Messages;

namespace ValtaVik.CRM
{
	//Message attachment
	public class MessageAttachment
	{
		public string ContentId;
		public int FileId;
		public int UserId;
		public string Type;
		public long Size;
		public string file;
		
		public MessageAttachment(string contentId, string file, int fileId, int userId, string type)
		{
			ContentId = contentId;
			FileId = fileId;
			UserId = userId;
			Type = type;
			this.file = file;
		}

		/// <summary>
		/// Returns the stored path if one is set; otherwise it reads the path from SkCRMStorage by
		/// FileId, through the "CRM/messages" cache, and keeps it in the field so later reads skip
		/// the query. It returns an empty string when the query gives no table.
		/// </summary>
		public string File
		{
			get
			{
				if (file != "") return file;

				DataTable table = Cache.LoadQuery("SELECT S.[file] FROM SkCRMStorage S WHERE S.id=" + FileId, "CRM/messages");

				if (table != null)
				{
					file = (string)table.Rows[0]["file"];
					return (string)table.Rows[0]["file"];
				}
				else return "";
			}
		}

	}

	//Message recipient
	public class MessageRecipient
	{
		public string Email;
		public string Name;
		public global::CRM.Customer Customer;
		public int Order;
		public string Type;

		public MessageRecipient(string email, string name, global::CRM.Customer customer, 
								 int order, string type)
		{
			this.Email = email;
			Name = name;
			Customer = customer;
			Order = order;
			Type = type;
		}
	}

	// Thread status
	public class MessageThreadStatus
	{
		public int Id;
		public int MessageId;
		public global::CRM.MailboxStatus MailboxStatus;
		public int UserId;
		private DateTime Date;

		public MessageThreadStatus(int id, int messageId, global::CRM.MailboxStatus mailboxStatus, int userId, DateTime date)
		{
			Id = id;
			MessageId = messageId;
			MailboxStatus = mailboxStatus;
			UserId = userId;
			Date = date;
		}
	}

	// Dynamic Form Field
	public class MessageFormField
	{
		public string Id;
		public string Type;
		public string Name;
		public string Description;
		public string Value;
		public string ValueString;
		public string ValueLongString;
		public int? ValueInteger;
		public decimal? ValueDecimal;
		public DateTime? ValueDateTime;
		public Boolean? ValueBoolean;
		public int Order;

		public MessageFormField(string id, string type, string name, string description, string value, string valueString,
			int? valueInteger, decimal? valueDecimal, DateTime? valueDateTime, Boolean? valueBoolean, int order)
		{
			Id = id;
			Type = type;
			Name = name;
			Description = description;
			Value = value;
			ValueString = valueString;
			ValueInteger = valueInteger;
			ValueDecimal = valueDecimal;
			ValueDateTime = valueDateTime;
			ValueBoolean = valueBoolean;
			Order = order;
		}

	}

	//Message
	public class Message
	{
		public int Id;
		public global::CRM.Mailbox Mailbox;
		public string Type;
		public DateTime Date;
		public string Subject;
		public string Header;
		public string BodyHtml;
		public string BodyText;
		public string Direction;
		public global::CRM.Customer Customer;
		public string FromEmail;
		public string FromEmailName;
		public string ReplyTo;
		public MessageRecipient Recipient;  /* Single customer (send message) */
		public List<MessageRecipient> Recipients;  /* Multiple recipients (new or reply message)*/
		public int UserId;
		public string Status;
		public MessageThreadStatus ThreadStatus;
		public int ThreadId;
		public Message Reference;
		public List<MessageAttachment> Attachments;
		public List<MessageAttachment> EmbeddedAttachments;
		public List<MessageAttachment> FileAttachments;
		public List<MessageFormField> FormFields;

		/// <summary>
		/// With a reference (a reply), the thread status and thread id come from the referenced
		/// message; without one, the status is loaded by threadStatusId and the message starts its
		/// own thread, with ThreadId equal to Id. Attachments are split by Type into embedded and
		/// file lists; an attachment of any other type goes into neither list. Both lists stay null
		/// when attachments is null.
		/// </summary>
		public Message(int id, global::CRM.Mailbox mailbox, string type, DateTime date, string subject,
			string header, string bodyHtml, string bodyText, string direction, global::CRM.Customer customer, 
			string fromEmail, string fromEmailName, string replyTo, List<MessageRecipient> recipients,
			int userId, string status, int threadStatusId, Message reference, List<MessageAttachment> attachments, 
			List<MessageFormField> formFields)
		{
			Id = id;
			Mailbox = mailbox;
			Type = type;
			Date = date;
			Subject = subject;
			Header = header;
			BodyHtml = bodyHtml;
			BodyText = bodyText;
			Direction = direction;
			Customer = customer;
			FromEmail = fromEmail;
			FromEmailName = fromEmailName;
			ReplyTo = replyTo;
			Recipients = recipients;
			UserId = userId;
			Status = status;

			ThreadStatus = reference == null ? MessageThreadStatuses.Load(threadStatusId) : reference.ThreadStatus;
			ThreadId = reference == null ? Id : reference.Id;

			Reference = reference;
			Attachments = attachments;
			FormFields = formFields;

			if (Attachments != null)
			{
				EmbeddedAttachments = new List<MessageAttachment>();
				FileAttachments = new List<MessageAttachment>();

				for (int i = 0; i <= Attachments.Count - 1; i++)
				{
					if (Attachments[i].Type == Sk.AttachmentTypes.Embedded) EmbeddedAttachments.Add(Attachments[i]);
					if (Attachments[i].Type == Sk.AttachmentTypes.File) FileAttachments.Add(Attachments[i]);
				}
			}
		}

		/// <summary>
		/// Inserts the message and replaces Id with the new row id, which every later insert uses
		/// as messageId. Call it only once per message, because each call inserts a new row.
		/// </summary>
		public int Save()
		{
			Sql sql = new Sql();

			sql.ExecuteQuery("INSERT INTO SkCRMMessages (mailboxId, type, subject, header, bodyHtml, bodyText, direction, customerId, fromEmail, fromEmailName, " +
							 "replyTo, status, referenceId) VALUES (" + Mailbox.Id + ", '" + Common.StringToSql(Type) + "', N'" + Common.StringToSql(Subject) + "', N'" +
							 Common.StringToSql(Header) + "', N'" + Common.StringToSql(BodyHtml) + "', N'" + Common.StringToSql(BodyText) + "', '" + Common.StringToSql(Direction) + "', " + 
							 (Customer == null ? "NULL" : Common.IntToSql(Customer.Id)) + ", '" + Common.StringToSql(FromEmail) + "', N'" + Common.StringToSql(FromEmailName) + "', '" +
							 Common.StringToSql(ReplyTo) + "', '" + Common.StringToSql(Status) + "', " + (Reference == null ? "NULL" : Reference.Id.ToString()) + ");"
			);

			Id = sql.LastId;

			int i = 0;

			if (Recipients != null)
			{
				i = 0;

				// The order column is numbered from 1 in list order. For example, three recipients
				// get orders 1, 2 and 3, whatever their Order fields hold.
				for (int j = 0; j <= Recipients.Count - 1; j++)
				{
					sql.ExecuteQuery("INSERT INTO SkCRMMessageRecipients (messageId, email, [name], [order], type) VALUES (" + Id + ", '" + Common.StringToSql(Recipients[j].Email) + "', N'" + Common.StringToSql(Recipients[j].Name) + "', " + (i += 1) + ", '" + Common.StringToSql(Recipients[j].Type) + "');");
				}
			}

			bool hasFileAttachments = false;
			bool hasEmbeddedAttachments = false;

			if (Attachments != null)
			{
				// Each attachment's File is taken as the source path and moved, not copied, to
				// FilesRoot/crm/MessageAttachments/{Id}/{file name}. Storage rows hold the path
				// relative to FilesRoot/crm, which PrepareBodyHtml later joins to the storage URL.
				for (int j = 0; j <= Attachments.Count - 1; j++)
				{
					// Copy attachment and update message attachment data
					string path = "MessageAttachments/" + Id;
					string filesRoot = Filelib.FilesRoot() + "/crm";
					string file = path + "/" + Common.GetFileName(Attachments[j].File);

					Common.CreateFullPath(filesRoot + "/" + path);

					bool success = true;

					try
					{
						System.IO.File.Move(Attachments[j].File, filesRoot + "/" + file);
					}
					catch (Exception e)
					{
						success = false;
						Error.SendToDeveloper(Common.GetSetting("PageErrorHandlerRecipients"), "CRM4: Failed to save attachment", "Failed to save attachment to from " + Attachments[j].File + " to " + filesRoot + "/" + file + ": " + e.Message, System.Web.HttpContext.Current, null);
					}

					if (success)
					{
						sql.ExecuteQuery("INSERT INTO SkCRMStorage (messageId, [file]) VALUES (" + Id + ", '" + Common.StringToSql(file) + "');");
						int fileId = sql.LastId;

						// Only embedded attachments store a content id and type, so cid: links in
						// the body can be matched. Any other type is stored with only messageId
						// and fileId.
						if (Attachments[j].Type == Sk.AttachmentTypes.Embedded)
						{
							sql.ExecuteQuery("INSERT INTO SkCRMMessageAttachments (messageId, fileId, contentId, type) VALUES (" + Id + ", '" + fileId + "', '" + Common.StringToSql(Attachments[j].ContentId) + "', '" + Sk.AttachmentTypes.Embedded + "');");
							hasEmbeddedAttachments = true;
						}
						else
						{
							sql.ExecuteQuery("INSERT INTO SkCRMMessageAttachments (messageId, fileId) VALUES (" + Id + ", '" + fileId + "');");
							hasFileAttachments = true;
						}
					}
				}
			}

			if (FormFields != null)
			{
				// Nullable typed values are written as SQL NULL when they have no value. The order
				// column is the zero-based list index, unlike recipient order, which starts at 1.
				for (int j = 0; j <= FormFields.Count - 1; j++)
				{
					MessageFormField f = FormFields[j];

					string sqlInsert = "INSERT INTO SkCRMMessageFormFields (messageId, uniqueId, [type], [name], description, value, valueString, valueInteger, valueDecimal, valueDateTime, valueBoolean, [order])";
					sqlInsert += " VALUES ";
					sqlInsert += "(" + Id + ", '" + Common.StringToSql(f.Id) + "', '" + Common.StringToSql(f.Type) + "', '" + Common.StringToSql(f.Name) + "', '" + Common.StringToSql(f.Description) +
						"', '" + Common.StringToSql(f.Value) +
						"', " + (f.ValueString != null ? "'" + Common.StringToSql(f.ValueString) + "'" : "NULL") +
						", " + (f.ValueInteger != null ? f.ValueInteger.Value.ToString() : "NULL") +
						", " + (f.ValueDecimal != null ? Common.DecimalToSql((decimal)f.ValueDecimal) : "NULL") +
						", " + (f.ValueDateTime != null ? Common.DateToSql((DateTime)f.ValueDateTime) : "NULL") +
						", " + (f.ValueBoolean != null ? Common.BitToSql((bool)f.ValueBoolean).ToString() : "NULL") +
						", " + j.ToString() + ")";
					sql.ExecuteQuery(sqlInsert);
				}
			}

			// The log lists "T" recipients as the receivers and "B" recipients as bcc, so its Id
			// must already be the new row id.
			Mailbox.AddLog(global::CRM.Mailboxes.LogObjects.Message, "Added message: " + Subject + " sent from " + FromEmail + " to " + RecipientsAsString(true, false, ";") + ", bcc: " + RecipientsAsString(false, true, ";"), true, Id);			

			// The flags are set only for attachments whose files were moved. For example, if one
			// file attachment fails to move and one embedded attachment succeeds, only
			// hasEmbeddedAttachments is set.
			sql.ExecuteQuery("UPDATE SkCRMMessages SET hasFileAttachments=" + Common.BitToSql(hasFileAttachments) + ", hasEmbeddedAttachments=" + Common.BitToSql(hasEmbeddedAttachments) + " WHERE id=" + Id);

			return Id;
		}

		public string RecipientsAsString(bool includeTo, bool includeBcc)
		{
			return RecipientsAsString(includeTo, includeBcc, ";");
		}

		/// <summary>
		/// Collects the e-mail addresses of "T" recipients, "B" recipients, or both, in list order.
		/// Recipients of any other type are left out, and an empty or null list gives an empty
		/// string.
		/// </summary>
		public string RecipientsAsString(bool includeTo, bool includeBcc, string delimiter)
		{
			string result = "";

			if (Recipients != null)
			{
				for (int i = 0; i <= Recipients.Count - 1; i++)
				{					
					if ((includeTo && Recipients[i].Type == "T") || (includeBcc && Recipients[i].Type == "B"))
					{
						if (result != "") result += "; ";
						result += Recipients[i].Email;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Reloads both bodies through the cache. It throws when the query returns no table, so
		/// callers get an exception rather than empty bodies.
		/// </summary>
		public void LoadContent()
		{
			DataTable table = Cache.LoadQuery("SELECT bodyHtml, bodyText FROM SkCRMMessages WHERE id=" + Id, "CRM/messages");			

			if (table != null)
			{
				BodyHtml = Common.SqlToString(table.Rows[0]["bodyHtml"]);
				BodyText = Common.SqlToString(table.Rows[0]["bodyText"]);
			}
			else throw new Exception("LoadContent(" + Id + ") failed.");
		}
	
		/// <summary>
		/// When an e-mail message ("E") has no HTML body, its plain text body is used with line
		/// breaks turned into br tags. For other types, an empty HTML body stays empty.
		/// </summary>
		public string PrepareBodyHtml()
		{
			string result = BodyHtml;
			if (result == "" && Type == "E") result = Common.NewLineToBreak(BodyText);
			
			return PrepareBodyHtml(result);
		}

		/// <summary>
		/// Works on raw message HTML. The order of steps matters: nbsp entities are hidden before
		/// the writer runs and restored after its own nbsp output has turned into spaces. The
		/// wrapping root element and the replacement tags are removed only after writing. Script
		/// links are removed before cid: links are rewritten to storage URLs.
		/// </summary>
		public string PrepareBodyHtml(string html)
		{
			// Protect non-breaking spaces
			html = Common.Replace(html, "&nbsp;", "##SK4NBSP##");
			
			// Convert XML Declaration to tag to pass checks
			html = Common.ReplaceTag(html, "?xml", "");

			// Convert <br> to <br/> to pass checks
			html = Common.ReplaceTag(html, "br", "<br/>");

			// Create html reader and writer
			HtmlReader reader = new HtmlReader("<root>" + html + "</root>");
			reader.AllowNodePrefix = true;
			StringBuilder output = new StringBuilder();
			HtmlWriter writer = new HtmlWriter(output);

			// Prepare tags
			writer.AllowedTags.Clear();
			// Tags outside this list are written under the replacement tag name. The three sk4_
			// names also let those marker tags through.
			writer.AllowedTags.AddRange(new string[] { 
				"p", "em", "strong", "b", "i", "u", "strike", "s", "sub", "sup", "ul", "li", "ol", "dl", "dt", "dd", "dir", 
				"br", "nobr", "table", "tr", "td", "a", "abbr", "acronym", "address", "area", "basefont", "bdo", "big", "blockquote", 
				"body", "caption", "center", "cite", "code", "col", "colgroup", "dd", "del", "dfn", "div", "fieldset", "font", 
				"h1", "h2", "h3", "h4", "h5", "h6", "head", "hr", "html", "img", "ins", "kbd", "legend",  
				"map", "menu", "noframes", "noscript", "pre", "q", "samp", "small", "span", "style", 
				"tbody", "tfoot", "th", "thead", "title", "tt", "var", "sk4_comment_start", "sk4_comment_end", "sk4_endif"
			});

			// Prepare attributes
			writer.AllowedAttributes.Clear();
			writer.AllowedAttributes.AddRange(new string[] {
				"abbr", "", "align", "alt", "axis", "background", "bgcolor", "border", "cellpadding", "cellspacing", "char", 
				"charoff", "charset", "cite", "class", "clear", "color", "colspan", "compact", "content", "coords", "datetime", "dir", "face", "headers", "height", "href", "hreflang", "hspace", 
				"ismap", "id", "lang", "longdesc", "media", "noshade", "nowrap", "rowspan", "rules", 
				"scheme", "scope", "shape", "size", "span", "src", "standby", "start", "style", "summary", "target", "title", "type", 
				"usemap", "valign", "value", "version", "vspace", "width"
			});

			// Allow comments
			writer.EnableComments = true;

			// Replace disallowed tags with "boogie"
			writer.ReplacementTag = "boogie";

			// Filter output to allow only valid tags
			writer.FilterOutput = true;

			// Read the source and write out all nodes
			reader.Read();
			while (!reader.EOF) writer.WriteNode(reader, true);

			// Get output
			string result = output.ToString();

			// Every &nbsp; the writer produces becomes a plain space. Only the nbsp entities in
			// the source survive, because they were hidden behind the placeholder until after this
			// step.
			result = result.Replace("&nbsp;", " ");
			result = result.Replace("##SK4NBSP##", "&nbsp;");

			// Fix replaced tags
			while (result.IndexOf("<boogie>", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				result = Common.ReplaceTag(result, "boogie", "");
				result = Common.ReplaceTag(result, "/boogie", "");
			}

			// Remove root tag
			result = result.Replace("<root>", "");
			result = result.Replace("</root>", "");

			// Neutralize script links
			result = RemoveScriptUrls(result);

			// Replace file ids with link
			if (EmbeddedAttachments != null)
			{
				for (int i = 0; i <= EmbeddedAttachments.Count - 1; i++)
				{
					string href = Common.RootUrlPath() + "admin/files/storage/crm/" + EmbeddedAttachments[i].File;
					result = Common.Replace(result, "cid:" + EmbeddedAttachments[i].ContentId, href);
				}
			}

			// Enable multiple spaces
			result = result.Replace(">&nbsp;</o:p>", ">&nbsp;&nbsp;</o:p>");
			
			return result;
		}

		/// <summary>
		/// Group 1 holds the whitespace, the attribute name and the equals sign; group 2 holds the
		/// value, which may be double-quoted, single-quoted or bare. Because the pattern needs
		/// whitespace before the name, an attribute such as data-href is not matched. A matched
		/// value becomes "#" only when its scheme is javascript: or vbscript:; any other match is
		/// returned unchanged.
		/// </summary>
		private static string RemoveScriptUrls(string html)
		{
			return Regex.Replace(html, @"(\s(?:href|src|background|longdesc|usemap|cite|action)\s*=\s*)(""[^""]*""|'[^']*'|[^\s>]+)", delegate(Match m)
			{
				// The value is entity-decoded, and every character at or below a space is dropped
				// and the rest lowercased before the scheme check. For example, href="
				// Java&#9;Script:x()" becomes href="#". Quoted and unquoted values are both
				// matched.
				string value = System.Web.HttpUtility.HtmlDecode(m.Groups[2].Value.Trim('"', '\''));
				StringBuilder scheme = new StringBuilder();
				foreach (char c in value) if (c > ' ') scheme.Append(char.ToLowerInvariant(c));
				string s = scheme.ToString();
				if (s.StartsWith("javascript:") || s.StartsWith("vbscript:")) return m.Groups[1].Value + "\"#\"";
				return m.Value;
			}, RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Core.Initialize fills siteData and languageData, which give the site and language ids
		/// for template rendering. On the frontend, the template service is called at the backend
		/// URL; otherwise it is called at the site's own URL.
		/// </summary>
		public void ProcessNewMessage()
		{
			SiteData siteData = null;
			LanguageData languageData = null;

			Core.Initialize(ref siteData, ref languageData);

			ValtaVik.CrmMessageTemplate.messageTemplate handler = new ValtaVik.CrmMessageTemplate.messageTemplate();

			if (siteData.IsFrontend) handler.Url = siteData.BackendUrl + "services/CRM/messageTemplate.asmx"; 
			else handler.Url = siteData.Url + "services/CRM/messageTemplate.asmx"; 

			// Generate body for incoming web messages
			if ((Direction == "I") && (Type == "W"))
			{
				string bodyHtml = handler.GenerateHtml(Mailbox.GenericTemplateFile, Mailbox.GenericTemplateContent, Id, "", false, siteData.Id, languageData.Id);
			
				Sql sql = new Sql();
				sql.ExecuteQuery("UPDATE SkCRMMessages SET bodyHtml=N'" + Common.StringToSql(bodyHtml) + "' WHERE id=" + Id);

				Cache.DropSqlCacheCategory("CRM/messages", true);
			}

			// AutoReply
			if (Mailbox.AutoReply && Direction == "I" && Mailbox.GenericTemplateFile != "" && Customer != null)
			{
				string subject = "Re: " + Subject;
				string bodyHtml = handler.GenerateHtml(Mailbox.GenericTemplateFile, Mailbox.AutoReplyTemplateContent, 0, "", true, siteData.Id, languageData.Id);

				Mailbox.SendEmail(Customer.Email, subject, bodyHtml, Mailbox.AutoReplyEmbedImages, null, false);

                // The outgoing copy references this message, so it joins this message's thread and
                // shares its thread status. It is given no attachments or form fields, and its
                // Save adds its own log entry.
                if (Mailbox.AutoReplyToSentItems)
                {
                    List<MessageRecipient> recipients = new List<MessageRecipient>();
                    recipients.Add(new MessageRecipient(Customer.Email, Customer.Name, Customer, 0, "T"));

                    Message message = new Message(0, Mailbox, "E",
                        Date, subject, "", bodyHtml, "", "O", Customer, Mailbox.Email, Mailbox.Name, "",
                        recipients, 0, "N", 0, this, null, null);

                    message.Save();
                    Cache.DropSqlCacheCategory("CRM/messages", true);
                }
			}
		}
	}
}
