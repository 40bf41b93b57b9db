using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using ValtaVik;
using Xunit;

namespace Tests.Example
{
	public class CacheTests : OnExampleSite
	{
		public CacheTests(ExampleFixture site) : base(site) { }

		private static string Name(string keyword)
		{
			return (string)Cache.LoadQuery("SELECT name FROM SkUniforms WHERE keyword='" + keyword + "'", "uniforms").Rows[0][0];
		}

		// A cached query is read again from the database only after its category is dropped.
		[Fact]
		public void DroppedCategory_NextReadGoesToDatabase()
		{
			Db().ExecuteQuery("INSERT INTO SkUniforms (keyword, name) VALUES (N'cached', N'Old')");
			Assert.Equal("Old", Name("cached"));
			Db().ExecuteQuery("UPDATE SkUniforms SET name=N'New' WHERE keyword='cached'");
			Assert.Equal("Old", Name("cached"));

			Assert.Equal(0, Cache.DropSqlCacheCategory("uniforms"));
			Assert.Equal("New", Name("cached"));
			Assert.Equal(Core.Application["SqlCacheDeleted/uniforms"], Db().LoadQuery("SELECT dateDeleted FROM SkCacheCategories WHERE category='uniforms'").Rows[0][0]);
			// A category this application never loaded: -1, stamped for the other servers all the same.
			Assert.Equal(-1, Cache.DropSqlCacheCategory("never"));
			Assert.NotNull(Db().LoadQuery("SELECT id FROM SkCacheCategories WHERE category='never' AND NOT dateDeleted IS NULL"));
		}

		[Fact]
		public void CategoryDroppedByAnotherServer_IsDroppedHereOnCheck()
		{
			Db().ExecuteQuery("INSERT INTO SkUniforms (keyword, name) VALUES (N'shared', N'Old')");
			Assert.Equal("Old", Name("shared"));
			Cache.CheckAndDropSqlCache();
			Db().ExecuteQuery("UPDATE SkUniforms SET name=N'New' WHERE keyword='shared'");
			Db().ExecuteQuery("INSERT INTO SkCacheCategories (category, dateDeleted) VALUES (N'uniforms', getdate())");
			Cache.CheckAndDropSqlCache();
			Assert.Equal("New", Name("shared"));
		}

		[Fact]
		public void CachedObject_KeptWhileItsDependenciesHold()
		{
			Db().ExecuteQuery("INSERT INTO SkUniforms (keyword, name) VALUES (N'dep', N'One')");
			string file = Path.Combine(Site.Web, "dependency.txt");
			File.WriteAllText(file, "x");
			object[] dependencies = { new Cache.CacheDependencySql("SELECT name FROM SkUniforms WHERE keyword='dep'", ""), new Cache.CacheDependencyFile(file), new Cache.CacheDependencyString("v1") };
			foreach (object d in dependencies) Cache.SaveObject("object/" + d.GetType().Name, "cached", d);

			object found = null;
			foreach (object d in dependencies) Assert.True(Cache.ObjectCached("object/" + d.GetType().Name, d, ref found));
			Assert.Equal("cached", found);

			Db().ExecuteQuery("UPDATE SkUniforms SET name=N'Two' WHERE keyword='dep'");
			File.SetLastWriteTime(file, DateTime.Now.AddMinutes(1));
			Assert.False(Cache.ObjectCached("object/CacheDependencySql", dependencies[0], ref found));
			Assert.False(Cache.ObjectCached("object/CacheDependencyFile", new Cache.CacheDependencyFile(file), ref found));
			Assert.False(Cache.ObjectCached("object/CacheDependencyString", new Cache.CacheDependencyString("v2"), ref found));
		}

		[Fact]
		public void CachedControl_ServedAsRenderedWhileDependencyHolds()
		{
			WebPage page = new WebPage();
			PlaceHolder first = new PlaceHolder(), second = new PlaceHolder();
			page.AddCachedControl(page, Core.Application, new Label { Text = "Menu" }, "menu", first, new Cache.CacheDependencyString("v1"));
			Assert.False(page.UseCachedControl(Core.Application, "menu", second, new Cache.CacheDependencyString("v2")));
			Assert.True(page.UseCachedControl(Core.Application, "menu", second, new Cache.CacheDependencyString("v1")));
			Assert.Equal("<span>Menu</span>", ((LiteralControl)second.Controls[0]).Text);
		}
	}

	public class RegistryTests : OnExampleSite
	{
		public RegistryTests(ExampleFixture site) : base(site) { }

		// Values under a path, globally and per user.
		[Fact]
		public void SavedValues_ReadBackPerUser()
		{
			Registry.SaveString("Site/Title", "Hello");
			Registry.SaveInt("site/visits", 5, 3);
			Registry.SaveBool("site/open", true);
			Registry.SaveDecimal("site/rate", 1.25m);
			Registry.SaveDateTime("site/opened", new DateTime(2026, 3, 4, 5, 6, 7));
			Registry.SaveObject("site/tags", new[] { "a", "b" });
			Registry.Update();
			Assert.True(Registry.GetBool("site/open", false));
			Assert.Equal(1.25m, Registry.GetDecimal("site/rate", 0));
			Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), Registry.GetDateTime("site/opened", DateTime.MinValue));
			Assert.Equal(new[] { "a", "b" }, Registry.GetObject("site/tags"));
			Assert.Equal("Hello", Registry.GetString("site/title", ""));
			Assert.Equal(5, Registry.GetInt("site/visits", 0, 3));
			Assert.Equal(-1, Registry.GetInt("site/visits", -1));
			Assert.NotNull(Db().LoadQuery("SELECT L.id FROM SkRegistry L, SkRegistry P WHERE L.path='site/visits' AND L.userId=3 AND L.[int]=5 AND L.parentId=P.id AND P.[key]='site' AND P.userId=3"));
		}

		[Theory]
		[InlineData("site/bad key")]
		public void KeyOutsideAllowedCharacters_Refused(string path)
		{
			Exception ex = Assert.Throws<Exception>(() => Registry.SaveString(path, "x"));
			Assert.EndsWith("Invalid registry path (" + path.Substring(5) + ")", ex.Message);
		}
	}
}
