using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.Xml.Linq;
using ValtaVik;
using Xunit;

namespace Tests.Content
{
	// The example site (001_ValtaVik/example/site) on its own SQL Server replacement
	// (127.0.0.1:14332, fresh schema and seed) and its own files root.
	public sealed class SiteFixture : IDisposable
	{
		public readonly string Root, FilesRoot = Path.Combine(Path.GetTempPath(), "content-tests-files");
		private readonly Process server;

		public SiteFixture()
		{
			DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!Directory.Exists(Path.Combine(d.FullName, "stubs/SqlServer"))) d = d.Parent;
			Root = d.FullName;
			string exe = Directory.GetFiles(Path.Combine(Root, "stubs/SqlServer/bin"), "SqlServer.exe", SearchOption.AllDirectories)[0];
			string sql = Path.Combine(Root, "001_ValtaVik/sql/");
			server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" --port 14332 --db \"" + Path.Combine(Path.GetTempPath(), "content-tests.db") +
				"\" --sql \"" + sql + "schema.sql\" --sql \"" + sql + "seed.sql\"") { UseShellExecute = false, RedirectStandardOutput = true });
			string line = server.StandardOutput.ReadLine();
			if (line == null || !line.StartsWith("listening")) throw new Exception("SQL Server replacement did not start: " + line);
			// What ApplicationHost gives the site's application domain (unless another fixture did).
			if (AppDomain.CurrentDomain.GetData(".appVPath") == null)
			{
				AppDomain.CurrentDomain.SetData(".appVPath", "/");
				AppDomain.CurrentDomain.SetData(".appPath", Path.Combine(Root, "001_ValtaVik/example/site/"));
			}
			if (Directory.Exists(FilesRoot)) Directory.Delete(FilesRoot, true);
			Directory.CreateDirectory(FilesRoot);
		}

		public void Dispose()
		{
			if (!server.HasExited) server.Kill();
			server.Dispose();
		}
	}

	// Alone: the application state is one per process, shared with other fixtures' requests.
	[CollectionDefinition("Content", DisableParallelization = true)]
	public class ContentCollection : ICollectionFixture<SiteFixture> { }

	// Each test runs inside a request of the example site, freshly started: the application state
	// and server utility are handed to the library as its Global.asax does, with the settings of its
	// web.config (database and files root pointed at the fixture's) in the application state.
	[Collection("Content")]
	public abstract class InRequest
	{
		protected readonly SiteFixture Site;

		protected InRequest(SiteFixture site)
		{
			Site = site;
			Enter("Default.aspx", "");
		}

		protected HttpContext Enter(string page, string query)
		{
			string web = Path.Combine(Site.Root, "001_ValtaVik/example/site");
			HttpContext context = new HttpContext(new Worker(web, page, query));
			HttpContext.Current = context;
			Core.Application = context.Application;
			Core.Server = context.Server;
			Core.Application.Clear();
			foreach (XElement e in XDocument.Load(Path.Combine(web, "web.config")).Descendants("add"))
				Core.Application["SiteConfig/" + ((string)e.Attribute("key")).ToLower()] = (string)e.Attribute("value");
			Core.Application["SiteConfig/connectionstring"] = "Server=127.0.0.1,14332;Database=ValtaVik;User Id=sa;Password=x;";
			Core.Application["SiteConfig/filesroot"] = Site.FilesRoot;
			return context;
		}

		protected static Sql Db() { return new Sql(); }

		// Mono's SimpleWorkerRequest splits a page path at its first "/" and doubles it in RawUrl.
		private class Worker : SimpleWorkerRequest
		{
			private readonly string raw;
			public Worker(string web, string page, string query) : base("/", web, page, query, new StringWriter()) { raw = "/" + page + (query == "" ? "" : "?" + query); }
			public override string GetRawUrl() { return raw; }
		}
	}
}
