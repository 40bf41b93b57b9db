/*
 * Models one email message of a CRM campaign, stores it in the SkCRMCampaignMessages table and
 * sends it to the campaign's customers. Save inserts a row when Id is below 1 and keeps the new
 * id; otherwise it rewrites the columns by id. Send needs a saved message. It registers a hash key
 * for each pending recipient and runs PrepareForSending once, which sets the title and calls
 * AddGACampaignToLinks. It swaps links and images in that shared HTML for placeholders and commits
 * the key rows in one batch. Then, for each recipient, it fills the placeholders through
 * PersonalizeEmail and the tracking URLs, mails the result through the campaign mailbox and
 * records the outcome.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace ValtaVik.CRM
{
	public class CampaignMessage
	{
		public int Id;
		public Campaign Campaign;
		public int JobId;
		public string GoogleCampaignName;
		public string Subject;
		public string Content;
		public bool ContentEditable;
		public string FromEmail;
		public string FromName;
		/// <summary>
		/// A status code from CampaignMessages.Statuses. Send writes 'S' and then 'F' to the row
		/// without changing this field, and writes this value back when it finds nothing to
		/// register.
		/// </summary>
		public string Status;
		public bool MeasureStats;
		/// <summary>
		/// When true, Send embeds every image as a related file. When false, it embeds only img
		/// tags whose lower-cased text contains embedded=true, embedded="true" or embedded='true'.
		/// </summary>
		public bool EmbedAllImages;

		public CampaignMessage(int id, Campaign campaign, int jobId, string googleCampaignName, string subject, string content, bool contentEditable, string fromEmail, string fromName, string status, bool measureStats, bool embedAllImages)
		{
			this.Id = id;
			this.Campaign = campaign;
			this.JobId = jobId;
			this.GoogleCampaignName = googleCampaignName;
			this.Subject = subject;
			this.Content = content;
			this.ContentEditable = contentEditable;
			this.FromEmail = fromEmail;
			this.FromName = fromName;
			this.Status = status;
			this.MeasureStats = measureStats;
			this.EmbedAllImages = embedAllImages;
		}

		/// <summary>
		/// Saves with user id 0 as the creator or modifier.
		/// </summary>
		public bool Save()
		{
			return Save(0);
		}

		/// <summary>
		/// The insert stores an empty FromEmail or FromName as NULL. The update branch writes the
		/// columns one statement at a time and leaves campaignId and contentEditable as stored.
		/// Both paths return true.
		/// </summary>
		public bool Save(int userId)
		{
			Sql sql = new Sql();

			if (this.Id < 1)
			{
				sql.ExecuteQuery("INSERT INTO SkCRMCampaignMessages (campaignId, jobId, subject, createdByUserId, googleCampaignName, content, contentEditable, fromEmail, fromName, status, measureStats, embedAllImages) VALUES (" +
					Campaign.Id +
					", " + Common.IntToSql(this.JobId) +
					", N'" + Common.StringToSql(this.Subject) +
					"', " + Common.IntToSql(userId) +
					", N'" + Common.StringToSql(this.GoogleCampaignName) +
					"', N'" + Common.StringToSql(this.Content) +
					"', " + Common.BitToSql(this.ContentEditable) +
					", " + ((this.FromEmail != "") ? "'" + Common.StringToSql(this.FromEmail) + "'" : "NULL") +
					", " + ((this.FromName != "") ? "N'" + Common.StringToSql(this.FromName) + "'" : "NULL") +
					", '" + Common.StringToSql(this.Status) +
					"', " + Common.BitToSql(this.MeasureStats) +
					", " + Common.BitToSql(this.EmbedAllImages) +
					")");
				// Taking the new id here makes a later Save update this row instead of inserting a
				// second one.
				this.Id = sql.LastId;
			}
			else
			{
				sql.ExecuteQuery("UPDATE SkCRMCampaignMessages SET jobId='" + this.JobId + "' WHERE id=" + Id, false);
				sql.ExecuteQuery("UPDATE SkCRMCampaignMessages SET subject=N'" + Common.StringToSql(this.Subject) + "' WHERE id=" + Id, false);
				sql.ExecuteQuery("UPDATE SkCRMCampaignMessages SET googleCampaignName=N'" + Common.StringToSql(this.GoogleCampaignName) + "' WHERE id=" + Id, false);
				sql.ExecuteQuery("UPDATE SkCRMCampaignMessages SET content=N'" + Common.StringToSql(this.Content) + "' WHERE id=" + Id, false);
				sql.ExecuteQuery("UPDATE SkCRMCampaignMessages SET fromEmail=" + ((this.FromEmail != "") ? "'" + Common.StringToSql(this.FromEmail) + "'" : "NULL") + " WHERE id=" + Id, false);
				sql.ExecuteQuery("UPDATE SkCRMCampaignMessages SET fromName=" + ((this.FromName != "") ? "N'" + Common.StringToSql(this.FromName) + "'" : "NULL") + " WHERE id=" + Id, false);
				sql.ExecuteQuery("UPDATE SkCRMCampaignMessages SET status='" + Common.StringToSql(this.Status) + "' WHERE id=" + Id, false);
				sql.ExecuteQuery("UPDATE SkCRMCampaignMessages SET measureStats='" + Common.BitToSql(this.MeasureStats) + "' WHERE id=" + Id, false);
				sql.ExecuteQuery("UPDATE SkCRMCampaignMessages SET embedAllImages='" + Common.BitToSql(this.EmbedAllImages) + "' WHERE id=" + Id, false);
				// modifiedOn comes from the database clock through getdate(), not from the
				// application server.
				sql.ExecuteQuery("UPDATE SkCRMCampaignMessages SET modifiedOn=getdate(), modifiedByUserId=" + Common.IntToSql(userId, 0) + " WHERE id=" + Id);
			}

			return true;
		}

		/// <summary>
		/// Appends utm_source and utm_campaign (both the URL-encoded campaign value) and
		/// utm_medium=email to the href of a, area and link tags. A tag matches only as '&lt;tag '
		/// with a space, case-insensitively. Hrefs that already contain any of the three utm names,
		/// or that start with mailto:, are left alone. Example: with campaign "spring",
		/// page.html?x=1 becomes
		/// page.html?x=1&amp;amp;utm_source=spring&amp;amp;utm_medium=email&amp;amp;utm_campaign=spring.
		/// </summary>
		public static string AddGACampaignToLinks(string html, string campaign)
		{
			// поиск элементов a
			int offs = 0;
			int pos = 0;
			int pos2 = 0;
			string[] tags = new string[] { "a", "area", "link" };
			for (int i = 0; i < tags.Length; i++)
			{
				string tag = tags[i];
				offs = 0;
				pos = html.IndexOf("<" + tag + " ", offs, StringComparison.OrdinalIgnoreCase);
				while (pos >= 0)
				{
					// endPos is the first '>' after the tag name. An href found beyond it belongs
					// to a later tag and is ignored.
					int endPos = html.IndexOf('>', pos + 2 + tag.Length);
					if (endPos > pos)
					{
						// поиск линка в этом элементе
						pos2 = html.IndexOf("href=", pos, StringComparison.OrdinalIgnoreCase);
						if (pos2 >= pos && pos2 <= endPos)
						{
							// Skips past 'href=' and an optional opening quote.
							pos2 += 5;
							if (html[pos2] == '"' || html[pos2] == '\'') pos2++;
							// The value ends at '>', a space or either quote, so an unquoted href
							// stops at its first space.
							int pos3 = pos2;
							while (html.Length > pos3 && html[pos3] != '>' && html[pos3] != ' ' && html[pos3] != '\'' && html[pos3] != '"') pos3++;
							string src = html.Substring(pos2, pos3 - pos2);
							if (src != "")
							{
								// добавим если нет параметра
								if (!src.Contains("utm_campaign") && !src.Contains("utm_source") && !src.Contains("utm_medium") && !src.StartsWith("mailto:"))
								{
									// The separator is "&amp;" because the value stays inside an
									// HTML attribute.
									if (src.Contains("?")) src += "&amp;"; else src += "?";
									src += "utm_source=" + System.Web.HttpUtility.UrlEncode(campaign) + "&amp;utm_medium=email&amp;utm_campaign=" + System.Web.HttpUtility.UrlEncode(campaign);

									// The edit lies after pos, so pos stays valid and the next
									// search from pos + 1 also scans the text just rewritten.
									html = html.Remove(pos2, pos3 - pos2);
									html = html.Insert(pos2, src);
								}
							}
						}
					}
					offs = pos + 1;
					pos = html.IndexOf("<" + tag + " ", offs, StringComparison.OrdinalIgnoreCase);
				}
			}
			return html;
		}

		/// <summary>
		/// Подготовить перед отправкой
		/// </summary>
		public string PrepareForSending()
		{
			// Puts Subject into the title, without HTML encoding. An existing title element is
			// replaced. Otherwise a title goes right after <head>, or before <body, or at the very
			// start. Because the checks use > 0, a match at index 0 counts as not found. Links get
			// utm parameters only when GoogleCampaignName is not empty.
			string html = Content;
			// заголовок
			int posStart = html.IndexOf("<title>", StringComparison.CurrentCultureIgnoreCase);
			if (posStart > 0)
			{
				int posEnd = html.IndexOf("</title>", posStart, StringComparison.CurrentCultureIgnoreCase);
				if (posEnd > 0)
				{
					// Example: with <title>Old</title> at posStart 10, posEnd is 20, and 20 - 10 +
					// 8 = 18 characters are removed, which is the whole element including the 8
					// characters of '</title>'.
					html = html.Remove(posStart, posEnd - posStart + 8);
					html = html.Insert(posStart, "<title>" + this.Subject + "</title>");
				}
			}
			else
			{
				posStart = html.IndexOf("<head>", StringComparison.CurrentCultureIgnoreCase);
				if (posStart > 0)
				{
					html = html.Insert(posStart + 6, "\n<title>" + this.Subject + "</title>\n");
				}
				else
				{
					posStart = html.IndexOf("<body", StringComparison.CurrentCultureIgnoreCase);
					if (posStart > 0)
					{
						html = html.Insert(posStart, "\n<title>" + this.Subject + "</title>\n");
					}
					else html = html.Insert(0, "\n<title>" + this.Subject + "</title>\n");
				}
			}
			// добавляем utm параметры к линкам
			if (this.GoogleCampaignName != "") html = AddGACampaignToLinks(html, this.GoogleCampaignName);
			return html;
		}

		/// <summary>
		/// Returns false with a message when the message is unsaved or when there is nothing to
		/// register. Otherwise it returns true with a count message, even if every delivery failed.
		/// Recipients are the campaign's customers that have no recipient row with a sentDate for
		/// this message. Customers already marked sent or failed are therefore skipped when Send
		/// runs again.
		/// </summary>
		public bool Send(SiteData currentSite, ref string message)
		{
			message = "";
			Sql sql = new Sql();
			string q;
			if (Id > 0)
			{
				// Status = sending
				sql.ExecuteQuery("UPDATE SkCRMCampaignMessages SET status='S' WHERE id=" + Id);
				// The cache is dropped after each status write so that cached loads see the new
				// status.
				CampaignMessages.DropSqlCache();
				StringBuilder queries = new StringBuilder();
				Hashtable messageCustomers = new Hashtable();
				Hashtable customerEmails = new Hashtable();

				// Недоотправленные
				q = "SELECT CC.id, C.id as customerId, C.email as customerEmail, C.hardError as customerHardError, C.blockEmails as customerBlockEmails " +
					"FROM SkCRMCampaignCustomers CC ";
				q += "INNER JOIN SkCRMCustomers C ON CC.customerId = C.id " +
					"WHERE CC.campaignId=" + Campaign.Id + " ";
				q += "AND NOT EXISTS (SELECT id FROM SkCRMCampaignMessageCustomers MC WHERE messageId=" + Id + " AND customerId=C.id AND NOT MC.sentDate IS NULL)";
				DataTable dt = sql.LoadQuery(q);
				if (dt != null)
				{
					for (int i = 0; i < dt.Rows.Count; i++)
					{
						int id = (int)dt.Rows[i]["id"];
						int customerId = (int)dt.Rows[i]["customerId"];
						string _email = (string)dt.Rows[i]["customerEmail"];
						bool _customerHardError = (bool)dt.Rows[i]["customerHardError"];
						// The recipient key is the MD5 of "messageId-customerId", for example
						// "7-42" for message 7 and customer 42. It later appears as u= in the
						// click and view URLs.
						string communicationKey = Common.Md5Hash(Id + "-" + customerId);
						// Insert
						queries.Append("INSERT INTO SkCRMCampaignMessageCustomers (hash, messageId, customerId, campaignId) VALUES ('" + Common.StringToSql(communicationKey) + "', " + Id + ", " + customerId + ", " + Campaign.Id + ")\n");
						messageCustomers[customerId] = communicationKey;
						customerEmails[customerId] = _email;
					}
				}

				// The HTML is prepared once, and every recipient starts from this shared copy.
				string saveHtml = PrepareForSending();

				// ссылки
				int offs = 0;
				int pos = 0;
				int pos2 = 0;
				string src = "";
				string[] tags = new string[] { "a", "area", "link" };
				bool messageHasUnsubscribeLink = false;
				bool unsubscribeLinksNeedRelativeLink = true;
				Hashtable emailLinks = new Hashtable();
				for (int i = 0; i < tags.Length; i++)
				{
					string tag = tags[i];
					offs = 0;
					pos = saveHtml.IndexOf("<" + tag + " ", offs, StringComparison.OrdinalIgnoreCase);
					while (pos >= 0)
					{
						int endPos = saveHtml.IndexOf('>', pos + 2 + tag.Length);
						if (endPos > pos)
						{
							// поиск линка в этом элементе
							pos2 = saveHtml.IndexOf("href=", pos, StringComparison.OrdinalIgnoreCase);
							if (pos2 >= pos && pos2 <= endPos)
							{
								pos2 += 5;
								if (saveHtml[pos2] == '"' || saveHtml[pos2] == '\'') pos2++;
								int pos3 = pos2;
								while (saveHtml.Length > pos3 && saveHtml[pos3] != '>' && saveHtml[pos3] != ' ' && saveHtml[pos3] != '\'' && saveHtml[pos3] != '"') pos3++;
								src = saveHtml.Substring(pos2, pos3 - pos2);
								// Unsubscribe hrefs are only noted here. They are not turned into
								// tracked links, and PersonalizeEmail fills them in per customer.
								if (src.Contains("##UNSUBSCRIBE##"))
								{
									messageHasUnsubscribeLink = true;
									if (src.ToLower().Contains("http://") || src.ToLower().Contains("https://")) unsubscribeLinksNeedRelativeLink = false;
								}
								if (src != "" && !src.ToUpper().Contains("##UNSUBSCRIBE##"))
								{
									if (!src.StartsWith("mailto:"))
									{
										// записываем новую ссылку
										src = System.Web.HttpUtility.HtmlDecode(src.Trim());
										// Each distinct decoded URL gets a key, the MD5 of
										// "messageId/url". emailLinks makes sure each key's row is
										// inserted only once. Every href is replaced by its key,
										// which is later swapped for a per-customer click.ashx
										// URL.
										string communicationKeyLink = Common.Md5Hash(Id + "/" + src);

										if (emailLinks[communicationKeyLink] == null)
										{
											emailLinks[communicationKeyLink] = src;
											// Сохранить в БД эту ссылку
											queries.Append("INSERT INTO SkCRMCampaignMessageLinks (hash, messageId, campaignId, url) VALUES ('" + Common.StringToSql(communicationKeyLink) + "', " + Id + ", " + Campaign.Id + ", '" + Common.StringToSql(src) + "')\n");
										}

										src = communicationKeyLink;

										saveHtml = saveHtml.Remove(pos2, pos3 - pos2);
										saveHtml = saveHtml.Insert(pos2, src);
									}
								}
							}
						}
						offs = pos + 1;
						pos = saveHtml.IndexOf("<" + tag + " ", offs, StringComparison.OrdinalIgnoreCase);
					}
				}

				// изображения
				Hashtable communicationKeyForFile = new Hashtable(); // ключ для файла. апи не дает загрузить и встроить один и тот же файл дважды
				Hashtable embeddedFileId = new Hashtable(); // по ключу получить id файла
				// embeddedFileId maps ##EmbeddedFileN## to a temp file path, emailForFile maps
				// that path back to the source URL, and communicationKeyForFile maps the source
				// URL to its placeholder.
				Hashtable emailForFile = new Hashtable();
				int embeddedFileCounter = 0;
				bool foundFirstImage = false;
				src = "";
				offs = 0;
				pos = saveHtml.IndexOf("<img ", offs, StringComparison.OrdinalIgnoreCase);
				while (pos >= 0)
				{
					int endPos = saveHtml.IndexOf('>', pos + 3);
					if (endPos > pos)
					{
						// поиск линка в этом элементе
						pos2 = saveHtml.IndexOf("src=", pos, StringComparison.OrdinalIgnoreCase);
						if (pos2 >= pos && pos2 <= endPos)
						{
							pos2 += 4;
							if (saveHtml[pos2] == '"' || saveHtml[pos2] == '\'') pos2++;
							// Unlike hrefs, a src value ends only at '>' or a quote, so an
							// unquoted value can contain spaces.
							int pos3 = pos2;
							while (saveHtml.Length > pos3 && saveHtml[pos3] != '>' && saveHtml[pos3] != '\'' && saveHtml[pos3] != '"') pos3++;

							// вставлять как Embedded?
							bool imageEmbedded = false;
							if (this.EmbedAllImages)
								imageEmbedded = true;
							else
							{
								// The whole tag, lower-cased, is searched, so the embedded
								// attribute is matched case-insensitively.
								string tagAttrs = saveHtml.Substring(pos, endPos - pos + 1).ToLower();
								if (tagAttrs.Contains("embedded=true") || tagAttrs.Contains("embedded=\"true\"") || tagAttrs.Contains("embedded='true'")) imageEmbedded = true;
							}

							src = saveHtml.Substring(pos2, pos3 - pos2);
							if (src != "")
							{
								// до HTML Encoding
								src = System.Web.HttpUtility.HtmlDecode(src.Trim());

								// Если это Embedded, то надо закачать файл на диск и заменить ссылку на id
								if (imageEmbedded)
								{
									Uri src_uri;
									// A src that is not an absolute URI is never downloaded and
									// keeps its original value.
									bool failedFile = !Uri.TryCreate(src, UriKind.Absolute, out src_uri);
									string ext = "";
									if (!failedFile)
									{
										System.IO.FileInfo src_uri_file = new System.IO.FileInfo(src_uri.LocalPath);
										if (src_uri_file.Extension != "") ext = src_uri_file.Extension;
									}
									// The temp file takes the extension of the URL path, for
									// example .png for .../logo.png, so the attached file keeps
									// its type.
									string srcPath = System.IO.Path.ChangeExtension(System.IO.Path.GetTempPath() + Guid.NewGuid().ToString(), ext);
									// Скачать файл во временную директорию
									// Each distinct src is downloaded once and shares one
									// ##EmbeddedFileN## placeholder, numbered from 1. If the
									// download fails, the original src stays in the HTML.
									if (!failedFile && communicationKeyForFile[src] == null)
									{
										try
										{
											Common.Download(src, srcPath, true);
										}
										catch
										{
											failedFile = true;
										}
									}
									if (!failedFile)
									{
										string communicationKeyFile = "";
										if (communicationKeyForFile[src] == null)
										{
											// Привязать Id файла к Ключу файла
											embeddedFileCounter++;
											communicationKeyFile = "##EmbeddedFile" + embeddedFileCounter + "##";
											embeddedFileId[communicationKeyFile] = srcPath;
											emailForFile[srcPath] = src;
											communicationKeyForFile[src] = communicationKeyFile;
										}
										else
										{
											communicationKeyFile = (string)communicationKeyForFile[src];
										}
										src = communicationKeyFile;

										saveHtml = saveHtml.Remove(pos2, pos3 - pos2);
										// The placeholder has no characters that HTML encoding
										// changes, so the plain Replace calls later still find it.
										saveHtml = saveHtml.Insert(pos2, System.Web.HttpUtility.HtmlEncode(src));
									}
								}
								else if (!imageEmbedded)
								{
									// Only the first non-embedded image becomes the view tracker.
									// Its URL is saved as firstImageUrl, and its src becomes
									// ##FirstImageSrc##, which later turns into a per-customer
									// view.ashx URL. Later non-embedded images are left as they
									// are.
									if (!foundFirstImage)
									{
										sql.ExecuteQuery("UPDATE SkCRMCampaignMessages SET firstImageUrl='" + Common.StringToSql(src) + "' WHERE id=" + Id, false);

										src = "##FirstImageSrc##";

										saveHtml = saveHtml.Remove(pos2, pos3 - pos2);
										saveHtml = saveHtml.Insert(pos2, src);

										foundFirstImage = true;
									}
								}
							}
						}
					}
					offs = pos + 1;
					pos = saveHtml.IndexOf("<img ", offs, StringComparison.OrdinalIgnoreCase);
				}

				// add tracking for views
				if (!foundFirstImage)
				{
					// With no such image, a 1x1 tracker is used, and spacer.gif under FrontendUrl
					// is recorded as firstImageUrl.
					src = currentSite.FrontendUrl + "images/spacer.gif";

					// сохранить в БД эту ссылку
					sql.ExecuteQuery("UPDATE SkCRMCampaignMessages SET firstImageUrl='" + Common.StringToSql(src) + "' WHERE id=" + Id, false);

					string trackingHtml = "<img border=\"0\" src=\"##FirstImageSrc##\" width=\"1\" height=\"1\" />";

					int insertPos = 0;
					// The tracker goes before </body>, otherwise before </html>, otherwise at the
					// end.
					if ((insertPos = saveHtml.IndexOf("</body", 0, StringComparison.OrdinalIgnoreCase)) > 0) saveHtml = saveHtml.Insert(insertPos, trackingHtml);
					else if ((insertPos = saveHtml.IndexOf("</html", 0, StringComparison.OrdinalIgnoreCase)) > 0) saveHtml = saveHtml.Insert(insertPos, trackingHtml);
					else saveHtml += trackingHtml;
					foundFirstImage = true;
				}

				// сохранить в БД ссылки, картинки
				if (queries.Length > 0)
				{
					// The recipient and link rows are written in one transaction before any mail
					// is sent.
					q = "";
					q += "BEGIN TRANSACTION Test\n";
					q += queries.ToString();
					q += "COMMIT TRANSACTION\n";
					sql.ExecuteQuery(q, false);
				}
				else
				{
					// queries is empty only when there are no pending recipients and no links. In
					// that case the stored status goes back to this.Status and nothing is sent.
					sql.ExecuteQuery("UPDATE SkCRMCampaignMessages SET status='" + Common.StringToSql(this.Status) + "' WHERE id=" + Id);
					CampaignMessages.DropSqlCache();
					message = "There are no recipients";
					return false;
				}

				queries = new StringBuilder();

				// send
				int sentCount = 0;
				if (dt != null)
				{
					// Personalization runs only when a ## marker is present.
					bool needsPersonalization = saveHtml.Contains("##");
					for (int i = 0; i < dt.Rows.Count; i++)
					{
						int customerId = (int)dt.Rows[i]["customerId"];
						bool customerhardError = (bool)dt.Rows[i]["customerhardError"];
						bool customerBlockEmails = (bool)dt.Rows[i]["customerBlockEmails"];
						string communicationKey = (string)messageCustomers[customerId];

						// Customers with a hard error, or who block emails, are not mailed. They
						// get an error row with a reason instead.
						bool needToSkipEmail = (customerhardError) ? true : customerBlockEmails;

						string customerHtml = saveHtml;
						string errorMessage = "";
						if (!needToSkipEmail)
						{
							// The same markers are filled in the subject below.
							if (needsPersonalization) customerHtml = this.PersonalizeEmail(customerHtml, this.Campaign.Id, this.Id, customerId, currentSite, messageHasUnsubscribeLink, unsubscribeLinksNeedRelativeLink);

							// ссылки
							foreach (DictionaryEntry de in emailLinks)
							{
								string communicationKeyLink = (string)de.Key;
								// Example: message 7 gives click.ashx?m=7&l=<link
								// key>&u=<recipient key>. It is HTML-encoded because it sits
								// inside an attribute.
								string tmpUrl = currentSite.FrontendUrl + "crm/campaigns/click.ashx?m=" + this.Id + "&l=" + communicationKeyLink + "&u=" + communicationKey;
								customerHtml = customerHtml.Replace(communicationKeyLink, System.Web.HttpUtility.HtmlEncode(tmpUrl));
							}
							if (foundFirstImage)
							{
								// first-image
								string tmpUrl = currentSite.FrontendUrl + "crm/campaigns/view.ashx?m=" + this.Id + "&u=" + communicationKey;
								customerHtml = customerHtml.Replace("##FirstImageSrc##", System.Web.HttpUtility.HtmlEncode(tmpUrl));
							}

							// должно стоять здесь из-за того, что встроить можно только 1 раз в рамках письма
							Chilkat.Email email = new Chilkat.Email();

							// заголовок письма
							if (needsPersonalization)
								email.Subject = this.PersonalizeEmail(Subject, this.Campaign.Id, this.Id, customerId, currentSite, messageHasUnsubscribeLink, unsubscribeLinksNeedRelativeLink);
							else
								email.Subject = Subject;

							// The sender name and address come from Campaign.Mailbox.
							email.FromName = Campaign.Mailbox.Name;
							email.FromAddress = Campaign.Mailbox.Email;
							email.AddTo("", (string)customerEmails[customerId]);

							// A new email object is built for each customer, so every embedded
							// file is attached again and its placeholder becomes cid: plus the
							// content id. If the stored source URL cannot be parsed, the original
							// URL is put back instead.
							foreach (DictionaryEntry de in embeddedFileId)
							{
								string fileSrc = (string)emailForFile[(string)de.Value];

								Uri fileUri = null;
								bool failedFile = false;
								try
								{
									fileUri = new Uri(fileSrc);
								}
								catch
								{
									failedFile = true;
								}

								if (!failedFile)
								{
									string contentId = email.AddRelatedFile((string)de.Value);
									customerHtml = customerHtml.Replace((string)de.Key, "cid:" + contentId);
								}
								else
								{
									// не удалось встроить картинку, вставим исходную ссылку
									customerHtml = customerHtml.Replace((string)de.Key, fileSrc);
								}
							}

							email.SetHtmlBody(customerHtml);

							errorMessage = "";
							// Success marks the recipient row as sent; failure stores the
							// mailbox's error text. Both set sentDate, so a later Send picks up
							// neither.
							if (Campaign.Mailbox.SendEmail(email, ref errorMessage))
							{
								// Send Success stats
								sql.ExecuteQuery("UPDATE SkCRMCampaignMessageCustomers SET sent=1, sentDate=getdate() WHERE messageId=" + Id + " AND customerId=" + customerId, false);
								sentCount++;
							}
							else
							{
								// Send failure stats
								sql.ExecuteQuery("UPDATE SkCRMCampaignMessageCustomers SET error=1, errorMessage='" + Common.StringToSql(errorMessage) + "', sentDate=getdate() WHERE messageId=" + Id + " AND customerId=" + customerId, false);
							}
						}
						else
						{
							// Send failure stats
							errorMessage = "";
							if (customerhardError) errorMessage = "Previous customer mailbox errors prevented sending.";
							// This is assigned last, so when both conditions hold the blocking
							// reason is the one stored.
							if (customerBlockEmails) errorMessage = "Customer does not want to receive emails.";
							sql.ExecuteQuery("UPDATE SkCRMCampaignMessageCustomers SET error=1, errorMessage='" + Common.StringToSql(errorMessage) + "', sentDate=getdate() WHERE messageId=" + Id + " AND customerId=" + customerId, false);
						}
					}
				}

				// Update status to sent, update sentOn date
				sql.ExecuteQuery("UPDATE SkCRMCampaignMessages SET status='F', sentOn=getdate() WHERE id=" + Id);
				
				// The status becomes 'F' even when some deliveries failed.
				CampaignMessages.DropSqlCache();

				// del temp
				foreach (DictionaryEntry de in embeddedFileId)
				{
					try
					{
						// Temp files are removed only after all recipients, because each email
						// attaches them again.
						System.IO.File.Delete((string)de.Value);
					}
					catch
					{
						// не сумел удалить файл, ну и пусть остается в темповой директории					
					}
				}

				// Example: "Successfully sent to 3 of 5 recipients". The total also counts skipped
				// customers.
				message = "Successfully sent to " + sentCount + " of " + (dt != null ? dt.Rows.Count : 0) + " recipients";

				return true;
			}
			else
			{
				message = "You need to save the message before you send it";
				return false;
			}
		}

		private string PersonalizeEmail(string html, int campaignId, int messageId, int customerId, SiteData siteData, bool hasUnsubscribeLink, bool relativeUnsubscribeLink)
		{
			global::CRM.Customer customer = global::CRM.Customers.Load(customerId);
			if (customer != null)
			{
				if (hasUnsubscribeLink)
				{
					string unsubscribeLink = relativeUnsubscribeLink ? siteData.FrontendUrl : "";
					unsubscribeLink += "?action=unsubscribe&guid=" + System.Web.HttpUtility.UrlEncode(customer.Guid) + "&cId=" + campaignId + "&mId=" + messageId;
					html = Common.Replace(html, "##UNSUBSCRIBE##", System.Web.HttpUtility.HtmlEncode(unsubscribeLink));
				}
				html = Common.Replace(html, "##CUST_NAME##", System.Web.HttpUtility.HtmlEncode(customer.Name));
				html = Common.Replace(html, "##CUST_SURNAME##", System.Web.HttpUtility.HtmlEncode(customer.Surname));
				html = Common.Replace(html, "##CUST_FULLNAME##", System.Web.HttpUtility.HtmlEncode(customer.FullName));
				html = Common.Replace(html, "##CUST_EMAIL##", System.Web.HttpUtility.HtmlEncode(customer.Email));
				html = Common.Replace(html, "##CUST_GUID##", System.Web.HttpUtility.HtmlEncode(customer.Guid));
				html = Common.Replace(html, "##CUST_ID##", System.Web.HttpUtility.HtmlEncode(customer.Id));
			}
			return html;
		}
	
	}
}
