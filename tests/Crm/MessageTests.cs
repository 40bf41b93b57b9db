using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using CRM;
using ValtaVik;
using ValtaVik.CRM;
using Xunit;

namespace Tests.Crm
{
	public class MessageTests
	{
		// A message body cleaned for display. Message's constructor loads the thread status
		// from the database, so the message is made without running it; PrepareBodyHtml uses no
		// database once the embedded attachments' files are known.
		[Fact]
		public void PrepareBodyHtml_KeepsAllowedTagsOnly()
		{
			Message message = (Message)FormatterServices.GetUninitializedObject(typeof(Message));
			message.EmbeddedAttachments = new List<MessageAttachment> { new MessageAttachment("logo@shop", "MessageAttachments/57/logo.png", 0, 0, Messages.AttachmentTypes.Embedded) };

			string html = message.PrepareBodyHtml("<div class=\"c\" onclick=\"steal()\">Hi&nbsp;<b>there</b><script>alert(1)</script>"
				+ "<form action=\"x\"><input name=\"q\"></form><a href=\"java&#9;script:alert(2)\" target=\"_blank\">link</a>"
				+ "<img src=\"cid:logo@shop\" onerror=\"x()\"><!-- note --></div>");

			Assert.Equal("<div class=\"c\">Hi&nbsp;<b>there</b>alert(1)<a href=\"#\" target=\"_blank\">link</a>"
				+ "<img src=\"/admin/files/storage/crm/MessageAttachments/57/logo.png\" /><!-- note --></div>", html);
		}
	}

	public class ReferenceTests
	{
		// The thread id is read from "[#id]" in a subject and taken out of it; other subjects give 0.
		[Theory]
		[InlineData("Re: Order [#00000000042]", 42, "Re: Order")]
		[InlineData("Re: Order [#42", 0, "Re: Order [#42")]
		[InlineData("Re: Order [#x]", 0, "Re: Order")]
		[InlineData("Re: Order", 0, "Re: Order")]
		public void GetReferenceIdFromSubject_ReadsThreadId(string subject, int id, string bare)
		{
			string rest = "";
			Assert.Equal(id, Messages.GetReferenceIdFromSubject(subject, ref rest));
			Assert.Equal(bare, rest);
		}
	}

	public class MessageStoreTests : InCrmRequest
	{
		public MessageStoreTests(CrmFixture site) : base(site) { }

		private static int AddFolder(string name)
		{
			Sql sql = Db();
			sql.ExecuteQuery("INSERT INTO SkCRMMailboxes (type, [name], email) VALUES ('F', N'" + name + "', 'store@crm.test')");
			return sql.LastId;
		}

		private string TempFile(string name, string text)
		{
			string folder = Path.Combine(Site.FilesRoot, "in", Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, name), text);
			return Path.Combine(folder, name);
		}

		// A message saved with its recipients, attachments and form fields loads back whole;
		// moving a reply moves its thread, deleting the thread hides both.
		[Fact]
		public void SaveLoadMoveDelete_KeepsThreadTogether()
		{
			int inbox = AddFolder("Inbox"), archive = AddFolder("Archive");
			Customer ann = new Customer { Email = "ann@crm.test", Name = "Ann" };
			ann.Save();
			List<MessageRecipient> to = new List<MessageRecipient> { new MessageRecipient("a@crm.test", "A", null, 7, "T"), new MessageRecipient("b@crm.test", "B", null, 7, "B") };
			List<MessageAttachment> files = new List<MessageAttachment> { new MessageAttachment("", TempFile("offer.pdf", "pdf"), 0, 0, Messages.AttachmentTypes.File), new MessageAttachment("logo@x", TempFile("logo.png", "png"), 0, 0, Messages.AttachmentTypes.Embedded) };
			List<MessageFormField> fields = new List<MessageFormField> { new MessageFormField("age", "int", "age", "Age", "42", null, 42, 4.5m, new DateTime(2024, 2, 29), true, 5) };
			Message message = new Message(0, Mailboxes.Load(inbox), "W", DateTime.Now, "Hello", "H: v", "<p>Hi</p>", "Hi", "I", ann, ann.Email, "Ann", "", to, 0, "N", 0, null, files, fields);
			int id = message.Save();

			Message loaded = Messages.Load(id, true);
			Assert.Equal(new[] { "a@crm.test T 1", "b@crm.test B 2" }, loaded.Recipients.Select(r => r.Email + " " + r.Type + " " + r.Order));
			Assert.Equal(new[] { "pdf", "png" }, loaded.Attachments.Select(a => File.ReadAllText(Path.Combine(Site.FilesRoot, "crm", a.File))));
			Assert.Equal("MessageAttachments/" + id + "/logo.png", loaded.EmbeddedAttachments.Single().File);
			Assert.Equal("MessageAttachments/" + id + "/offer.pdf", loaded.FileAttachments.Single().File);
			MessageFormField f = loaded.FormFields.Single();
			Assert.Equal(new object[] { "age", "42", 42, 4.5m, new DateTime(2024, 2, 29), true }, new object[] { f.Id, f.Value, f.ValueInteger, f.ValueDecimal, f.ValueDateTime, f.ValueBoolean });
			Assert.Equal(new object[] { "<p>Hi</p>", ann.Id, inbox }, new object[] { loaded.BodyHtml, loaded.Customer.Id, loaded.Mailbox.Id });

			int reply = new Message(0, Mailboxes.Load(inbox), "E", DateTime.Now, "Re: Hello", "", "<p>Ok</p>", "", "O", ann, "store@crm.test", "Store", "", null, 0, "N", 0, loaded, null, null).Save();
			Messages.Move(reply, archive, 0);
			Messages.DropSqlCache();
			Assert.Equal(new[] { archive, archive }, new[] { Messages.Load(id, false).Mailbox.Id, Messages.Load(reply, false).Mailbox.Id });
			Assert.Equal("Moved from 'Inbox' to 'Archive'", Db().LoadQuery("SELECT [event] FROM SkCRMMessageEvents WHERE messageId=" + id).Rows[0]["event"]);

			Messages.Delete(id, 0);
			Assert.Null(Db().LoadQuery("SELECT id FROM SkCRMMessages WHERE active=1 AND id IN (" + id + ", " + reply + ")"));
		}
	}
}
