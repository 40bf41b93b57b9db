/*
 * Reads new mail from a POP3 or IMAP account, separates delivery bounces from ordinary mail, and
 * stores ordinary mail as CRM messages linked to customers. It also builds and sends HTML mail
 * over SMTP, with optional DKIM and DomainKey signatures. ReadNewMessages drives reading:
 * ReadMailbox opens the connection and returns a bundle, plus the live MailMan or Imap object
 * through a ref parameter. ReadNewMessages reuses that object to delete messages and then ends the
 * session. The SkCRMMailboxSeenUidls table records server ids that were already imported while
 * copies stay on the server, so later reads skip them. The SendEmail overloads all lead to one
 * builder that turns image sources into embedded parts, then to a sender that renders MIME bytes
 * and relays them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Text;
using System.Collections;
using ValtaVik;
using ValtaVik.CRM;
using Chilkat;

namespace CRM
{
	/// <summary>
	/// Holds one mailbox row's settings and carries out the reading, importing and sending for that
	/// mailbox.
	/// </summary>
	public class Mailbox
	{
		public int Id;
		public int SiteId;
		public Mailbox Parent;
		public string Type;
		public string Name;
		public string NameWithEmail;
		/// <summary>
		/// When SendEmailsViaMailbox is set, its address is returned instead of the stored one, so
		/// reading Email may not give back what was assigned. SendEmail uses this value as the SMTP
		/// sender and to derive the DKIM domain.
		/// </summary>
		public string Email { get { if (SendEmailsViaMailbox != null) return SendEmailsViaMailbox.Email; else return email; } set { email = value; } }
		public string Server;
		public int Port;
		public string Username;
		public string Password;
		public bool Ssl;
		public bool LeaveCopy;
		public bool UseReplyTo;
		public string UserTemplateFile;
		public string GenericTemplateFile;
		public string GenericTemplateContent;
		public bool AutoReply;
		public bool AutoReplyToSentItems;
		public string AutoReplyTemplateContent;
		public bool AutoReplyEmbedImages;
		public bool DKIMSignature;
		public string DKIMSignatureKeySelector;
		public string DKIMSignaturePrivateKey;
		public string DKIMSignaturePublicKey;
		public MailboxStatus MovedMessageStatus;
		public int RoleId;
		/// <summary>
		/// When set, this mailbox's Name and Email replace this mailbox's own values as the From
		/// name and address of outgoing mail.
		/// </summary>
		public Mailbox SendEmailsViaMailbox;

		/// <summary>
		/// Backing value for the Email setter; it is ignored by the getter while
		/// SendEmailsViaMailbox is set.
		/// </summary>
		private string email = null;

		public Mailbox(
			int id,
			int siteId,
			Mailbox parent,
			string type,
			string name,
			string email,
			string server,
			int port,
			string username,
			string password,
			bool ssl,
			bool leaveCopy,
			bool useReplyTo,
			string userTemplateFile,
			string genericTemplateFile,
			string genericTemplateContent,
			bool autoReply,
			bool autoReplyToSentItems,
			string autoReplyTemplateContent,
			bool autoReplyEmbedImages,
			bool dKIMSignature,
			string dKIMSignatureKeySelector,
			string dKIMSignaturePrivateKey,
			string dKIMSignaturePublicKey,
			MailboxStatus movedMessageStatus,
			int roleId,
			Mailbox sendEmailsViaMailbox
			)
		{
			this.Id = id;
			this.SiteId = siteId;
			this.Parent = parent;
			this.Type = type;
			this.Name = name;
			this.Email = email;
			this.Server = server;
			this.Port = port;
			this.Username = username;
			this.Password = password;
			this.Ssl = ssl;
			this.LeaveCopy = leaveCopy;
			this.UseReplyTo = useReplyTo;
			this.UserTemplateFile = userTemplateFile;
			this.GenericTemplateFile = genericTemplateFile;
			this.GenericTemplateContent = genericTemplateContent;
			this.AutoReply = autoReply;
			this.AutoReplyToSentItems = autoReplyToSentItems;
			this.AutoReplyTemplateContent = autoReplyTemplateContent;
			this.AutoReplyEmbedImages = autoReplyEmbedImages;
			this.DKIMSignature = dKIMSignature;
			this.DKIMSignatureKeySelector = dKIMSignatureKeySelector;
			this.DKIMSignaturePrivateKey = dKIMSignaturePrivateKey;
			this.DKIMSignaturePublicKey = dKIMSignaturePublicKey;
			this.MovedMessageStatus = movedMessageStatus;
			this.RoleId = roleId;
			this.SendEmailsViaMailbox = sendEmailsViaMailbox;
			NameWithEmail = Name + " (" + Email + ")";
		}

		#region ReadMailbox()
		/// <summary>
		/// Returns null both on failure, with error set, and when there is nothing new, with error
		/// left empty; the caller uses error to tell these apart. pop3ImapObject is assigned as
		/// soon as the component unlocks, so the caller receives the open connection and must close
		/// it after a non-null return.
		/// </summary>
		Chilkat.EmailBundle ReadMailbox(ref string error, ref object pop3ImapObject)
		{
			if (Type == "P")
			{
				Chilkat.MailMan mailman = new Chilkat.MailMan();
				if (!mailman.UnlockComponent("CHILKAT_MAIL_UNLOCK_CODE"))
				{
					error = mailman.LastErrorText;
					return null;
				}

				pop3ImapObject = mailman;

				mailman.MailHost = Server;
				mailman.PopUsername = Username;
				mailman.PopPassword = Password;
				mailman.PopSsl = Ssl;
				mailman.MailPort = Port;

				// Lists every message id on the server. Ids already recorded for this mailbox are
				// then removed, so that only unseen messages are fetched.
				StringArray uidls = mailman.GetUidls();
				string s = "";
				if (uidls != null)
				{
					// Builds a comma-separated list of quoted ids, for example 'a1','b2', for the
					// IN clause. Each id goes through Common.StringToSql first.
					for (int i = 0; i <= uidls.Count - 1; i++)
					{
						if (s != "") s += ",";
						s += "'" + Common.StringToSql(uidls.GetString(i)) + "'";
					}
					if (s != "") s = "SELECT uidl FROM SkCRMMailboxSeenUidls WHERE mailboxId=" + Id + " AND uidl IN (" + s + ")";
					if (s != "")
					{
						var sql = new Sql();
						System.Data.DataTable t = sql.LoadQuery(s);
						if (t != null)
						{
							for (int i = 0; i <= t.Rows.Count - 1; i++)
							{
								// Removing the id from the array is what keeps FetchMultiple from
								// downloading the message again.
								uidls.Remove((string)t.Rows[i]["uidl"]);
								// With LeaveCopy off, the seen record for each already-known id is
								// dropped in the same pass.
								if (!LeaveCopy) sql.ExecuteQuery("DELETE FROM SkCRMMailboxSeenUidls WHERE mailboxId=" + Id + " AND uidl='" + Common.StringToSql((string)t.Rows[i]["uidl"]) + "'");
							}
						}
					}
				}

				// On success the POP3 session stays open, because ReadNewMessages still needs it
				// for DeleteByUidl and Pop3EndSession.
				if (uidls != null && uidls.Count > 0)
				{
					Chilkat.EmailBundle mails = mailman.FetchMultiple(uidls);
					if (mails == null)
					{
						error = mailman.LastErrorText;
						mailman.Pop3EndSession();
						return null;
					}
					else
					{
						return mails;
					}
				}
				else
				{
					mailman.Pop3EndSession();
					// An empty error tells ReadNewMessages that the mailbox simply had nothing
					// new, so nothing is logged.
					error = "";
					return null;
				}

			}
			else if (Type == "I")
			{
				Chilkat.Imap imap = new Chilkat.Imap();
				if (!imap.UnlockComponent("CHILKAT_IMAP_UNLOCK_CODE"))
				{
					error = imap.LastErrorText;
					return null;
				}

				pop3ImapObject = imap;

				imap.Port = Port;
				imap.Ssl = Ssl;
				if (!imap.Connect(Server))
				{
					error = imap.LastErrorText;
					return null;
				}
				if (!imap.Login(Username, Password))
				{
					error = imap.LastErrorText;
					imap.Disconnect();
					return null;
				}
				if (!imap.SelectMailbox("Inbox"))
				{
					error = imap.LastErrorText;
					imap.Disconnect();
					return null;
				}

				// The UIDs are checked against the seen table in groups, so that no single IN
				// clause grows with the whole inbox.
				MessageSet seqNums = imap.GetAllUids();
				if (seqNums != null)
				{
					List<string> l = new List<string>();
					// k starts above 100 so that the first id opens a group. Because a new group
					// starts only once k exceeds 100, each group holds up to 101 ids; 250 UIDs
					// give groups of 101, 101 and 48.
					int k = 101;
					for (int i = 0; i <= seqNums.Count - 1; i++)
					{
						if (k > 100)
						{
							l.Add("");
							k = 0;
						}
						if (l[l.Count - 1] != "") l[l.Count - 1] += ",";
						l[l.Count - 1] += "'" + seqNums.GetId(i) + "'";
						k++;
					}

					string s = "";
					if (l.Count > 0)
					{
						for (int j = 0; j <= l.Count - 1; j++)
						{
							s = "SELECT uidl FROM SkCRMMailboxSeenUidls WHERE mailboxId=" + Id + " AND uidl IN (" + l[j] + ")";
							if (s != "")
							{
								var sql = new Sql();
								System.Data.DataTable t = sql.LoadQuery(s);
								if (t != null)
								{
									bool deleted = false;
									for (int i = 0; i <= t.Rows.Count - 1; i++)
									{
										// The stored uidl is parsed as a number because the
										// MessageSet is addressed by numeric UID.
										int id = Common.CheckNum(t.Rows[i]["uidl"]);
										seqNums.RemoveId(id);

										if (!LeaveCopy)
										{
											// The true argument addresses the message by UID. A
											// flag failure throws and abandons the whole read.
											if (!imap.SetFlag(id, true, "Deleted", 1)) throw new Exception(imap.LastErrorText);
											sql.ExecuteQuery("DELETE FROM SkCRMMailboxSeenUidls WHERE mailboxId=" + Id + " AND uidl='" + Common.StringToSql((string)t.Rows[i]["uidl"]) + "'");
											deleted = true;
										}
									}

									// Expunge runs once per group, and only when something in that
									// group was flagged.
									if (deleted) imap.Expunge();
								}
							}
						}
					}

					// Caps one read at ten messages by repeatedly removing the entry at position
					// 10. With 25 UIDs, the loop runs 15 times and keeps the first ten; the rest
					// are picked up on later reads.
					if (seqNums.Count > 10)
					{
						for (int i = seqNums.Count - 1; i >= 10; i--)
						{
							int id = seqNums.GetId(10);
							seqNums.RemoveId(id);
						}
					}
					if (seqNums != null && seqNums.Count > 0)
					{
						// On success the connection stays open for ReadNewMessages to flag,
						// expunge and disconnect.
						Chilkat.EmailBundle mails = imap.FetchBundle(seqNums);
						if (mails == null)
						{
							error = imap.LastErrorText;
							imap.Disconnect();
							return null;
						}
						return mails;
					}
				}

				// Reached when the server returned no UID set or every UID was already seen; error
				// keeps the caller's empty value.
				imap.Disconnect();
				return null;
			}

			error = "Unsupported email type [" + Type + "]";
			return null;
		}
		#endregion

		/// <summary>
		/// Always returns true. Read failures are logged through AddLog, and server-side delete
		/// failures throw.
		/// </summary>
		public bool ReadNewMessages(ref List<int> messages)
		{
			Sql sql = new Sql();

			#region read mailbox
			object v = null;
			string error = "";
			bool newMessage = false;

			Chilkat.EmailBundle mails = ReadMailbox(ref error, ref v);

			if (mails != null)
			{
				Chilkat.Imap imap = null;
				Chilkat.MailMan mailman = null;
				Chilkat.Bounce bounce = new Bounce();
				// Unlock failure throws here, whereas connection errors from ReadMailbox are only
				// logged.
				if (!bounce.UnlockComponent("CHILKAT_BOUNCE_UNLOCK_CODE")) throw new Exception(bounce.LastErrorText);

				if (Type == "I") imap = (Chilkat.Imap)v;
				else if (Type == "P") mailman = (Chilkat.MailMan)v;

				for(int i = 0; i < mails.MessageCount; i++)
				{
					Chilkat.Email email = mails.GetEmail(i);
					bool processedAsBounce = false;

					// ExamineEmail returns true when the message is recognised as a bounce;
					// BounceType then selects what is done with it.
					if (bounce.ExamineEmail(email))
					{
						string addr = bounce.BounceAddress;

						// Types 1 and 5 set hardError, and types 2 and 7 set softError, on every
						// customer with the bounced address; both cases also flag matching
						// campaign recipients. The other listed types are only marked as
						// processed, so they are deleted without being imported.
						if (bounce.BounceType == 1)
						{
							sql.ExecuteQuery("UPDATE SkCRMCustomers SET hardError=1, hardErrorMessage='" + Common.StringToSql(bounce.BounceData) + "', errorDate=getdate() WHERE email='" + Common.StringToSql(addr) + "'");


							CheckForBouncedCampaignMessage(bounce);


							processedAsBounce = true;
						}
						if (bounce.BounceType == 2)
						{
							sql.ExecuteQuery("UPDATE SkCRMCustomers SET softError=1, softErrorMessage='" + Common.StringToSql(bounce.BounceData) + "', errorDate=getdate() WHERE email='" + Common.StringToSql(addr) + "'");

							CheckForBouncedCampaignMessage(bounce);

							processedAsBounce = true;
						}
						if (bounce.BounceType == 3)
						{
							processedAsBounce = true;
						}
						if (bounce.BounceType == 4)
						{
							processedAsBounce = true;
						}
						if (bounce.BounceType == 5)
						{
							sql.ExecuteQuery("UPDATE SkCRMCustomers SET hardError=1, hardErrorMessage='" + Common.StringToSql(bounce.BounceData) + "', errorDate=getdate() WHERE email='" + Common.StringToSql(addr) + "'");

							CheckForBouncedCampaignMessage(bounce);

							processedAsBounce = true;
						}
						if (bounce.BounceType == 6)
						{
							processedAsBounce = true;
						}
						if (bounce.BounceType == 7)
						{
							sql.ExecuteQuery("UPDATE SkCRMCustomers SET softError=1, softErrorMessage='" + Common.StringToSql(bounce.BounceData) + "', errorDate=getdate() WHERE email='" + Common.StringToSql(addr) + "'");

							CheckForBouncedCampaignMessage(bounce);

							processedAsBounce = true;
						}
						if (bounce.BounceType == 8)
						{
							processedAsBounce = true;
						}
						if (bounce.BounceType == 9)
						{
							processedAsBounce = true;
						}
						if (bounce.BounceType == 10)
						{
							processedAsBounce = true;
						}
						// Type 11, and any type not listed here, leaves processedAsBounce false,
						// so the message is imported like ordinary mail.
						if (bounce.BounceType == 11)
						{
						}
					}
					if (!processedAsBounce)
					{
						// Direction "I" makes AddEmail find or create the sender as a customer. A
						// result above zero means the message was saved.
						int messageId = AddEmail(email, "I", ref error);

						if (messageId > 0)
						{
							if (Type == "I")
							{
								if (!LeaveCopy)
								{
									// With LeaveCopy off, the seen record is removed and the
									// message is flagged and expunged right away, one message at a
									// time.
									sql.ExecuteQuery("DELETE FROM SkCRMMailboxSeenUidls WHERE mailboxId=" + Id + " AND uidl='" + email.GetImapUid() + "';");

									if (!imap.SetMailFlag(email, "Deleted", 1))
									{
										AddLog(Mailboxes.LogObjects.Mailbox, "Failed to read mailbox: " + imap.LastErrorText, false, 0);
										throw new Exception(imap.LastErrorText);
									}

									imap.Expunge();
								}
								else
								{
									// With LeaveCopy on, the UID is recorded so that the next
									// ReadMailbox skips this message.
									sql.ExecuteQuery("INSERT INTO SkCRMMailboxSeenUidls (mailboxId, uidl) VALUES (" + Id + ", '" + email.GetImapUid() + "');");
								}
							}
							else if (Type == "P")
							{

								if (!LeaveCopy)
								{
									sql.ExecuteQuery("DELETE FROM SkCRMMailboxSeenUidls WHERE mailboxId=" + Id + " AND uidl='" + Common.StringToSql(email.Uidl) + "';");

									// Under POP3, deletions are committed when the session ends at
									// Pop3EndSession below.
									if (!mailman.DeleteByUidl(email.Uidl))
									{
										AddLog(Mailboxes.LogObjects.Mailbox, "Failed to read mailbox: " + mailman.LastErrorText, false, 0);
										throw new Exception(mailman.LastErrorText);
									}
								}
								else
								{
									sql.ExecuteQuery("INSERT INTO SkCRMMailboxSeenUidls (mailboxId, uidl) VALUES (" + Id + ", '" + Common.StringToSql(email.Uidl) + "');");
								}
							}
							else throw new Exception("Unsupported mailbox type: [" + Type + "]");

							// The message becomes visible as new only after the server-side
							// bookkeeping has succeeded.
							sql.ExecuteQuery("UPDATE SkCRMMessages SET status='N' WHERE id=" + messageId);

							newMessage = true;
						}
						else
						{
							// A failed import leaves the message on the server and unrecorded, so
							// it is fetched again on the next read.
							AddLog(Mailboxes.LogObjects.Message, "Failed to add email: " + error, false, 0);
						}
					}
					else
					{
						// Bounces are removed from the server whatever LeaveCopy says. For IMAP,
						// expunge runs only if the flag was set.
						if (mailman != null) mailman.DeleteByUidl(email.Uidl);
						if (imap != null && imap.SetMailFlag(email, "Deleted", 1)) imap.Expunge();
					}
				}

				// Closes the connection that ReadMailbox left open.
				if (Type == "I") imap.Disconnect();
				else if (Type == "P") mailman.Pop3EndSession();

				// Dropping the message cache makes message lists reload with the new rows.
				if (newMessage)
					ValtaVik.Cache.DropSqlCacheCategory("CRM/messages", true);
			}
			else
			{
				if (error != "") AddLog(Mailboxes.LogObjects.Mailbox, "Failed to read mailbox: " + error, false, 0);
			}
			#endregion

			return true;
		}


		#region CheckForBouncedCampaignMessage
		/// <summary>
		/// Attributes the bounce to every campaign message whose job started between 1 second and
		/// one hour (60*60 seconds) ago. It is not matched to a specific sent message. In each of
		/// those campaigns, the recipient row whose customer has the bounced address is marked with
		/// the bounce data.
		/// </summary>
		void CheckForBouncedCampaignMessage(Chilkat.Bounce bounce)
		{
			if (bounce.BounceAddress == "") return;
			string s = "";
			s += "SELECT CM.id, CM.subject FROM SkCRMCampaignMessages CM INNER JOIN SkJobs J ON J.id = CM.jobId ";
			s += "WHERE DATEDIFF(s, j.dateStarted, getdate()) > 1 AND DATEDIFF(s, j.dateStarted, getdate()) <= 60*60";

			Sql sql = new Sql();
			ValtaVik.Xml _x = new ValtaVik.Xml();

			DataTable t = sql.LoadQuery(s);
			if (t != null)
			{
				for (int i = 0; i < t.Rows.Count; i++)
				{
					int messageId = (int)t.Rows[i]["id"];

					s = "";
					s += "UPDATE SkCRMCampaignMessageCustomers SET error=1, errorMessage='" + Common.StringToSql(bounce.BounceData) + "' ";
					// The subquery ties the recipient row's customerId to the customer holding the
					// bounced email address.
					s += "WHERE messageId=" + messageId + " AND customerId=(SELECT id FROM SkCRMCustomers CC WHERE SkCRMCampaignMessageCustomers.customerId = CC.id AND CC.email='" + Common.StringToSql(bounce.BounceAddress) + "') ";
					sql.ExecuteQuery(s);
					Campaigns.DropSqlCache();
				}
			}
		}
		#endregion

		#region AddEmail
		/// <summary>
		/// Stores a Chilkat email as a CRM message and returns the new message id, which callers
		/// treat as success when it is above zero. Direction "I" finds or creates the sender as a
		/// customer; direction "O" leaves the customer null and sets customer type "R".
		/// </summary>
		public int AddEmail(Chilkat.Email email, string direction, ref string error)
		{
			Sql sql = new Sql();

			int mailboxId = 0;
			// The subject is trimmed and shortened to 280 characters before the reference id is
			// extracted. GetReferenceIdFromSubject can also rewrite the subject through its ref
			// argument.
			string subject = Common.ShortenString(email.Subject.Trim(),280);
			int referenceId = Messages.GetReferenceIdFromSubject(subject, ref subject);
			if (referenceId > 0)
			{
				// When the referenced message exists, its mailboxId is kept so that the reply is
				// filed under the mailbox of the original conversation. A null result resets the
				// reference to 0.
				DataTable t = ValtaVik.Cache.LoadQuery("SELECT id, mailboxId FROM SkCRMMessages WHERE id=" + referenceId, "CRM/messages");
				if (t == null)
					referenceId = 0;
				else
					mailboxId = (int)t.Rows[0]["mailboxId"];
			}
			else
				referenceId = 0;

			// The sender address is lower-cased and trimmed so that the customer lookup does not
			// depend on case or stray spaces.
			string fromEmail = email.FromAddress.ToLower().Trim();
			string fromName = Support.StringToStartCase(email.FromName);
			string htmlBody = email.GetHtmlBody();
			string textBody = email.GetPlainTextBody();

			bool newCustomer = false;
			int customerId = 0;
			Customer customer = null;
			if (direction == "I")
			{
				customer = Customers.Load(fromEmail);
				if (customer == null)
				{
					customer = new Customer();
					customer.Email = fromEmail;
					customer.ParseFullName(fromName);
					// Save assigns the Id that is read below for customerId and for the back-link
					// to the first message.
					customer.Save(0);

					newCustomer = true;
                    Customers.DropSqlCache();
				}

				// The mailbox's role is added to both new and existing senders whenever RoleId is
				// set.
				if (RoleId > 0)
				{
					customer.AddRoleId(RoleId);

                    customer.SaveRoles();
                    Customers.DropSqlCache();
				}

				customerId = customer.Id;
			}

			string customerType = "P";
			if (direction == "O") customerType = "R";

			string to = "";
			string bcc = "";
			List<MessageRecipient> recipients = new List<MessageRecipient>();
			// To and CC addresses are both stored as recipient type "T", and BCC as "B". The to
			// and bcc strings serve only the log line at the end.
			for (int i = 0; i < email.NumTo; i++)
			{
				if (i > 0) to += "; ";
				to += email.GetToAddr(i);
				recipients.Add(new MessageRecipient(email.GetToAddr(i), email.GetToName(i), null, 0, "T"));
			}
			for (int i = 0; i < email.NumCC; i++)
			{
				if (i > 0) to += "; ";
				to += email.GetCcAddr(i);
				recipients.Add(new MessageRecipient(email.GetCcAddr(i), email.GetCcName(i), null, 0, "T"));
			}
			for (int i = 0; i < email.NumBcc; i++)
			{
				if (i > 0) bcc += "; ";
				bcc += email.GetBccAddr(i);
				recipients.Add(new MessageRecipient(email.GetBccAddr(i), email.GetBccName(i), null, 0, "B"));
			}


			List<MessageAttachment> attachments = new List<MessageAttachment>();
			for (int i = 0; i < email.NumAttachments; i++)
			{
				// Each attachment gets its own random ten-character folder under crm/temp, so
				// attachments with the same file name do not overwrite each other.
				string tempFolder = ValtaVik.Filelib.FixFolderName(ValtaVik.Filelib.FilesRoot() + "/crm/temp/" + Common.RandomString(10));
				string tempFileName = ValtaVik.Filelib.FixFolderName(tempFolder + "/" + email.GetAttachmentFilename(i));
				Common.CreateFullPath(tempFolder);
				bool saved = true;
				try
				{
					// If saving fails, the developer recipients are emailed and that attachment is
					// skipped, but the message is still stored.
					email.SaveAttachedFile(i, tempFolder);
				}
				catch(Exception x)
				{
					saved = false;
					Error.SendToDeveloper(Common.GetSetting("PageErrorHandlerRecipients"), "CRM4: Failed to save attachment", "Failed to save attachment to " + tempFileName + ": " + x.Message, HttpContext.Current, null);
				}
				if (saved)
				{
					attachments.Add(new MessageAttachment("", tempFileName, 0, 0, Messages.AttachmentTypes.File));
				}
			}
			// Related items, such as inline images, keep their content ID and are stored as
			// Embedded, so cid references in the HTML body can be matched to them.
			for (int i = 0; i < email.NumRelatedItems; i++)
			{
				string tempFolder = ValtaVik.Filelib.FixFolderName(ValtaVik.Filelib.FilesRoot() + "/crm/temp/" + Common.RandomString(10));
				string tempFileName = ValtaVik.Filelib.FixFolderName(tempFolder + "/" + email.GetRelatedFilename(i));
				Common.CreateFullPath(tempFolder);
				bool saved = true;
				try
				{
					email.SaveRelatedItem(i, tempFolder);
				}
				catch (Exception x)
				{
					saved = false;
					Error.SendToDeveloper(Common.GetSetting("PageErrorHandlerRecipients"), "CRM4: Failed to save attachment", "Failed to save attachment to " + tempFileName + ": " + x.Message, HttpContext.Current, null);
				}
				if (saved)
				{
					attachments.Add(new MessageAttachment(email.GetRelatedContentID(i), tempFileName, 0, 0, Messages.AttachmentTypes.Embedded));
				}
			}

			// The message is filed under the referenced message's mailbox when a reply was
			// matched, and under this mailbox otherwise.
			Message msg = new Message(0, mailboxId > 0 ? Mailboxes.Load(mailboxId) : this, "E", DateTime.Now, subject, email.Header, htmlBody, textBody, direction, customer, fromEmail, fromName, email.ReplyTo, recipients, 0, customerType, 0, Messages.Load(referenceId, false), attachments, null);
			int newMessageId = msg.Save();

			if (newCustomer)
			{
				// A customer created by this email is linked back to the message that introduced
				// it.
				sql.ExecuteQuery("UPDATE SkCrmCustomers SET messageId=" + newMessageId + " WHERE id=" + customerId);
				Customers.DropSqlCache();
			}

			msg.ProcessNewMessage();

			string logMessage = "Added email: " + email.Subject + " sent from " + email.FromAddress + " to " + to + ", bcc: " + bcc;

			AddLog(Mailboxes.LogObjects.Message, logMessage, true, newMessageId);

			return newMessageId;
		}
		#endregion

		/// <summary>
		/// Writes a log entry for this mailbox through Mailboxes.AddLog.
		/// </summary>
		public void AddLog(string obj, string message, bool success, int messageId)
		{
			Mailboxes.AddLog(this.Id, obj, message, success, messageId);
		}

		public string UserTemplateContent(int userId)
		{
			return "";
		}


		#region SendEmail
		/// <summary>
		/// Wraps the single recipient in a list; the error text from sending is discarded.
		/// </summary>
		public bool SendEmail(string recipient, string subject, string body, bool embedAllImages, List<string> attachments, bool addGenericTemplate)
		{
			string err = "";
			List<string> recipients = new List<string>();
			recipients.Add(recipient);
			return SendEmail(recipients, subject, body, embedAllImages, attachments, addGenericTemplate, ref err);
		}

		public bool SendEmail(string recipient, string subject, string body, bool embedAllImages, List<string> attachments, bool addGenericTemplate, ref string err)
		{
			List<string> recipients = new List<string>();
			recipients.Add(recipient);
			return SendEmail(recipients, subject, body, embedAllImages, attachments, addGenericTemplate, ref err);
		}

		public bool SendEmail(List<string> recipients, string subject, string body, bool embedAllImages, List<string> attachments, bool addGenericTemplate)
		{
			string err = "";
			return SendEmail(recipients, null, subject, body, embedAllImages, attachments, addGenericTemplate, ref err);
		}

		public bool SendEmail(List<string> recipients, string subject, string body, bool embedAllImages, List<string> attachments, bool addGenericTemplate, ref string err)
		{
			return SendEmail(recipients, null, subject, body, embedAllImages, attachments, addGenericTemplate, ref err);
		}



		public bool SendEmail(List<string> recipients, List<string> bccRecipients, string subject, string body, bool embedAllImages, List<string> attachments, bool addGenericTemplate)
		{
			string err = "";
			return SendEmail(recipients, bccRecipients, subject, body, embedAllImages, attachments, addGenericTemplate, ref err);
		}

		/// <summary>
		/// addGenericTemplate selects this mailbox's generic template file and content. Otherwise
		/// both stay null, and templating is skipped in the overload below.
		/// </summary>
		public bool SendEmail(List<string> recipients, List<string> bccRecipients, string subject, string body, bool embedAllImages, List<string> attachments, bool addGenericTemplate, ref string err)
		{
			string messageTemplateFile = null;
			string messageTemplateContent = null;

			if (addGenericTemplate)
			{
				messageTemplateFile = GenericTemplateFile;
				messageTemplateContent = GenericTemplateContent;
			}

			return SendEmail(recipients, bccRecipients, subject, body, embedAllImages, attachments, messageTemplateFile, messageTemplateContent, ref err);
		}


		/// <summary>
		/// Optionally wraps the body in a template through the messageTemplate web service, then
		/// replaces the src of each image chosen for embedding with a token. Tokens later become
		/// cid references or URLs. The finished email is passed to SendEmail(Email, ref err).
		/// </summary>
		public bool SendEmail(List<string> recipients, List<string> bccRecipients, string subject, string body, bool embedAllImages, List<string> attachments, string messageTemplateFile, string messageTemplateContent, ref string err)
		{
			Hashtable fileTokens = new Hashtable();
			Hashtable fileUrls = new Hashtable();
			Hashtable fileNames = new Hashtable();

			int fileTokenCounter = 0;

			if (messageTemplateFile != null && messageTemplateFile != "")
			{
				ValtaVik.CrmMessageTemplate.messageTemplate mt = new ValtaVik.CrmMessageTemplate.messageTemplate();
				SiteData site = null;
				LanguageData language = null;
				// Core.Initialize fills in site and language. Frontend sites call the service on
				// their backend URL.
				Core.Initialize(ref site, ref language);
				if (site.IsFrontend)
					mt.Url = site.BackendUrl + "services/CRM/messageTemplate.asmx";
				else
					mt.Url = site.Url + "services/CRM/messageTemplate.asmx";
				body = mt.GenerateHtml(messageTemplateFile, messageTemplateContent, 0, body, false, site.Id, language.Id);
			}

			string imageUrl = "";
			int p = 0;
			// Scans each "<img " tag: w is its closing '>', and e is a src= that must lie inside
			// the tag. For <img src="/a.png">, e moves past src= and the quote to 10, r stops at
			// the closing quote at 16, and the URL is "/a.png".
			int q = body.IndexOf("<img ", p, StringComparison.OrdinalIgnoreCase);
			while (q >= 0)
			{
				int w = body.IndexOf('>', q + 3);
				if (w > q)
				{
					int e = body.IndexOf("src=", q, StringComparison.OrdinalIgnoreCase);
					if (e >= q && e <= w)
					{
						e += 4;
						if (body[e] == '"' || body[e] == '\'') e++;
						int r = e;
						while (body.Length > r && body[r] != '>' && body[r] != '\'' && body[r] != '"') r++;
						string tag = body.Substring(q, w - q + 1).ToLower();

						bool embed = false;
						// With embedAllImages, every image is embedded unless its tag says
						// embedded=false; otherwise only tags that say embedded=true are embedded.
						// The tag is lower-cased, so attribute case does not matter.
						if (embedAllImages)
						{
							if (tag.Contains("embedded=false") || tag.Contains("embedded=\"false\"") || tag.Contains("embedded='false'")) embed = false;
							else embed = true;
						}
						else
						{
							if (tag.Contains("embedded=true") || tag.Contains("embedded=\"true\"") || tag.Contains("embedded='true'")) embed = true;
						}

						imageUrl = body.Substring(e, r - e);
						if (imageUrl != "")
						{
							imageUrl = HttpUtility.HtmlDecode(imageUrl.Trim());

							if (embed)
							{
								// Relative sources are made absolute with Common.RootUrl before
								// download.
								if (!imageUrl.Contains("://")) imageUrl = Common.RootUrl() + imageUrl;

								Uri uri = new Uri(imageUrl);
								System.IO.FileInfo f = new System.IO.FileInfo(uri.LocalPath);
								string extension = "";
								if (f.Extension != "") extension = f.Extension;

								string fileName = System.IO.Path.ChangeExtension(System.IO.Path.GetTempPath() + Guid.NewGuid().ToString(), extension);
								bool tempErr = false;


								// Each distinct URL is downloaded once; a repeated URL reuses the
								// token already assigned to it. A failed download leaves that src
								// unchanged.
								if (fileNames[imageUrl] == null)
								{
									try
									{
										Common.Download(imageUrl, fileName, true);
									}
									catch
									{
										tempErr = true;
									}
								}

								if (!tempErr)
								{
									string fileToken = "";
									if (fileNames[imageUrl] == null)
									{
										fileTokenCounter++;
										// Tokens are numbered per call, such as ##EmbeddedFile1##.
										// Three tables link them: token to temp file, temp file to
										// URL, and URL to token.
										fileToken = "##EmbeddedFile" + fileTokenCounter + "##";
										fileTokens[fileToken] = fileName;
										fileUrls[fileName] = imageUrl;
										fileNames[imageUrl] = fileToken;
									}
									else
									{
										fileToken = (string)fileNames[imageUrl];
									}
									body = body.Remove(e, r - e);
									body = body.Insert(e, HttpUtility.HtmlEncode(fileToken));
								}
							}
						}
					}
				}
				// The next search starts just after this tag's '<'. Only text after that point was
				// replaced, so positions before it stay valid.
				p = q + 1;
				q = body.IndexOf("<img ", p, StringComparison.OrdinalIgnoreCase);
			}


			Chilkat.Email email = new Chilkat.Email();
			email.Subject = subject;

			// FromName gets the mailbox Name and FromAddress gets Email; SendEmailsViaMailbox
			// replaces both.
			string envelopeEmail = Name;
			string envelopeName = Email;

			if (SendEmailsViaMailbox != null)
			{
				envelopeEmail = SendEmailsViaMailbox.Name;
				envelopeName = SendEmailsViaMailbox.Email;
			}

			email.FromName = envelopeEmail;
			email.FromAddress = envelopeName;

			for (int i = 0; i < recipients.Count; i++) email.AddTo("", recipients[i]);

			if (bccRecipients != null)
			{
				for (int i = 0; i < bccRecipients.Count; i++) email.AddBcc("", bccRecipients[i]);
			}

			// A token whose URL parses gets the downloaded file added as a related part and
			// becomes "cid:" plus its content id. If parsing fails, the token is put back as the
			// original URL.
			foreach (DictionaryEntry fileToken in fileTokens)
			{
				string url = (string)fileUrls[(string)fileToken.Value];
				Uri uri = null;
				bool relative = false;
				try
				{
					uri = new Uri(url);
				}
				catch
				{
					relative = true;
				}
				if (!relative)
				{
					string contentId = email.AddRelatedFile((string)fileToken.Value);
					body = body.Replace((string)fileToken.Key, "cid:" + contentId);
				}
				else
				{
					body = body.Replace((string)fileToken.Key, url);
				}
			}

			if (attachments != null)
			{
				for (int i = 0; i < attachments.Count; i++) email.AddFileAttachment(attachments[i]);
			}

			// The charset is set before SetHtmlBody.
			email.Charset = "utf8";
			email.SetHtmlBody(body);

			return SendEmail(email, ref err);
		}
		#endregion


		#region SendEmail
		public bool SendEmail(Chilkat.Email email)
		{
			string err = "";
			return SendEmail(email, ref err);
		}

		/// <summary>
		/// Relays through the SmtpServer setting on port 25. It returns false when any send failed
		/// or when Email has no '@', in which case err stays empty.
		/// </summary>
		public bool SendEmail(Chilkat.Email email, ref string err)
		{
			err = "";
			MailMan mailman = new MailMan();
			if (!mailman.UnlockComponent("CHILKAT_MAIL_UNLOCK_CODE")) throw new Exception(mailman.LastErrorText);


			mailman.SmtpHost = ValtaVik.Common.GetSetting("SmtpServer");
			mailman.SmtpPort = 25;

			Dkim dkim = new Dkim();
			if (!dkim.UnlockComponent("CHILKAT_DKIM_UNLOCK_CODE")) { throw new Exception(dkim.LastErrorText); }

			string domain = "";
			if (Email.Contains("@")) domain = Email.Substring(Email.IndexOf("@") + 1);
			if (domain != "")
			{
				byte[] emailBytes = null;
				// The message is rendered once, so both signatures cover exactly the bytes that
				// are sent.
				emailBytes = mailman.RenderToMimeBytes(email);

				if (DKIMSignature)
				{
					//// To compute multiple DKIM signatures for a single email, set the DomainKeyDomain,
					//// DomainKeySelector, DkimDomain, and DkimSelector properties before calling AddDkimSignature.

					dkim.DomainKeyDomain = domain;
					dkim.DomainKeySelector = DKIMSignatureKeySelector;
					dkim.DkimDomain = domain;
					dkim.DkimSelector = DKIMSignatureKeySelector;

					// The same private key is loaded for both signatures. The DKIM signature is
					// added first, and the DomainKey signature is computed over the DKIM-signed
					// bytes.
					if (!dkim.LoadDkimPk(DKIMSignaturePrivateKey, "")) throw new Exception(dkim.LastErrorText);
					byte[] emailBytes2 = null;
					emailBytes2 = dkim.AddDkimSignature(emailBytes);

					if (!dkim.LoadDomainKeyPk(DKIMSignaturePrivateKey, "")) throw new Exception(dkim.LastErrorText);
					emailBytes = dkim.AddDomainKeySignature(emailBytes2);
				}

				string to = "";
				// To and CC addresses are joined with commas into one envelope recipient list, so
				// they are sent in a single transaction.
				for (int i = 0; i < email.NumTo; i++)
				{
					if (to != "") to += ",";
					to += email.GetTo(i);
				}
				for (int i = 0; i < email.NumCC; i++)
				{
					if (to != "") to += ",";
					to += email.GetCc(i);
				}

				if (to != "")
				{
					// The envelope sender is Email, which follows SendEmailsViaMailbox when that
					// is set.
					if (!mailman.SendMimeBytes(Email, to, emailBytes))
						err += mailman.LastErrorText + "\n\n";
				}

				// Each BCC address gets its own send of the same bytes. Errors from all sends
				// accumulate in err, and a failed send does not stop the rest.
				for (int i = 0; i < email.NumBcc; i++)
				{
					if (!mailman.SendMimeBytes(Email, email.GetBcc(i), emailBytes))
						err += mailman.LastErrorText + "\n\n";
				}


				mailman.CloseSmtpConnection();

				if (err != "") return false;
				else return true;
			}
			else return false;
		}
		#endregion
	}
}
