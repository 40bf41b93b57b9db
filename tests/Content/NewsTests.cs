/*
 * Exercises News listing, reading, publishing, preview links and the date calendar against the
 * SkNews tables. Category adds a category row for a site. Article inserts a news row with one
 * content version and, when asked, publishes it with author 3. Unpublished articles are what
 * listing and calendar must leave out. Every test uses its own site id.
 */
using System;
using System.Linq;
using ValtaVik;
using Xunit;

namespace Tests.Content
{
	public class NewsTests : InRequest
	{
		public NewsTests(SiteFixture site) : base(site) { }

		private static int Category(int site)
		{
			Sql sql = Db();
			sql.ExecuteQuery("INSERT INTO SkNewsCategorySites (siteId, name) VALUES (" + site + ", N'News')");
			return sql.LastId;
		}

		private static int Article(int category, string title, string date, bool publish)
		{
			Sql sql = Db();
			sql.ExecuteQuery("INSERT INTO SkNews (categoryId, title, [date]) VALUES (" + category + ", N'" + title + "', '" + date + "')");
			int id = sql.LastId;
			sql.ExecuteQuery("INSERT INTO SkNewsContents (newsId, source) VALUES (" + id + ", N'<p>" + title + "</p>')");
			// LastId here is the SkNewsContents id, so the content just added becomes the
			// published one.
			if (publish) News.PublishDocument(id, sql.LastId, 3);
			return id;
		}

		[Fact]
		public void ArticleView_PagesACategory()
		{
			int category = Category(21), other = Category(21);
			Article(category, "January", "2024-01-05T10:00:00", true);
			Article(category, "March", "2024-03-10T10:00:00", true);
			Article(category, "Late March", "2024-03-20T10:00:00", true);
			Article(category, "Draft", "2024-03-25T10:00:00", false);
			Article(other, "Other", "2024-03-15T10:00:00", true);

			// With 2 items per page the 3 published articles of this category make 2 pages; Draft
			// is unpublished and Other belongs to another category.
			News.ArticleView view = new News.ArticleView(category) { ItemsPerPage = 2 };
			view.LoadArticles();
			Assert.Equal(new[] { 3, 2 }, new[] { view.ItemsTotal, view.PagesTotal });
			// Pages are numbered from 1 and list the newest article first.
			Assert.Equal(new[] { "Late March", "March" }, view.GetArticles(1).Select(a => a.Title));
			Assert.Equal(new[] { "January" }, view.GetArticles(2).Select(a => a.Title));
			// Without a page number every loaded article is returned.
			Assert.Equal(3, view.GetArticles().Count);
			// Asking for page 3 of 2 throws.
			Assert.Contains("out of bounds", Assert.Throws<Exception>(() => view.GetArticles(3)).Message);

			// Site 21, March 2024, ascending: the published March articles of every category on
			// the site, oldest first, cut to ItemsMax 2, so March (10th) and Other (15th) but not
			// Late March (20th).
			view = new News.ArticleView(0, 21, 2024, 3, News.ArticleView.Order.Ascending) { ItemsMax = 2 };
			view.LoadArticles();
			Assert.Equal(new[] { "March", "Other" }, view.GetArticles().Select(a => a.Title));
		}

		[Fact]
		public void ReadPublishAndPreview()
		{
			int category = Category(22), id = Article(category, "Opening", "2024-05-01T09:00:00", true);
			Sql sql = Db();
			sql.ExecuteQuery("INSERT INTO SkNewsContents (newsId, source) VALUES (" + id + ", N'<p>v2</p>')");
			int second = sql.LastId;
			// The SkTemporary row holds a draft body keyed by the news id; its own id is what
			// GetNewsDataFromTemp takes.
			sql.ExecuteQuery("INSERT INTO SkTemporary (objectId, data2) VALUES (" + id + ", N'<p>draft</p>')");
			int temp = sql.LastId;

			// GetNewsData reads the published content, which is still the first version.
			News.Row row = News.GetNewsData(id);
			Assert.Equal(new object[] { "Opening", category, "<p>Opening</p>", new DateTime(2024, 5, 1, 9, 0, 0) }, new object[] { row.Title, row.CategoryId, row.Content, row.Date });
			// GetNewsDataFromContent reads the version it is given, whether or not it is
			// published.
			Assert.Equal(new object[] { second, "<p>v2</p>" }, new object[] { News.GetNewsDataFromContent(second).ContentId, News.GetNewsDataFromContent(second).Content });
			Assert.Equal("<p>draft</p>", News.GetNewsDataFromTemp(temp).Content);
			News.PublishDocument(id, second, 4);
			Assert.Equal(new object[] { second, 4 }, sql.LoadQuery("SELECT contentId, publishedAuthorId FROM SkNews WHERE id=" + id).Rows[0].ItemArray);
			News.UnPublishDocument(id);
			// Unpublishing sets contentId back to NULL.
			Assert.Equal(DBNull.Value, sql.LoadQuery("SELECT contentId FROM SkNews WHERE id=" + id).Rows[0][0]);

			sql.ExecuteQuery("INSERT INTO SkUniforms (keyword) VALUES ('news')");
			int uniform = sql.LastId;
			// Both pages use the news uniform; only page gets published content with a category
			// projection.
			int list = Menu.AddMenu(new Menu.Row(0, "All news", "", "all-news", "", 0, null, uniform, "news", 22, 0, DateTime.Now, DateTime.MinValue, 0, false, 1, true, false, false, false, false, true, false, false, true));
			int page = Menu.AddMenu(new Menu.Row(0, "Our news", "", "our-news", "", 0, null, uniform, "news", 22, 0, DateTime.Now, DateTime.MinValue, 0, false, 2, true, false, false, false, false, true, false, false, true));
			int content = Menu.AddContent(page, uniform, null, "", 1, null);
			Menu.PublishContent(content, 1);
			sql.ExecuteQuery("INSERT INTO SkContentProjections (contentId, path, valueInteger) VALUES (" + content + ", 'category', " + category + ")");
			SiteData site = Core.GetSite(1);
			// The preview goes to the page whose projection names this category; for a category
			// with no such page it goes to all-news.
			Assert.Equal(site.FrontendUrl + "our-news", News.PreviewUrl(site, category, 22));
			Assert.Equal(site.FrontendUrl + "all-news", News.PreviewUrl(site, category + 1000, 22));
			// An unknown uniform keyword gives an empty string.
			Assert.Equal("", News.PreviewUrl(site, category, "no-such-uniform", "category", 22));
		}

		[Fact]
		public void BuildCalendar_GivesYearMonthDayTree()
		{
			int category = Category(23);
			Article(category, "a", "2023-03-20T10:00:00", true);
			Article(category, "b", "2024-03-20T10:00:00", true);
			Article(category, "c", "2024-03-05T10:00:00", true);
			Article(category, "d", "2024-03-05T18:00:00", true);
			Article(category, "e", "2024-07-01T10:00:00", true);
			Article(category, "hidden", "2025-01-01T10:00:00", false);

			News.Calendar calendar = News.BuildCalendar(category, 0, false, true);
			// Years and months come out in ascending order, and the unpublished 2025 article adds
			// no year.
			Assert.Equal(new[] { 2023, 2024 }, calendar.Years.Select(y => y.Year));
			Assert.Equal(new[] { 3 }, calendar.Years[0].Months.Select(m => m.Month));
			Assert.Equal(new[] { 3, 7 }, calendar.Years[1].Months.Select(m => m.Month));
			News.CalendarMonth march = calendar.Years[1].Months[0];
			// FindDay gives the day's index in the month: March 2024 holds the 5th (two articles,
			// one entry) and the 20th, and the 1st gives -1.
			Assert.Equal(new[] { 0, 1, -1 }, new[] { march.FindDay(5), march.FindDay(20), march.FindDay(1) });
			// Called by site 23 with false as the last argument, the year list carries no months.
			Assert.Empty(News.BuildCalendar(0, 23, false, false).Years[0].Months);
			// A fresh category with no articles gives null here.
			Assert.Null(News.BuildCalendar(Category(23), 0, true, false));
			// With neither a category nor a site, BuildCalendar throws.
			Assert.Contains("siteId needs to be specified", Assert.Throws<Exception>(() => News.BuildCalendar(0, 0, true, true)).Message);
		}
	}
}
