using System;
using System.Data;
using System.Net;
using ValtaVik;
using Xunit;

namespace Tests.Example
{
	public class CoreTests : OnExampleSite
	{
		public CoreTests(ExampleFixture site) : base(site) { }

		// WebPage.OnInit -> Core.Initialize finds the site by the host's alias.
		[Fact]
		public void Page_ShowsSeededSiteLanguageAndTranslation()
		{
			string html;
			Assert.Equal(HttpStatusCode.OK, Get("", null, out html).StatusCode);
			Assert.Contains("<h1 id=\"site\">Example site</h1>", html);
			Assert.Contains("<p id=\"language\">English (en)</p>", html);
			Assert.Contains("<p id=\"welcome\">Welcome to the example site.</p>", html);
		}

		[Fact]
		public void Initialize_AddressWithoutAlias_Throws()
		{
			Enter("unknown.test");
			SiteData site = null;
			LanguageData language = null;
			Exception ex = Assert.Throws<Exception>(() => Core.Initialize(ref site, ref language));
			Assert.Equal("No alias found for this url. (http://unknown.test:18091/Default.aspx)", ex.Message);
		}

		// The page loads site.config (the parent's, then the site's own) and records the
		// application, a frontend of the seeded alias 1.
		[Fact]
		public void Page_RecordsApplication_SiteConfigLoaded()
		{
			string html;
			Get("", null, out html);
			DataTable app = Db().LoadQuery("SELECT id, lastActivity FROM SkApplications WHERE url='" + ExampleFixture.Url + "'");
			Assert.NotNull(app.Rows[0]["lastActivity"] as DateTime?);
			Assert.NotNull(Db().LoadQuery("SELECT id FROM SkSiteAliasApplications WHERE siteId=1 AND aliasId=" + Site.AliasId + " AND applicationId=" + app.Rows[0]["id"]));
			Assert.Contains(ExampleFixture.Url, Core.ActiveFrontendApplicationUrls);
			Assert.DoesNotContain(ExampleFixture.Url, Core.ActiveBackendApplicationUrls);

			Core.LoadAndParseSiteConfig();
			Assert.Equal("ValtaVik example", Common.GetSetting("PageTitle"));
			Assert.Equal("en-GB", Common.GetSetting("Culture"));
		}

		// Sites, languages, users and uniforms from the database.
		[Fact]
		public void Lookups_ReadSitesLanguagesUsersUniforms()
		{
			Sql db = Db();
			db.ExecuteQuery("INSERT INTO SkUsers (username, name) VALUES (N'editor', N'Ed Itor')");
			int editor = db.LastId;
			db.ExecuteQuery("INSERT INTO SkUsers (username) VALUES (N'robot')");
			int robot = db.LastId;
			db.ExecuteQuery("INSERT INTO SkUniforms (keyword, name) VALUES (N'news', N'News')");
			int news = db.LastId;

			Assert.Equal("example", Assert.Single(Core.Sites).Code);
			Assert.Equal("Example site", Core.GetSite("example").Name);
			Assert.Equal(1, Core.GetSite(1).LanguageId);
			Assert.Equal("http://127.0.0.1:8090/", Core.GetSiteFrontendUrl("example"));
			Assert.Equal("sl", Core.GetLanguage(2).Code);
			Assert.Equal("Slovenščina", Core.GetLanguageName(2));
			Assert.Equal("Ed Itor (editor)", Core.GetAuthorName(editor));
			Assert.Equal("robot", Core.GetAuthorName((object)robot));
			Assert.Equal("News (news)", Core.GetUniformName(news));
			Assert.Equal(news, Core.GetUniformId("news"));
		}

		[Fact]
		public void Lookups_UnknownIds_GiveTheirStandIns()
		{
			Assert.Null(Core.GetSite(7));
			Assert.Null(Core.GetLanguage(7));
			Assert.Equal("7", Core.GetLanguageName(7));
			Assert.Equal("", Core.GetSiteName(7));
			Assert.Equal("(nobody)", Core.GetAuthorName(999));
			Assert.Equal("(nobody)", Core.GetAuthorName((object)DBNull.Value));
			Assert.Equal("n/a", Core.GetUniformName(999));
			Assert.Equal(0, Core.GetUniformId("none"));
		}

		// A text path and free text.
		[Fact]
		public void Translate_MissingPathWarnsAndMarks()
		{
			Assert.Equal("Welcome to the example site.", Core.Translate("Example/Welcome", 1));
			Assert.Equal("_example/missing", Core.Translate("Example/Missing", 2));
			Assert.Equal("_example/missing", Core.Translate("example/missing", 2));
			DataTable warning = Db().LoadQuery("SELECT [count], url FROM SkWarnings WHERE module='translations' AND code='missing' AND objectString='example/missing' AND parameter1='2'");
			Assert.Equal(2, warning.Rows[0]["count"]);
			Assert.Equal("http://127.0.0.1:18091/Default.aspx", warning.Rows[0]["url"]);
		}

		[Fact]
		public void TranslateAuto_AddsEntriesThenTranslatesWithTheTextsNumbers()
		{
			Assert.Equal("Price 25 EUR", Core.TranslateAuto("shop", "Price 25 EUR", 2, 1));
			DataTable entry = Db().LoadQuery("SELECT E.id, T.translation FROM SkTranslationEntries E, SkTranslationEntries P, SkTranslations T WHERE E.keyword='price_<N>_eur' AND E.parentId=P.id AND P.keyword='shop' AND T.entryId=E.id AND T.languageId=1 AND T.path='shop/price_<N>_eur'");
			Assert.Equal("Price 25 EUR", entry.Rows[0]["translation"]);

			Db().ExecuteQuery("INSERT INTO SkTranslations (entryId, path, translation, languageId) VALUES (" + entry.Rows[0]["id"] + ", N'shop/price_<N>_eur', N'Cena 10 EUR', 2)");
			Assert.Equal("Cena 30 EUR", Core.TranslateAuto("shop", "Price 30 EUR", 2, 1));
			// The site's own language: the text as it is, nothing added.
			Assert.Equal("Total 5", Core.TranslateAuto("shop", "Total 5", 1, 1));
			Assert.Null(Db().LoadQuery("SELECT id FROM SkTranslationEntries WHERE keyword='total_<N>'"));
			Assert.Throws<Exception>(() => Core.TranslateAuto("", "Total 5", 2, 1));
		}

		// Quick edit by the image request (a cookie per host for a year).
		[Fact]
		public void QuickeditOn_SetsCookieAndAnswersImage()
		{
			string body;
			HttpWebResponse response = Get("quickedit.aspx?on=1", null, out body);
			Assert.Equal("image/gif", response.ContentType);
			Assert.Equal(43, response.ContentLength);
			string cookie = response.Headers["Set-Cookie"];
			Assert.Contains("ValtaVik4QuickEdit/" + Common.Md5Hash("127.0.0.1") + "=true", cookie);
			Assert.Contains("expires=" + DateTime.UtcNow.AddDays(365).ToString("ddd, dd MMM yyyy", System.Globalization.CultureInfo.InvariantCulture), cookie);
		}

		[Fact]
		public void QuickeditOff_Interactive_ExpiresCookieAndSaysSo()
		{
			string name = "ValtaVik4QuickEdit/" + Common.Md5Hash("127.0.0.1"), body;
			HttpWebResponse response = Get("quickedit.aspx?on=0&interactive=1", name + "=true", out body);
			Assert.Equal("127.0.0.1: Quick Edit Disabled<br />", body);
			Assert.Contains(name + "=; path=/; expires=" + DateTime.UtcNow.AddDays(-1).ToString("ddd, dd MMM yyyy", System.Globalization.CultureInfo.InvariantCulture), response.Headers["Set-Cookie"]);
		}
	}
}
