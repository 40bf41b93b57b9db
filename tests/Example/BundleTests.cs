using System;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Example
{
	// A page that registers a .less and a .js file.
	public class BundleTests : OnExampleSite
	{
		public BundleTests(ExampleFixture site) : base(site) { }

		private static string Cached(string file)
		{
			using (SqlConnection connection = new SqlConnection(ExampleFixture.Connection))
			{
				connection.Open();
				using (SqlCommand command = new SqlCommand("SELECT filename, content FROM SkCache", connection))
				using (SqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read()) if (reader.GetString(0) == file) return reader.GetString(1);
				}
			}
			return null;
		}

		// The bundles of the start page: (css, js) as linked and their cached contents.
		private static string[] Bundles()
		{
			string html;
			Get("", null, out html);
			string css = Regex.Match(html, "<link rel=\"stylesheet\" href=\"/(styles/cache/[0-9a-f]{32}\\.css)\"").Groups[1].Value;
			string js = Regex.Match(html, "<script type=\"text/javascript\" src=\"/(js/cache/[0-9a-f]{32}\\.js)\"").Groups[1].Value;
			Assert.Contains("_cssScripts.push('styles/site.less');", html);
			Assert.Contains("_jsScripts.push('js/site.js');", html);
			return new[] { Cached(css), Cached(js) };
		}

		// The site's own settings with compression on or off; the sources newer than their bundles.
		private void Compression(bool off, int minutes)
		{
			string config = Path.Combine(Site.Web, "site.config");
			File.WriteAllText(config, "<config><add key=\"Culture\" value=\"en-GB\" /><add key=\"DisableCssCompression\" value=\"" + off + "\" /><add key=\"DisableJsCompression\" value=\"" + off + "\" /></config>");
			foreach (string f in new[] { config, Path.Combine(Site.Web, "styles/site.less"), Path.Combine(Site.Web, "js/site.js") })
				File.SetLastWriteTime(f, DateTime.Now.AddMinutes(minutes));
		}

		[Fact]
		public void Page_BundlesLessAndJsIntoSkCacheAndLinksThem()
		{
			string[] cached = Bundles();
			// LESS compiled (import from ~/, nesting, arithmetic, division as dotless does), url() moved to styles/cache/, compressed.
			Assert.Equal("body{color:#204060}body h1{margin:16px 0;padding:4px;background:url(../../styles/img/banner.png) no-repeat}", cached[0]);
			// Whitespace and comments gone, names kept.
			Assert.StartsWith("function exampleLoaded(){var heading=document.getElementById(\"site\");", cached[1]);
		}

		[Fact]
		public void CompressionOff_BundlesKeepTheirSourceText()
		{
			try
			{
				Compression(true, 1);
				string[] cached = Bundles();
				Assert.Matches("^/\\* .*/styles/site\\.less \\*/\nbody \\{\n  color: #204060;\n}", cached[0]);
				Assert.StartsWith("// js/site.js\n// Marks the page as loaded by script.\nfunction exampleLoaded() {", cached[1]);
			}
			finally
			{
				Compression(false, 2);
			}
			Assert.StartsWith("body{color:#204060}", Bundles()[0]);
		}

		[Fact]
		public void PageWithoutPlaceholders_LinksEachFileAsRegistered()
		{
			string html;
			Get("plain.aspx", null, out html);
			Assert.Contains("<link rel=\"stylesheet\" href=\"styles/site.less\" type=\"text/css\" />", html);
			Assert.Contains("<script src=\"js/site.js\" type=\"text/javascript\"></script>", html);
		}
	}
}
