using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Xml.Linq;
using MimeKit;
using ValtaVik;
using Xunit;

namespace Tests.Example
{
	// The example site on its own: the SQL Server replacement on 127.0.0.1:14334 (fresh schema and
	// seed), a copy of 001_ValtaVik/example/site with a few test pages served by the example host on
	// 127.0.0.1:18091 (aliased to the seeded site), and an SMTP server (python3-aiosmtpd) on
	// 127.0.0.1:18025 that stores each mail in a Maildir.
	public sealed class ExampleFixture : IDisposable
	{
		public const string Url = "http://127.0.0.1:18091/";
		public const string Connection = "Server=127.0.0.1,14334;Database=ValtaVik;User Id=sa;Password=x;";
		public readonly string Root, Web, Mail;
		public readonly int AliasId;
		private readonly List<Process> processes = new List<Process>();

		// Test pages: one that throws (an HttpException with ?missing), the error pages the error
		// handler sends to, quick edit on and off, and one page without placeholders.
		private static readonly Dictionary<string, string> Pages = new Dictionary<string, string>
		{
			{ "throw.aspx", "<%@ Page Language=\"C#\" Inherits=\"ValtaVik.WebPage\" %><script runat=\"server\">"
				+ "protected override PageStatePersister PageStatePersister { get { return new ExampleSite.SessionStatePersister(this); } }"
				+ "protected void Page_Load(object s, EventArgs e) { if (Request.QueryString[\"missing\"] != null) throw new HttpException(404, \"No such record\"); throw new InvalidOperationException(\"Broken page\"); }</script>" },
			{ "404.aspx", "<%@ Page Language=\"C#\" %>not found page" },
			{ "500.aspx", "<%@ Page Language=\"C#\" %>error page" },
			{ "quickedit.aspx", "<%@ Page Language=\"C#\" %><script runat=\"server\">"
				+ "protected void Page_Load(object s, EventArgs e) { ValtaVik.Core.SetQuickeditState(Request.QueryString[\"on\"] == \"1\"); }</script>" },
			{ "plain.aspx", "<%@ Page Language=\"C#\" Inherits=\"ValtaVik.WebPage\" %><script runat=\"server\">"
				+ "protected override PageStatePersister PageStatePersister { get { return new ExampleSite.SessionStatePersister(this); } }"
				+ "protected void Page_Load(object s, EventArgs e) { RegisterCssScript(\"styles/site.less\"); RegisterJsScript(\"js/site.js\"); }</script>"
				+ "<html><head runat=\"server\"></head><body><form runat=\"server\"><asp:ScriptManager runat=\"server\" /></form></body></html>" },
		};

		public ExampleFixture()
		{
			DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!Directory.Exists(Path.Combine(d.FullName, "stubs/SqlServer"))) d = d.Parent;
			Root = d.FullName;
			string tmp = Path.Combine(Path.GetTempPath(), "example-tests");
			Web = Path.Combine(tmp, "site");
			Mail = Path.Combine(tmp, "mail");
			if (Directory.Exists(tmp)) Directory.Delete(tmp, true);
			Directory.CreateDirectory(tmp);
			// Inside a request context Mono reads .NET's settings through the application's web.config
			// (unless another fixture set these already).
			if (AppDomain.CurrentDomain.GetData(".appVPath") == null)
			{
				AppDomain.CurrentDomain.SetData(".appVPath", "/");
				AppDomain.CurrentDomain.SetData(".appPath", Web + "/");
			}

			string sql = Path.Combine(Root, "001_ValtaVik/sql/");
			Start("mono", Q(Directory.GetFiles(Path.Combine(Root, "stubs/SqlServer/bin"), "SqlServer.exe", SearchOption.AllDirectories)[0])
				+ " --port 14334 --db " + Q(Path.Combine(tmp, "example.db")) + " --sql " + Q(sql + "schema.sql") + " --sql " + Q(sql + "seed.sql"), "listening");
			// The aiosmtpd handler makes the Maildir itself (an existing empty folder stays unusable).
			Start("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:18025 -c aiosmtpd.handlers.Mailbox " + Q(Mail), null);

			Copy(Path.Combine(Root, "001_ValtaVik/example/site"), Web);
			// The parent's settings, with one that the site's own site.config overrides.
			File.WriteAllText(Path.Combine(tmp, "site.config"), File.ReadAllText(Path.Combine(Root, "001_ValtaVik/example/site.config")).Replace("</config>", "<add key=\"Culture\" value=\"sl-SI\" /></config>"));
			foreach (KeyValuePair<string, string> page in Pages) File.WriteAllText(Path.Combine(Web, page.Key), page.Value);
			XDocument config = XDocument.Load(Path.Combine(Web, "web.config"));
			config.Descendants("add").First(e => (string)e.Attribute("key") == "ConnectionString").SetAttributeValue("value", Connection);
			config.Descendants("add").First(e => (string)e.Attribute("key") == "SMTPPort").SetAttributeValue("value", "18025");
			config.Descendants("add").First(e => (string)e.Attribute("key") == "FilesRoot").SetAttributeValue("value", Path.Combine(tmp, "files"));
			config.Save(Path.Combine(Web, "web.config"));

			// The host's address as a frontend alias of the seeded site (test data; the replacement
			// takes batches only, no parameters).
			Sql db = new Sql(Connection);
			db.ExecuteQuery("INSERT INTO SkSiteAliases (siteId, aliasUrl, active, [primary], backendAliasId) VALUES (1, N'" + Url + "', 1, 0, 1)");
			AliasId = db.LastId;
			Start("mono", Q(Path.Combine(Web, "bin/ExampleHost.exe")) + " " + Url + " " + Q(Web), "Serving");
			for (int i = 0; i < 40 && !Listening(18025); i++) Thread.Sleep(500);
		}

		private static string Q(string s) { return "\"" + s + "\""; }

		private static bool Listening(int port)
		{
			try { using (new TcpClient("127.0.0.1", port)) return true; }
			catch (SocketException) { return false; }
		}

		private static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
			foreach (string s in Directory.GetDirectories(from)) if (Path.GetFileName(s) != "cache") Copy(s, Path.Combine(to, Path.GetFileName(s)));
		}

		// Starts a process and waits (at most a minute) for its first line to begin with ready.
		private void Start(string file, string args, string ready)
		{
			ProcessStartInfo info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = ready != null };
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			Process p = Process.Start(info);
			processes.Add(p);
			if (ready == null) return;
			var line = p.StandardOutput.ReadLineAsync();
			if (!line.Wait(60000) || line.Result == null || !line.Result.StartsWith(ready)) throw new Exception(file + " " + args + " did not start");
		}

		public void Dispose()
		{
			foreach (Process p in processes)
			{
				if (!p.HasExited) p.Kill();
				p.Dispose();
			}
		}
	}

	[CollectionDefinition("Example", DisableParallelization = true)]
	public class ExampleCollection : ICollectionFixture<ExampleFixture> { }

	// Requests to the host (HTTP) and, for the library's calls, a request context of the site copy
	// at the host's address: application state and server utility handed in as Global.asax does,
	// with the copy's web.config settings in the application state.
	[Collection("Example")]
	public abstract class OnExampleSite
	{
		protected readonly ExampleFixture Site;

		protected OnExampleSite(ExampleFixture site)
		{
			Site = site;
			Enter("127.0.0.1");
		}

		private class Request : SimpleWorkerRequest
		{
			private readonly string web, host;
			public Request(string web, string host) : base("/", web, "Default.aspx", "", new StringWriter()) { this.web = web; this.host = host; }
			public override string MapPath(string path) { return Path.Combine(web, (path ?? "").TrimStart('~', '/')); }
			public override string GetServerName() { return host; }
			public override int GetLocalPort() { return 18091; }
			public override string GetKnownRequestHeader(int index) { return index == HeaderHost ? host + ":18091" : base.GetKnownRequestHeader(index); }
		}

		protected void Enter(string host)
		{
			HttpContext context = new HttpContext(new Request(Site.Web, host));
			HttpContext.Current = context;
			Core.Application = context.Application;
			Core.Server = context.Server;
			Core.Application.Clear();
			foreach (XElement e in XDocument.Load(Path.Combine(Site.Web, "web.config")).Descendants("add"))
				Core.Application["SiteConfig/" + ((string)e.Attribute("key")).ToLower()] = (string)e.Attribute("value");
		}

		protected static Sql Db() { return new Sql(ExampleFixture.Connection); }

		// A page of the host: status, headers and body (no redirects followed; two minutes at most,
		// the first request compiles the site).
		protected static HttpWebResponse Get(string path, string cookie, out string body)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ExampleFixture.Url + path);
			request.AllowAutoRedirect = false;
			request.Timeout = request.ReadWriteTimeout = 120000;
			if (cookie != null) request.Headers[HttpRequestHeader.Cookie] = cookie;
			HttpWebResponse response;
			try { response = (HttpWebResponse)request.GetResponse(); }
			catch (WebException ex) when (ex.Response != null) { response = (HttpWebResponse)ex.Response; }
			using (StreamReader reader = new StreamReader(response.GetResponseStream())) body = reader.ReadToEnd();
			return response;
		}

		// The mail with this subject in the SMTP server's Maildir, once it has arrived (20 s at most;
		// tries 1: there now).
		protected MimeMessage Received(string subject, int tries = 40)
		{
			for (int i = 0; i < tries; i++)
			{
				foreach (string f in Directory.Exists(Path.Combine(Site.Mail, "new")) ? Directory.GetFiles(Path.Combine(Site.Mail, "new")) : new string[0])
				{
					MimeMessage m = MimeMessage.Load(f);
					if (m.Subject.Contains(subject)) return m;
				}
				if (i + 1 < tries) Thread.Sleep(500);
			}
			return null;
		}
	}
}
