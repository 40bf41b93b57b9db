/*
 * Exercises the library's Menu API against the example site's database, one scenario per test,
 * each inside a fresh request set up by the InRequest base. Pages come from the Page helper, while
 * aliases and projections are inserted by raw SQL. Field reads single SkMenu columns back to check
 * what the calls wrote. Each test works on its own site ids, so its counts are unaffected by rows
 * from the other tests.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Linq;
using ValtaVik;
using Xunit;

namespace Tests.Content
{
	public class MenuTests : InRequest
	{
		public MenuTests(SiteFixture site) : base(site) { }

		/// <summary>
		/// Creates an active page through Menu.AddMenu with a zero id and returns the id AddMenu
		/// gives back; firstPage and sticky set the flags the tree and delete tests rely on.
		/// </summary>
		private static int Page(int site, int parent, string title, string keyword, decimal sort, bool firstPage = false, bool sticky = false)
		{
			return Menu.AddMenu(new Menu.Row(0, title, "", keyword, "", 0, null, 0, "", site, parent, DateTime.Now, DateTime.MinValue, 0, false, sort, true, false, false, false, firstPage, true, false, sticky, true), false);
		}

		private static void Alias(int menuId, int site, string alias, bool isRoot)
		{
			Db().ExecuteQuery("INSERT INTO SkMenuAliases (menuId, siteId, alias, isRoot) VALUES (" + menuId + ", " + site + ", N'" + alias + "', " + (isRoot ? 1 : 0) + ")");
		}

		private static object Field(string column, int id)
		{
			// Takes the first column of the first row, so an id with no SkMenu row throws instead
			// of returning null.
			return Db().LoadQuery("SELECT " + column + " FROM SkMenu WHERE id=" + id).Rows[0][0];
		}

		[Fact]
		public void Tree_ReadsOneLevelAtATime()
		{
			// B is added before A but has sort 2, so children are expected in sort order, not
			// insertion order.
			int home = Page(11, 0, "Home", "", 1, true), b = Page(11, home, "B", "", 2), a = Page(11, home, "A", "", 1), a1 = Page(11, a, "A1", "", 1);
			Assert.Equal(new[] { a, b }, Menu.GetChildren(11, home, false).Select(r => r.Id));
			Assert.Equal(new[] { home }, Menu.GetChildren(11, false).Select(r => r.Id));
			// A leaf yields null, not an empty sequence.
			Assert.Null(Menu.GetChildren(11, a1, false));
			Assert.Equal(home, Menu.GetFirstPageMenuId(11));
			Assert.Equal(-1, Menu.GetFirstPageMenuId(99));
			Assert.Equal(home, Menu.GetMenuData(a, false).ParentId);
			Assert.Equal(new[] { home, a, a1 }, Menu.GetPath(a1).Select(r => r.Id));
			Assert.Equal("Home > A > A1", Menu.GetPathAsString(a1, " > "));
			// A page under a soft-deleted ancestor has no path.
			Db().ExecuteQuery("UPDATE SkMenu SET active=0 WHERE id=" + a);
			// Dropped so the direct UPDATE is read instead of cached rows.
			Menu.DropCache();
			Assert.Empty(Menu.GetPath(a1));
		}

		[Fact]
		public void Find_ResolvesKeywordsAndAliasChains()
		{
			int news = Page(12, 0, "News", "", 1), sport = Page(12, news, "Sport", "", 1), tennis = Page(12, sport, "Tennis", "", 1), about = Page(12, 0, "About", "about", 2);
			Alias(news, 12, "novice", false);
			Alias(sport, 12, "sport", false);
			Alias(tennis, 12, "tenis", true);
			Assert.Equal(about, Menu.Find("about", 12));
			// novice resolves to News, then sport is looked up among its children.
			Assert.Equal(sport, Menu.Find("novice/sport", 12));
			Assert.Equal(tennis, Menu.Find("tenis", 12));
			// A numeric segment resolves to that page when it lies below the page found so far;
			// About does not, so the next lookup stops at News.
			Assert.Equal(tennis, Menu.Find("novice/" + tennis, 12));
			Assert.Equal(news, Menu.Find("novice/" + about, 12));
			// sport is not a root alias, so on its own it finds nothing (-1), while a FindKeyword
			// miss gives 0.
			Assert.Equal(-1, Menu.Find("sport", 12));
			Assert.Equal(-1, Menu.Find("nowhere", 12));
			Assert.Equal(about, Menu.FindKeyword("about", 12));
			Assert.Equal(0, Menu.FindKeyword("nowhere", 12));

			Enter("novice/sport/2024", "");
			// After entering novice/sport/2024, the URL beyond Sport's alias path comes back with
			// its slash; About, absent from that URL, gives null.
			Assert.Equal("/2024", Menu.GetPartialUrlAppendix(12, sport));
			Assert.Null(Menu.GetPartialUrlAppendix(12, about));
			Enter("about/team/about", "");
			// Only the leading about is consumed; the later one stays in the appendix.
			Assert.Equal("/team/about", Menu.GetPartialUrlAppendix(12, about));
		}

		[Fact]
		public void LinksSettingsAndProjections()
		{
			int parent = Page(13, 0, "Shop", "", 1), child = Page(13, parent, "Chairs", "", 1), keyed = Page(13, 0, "Contact", "contact", 2);
			Alias(parent, 13, "shop", false);
			Alias(child, 13, "chairs", false);
			// A page is reachable by "/" plus its id and by its alias path.
			Assert.Equal(new[] { "/" + child, "/shop/chairs" }, Menu.GetAliases(child));
			Assert.Equal("shop/chairs", Menu.CreateLink(child));
			Assert.Equal("contact", Menu.CreateLink(keyed));

			Menu.PublishContent(Menu.AddContent(parent, 0, "<a>1</a><c>shop</c>", "", 1, null), 1);
			int content = Menu.AddContent(child, 0, "<b>2</b><c>chairs</c>", "", 1, null);
			Menu.PublishContent(content, 1);
			string xml = "";
			Menu.LoadSettings(child, ref xml);
			// Child settings come first and the parent's c is dropped because the child already
			// has one, leaving only a added.
			Assert.Equal("<b>2</b><c>chairs</c><a>1</a>", xml);

			Db().ExecuteQuery("INSERT INTO SkContentProjections (contentId, path, valueInteger, valueString, valueDecimal) VALUES (" + content + ", 'category', 7, N'seats', 1.5)");
			Assert.Equal(child, Menu.FindProjection(13, "category", 7));
			Assert.Equal(child, Menu.FindProjection(13, "category", "seats"));
			Assert.Equal(child, Menu.FindProjection(13, "category", 1.5m));
			Assert.Equal(0, Menu.FindProjection(13, "category", 8));
		}

		[Fact]
		public void FindProjection_DecimalIsCultureFree()
		{
			int page = Page(17, 0, "Sizes", "", 1), content = Menu.AddContent(page, 0, "", "", 1, null);
			Menu.PublishContent(content, 1);
			Db().ExecuteQuery("INSERT INTO SkContentProjections (contentId, path, valueDecimal) VALUES (" + content + ", 'size', 42.5)");
			CultureInfo culture = CultureInfo.CurrentCulture;
			try {
				// sl-SI writes decimals with a comma, yet 42.5 must still match.
				CultureInfo.CurrentCulture = new CultureInfo("sl-SI");
				Assert.Equal(page, Menu.FindProjection(17, "size", 42.5m));
			} finally {
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void Edit_AddPublishShowCopyDelete()
		{
			int top = Menu.AddMenu(0, 14, "Top", "", "", true);
			// The same title again on site 14 returns 0, while site 16 accepts it.
			Assert.Equal(0, Menu.AddMenu(0, 14, "Top", "", "", true));
			Assert.True(Menu.AddMenu(0, 16, "Top", "", "", true) > top);
			int plain = Page(14, top, "Plain", "", 1), sticky = Page(14, top, "Sticky", "", 2, sticky: true);
			int first = Menu.AddContent(top, 0, null, "<p>1</p>", 5, null), second = Menu.AddContent(top, 0, null, "<p>2</p>", 5, "second");
			Assert.True(Menu.PublishContent(first, 5));
			Assert.Equal(first, Field("contentId", top));
			Menu.PublishDocument(top, second, 6);
			Assert.Equal(second, Field("contentId", top));
			Assert.Equal(6, Field("publishedAuthorId", top));
			Menu.Hide(top);
			Assert.Equal(false, Field("visible", top));
			Menu.Show(top);
			Assert.Equal(true, Field("visible", top));

			// The returned table maps each original id to its copy on site 15.
			Hashtable copies = Menu.CopyRecursive(top, 0, 15, 3, true, false, false, false);
			int copy = (int)copies[top];
			Assert.Equal(new object[] { copy, copy }, new[] { Field("parentId", (int)copies[plain]), Field("parentId", (int)copies[sticky]) });
			Assert.Equal("<p>2</p>", Db().LoadQuery("SELECT C.source FROM SkMenu M JOIN SkContents C ON C.id=M.contentId AND C.menuId=M.id WHERE M.id=" + copy).Rows[0][0]);
			// The copy loses the sticky flag.
			Assert.Equal(false, Field("sticky", (int)copies[sticky]));

			Menu.DeleteRecursive(top, false);
			// The sticky child stays active and keeps its parent top; the plain child is
			// deactivated.
			Assert.Equal(new object[] { true, false, true }, new[] { Field("active", top), Field("active", plain), Field("active", sticky) });
			// A sticky grandchild keeps its whole branch.
			int other = Page(14, 0, "Other", "", 3), mid = Page(14, other, "Mid", "", 1), deep = Page(14, mid, "Deep", "", 1, sticky: true);
			Menu.DeleteRecursive(other, false);
			Assert.Equal(new object[] { true, true }, new[] { Field("active", other), Field("active", mid) });
			Menu.DeleteRecursive(copy, false);
			// The copy has no sticky page, so nothing of site 15 stays active.
			Assert.Equal(0, Db().LoadQuery("SELECT COUNT(*) FROM SkMenu WHERE active=1 AND siteId=15").Rows[0][0]);
		}
	}
}
