using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Tests.Example
{
	// Needs the example host on 127.0.0.1:8090 and the SQL Server replacement it names (.ci/run
	// starts both).
	public class BundleTests
	{
		private static string Setting(string key)
		{
			DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!File.Exists(Path.Combine(d.FullName, "001_ValtaVik/example/site/web.config"))) d = d.Parent;
			return XDocument.Load(Path.Combine(d.FullName, "001_ValtaVik/example/site/web.config")).Descendants("add")
				.First(e => (string)e.Attribute("key") == key).Attribute("value").Value;
		}

		private static string Cached(SqlConnection connection, string file)
		{
			using (SqlCommand command = new SqlCommand("SELECT filename, content FROM SkCache", connection))
			using (SqlDataReader reader = command.ExecuteReader()) {
				while (reader.Read()) if (reader.GetString(0) == file) return reader.GetString(1);
			}
			return null;
		}

		[Fact]
		public void Page_BundlesLessAndJsIntoSkCacheAndLinksThem()
		{
			string html = new WebClient().DownloadString("http://127.0.0.1:8090/");
			string css = Regex.Match(html, "<link rel=\"stylesheet\" href=\"/(styles/cache/[0-9a-f]{32}\\.css)\"").Groups[1].Value;
			string js = Regex.Match(html, "<script type=\"text/javascript\" src=\"/(js/cache/[0-9a-f]{32}\\.js)\"").Groups[1].Value;
			Assert.Contains("_cssScripts.push('styles/site.less');", html);
			Assert.Contains("_jsScripts.push('js/site.js');", html);

			using (SqlConnection connection = new SqlConnection(Setting("ConnectionString"))) {
				connection.Open();
				// LESS compiled (import from ~/, nesting, arithmetic), url() moved to styles/cache/, compressed.
				Assert.Equal("body{color:#204060}body h1{margin:16px 0;background:url(../../styles/img/banner.png) no-repeat}", Cached(connection, css));
				// Whitespace and comments gone, names kept.
				Assert.StartsWith("function exampleLoaded(){var heading=document.getElementById(\"site\");", Cached(connection, js));
			}
		}
	}
}
