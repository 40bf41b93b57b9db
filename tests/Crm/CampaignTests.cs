/*
 * Drives CRM campaigns end to end: sending a personalised, tracked message, refusing unsendable
 * ones, and filling a campaign's audience. AddCampaign creates a mailbox and a campaign tied to it
 * with the given import rules. Saved reuses a customer by e-mail or creates one, and Column
 * flattens a query into rows joined by '|' with fields joined by spaces, or "" when LoadQuery
 * returns null. Sending needs the site from Core.Initialize, and delivered mail is read back with
 * Received by subject.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CRM;
using MimeKit;
using ValtaVik;
using ValtaVik.CRM;
using Xunit;

namespace Tests.Crm
{
	public class CampaignTests : InCrmRequest
	{
		public CampaignTests(CrmFixture site) : base(site) { }

		private static int AddCampaign(string importRules)
		{
			Sql sql = Db();
			sql.ExecuteQuery("INSERT INTO SkCRMMailboxes (type, [name], email) VALUES ('F', N'News', 'sales@crm.test')");
			// LastId is read before the campaign insert runs, so it is the new mailbox's id.
			sql.ExecuteQuery("INSERT INTO SkCRMCampaigns (mailboxId, [name], importRules) VALUES (" + sql.LastId + ", N'Spring', N'" + importRules + "')");
			return sql.LastId;
		}

		private static Customer Saved(string email, string name)
		{
			// Load returns null for an unknown address, so a customer made by one test is reused
			// by the next instead of being duplicated.
			Customer c = Customers.Load(email);
			if (c != null) return c;
			c = new Customer { Email = email, Name = name };
			c.Save();
			return c;
		}

		private static string Column(string query)
		{
			DataTable t = Db().LoadQuery(query);
			return t == null ? "" : string.Join("|", t.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
		}

		// A campaign message goes to each customer with tracked links, the view image and
		// its own fields; hard-bounced and blocked customers are skipped; the message ends 'F'.
		[Fact]
		public void Send_PersonalizesTracksAndSkips()
		{
			int id = AddCampaign("");
			Customer buyer = Saved("buyer@crm.test", "Bob");
			Customer blocked = Saved("blocked@crm.test", "Blo");
			// BlockEmails has to be saved before Send can see it.
			blocked.BlockEmails = true;
			blocked.Save();
			int hard = Saved("hard@crm.test", "Har").Id;
			// hardError is set straight in the table, the state a bounce leaves behind.
			Db().ExecuteQuery("UPDATE SkCRMCustomers SET hardError=1 WHERE id=" + hard);
			// Only Id is set, so AddCustomer links existing customers by id.
			foreach (int c in new[] { buyer.Id, blocked.Id, hard }) Campaigns.AddCustomer(id, new Customer { Id = c });
			// The link's query has an escaped &amp; and the unsubscribe href is the
			// ##UNSUBSCRIBE## placeholder; the message starts with status N.
			CampaignMessage message = new CampaignMessage(0, Campaigns.Load(id), 0, "", "Sale for ##CUST_NAME##", "<html><head></head><body>Hi ##CUST_FULLNAME## <a href=\"http://127.0.0.1:18090/sale?a=1&amp;b=2\">Sale</a> <a href=\"##UNSUBSCRIBE##\">Stop</a></body></html>", false, "", "", "N", true, false);
			message.Save();
			SiteData site = null;
			LanguageData language = null;
			// Core.Initialize fills site and language for the current request; Send builds its
			// frontend URLs from the site.
			Core.Initialize(ref site, ref language);
			string result = "";

			Assert.True(message.Send(site, ref result));

			// Only the buyer is mailed, while the blocked and bounced customers still count among
			// the 3 recipients.
			Assert.Equal("Successfully sent to 1 of 3 recipients", result);
			string html = Received("Sale for Bob").HtmlBody;
			// The link is stored unescaped, with & in place of &amp;, and its hash goes into the
			// tracked URL.
			string link = Column("SELECT hash FROM SkCRMCampaignMessageLinks WHERE url='http://127.0.0.1:18090/sale?a=1&b=2' AND messageId=" + message.Id);
			// The per-recipient key is the MD5 hash of "messageId-customerId", for example of
			// "12-34" for message 12 and customer 34.
			string key = Common.Md5Hash(message.Id + "-" + buyer.Id);
			// The subject becomes a title in head, the name is filled in, each link goes through
			// click.ashx, the unsubscribe placeholder becomes a link with guid and ids, and a 1x1
			// view.ashx image is added before </body>.
			Assert.Equal("<html><head>\n<title>Sale for Bob</title>\n</head><body>Hi Bob <a href=\"" + site.FrontendUrl + "crm/campaigns/click.ashx?m=" + message.Id + "&amp;l=" + link + "&amp;u=" + key + "\">Sale</a> "
				+ "<a href=\"" + site.FrontendUrl + "?action=unsubscribe&amp;guid=" + buyer.Guid + "&amp;cId=" + id + "&amp;mId=" + message.Id + "\">Stop</a><img border=\"0\" src=\"" + site.FrontendUrl + "crm/campaigns/view.ashx?m=" + message.Id + "&amp;u=" + key + "\" width=\"1\" height=\"1\" /></body></html>", html);
			Assert.Equal("F", Column("SELECT status FROM SkCRMCampaignMessages WHERE id=" + message.Id));
			// Every recipient gets a row: the buyer is sent, and the other two are marked as
			// errors with a reason.
			Assert.Equal("blocked@crm.test False True Customer does not want to receive emails.|buyer@crm.test True False |hard@crm.test False True Previous customer mailbox errors prevented sending.",
				Column("SELECT C.email, MC.sent, MC.error, MC.errorMessage FROM SkCRMCampaignMessageCustomers MC INNER JOIN SkCRMCustomers C ON C.id=MC.customerId WHERE MC.messageId=" + message.Id + " ORDER BY C.email"));

			// Sent again, nobody is left: no one gets it twice.
			Assert.True(message.Send(site, ref result));
			Assert.Equal("Successfully sent to 0 of 0 recipients", result);
			// Still three rows, so the second run added none.
			Assert.Equal("3", Column("SELECT COUNT(*) FROM SkCRMCampaignMessageCustomers WHERE messageId=" + message.Id));
		}

		// Send refuses an unsaved message and one whose campaign has no one left to send to; a
		// relative embedded image does not stop it, and the message keeps its status.
		[Fact]
		public void Send_RefusesUnsavedOrWithoutRecipients()
		{
			// The message is built but never saved, so its Id is 0.
			CampaignMessage message = new CampaignMessage(0, Campaigns.Load(AddCampaign("")), 0, "", "Empty", "<p>x<img src=\"x.png\" embedded=\"true\"></p>", false, "", "", "N", true, false);
			SiteData site = null;
			LanguageData language = null;
			Core.Initialize(ref site, ref language);
			string result = "";
			// The unsaved check comes first.
			Assert.False(message.Send(site, ref result));
			Assert.Equal("You need to save the message before you send it", result);

			message.Save();
			Assert.False(message.Send(site, ref result));
			Assert.Equal("There are no recipients", result);
			// Neither refusal moves the status off N.
			Assert.Equal("N", Column("SELECT status FROM SkCRMCampaignMessages WHERE id=" + message.Id));
		}

		// Customers join a campaign directly (new or found by e-mail) and by import from
		// another campaign and a mailbox's senders, in one transaction; blocked ones stay out,
		// imported ones that left their source are removed again; a customer moves between campaigns.
		[Fact]
		public void Audience_AddCustomerAndImport()
		{
			int source = AddCampaign("");
			Campaigns.AddCustomer(source, new Customer { Email = "new@crm.test", Name = "New" });
			// The same e-mail a second time updates the existing customer's name instead of adding
			// a second link.
			Campaigns.AddCustomer(source, new Customer { Email = "new@crm.test", Name = "Again" });
			Assert.True(Campaigns.CustomerExists(source, "new@crm.test"));
			Assert.Equal("Again", Customers.Load("new@crm.test").Name);
			Assert.Equal("1", Column("SELECT COUNT(*) FROM SkCRMCampaignCustomers WHERE campaignId=" + source));

			Customer sender = Saved("sender@crm.test", "Sen"), blocked = Saved("blocked@crm.test", "Blo");
			blocked.BlockEmails = true;
			blocked.Save();
			int box = Campaigns.Load(source).Mailbox.Id;
			foreach (Customer c in new[] { sender, blocked })
				new Message(0, Mailboxes.Load(box), "E", System.DateTime.Now, "Hi", "", "", "", "I", c, c.Email, "", "", null, 0, "N", 0, null, null, null).Save();
			// The import rules name a source campaign and a mailbox, so both its customers and the
			// senders of mail to that mailbox are candidates.
			Campaign target = Campaigns.Load(AddCampaign("<campaign>" + source + "</campaign><mailbox>" + box + "</mailbox>"));
			int added = 0, deleted = 0;
			target.ImportCustomers(ref added, ref deleted);
			// sender and new are added; blocked is skipped.
			Assert.Equal(new[] { 2, 0 }, new[] { added, deleted });
			Assert.True(Campaigns.CustomerExists(target.Id, "sender@crm.test") && Campaigns.CustomerExists(target.Id, "new@crm.test"));
			Assert.False(Campaigns.CustomerExists(target.Id, "blocked@crm.test"));

			Campaigns.Load(source).RemoveCustomer(Customers.Load("new@crm.test").Id);
			// The same counters are passed again; deleted becomes 1 because new has left the
			// source and is taken out of the target.
			target.ImportCustomers(ref added, ref deleted);
			Assert.Equal(new[] { 2, 1 }, new[] { added, deleted });
			Assert.False(Campaigns.CustomerExists(target.Id, "new@crm.test"));

			// Called with customer, target, source, this moves sender out of target and into
			// source.
			Campaigns.MoveCustomerId(sender.Id, target.Id, source);
			// The cached campaign queries are dropped so the lookups below see the move.
			Campaigns.DropSqlCache();
			Assert.True(Campaigns.CustomerExists(source, "sender@crm.test"));
			Assert.False(Campaigns.CustomerExists(target.Id, "sender@crm.test"));
		}
	}
}
