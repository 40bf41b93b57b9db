// Stand-in for Chilkat's Email (outside code that no registry serves), written from its callers
// (CRM Mailbox.cs and CampaignMessage.cs): a mail read from a mailbox (addresses, bodies,
// attachments, related items, header text, POP3 uidl, IMAP uid) or one being built for sending
// (from, to, bcc, subject, HTML body, related files, file attachments). MIME work is MimeKit's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using MimeKit.Utils;

namespace Chilkat
{
    public class Email
    {
        public string Subject = "";
        public string FromName = "";
        public string FromAddress = "";
        public string ReplyTo = "";
        public string Charset = "utf-8";
        public string Uidl = "";

        // The message this mail was read from (null for one being built).
        internal MimeMessage Mime;
        internal uint ImapUid;

        private readonly List<MailboxAddress> to = new List<MailboxAddress>();
        private readonly List<MailboxAddress> cc = new List<MailboxAddress>();
        private readonly List<MailboxAddress> bcc = new List<MailboxAddress>();
        private readonly List<MimePart> related = new List<MimePart>();
        private readonly List<MimeEntity> attachments = new List<MimeEntity>();
        private readonly List<string> relatedNames = new List<string>();
        private readonly List<string> attachmentNames = new List<string>();
        private string htmlBody = null;
        private string textBody = null;
        private string header = "";

        public Email()
        {
        }

        internal Email(MimeMessage message)
        {
            Mime = message;
            Subject = message.Subject ?? "";
            MailboxAddress from = message.From.Mailboxes.FirstOrDefault();
            if (from != null)
            {
                FromName = from.Name ?? "";
                FromAddress = from.Address ?? "";
            }
            ReplyTo = string.Join(", ", message.ReplyTo.Mailboxes.Select(a => a.Address));
            to.AddRange(message.To.Mailboxes);
            cc.AddRange(message.Cc.Mailboxes);
            bcc.AddRange(message.Bcc.Mailboxes);
            htmlBody = message.HtmlBody;
            textBody = message.TextBody;

            using (MemoryStream headerStream = new MemoryStream())
            {
                message.Headers.WriteTo(headerStream);
                if (message.Body != null) message.Body.Headers.WriteTo(headerStream);
                header = Encoding.UTF8.GetString(headerStream.ToArray());
            }

            // Parts that are not the bodies: those with a content id and no attachment
            // disposition are related items (inline images), the rest (and attached mails) are
            // attachments.
            MimeEntity htmlPart = FindBodyPart(message.Body, "html");
            MimeEntity textPart = FindBodyPart(message.Body, "plain");
            foreach (MimeEntity entity in message.BodyParts)
            {
                if (entity == htmlPart || entity == textPart) continue;
                MimePart part = entity as MimePart;
                if (part == null)
                {
                    if (!(entity is MessagePart)) continue;
                    attachments.Add(entity);
                    attachmentNames.Add(UniqueName(SafeFileName(entity, attachments.Count), attachmentNames));
                }
                else if (!part.IsAttachment && !string.IsNullOrEmpty(part.ContentId))
                {
                    related.Add(part);
                    relatedNames.Add(UniqueName(SafeFileName(part, related.Count), relatedNames));
                }
                else
                {
                    attachments.Add(part);
                    attachmentNames.Add(UniqueName(SafeFileName(part, attachments.Count), attachmentNames));
                }
            }
        }

        public string Header { get { return header; } }

        #region Addresses
        public int NumTo { get { return to.Count; } }
        public int NumCC { get { return cc.Count; } }
        public int NumBcc { get { return bcc.Count; } }

        public string GetToAddr(int index) { return to[index].Address; }
        public string GetToName(int index) { return to[index].Name ?? ""; }
        public string GetTo(int index) { return FullAddress(to[index]); }
        public string GetCcAddr(int index) { return cc[index].Address; }
        public string GetCcName(int index) { return cc[index].Name ?? ""; }
        public string GetCc(int index) { return FullAddress(cc[index]); }
        public string GetBccAddr(int index) { return bcc[index].Address; }
        public string GetBccName(int index) { return bcc[index].Name ?? ""; }
        public string GetBcc(int index) { return FullAddress(bcc[index]); }

        public bool AddTo(string friendlyName, string emailAddress)
        {
            to.Add(new MailboxAddress(friendlyName ?? "", emailAddress));
            return true;
        }

        public bool AddBcc(string friendlyName, string emailAddress)
        {
            bcc.Add(new MailboxAddress(friendlyName ?? "", emailAddress));
            return true;
        }
        #endregion

        #region Bodies
        /// <summary>The HTML body, or "" when the mail has none.</summary>
        public string GetHtmlBody() { return htmlBody ?? ""; }

        /// <summary>The plain-text body, or "" when the mail has none.</summary>
        public string GetPlainTextBody() { return textBody ?? ""; }

        public void SetHtmlBody(string html) { htmlBody = html; }

        /// <summary>IMAP UID of a mail fetched through Imap (0 for any other).</summary>
        public int GetImapUid() { return (int)ImapUid; }
        #endregion

        #region Attachments and related items
        public int NumAttachments { get { return attachments.Count; } }
        public int NumRelatedItems { get { return related.Count; } }

        /// <summary>The file name under which SaveAttachedFile writes the attachment (no folders).</summary>
        public string GetAttachmentFilename(int index) { return attachmentNames[index]; }
        public string GetRelatedFilename(int index) { return relatedNames[index]; }
        public string GetRelatedContentID(int index) { return related[index].ContentId ?? ""; }

        /// <summary>Writes the decoded attachment as folder/GetAttachmentFilename(index); IO errors are thrown.</summary>
        public bool SaveAttachedFile(int index, string folder)
        {
            // Chilkat reports a failed save by returning false, while this stub always returns
            // true or lets the exception out.
            SavePart(attachments[index], Path.Combine(folder, attachmentNames[index]));
            return true;
        }

        public bool SaveRelatedItem(int index, string folder)
        {
            SavePart(related[index], Path.Combine(folder, relatedNames[index]));
            return true;
        }

        /// <summary>Adds a file as a related (inline) part and returns its content id for "cid:" links.</summary>
        public string AddRelatedFile(string path)
        {
            MimePart part = FilePart(path);
            part.ContentDisposition = new ContentDisposition(ContentDisposition.Inline) { FileName = Path.GetFileName(path) };
            part.ContentId = MimeUtils.GenerateMessageId(DomainOf(FromAddress));
            related.Add(part);
            relatedNames.Add(UniqueName(Path.GetFileName(path), relatedNames));
            return part.ContentId;
        }

        /// <summary>Adds a file as an attachment and returns its content type.</summary>
        public string AddFileAttachment(string path)
        {
            MimePart part = FilePart(path);
            part.ContentDisposition = new ContentDisposition(ContentDisposition.Attachment) { FileName = Path.GetFileName(path) };
            attachments.Add(part);
            attachmentNames.Add(UniqueName(Path.GetFileName(path), attachmentNames));
            return part.ContentType.MimeType;
        }
        #endregion

        #region MIME
        /// <summary>
        /// Builds the MIME message to send: From, To, Cc, Reply-To, Subject, Date, Message-Id
        /// (no Bcc header), the HTML and text bodies in the charset, related parts in a
        /// multipart/related beside the HTML body and attachments in a multipart/mixed.
        /// </summary>
        internal MimeMessage ToMimeMessage()
        {
            MimeMessage message = new MimeMessage();
            message.From.Add(new MailboxAddress(FromName ?? "", FromAddress ?? ""));
            foreach (MailboxAddress a in to) message.To.Add(a);
            foreach (MailboxAddress a in cc) message.Cc.Add(a);
            if (!string.IsNullOrEmpty(ReplyTo)) message.ReplyTo.AddRange(InternetAddressList.Parse(ReplyTo));
            message.Subject = Subject ?? "";
            message.Date = DateTimeOffset.Now;
            message.MessageId = MimeUtils.GenerateMessageId(DomainOf(FromAddress));

            string charset = CharsetName(Charset);
            MimeEntity body = null;
            MimeEntity html = htmlBody != null ? TextBodyPart("html", charset, htmlBody) : null;
            MimeEntity text = textBody != null ? TextBodyPart("plain", charset, textBody) : null;
            if (html != null && text != null) body = new MultipartAlternative { text, html };
            else body = html ?? text ?? TextBodyPart("plain", charset, "");

            if (related.Count > 0)
            {
                MultipartRelated multipartRelated = new MultipartRelated();
                multipartRelated.Add(body);
                foreach (MimePart part in related) multipartRelated.Add(part);
                body = multipartRelated;
            }
            if (attachments.Count > 0)
            {
                Multipart mixed = new Multipart("mixed");
                mixed.Add(body);
                foreach (MimeEntity part in attachments) mixed.Add(part);
                body = mixed;
            }
            message.Body = body;
            return message;
        }

        private static TextPart TextBodyPart(string subtype, string charset, string content)
        {
            TextPart part = new TextPart(subtype);
            part.SetText(charset, content);
            part.ContentTransferEncoding = ContentEncoding.QuotedPrintable;
            return part;
        }

        private static MimePart FilePart(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            MimePart part = new MimePart(MimeTypes.GetMimeType(path));
            part.Content = new MimeContent(new MemoryStream(data));
            part.ContentTransferEncoding = ContentEncoding.Base64;
            return part;
        }

        private static void SavePart(MimeEntity entity, string file)
        {
            using (FileStream stream = File.Create(file))
            {
                MimePart part = entity as MimePart;
                MessagePart attached = entity as MessagePart;
                if (part != null && part.Content != null) part.Content.DecodeTo(stream);
                else if (attached != null && attached.Message != null) attached.Message.WriteTo(stream);
            }
        }

        private static MimeEntity FindBodyPart(MimeEntity entity, string subtype)
        {
            // The same search MimeKit does for HtmlBody and TextBody, returning the part itself.
            if (entity is MultipartAlternative)
            {
                MultipartAlternative alternative = (MultipartAlternative)entity;
                for (int i = alternative.Count - 1; i >= 0; i--)
                {
                    MimeEntity found = FindBodyPart(alternative[i], subtype);
                    if (found != null) return found;
                }
                return null;
            }
            if (entity is MultipartRelated)
            {
                MultipartRelated multipartRelated = (MultipartRelated)entity;
                return multipartRelated.Root != null ? FindBodyPart(multipartRelated.Root, subtype) : null;
            }
            if (entity is Multipart)
            {
                foreach (MimeEntity child in (Multipart)entity)
                {
                    if (child is TextPart && ((TextPart)child).IsAttachment) continue;
                    MimeEntity found = FindBodyPart(child, subtype);
                    if (found != null) return found;
                }
                return null;
            }
            TextPart textPart = entity as TextPart;
            if (textPart != null && !textPart.IsAttachment && textPart.ContentType.IsMimeType("text", subtype)) return textPart;
            return null;
        }
        #endregion

        #region Helpers
        private static string FullAddress(MailboxAddress address)
        {
            return string.IsNullOrEmpty(address.Name) ? address.Address : address.ToString();
        }

        private static string DomainOf(string address)
        {
            int at = address == null ? -1 : address.IndexOf('@');
            return at >= 0 && at < address.Length - 1 ? address.Substring(at + 1) : "localhost";
        }

        private static string CharsetName(string charset)
        {
            if (string.IsNullOrEmpty(charset)) return "utf-8";
            string c = charset.Trim().ToLowerInvariant();
            if (c == "utf8" || c == "utf-8") return "utf-8";
            try
            {
                return Encoding.GetEncoding(c).WebName;
            }
            catch (ArgumentException)
            {
                return "utf-8";
            }
        }

        // A part's file name with no folder and no characters a file system refuses; a part
        // without one gets "attachment<n>" with the extension of its content type.
        private static string SafeFileName(MimeEntity part, int number)
        {
            string name = (part.ContentDisposition != null ? part.ContentDisposition.FileName : null) ?? part.ContentType.Name ?? "";
            name = name.Replace('\\', '/');
            name = name.Substring(name.LastIndexOf('/') + 1);
            foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
            name = name.Trim().TrimStart('.');
            if (name == "")
            {
                string extension;
                if (!MimeTypes.TryGetExtension(part.ContentType.MimeType, out extension)) extension = ".dat";
                name = "attachment" + number + extension;
            }
            return name;
        }

        private static string UniqueName(string name, List<string> taken)
        {
            string result = name;
            for (int i = 2; taken.Contains(result, StringComparer.OrdinalIgnoreCase); i++)
                result = Path.GetFileNameWithoutExtension(name) + "-" + i + Path.GetExtension(name);
            return result;
        }
        #endregion
    }
}
