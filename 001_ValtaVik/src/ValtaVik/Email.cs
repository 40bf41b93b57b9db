/*
 * Builds and sends HTML mail through System.Net.Mail. CreateRecipients turns a delimited address
 * string into a MailAddress list. Every SendHtmlEmail overload ends in the seven-argument version.
 * That version wraps the body in an HTML page when needed, links embedded files by content ID,
 * opens attachment files as streams, chooses SMTP or the IIS pickup directory from settings,
 * sends, then closes the streams.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Mail;

namespace ValtaVik
{
	public static class Email
	{
		/// <summary>
		/// Reads the file into a LinkedResource whose content ID and name are both referenceName,
		/// so the HTML can point at it as src="cid:referenceName"; for name "logo" the link becomes
		/// cid:logo.
		/// </summary>
		private static LinkedResource CreateEmbeddedObject(
            string filename, string referenceName, string mimeType)
		{
			var result = new LinkedResource(filename);
			result.ContentType.MediaType = mimeType;
			result.ContentType.Name = referenceName;
			result.ContentId = referenceName;
			result.ContentLink = new Uri("cid:" + referenceName);
			return result;
		}

        /// <summary>
        /// Read-only description of one inline resource: file path, the name the HTML refers to by
        /// cid, and its media type, consumed by the full SendHtmlEmail overload.
        /// </summary>
        public class EmbeddedObject
        {
            string filename;
            string name;
            string mimeType;

            public EmbeddedObject(string filename, string name, string mimeType)
            {
                this.filename = filename;
                this.name = name;
                this.mimeType = mimeType;
            }

            public string Filename 
            {
                get { return filename; }
            }
            public string Name
            {
                get { return name; }
            }
            public string MimeType
            {
                get { return mimeType; }
            }
        }

        public static List<MailAddress> CreateRecipients(string recipients)
        {
            // Fix delimiters
            string recs = Common.CheckStr(recipients).Replace(",", ";");

            // Split
            string[] adds = recs.Split(';');
            if ((adds != null) && (adds.Length > 0))
            {
                // Process each address
                var rs = new List<MailAddress>();
                for (int i = 0; i <= adds.Length - 1; i++)
                {
                    adds[i] = adds[i].Trim();
                    if (Common.VerifyEmail(adds[i])) rs.Add(new MailAddress(adds[i]));
                }

                // Return
                if (rs.Count > 0) return rs;
            }

            // Return nothing
            return null;
        }

		public static void SendHtmlEmail(MailAddress sender,
			List<MailAddress> recipients, List<MailAddress> bccRecipients, 
            string subject, string body, List<EmbeddedObject> embeddedObjects, List<string> attachments)
		{
			// With a null or empty recipient list the call returns without sending anything.
			if (recipients == null || recipients.Count <= 0) return;

			// A body lacking "<html" anywhere, in any letter case, is wrapped in a minimal page
			// that declares UTF-8; a full document is sent as given.
			if (body.IndexOf("<html", StringComparison.OrdinalIgnoreCase) < 0)
			{
				body = @"<html><head><meta content=""text/html; charset=utf-8"" http-equiv=""content-type"" /></head><body>" +
					body + "</body></html>";
			}

			// Convert body to a stream
			var data = Encoding.UTF8.GetBytes(body);
			var stream = new System.IO.MemoryStream();
			stream.Write(data, 0, data.Length);
			stream.Position = 0;

			// Add the HTML body
			var htmlBody = AlternateView.CreateAlternateViewFromString(
				body, Encoding.UTF8, "text/html");

			// Add embedded objects
            if (embeddedObjects != null)
			{
                for (int i = 0; i <= embeddedObjects.Count - 1; i++)
				{
                    var le = CreateEmbeddedObject(embeddedObjects[i].Filename, 
                        embeddedObjects[i].Name, embeddedObjects[i].MimeType);
					if (le != null) htmlBody.LinkedResources.Add(le);
				}
			}
		
			// Construct email
			var m = new MailMessage();
			// The HTML travels in the alternate view together with its linked resources, so the
			// plain Body stays empty.
			m.Body = "";
			m.AlternateViews.Add(htmlBody);
			m.From = sender;
			foreach (var recipient in recipients) m.To.Add(recipient);
			if (bccRecipients != null)
                foreach (var recipient in bccRecipients) m.Bcc.Add(recipient);
			m.SubjectEncoding = Encoding.UTF8;
			m.Subject = subject;
			m.Priority = MailPriority.Normal;
			m.IsBodyHtml = true;
			m.BodyEncoding = Encoding.UTF8;

			// Add attachments
			var streams = new List<System.IO.FileStream>();
		    if (attachments != null)
		    {
                for (int i = 0; i <= attachments.Count - 1; i++)
				{
                    string filename = attachments[i];
                    // An entry may be "path;label"; the text after the semicolon is passed as the
                    // Attachment's second constructor argument, its name. Without a semicolon the
                    // whole entry serves as both path and that argument.
                    string[] split = filename.Split(';');
					string mediaType = filename;
                    if (split.Length > 1)
                    {
                        filename = split[0].Trim();
                        mediaType = split[1].Trim();
                    }
					// Files open read-only while letting other processes write; the streams are
					// kept so they can be closed once the message is sent.
					var stream2 = new System.IO.FileStream(filename, 
                        System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                    m.Attachments.Add(new Attachment(stream2, mediaType));
					streams.Add(stream2);
				}
		    }

		    // Send the email
			var sc = new SmtpClient();
			// A non-empty SMTPServer setting selects network delivery, with 25 handed to
			// Common.CheckNum as the port fallback; otherwise the message goes to the IIS pickup
			// directory.
			if (Common.GetSetting("SMTPServer") != "")
            {
                sc.DeliveryMethod = SmtpDeliveryMethod.Network;
                sc.Host = Common.GetSetting("SMTPServer");
                sc.Port = Common.CheckNum(Common.GetSetting("SMTPPort"), 25);
            }
            else
            {
                sc.DeliveryMethod = SmtpDeliveryMethod.PickupDirectoryFromIis;
            }
            sc.Send(m);

            // Destroy the attachments
            int j = 0;
            // Close failures are swallowed so one failing stream does not keep the rest open.
            while (j < streams.Count)
            {
                try 
                {
                    streams[j].Close();
                }
                catch 
                {
                }
                j++;
            }
        }

		/// <summary>
		/// Overload with BCC but no embedded objects or attachments.
		/// </summary>
		public static void SendHtmlEmail(MailAddress sender,
			List<MailAddress> recipients, List<MailAddress> bccRecipients,
            string subject, string body)
		{
            SendHtmlEmail(sender, recipients, bccRecipients, subject, body, null, null);
		}

		public static void SendHtmlEmail(MailAddress sender,
            List<MailAddress> recipients, 
            string subject, string body, List<EmbeddedObject> embeddedObjects, List<string> attachments)
		{
            SendHtmlEmail(sender, recipients, null, subject, body, embeddedObjects, attachments);
		}

		public static void SendHtmlEmail(MailAddress sender, 
            List<MailAddress> recipients, string subject, string body)
		{
            SendHtmlEmail(sender, recipients, null, subject, body, null, null);
		}

        /// <summary>
        /// Wraps the single recipient in a list and delegates.
        /// </summary>
        public static void SendHtmlEmail(MailAddress sender,
            MailAddress recipient, string subject, string body, 
            List<EmbeddedObject> embeddedObjects, List<string> attachments)
        {
            var recipients = new List<MailAddress>();
            recipients.Add(recipient);
            SendHtmlEmail(sender, recipients, subject, body, embeddedObjects, attachments);
        }

        public static void SendHtmlEmail(MailAddress sender,
            MailAddress recipient, string subject, string body)
        {
            SendHtmlEmail(sender, recipient, subject, body, null, null);
        }
    }
}
