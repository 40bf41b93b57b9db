/*
 * Runs against the example site fixture: page requests go over HTTP to the host through Get, and
 * mail checks poll the SMTP server's Maildir through Received, matching by subject. The error
 * tests expect an HttpException 404 to show the not-found page with status 404, and any other
 * exception to redirect to /500.aspx after mailing a report. The mail tests call
 * Email.SendHtmlEmail in-process, inside the request context OnExampleSite set up, and then read
 * the stored message back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using MimeKit;
using ValtaVik;
using Xunit;

namespace Tests.Example
{
	public class ErrorTests : OnExampleSite
	{
		public ErrorTests(ExampleFixture site) : base(site) { }

		// A page that throws.
		[Fact]
		public void NotFoundError_ShowsNotFoundPage()
		{
			string body;
			// Get neither follows redirects nor throws on error statuses, so the 404 status and
			// the body of 404.aspx arrive together.
			Assert.Equal(HttpStatusCode.NotFound, Get("throw.aspx?missing=1", null, out body).StatusCode);
			Assert.Equal("not found page", body.Trim());
		}

		[Fact]
		public void OtherError_MailsReportAndRedirects()
		{
			string body;
			// Because AllowAutoRedirect is off, the 302 itself is seen rather than the error page
			// it points to.
			HttpWebResponse response = Get("throw.aspx?report=1", null, out body);
			Assert.Equal(HttpStatusCode.Found, response.StatusCode);
			Assert.Equal("/500.aspx", response.Headers["Location"]);
			// The subject carries the full URL of the failing page on the host's address.
			MimeMessage mail = Received("Page error on http://127.0.0.1:18091/throw.aspx");
			Assert.Equal("developer@example.test", mail.To.Mailboxes.Single().Address);
			Assert.Equal("site@example.test", mail.From.Mailboxes.Single().Address);
			Assert.Contains("Broken page", mail.HtmlBody);
			Assert.Contains("report", mail.HtmlBody);
		}

		// An HTML mail with an embedded image and an attachment.
		[Fact]
		public void SendHtmlEmail_ArrivesWithImageAndAttachment()
		{
			string dir = Path.Combine(Site.Web, "mailparts");
			Directory.CreateDirectory(dir);
			byte[] gif = Convert.FromBase64String("R0lGODlhAQABAIAAAP///wAAACH5BAEAAAAALAAAAAABAAEAAAICRAEAOw==");
			File.WriteAllBytes(Path.Combine(dir, "logo.gif"), gif);
			File.WriteAllText(Path.Combine(dir, "notes.txt"), "Attached notes");

			Email.SendHtmlEmail(new MailAddress("shop@example.test"), Email.CreateRecipients("buyer@example.test; not an address"), "Order 17",
				"<p>Thanks <img src=\"cid:logo\" /></p>", new List<Email.EmbeddedObject> { new Email.EmbeddedObject(Path.Combine(dir, "logo.gif"), "logo", "image/gif") },
				new List<string> { Path.Combine(dir, "notes.txt") });

			MimeMessage mail = Received("Order 17");
			Assert.Equal("buyer@example.test", mail.To.Mailboxes.Single().Address);
			// The given HTML arrives wrapped in body tags.
			Assert.Contains("<body><p>Thanks <img src=\"cid:logo\" /></p></body>", mail.HtmlBody);
			// The image part is found by its content id, the same "logo" the cid: reference in the
			// HTML names.
			MimePart image = mail.BodyParts.OfType<MimePart>().Single(p => p.ContentId == "logo");
			Assert.Equal("image/gif", image.ContentType.MimeType);
			using (MemoryStream data = new MemoryStream()) { image.Content.DecodeTo(data); Assert.Equal(gif, data.ToArray()); }
			MimePart attachment = mail.Attachments.OfType<MimePart>().Single();
			using (MemoryStream data = new MemoryStream()) { attachment.Content.DecodeTo(data); Assert.Equal("Attached notes", System.Text.Encoding.UTF8.GetString(data.ToArray())); }
		}

		[Fact]
		public void SendHtmlEmail_NoRecipients_NothingSent()
		{
			// When no entry parses, CreateRecipients returns null rather than an empty list.
			Assert.Null(Email.CreateRecipients("nobody; , also wrong"));
			Email.SendHtmlEmail(new MailAddress("shop@example.test"), Email.CreateRecipients("nobody"), "Unsent", "<p>x</p>");
			Email.SendHtmlEmail(new MailAddress("shop@example.test"), new List<MailAddress>(), "Unsent", "<p>x</p>");
			Email.SendHtmlEmail(new MailAddress("shop@example.test"), new MailAddress("after@example.test"), "Sent after", "<p>x</p>");
			// The server stores each mail before it answers, so the earlier ones would be there by now.
			Assert.NotNull(Received("Sent after"));
			// Passing 1 makes this a single look without waiting.
			Assert.Null(Received("Unsent", 1));
		}
	}
}
