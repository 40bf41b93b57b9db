using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Xml.Linq;
using MailKit.Net.Smtp;
using MimeKit;
using ValtaVik;
using Xunit;

// The library keeps the application state in a static (Core.Application) that each test's request
// context sets, so test collections must not run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Crm
{
	// The CRM on its own SQL Server replacement (127.0.0.1:14333, fresh schema and seed), its own
	// copy of the example site served by the example host on 127.0.0.1:18090 with the template
	// service stand-in (stubs/CrmTemplateService) at services/CRM/messageTemplate.asmx, and the
	// mail servers of mail-servers.sh (SMTP 25, POP3 10110, IMAP 10143; run as root).
	public sealed class CrmFixture : IDisposable
	{
		public const string Url = "http://127.0.0.1:18090/";
		public readonly string Root, Web, FilesRoot, Mail;
		private readonly Process server, host;

		public CrmFixture()
		{
			DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!Directory.Exists(Path.Combine(d.FullName, "stubs/SqlServer"))) d = d.Parent;
			Root = d.FullName;
			string tmp = Path.Combine(Path.GetTempPath(), "crm-tests");
			Web = Path.Combine(tmp, "site");
			// Inside a request context Mono reads .NET's settings through the application's web.config
			// and needs the application's paths for that (unset outside a host).
			if (AppDomain.CurrentDomain.GetData(".appVPath") == null)
			{
				AppDomain.CurrentDomain.SetData(".appVPath", "/");
				AppDomain.CurrentDomain.SetData(".appPath", Web + "/");
			}
			FilesRoot = Path.Combine(tmp, "files");
			Mail = Path.Combine(tmp, "mail");
			Run("bash", "\"" + Root + "/tests/Crm/mail-servers.sh\" stop \"" + Mail + "\"");
			if (Directory.Exists(tmp)) Directory.Delete(tmp, true);
			Directory.CreateDirectory(tmp);

			string scripts = Path.Combine(Root, "001_ValtaVik/sql/");
			server = Start("mono", "\"" + Find("stubs/SqlServer/bin", "SqlServer.exe") + "\" --port 14333 --db \"" + Path.Combine(tmp, "crm.db") + "\" --sql \"" + scripts + "schema.sql\" --sql \"" + scripts + "seed.sql\"", "listening");

			// The site: the example's, with the template service, a template and an image.
			Copy(Path.Combine(Root, "001_ValtaVik/example/site"), Web);
			Directory.CreateDirectory(Path.Combine(Web, "services/CRM"));
			File.Copy(Path.Combine(Root, "stubs/CrmTemplateService/messageTemplate.asmx"), Path.Combine(Web, "services/CRM/messageTemplate.asmx"), true);
			File.Copy(Find("stubs/CrmTemplateService/bin", "CrmTemplateService.dll"), Path.Combine(Web, "bin/CrmTemplateService.dll"), true);
			Directory.CreateDirectory(Path.Combine(Web, "templates"));
			File.WriteAllText(Path.Combine(Web, "templates/crm.html"), "<html><body><h1>Shop</h1>##CONTENT##</body></html>");
			File.WriteAllBytes(Path.Combine(Web, "templates/dot.gif"), Convert.FromBase64String("R0lGODlhAQABAIAAAP///wAAACH5BAEAAAAALAAAAAABAAEAAAICRAEAOw=="));
			XDocument config = XDocument.Load(Path.Combine(Web, "web.config"));
			config.Descendants("add").First(e => (string)e.Attribute("key") == "ConnectionString").SetAttributeValue("value", "Server=127.0.0.1,14333;Database=ValtaVik;User Id=sa;Password=x;");
			config.Save(Path.Combine(Web, "web.config"));
			host = Start("mono", "\"" + Path.Combine(Web, "bin/ExampleHost.exe") + "\" " + Url + " \"" + Web + "\"", "Serving");
			// The site answers (its first request compiles it).
			if (new global::ValtaVik.CrmMessageTemplate.messageTemplate { Url = Url + "services/CRM/messageTemplate.asmx" }.GenerateHtml("", "up", 0, "", false, 1, 1) != "up") throw new Exception("Template service did not answer");

			Run("bash", "\"" + Root + "/tests/Crm/mail-servers.sh\" start \"" + Mail + "\"");
			Directory.CreateDirectory(FilesRoot);
			// The site's alias at the host's address, as the backend of the seeded frontend alias 1
			// (test data; the replacement takes batches only, no parameters).
			Sql sql = new Sql("Server=127.0.0.1,14333;Database=ValtaVik;User Id=sa;Password=x;");
			sql.ExecuteQuery("INSERT INTO SkSiteAliases (siteId, aliasUrl, active, [primary], frontendAliasId) VALUES (1, N'" + Url + "', 1, 0, 1)");
			sql.ExecuteQuery("UPDATE SkSiteAliases SET backendAliasId=" + sql.LastId + " WHERE id=1");
		}

		private string Find(string folder, string file)
		{
			return Directory.GetFiles(Path.Combine(Root, folder), file, SearchOption.AllDirectories)[0];
		}

		private static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
			foreach (string s in Directory.GetDirectories(from)) if (Path.GetFileName(s) != "cache") Copy(s, Path.Combine(to, Path.GetFileName(s)));
		}

		private static Process Start(string file, string args, string ready)
		{
			Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true });
			string line = p.StandardOutput.ReadLine();
			if (line == null || !line.StartsWith(ready)) throw new Exception(file + " " + args + " did not start: " + line);
			return p;
		}

		private static void Run(string file, string args)
		{
			using (Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false }))
			{
				p.WaitForExit();
				if (p.ExitCode != 0) throw new Exception(file + " " + args + " failed");
			}
		}

		public void Dispose()
		{
			foreach (Process p in new[] { host, server })
			{
				if (!p.HasExited) p.Kill();
				p.Dispose();
			}
			Run("bash", "\"" + Root + "/tests/Crm/mail-servers.sh\" stop \"" + Mail + "\"");
		}
	}

	[CollectionDefinition("Crm")]
	public class CrmCollection : ICollectionFixture<CrmFixture> { }

	// Each test runs inside a request to the site copy's address, with its web.config's settings in
	// the application state as its Global.asax hands them in (SMTP and files root pointed here).
	[Collection("Crm")]
	public abstract class InCrmRequest
	{
		protected readonly CrmFixture Site;

		private class Request : SimpleWorkerRequest
		{
			private readonly string web;
			public Request(string web) : base("/", web, "Default.aspx", "", new StringWriter()) { this.web = web; }
			public override string MapPath(string path) { return Path.Combine(web, (path ?? "").TrimStart('~', '/')); }
			public override string GetServerName() { return "127.0.0.1"; }
			public override int GetLocalPort() { return 18090; }
			public override string GetKnownRequestHeader(int index) { return index == HeaderHost ? "127.0.0.1:18090" : base.GetKnownRequestHeader(index); }
		}

		protected InCrmRequest(CrmFixture site)
		{
			Site = site;
			HttpContext context = new HttpContext(new Request(site.Web));
			HttpContext.Current = context;
			Core.Application = context.Application;
			Core.Server = context.Server;
			foreach (XElement e in XDocument.Load(Path.Combine(site.Web, "web.config")).Descendants("add"))
				Core.Application["SiteConfig/" + ((string)e.Attribute("key")).ToLower()] = (string)e.Attribute("value");
			Core.Application["SiteConfig/smtpserver"] = "127.0.0.1";
			Core.Application["SiteConfig/filesroot"] = site.FilesRoot;
		}

		protected static Sql Db() { return new Sql(); }

		// Mail handed to the SMTP server on 127.0.0.1:25 (for the crm.test mailboxes).
		protected static void Post(MimeMessage message)
		{
			using (SmtpClient smtp = new SmtpClient())
			{
				smtp.Connect("127.0.0.1", 25, MailKit.Security.SecureSocketOptions.None);
				smtp.Send(message);
				smtp.Disconnect(true);
			}
		}

		// The mail with this subject in buyer@crm.test's inbox (IMAP), once it has arrived.
		protected static MimeMessage Received(string subject)
		{
			MimeMessage found = null;
			Within(() =>
			{
				using (MailKit.Net.Imap.ImapClient imap = new MailKit.Net.Imap.ImapClient())
				{
					imap.Connect("127.0.0.1", 10143, MailKit.Security.SecureSocketOptions.None);
					imap.Authenticate("buyer@crm.test", "buyer-pass");
					imap.Inbox.Open(MailKit.FolderAccess.ReadOnly);
					foreach (MailKit.UniqueId uid in imap.Inbox.Search(MailKit.Search.SearchQuery.SubjectContains(subject)))
						found = imap.Inbox.GetMessage(uid);
					imap.Disconnect(true);
				}
				return found != null;
			});
			return found;
		}

		// Waits until the condition holds (mail goes through the queue), at most 20 seconds.
		protected static bool Within(Func<bool> done)
		{
			for (int i = 0; i < 40; i++)
			{
				if (done()) return true;
				Thread.Sleep(500);
			}
			return false;
		}
	}
}
