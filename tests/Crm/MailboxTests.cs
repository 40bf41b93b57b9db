/*
 * Runs CRM mailboxes against a local mail server on fixed ports: reading POP3 and IMAP into
 * messages, logging failed logins, status rules, processing web-form messages with auto-replies,
 * and sending templated mail with a DKIM signature. Post hands a MimeMessage to the server and
 * Received finds delivered mail by subject. Reads are wrapped in Within together with the row
 * count they wait for. AddMailbox and AddSendingMailbox insert mailbox rows directly, Count counts
 * a query's rows, and KeyLocator gives the verifier the generated public key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using System.Text;
using CRM;
using MimeKit;
using MimeKit.Cryptography;
using ValtaVik.CRM;
using ValtaVik;
using Xunit;

namespace Tests.Crm
{
	public class MailboxTests : InCrmRequest
	{
		public MailboxTests(CrmFixture site) : base(site) { }

		// A POP3 (type P) or IMAP (type I) mailbox on the local dovecot, keeping the mail there.
		private static int AddMailbox(string type, string user, int port)
		{
			Sql sql = Db();
			sql.ExecuteQuery("INSERT INTO SkCRMMailboxes (siteId, type, [name], email, server, port, username, password, leaveCopy) VALUES (1, '" + type + "', N'Shop', '" + user + "', '127.0.0.1', " + port + ", '" + user + "', '" + user.Split('@')[0] + "-pass', 1)");
			return sql.LastId;
		}

		private static MimeMessage Mail(string from, string to, string subject, string text)
		{
			MimeMessage m = new MimeMessage();
			m.From.Add(MailboxAddress.Parse(from));
			m.To.Add(MailboxAddress.Parse(to));
			m.Subject = subject;
			m.Body = new TextPart("plain") { Text = text };
			return m;
		}

		private static int Count(string query)
		{
			DataTable t = Db().LoadQuery(query);
			// This counts returned rows, so the queries passed in select ids and not COUNT(*); a
			// null result counts as 0.
			return t == null ? 0 : t.Rows.Count;
		}

		// Mail read from POP3 and from IMAP into CRM messages: the sender becomes a customer, a reply
		// joins its thread through "[#id]", attachments go under FilesRoot/crm, and a second run
		// reads nothing twice; a bounce flags its customer and makes no message.
		[Theory]
		[InlineData("P", "shop@crm.test", 10110)]
		[InlineData("I", "cust@crm.test", 10143)]
		public void ReadNewMessages_MakesCustomerThreadAndAttachment(string type, string user, int port)
		{
			int box = AddMailbox(type, user, port);
			List<int> ids = new List<int>();
			// The oddly cased display name comes out as name Jane and surname Doe on the new
			// customer.
			MimeMessage first = Mail("\"jane DOE\" <jane@crm.test>", user, "Question", "Is it in stock?");
			BodyBuilder body = new BodyBuilder { TextBody = "Is it in stock?" };
			body.Attachments.Add("list.txt", Encoding.ASCII.GetBytes("item 1"));
			// The BodyBuilder output replaces the plain body with a multipart one carrying
			// list.txt.
			first.Body = body.ToMessageBody();
			Post(first);
			string messages = "SELECT M.id, M.subject, M.referenceId, M.status, C.email, C.name, C.surname FROM SkCRMMessages M INNER JOIN SkCRMCustomers C ON C.id=M.customerId WHERE M.mailboxId=" + box + " ORDER BY M.id";
			Assert.True(Within(() => Mailboxes.Load(box).ReadNewMessages(ref ids) && Count(messages) == 1));

			DataRow m = Db().LoadQuery(messages).Rows[0];
			Assert.Equal(new object[] { "Question", "N", "jane@crm.test", "Jane", "Doe" }, new[] { m["subject"], m["status"], m["email"], m["name"], m["surname"] });
			int id = (int)m["id"];
			// The attachment is stored in SkCRMStorage and linked to the message; [file] is
			// relative to FilesRoot/crm.
			string file = (string)Db().LoadQuery("SELECT S.[file] FROM SkCRMStorage S INNER JOIN SkCRMMessageAttachments A ON A.fileId=S.id WHERE A.messageId=" + id).Rows[0]["file"];
			Assert.Equal("item 1", File.ReadAllText(Path.Combine(Site.FilesRoot, "crm", file)));

			// With an empty subject, SetReferenceToSubject yields just the reference tag for id;
			// appended to the reply's subject, it lets reading set referenceId to the first
			// message.
			Post(Mail("jane@crm.test", user, "Re: Question " + Messages.SetReferenceToSubject("", id).Trim(), "And the price?"));
			Assert.True(Within(() => Mailboxes.Load(box).ReadNewMessages(ref ids) && Count(messages) == 2));
			Assert.Equal(id, Db().LoadQuery(messages).Rows[1]["referenceId"]);
			// The reply reuses the existing customer instead of creating another.
			Assert.Equal(1, Count("SELECT id FROM SkCRMCustomers WHERE email='jane@crm.test'"));

			// Bounce: mail to a crm.test address with no mailbox comes back to the sender.
			string gone = "gone-" + type + "@crm.test";
			// The customer must exist so the bounce has someone to flag.
			new Customer { Email = gone, Name = "Gone" }.Save();
			Post(Mail(user, gone, "News", "Hello"));
			// Mail from the mailbox's own address to an address with no mailbox comes back to it;
			// reading that bounce sets hardError on the customer.
			Assert.True(Within(() => Mailboxes.Load(box).ReadNewMessages(ref ids) && Count("SELECT id FROM SkCRMCustomers WHERE email='" + gone + "' AND hardError=1") == 1));
			// The bounce adds no message and logs no failure.
			Assert.Equal(2, Count(messages));
			Assert.Equal(2, Count("SELECT id FROM SkCRMMessages WHERE mailboxId=" + box));
			Assert.Equal(0, Count("SELECT id FROM SkCRMMailboxLog WHERE success=0 AND mailboxId=" + box));
		}
	
		// An IMAP login that fails is logged against the mailbox and reads nothing.
		[Fact]
		public void ReadNewMessages_ImapBadLogin_IsLogged()
		{
			int box = AddMailbox("I", "nobody@crm.test", 10143);
			List<int> ids = new List<int>();
			// A failed login still returns true; it shows only as a failed SkCRMMailboxLog row.
			Assert.True(Mailboxes.Load(box).ReadNewMessages(ref ids));
			Assert.StartsWith("Failed to read mailbox: ", (string)Db().LoadQuery("SELECT message FROM SkCRMMailboxLog WHERE success=0 AND mailboxId=" + box).Rows[0]["message"]);
			Assert.Equal(0, Count("SELECT id FROM SkCRMMessages WHERE mailboxId=" + box));
		}

		// Status rules: a move_to whose mailbox does not load is passed over, other tags are ignored,
		// and no rule that acts gives "".
		[Theory]
		[InlineData("<note>x</note><move_to>9999</move_to><move_to>{0}</move_to>", "Message will be moved to 'Sales'")]
		[InlineData("<note>x</note><move_to>9999</move_to>", "")]
		[InlineData("", "")]
		public void RunRules_MovesToFirstMailboxThatLoads(string rules, string description)
		{
			int box = AddSendingMailbox("", "");
			// {0} becomes this mailbox's id; with true as the last argument RunRules only
			// describes the move, and 9999 is passed over because it does not load.
			Assert.Equal(description, new MailboxStatus(0, box, "Closed", false, string.Format(rules, box)).RunRules(1, 0, true));
		}

		// A mailbox that sends as sales@crm.test with the site's template (templates/crm.html).
		private static int AddSendingMailbox(string columns, string values)
		{
			Sql sql = Db();
			// genericTemplateContent holds the inner template with ##BODY##; the results below
			// show it wrapped in the site file's outer markup with <h1>Shop</h1>.
			sql.ExecuteQuery("INSERT INTO SkCRMMailboxes (siteId, type, [name], email, genericTemplateFile, genericTemplateContent" + columns + ") VALUES (1, 'F', N'Sales', 'sales@crm.test', '~/templates/crm.html', N'<div>##BODY##</div>'" + values + ")");
			return sql.LastId;
		}

		// A new web-form message gets its body from the template service, the sender an
		// auto-reply (mailed and filed in the thread); a mailbox status rule moves the thread.
		[Fact]
		public void ProcessNewMessage_WebFormBodyAutoReplyAndStatusRule()
		{
			// Auto-reply and filing of the reply are switched on, with the reply body given
			// inline.
			int box = AddSendingMailbox(", autoReply, autoReplyToSentItems, autoReplyTemplateContent", ", 1, 1, N'<p>Thanks, we got it.</p>'");
			// The buyer may already exist from another test, so it is loaded first.
			Customer buyer = Customers.Load("buyer@crm.test") ?? new Customer { Email = "buyer@crm.test", Name = "Bob" };
			buyer.Save();
			List<MessageFormField> fields = new List<MessageFormField> {
				new MessageFormField("name", "text", "name", "Your name", "Bob", "Bob", null, null, null, null, 0),
				new MessageFormField("qty", "int", "qty", "", "3 < 4", null, 3, null, null, null, 1) };
			Message message = new Message(0, Mailboxes.Load(box), Messages.Types.WebForm, System.DateTime.Now, "Order form", "", "", "", Messages.Directions.Incoming, buyer, buyer.Email, "Bob", "", null, 0, "N", 0, null, null, fields);
			message.Save();
			// ProcessNewMessage builds the body from the form fields, then mails and files the
			// auto-reply.
			message.ProcessNewMessage();

			// Each field becomes a table row headed by its label, or by its name when the label is
			// empty, next to its escaped text.
			Assert.Equal("<html><body><h1>Shop</h1><div><table><tr><th>Your name</th><td>Bob</td></tr><tr><th>qty</th><td>3 &lt; 4</td></tr></table></div></body></html>",
				Messages.Load(message.Id, true).BodyHtml);
			Assert.Contains("<p>Thanks, we got it.</p>", Received("Re: Order form").HtmlBody);
			DataRow filed = Db().LoadQuery("SELECT id, direction, referenceId FROM SkCRMMessages WHERE subject='Re: Order form'").Rows[0];
			// The filed reply is outgoing (O) and references the original message.
			Assert.Equal(new object[] { "O", message.Id }, new[] { filed["direction"], filed["referenceId"] });

			Sql sql = Db();
			// Done is a child of Sales, so the rule names it Sales/Done.
			sql.ExecuteQuery("INSERT INTO SkCRMMailboxes (parentId, type, [name]) VALUES (" + box + ", 'F', N'Done')");
			int done = sql.LastId;
			sql.ExecuteQuery("INSERT INTO SkCRMMailboxStatuses (mailboxId, [name], rules) VALUES (" + box + ", N'Closed', N'<move_to>" + done + "</move_to>')");
			MailboxStatus closed = MailboxStatuses.Load(sql.LastId);
			int reply = (int)filed["id"];
			// With true the rule only reports the move; the original message stays in Sales.
			Assert.Equal("Message will be moved to 'Sales/Done'", closed.RunRules(reply, 0, true));
			Assert.Equal(box, Messages.Load(message.Id, false).Mailbox.Id);
			Assert.Equal("Message moved to 'Sales/Done'", closed.RunRules(reply, 0, false));
			// With false the whole thread, the original and its reply, moves into Done.
			Assert.Equal(2, Count("SELECT id FROM SkCRMMessages WHERE mailboxId=" + done));
		}

		// Mail sent through a mailbox arrives filled into its template, with the image
		// embedded and a DKIM signature that the mailbox's public key verifies.
		[Fact]
		public void SendEmail_TemplateEmbeddedImageAndDkim()
		{
			string publicKey = null, privateKey = null;
			// A new 1024-bit RSA pair in PEM is made per run; the private key goes on the mailbox
			// and the public key to KeyLocator.
			Support.GenerateRsaKeys(1024, ref publicKey, ref privateKey);
			int box = AddSendingMailbox(", dkimSignature, dkimSignatureKeySelector, dkimSignaturePrivateKey", ", 1, 'sel', '" + Common.StringToSql(privateKey) + "'");
			string error = "";

			// The relative image marked embedded is attached, and its src is rewritten to a cid:
			// reference.
			Assert.True(Mailboxes.Load(box).SendEmail(new List<string> { "buyer@crm.test" }, "Offer", "<p>New <img src=\"templates/dot.gif\" embedded=\"true\"></p>", false, null, true, ref error), error);

			MimeMessage mail = Received("Offer");
			Assert.Matches("^<html><body><h1>Shop</h1><div><p>New <img src=\"cid:[^\"]+\" embedded=\"true\"></p></div></body></html>$", mail.HtmlBody);
			MimePart image = (MimePart)System.Linq.Enumerable.Single(mail.BodyParts, p => p.ContentType.MimeType == "image/gif");
			Assert.Contains("cid:" + image.ContentId, mail.HtmlBody);
			Header signature = mail.Headers[mail.Headers.IndexOf(HeaderId.DkimSignature)];
			// The d= tag holds the domain of the mailbox's sending address.
			Assert.Contains("d=crm.test", signature.Value);
			Assert.True(new DkimVerifier(new KeyLocator(publicKey)).Verify(mail, signature));
		}

		/// <summary>
		/// Returns the test's public key for any domain and selector, so verification needs no
		/// published DNS record.
		/// </summary>
		private class KeyLocator : DkimPublicKeyLocatorBase
		{
			private readonly string pem;
			public KeyLocator(string pem) { this.pem = pem; }
			public override Org.BouncyCastle.Crypto.AsymmetricKeyParameter LocatePublicKey(string methods, string domain, string selector, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
			{
				// Rebuilds a DKIM key record by dropping the PEM's ----- lines and joining the
				// trimmed base64 lines after "k=rsa; p=".
				return GetPublicKey("k=rsa; p=" + string.Concat(pem.Split('\n').Where(l => !l.StartsWith("-----")).Select(l => l.Trim())));
			}
			public override System.Threading.Tasks.Task<Org.BouncyCastle.Crypto.AsymmetricKeyParameter> LocatePublicKeyAsync(string methods, string domain, string selector, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
			{
				// The async lookup wraps the synchronous one in a completed task.
				return System.Threading.Tasks.Task.FromResult(LocatePublicKey(methods, domain, selector, cancellationToken));
			}
		}
	}
}
