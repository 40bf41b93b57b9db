using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using ValtaVik;
using Xunit;

namespace Tests.SqlServer
{
	// Starts its own SQL Server replacement (stubs/SqlServer, built with the solution) on
	// 127.0.0.1:14331 with a fresh database from 001_ValtaVik/sql/schema.sql and seed.sql.
	public sealed class ServerFixture : IDisposable
	{
		public const string ConnectionString = "Data Source=127.0.0.1,14331;Initial Catalog=ValtaVik;User ID=sa;Password=x;";
		private readonly Process server;

		public ServerFixture()
		{
			DirectoryInfo root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!Directory.Exists(Path.Combine(root.FullName, "stubs/SqlServer"))) root = root.Parent;
			string exe = Directory.GetFiles(Path.Combine(root.FullName, "stubs/SqlServer/bin"), "SqlServer.exe", SearchOption.AllDirectories)[0];
			string sql = Path.Combine(root.FullName, "001_ValtaVik/sql/");
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" --port 14331 --db \"" + Path.Combine(Path.GetTempPath(), "sqlserver-tests.db") +
				"\" --sql \"" + sql + "schema.sql\" --sql \"" + sql + "seed.sql\"") { UseShellExecute = false, RedirectStandardOutput = true };
			server = Process.Start(start);
			string line = server.StandardOutput.ReadLine();
			if (line == null || !line.StartsWith("listening")) throw new Exception("SQL Server replacement did not start: " + line);
		}

		public void Dispose()
		{
			if (!server.HasExited) server.Kill();
			server.Dispose();
		}
	}

	public class SqlServerTests : IClassFixture<ServerFixture>
	{
		private static Sql NewSql()
		{
			return new Sql(ServerFixture.ConnectionString);
		}

		[Fact]
		public void LoadQuery_ReadsEachColumnTypeBack()
		{
			Sql sql = NewSql();
			sql.ExecuteQuery("INSERT INTO SkRegistry (parentId, userId, [key], path, [int], [string], [bool], [decimal], [datetime]) VALUES (NULL, NULL, 'types', 'types', -42, N'Žiga''s', 1, 12.3456, '2024-02-29T13:05:07.250')");
			DataRow r = sql.LoadQuery("SELECT [int], [string], [bool], [decimal], [datetime], dateUpdated FROM SkRegistry WHERE id=" + sql.LastId).Rows[0];
			Assert.Equal(-42, r["int"]);
			Assert.Equal("Žiga's", r["string"]);
			Assert.Equal(true, r["bool"]);
			Assert.Equal(12.3456m, r["decimal"]);
			Assert.Equal(new DateTime(2024, 2, 29, 13, 5, 7, 250), r["datetime"]);
			Assert.InRange((DateTime)r["dateUpdated"], DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));

			r = NewSql().LoadQuery("SELECT CAST(5000000000 AS bigint) AS b, CAST(-7 AS smallint) AS s, CAST(0.5 AS float) AS f, CAST('0F8FAD5B-D9CB-469F-A165-70867728950E' AS uniqueidentifier) AS g, NULL AS n").Rows[0];
			Assert.Equal(5000000000L, r["b"]);
			Assert.Equal((short)-7, r["s"]);
			Assert.Equal(0.5, r["f"]);
			Assert.Equal(new Guid("0F8FAD5B-D9CB-469F-A165-70867728950E"), r["g"]);
			Assert.Equal(DBNull.Value, r["n"]);
		}

		[Fact]
		public void ExecuteQuery_InsertGivesIdentity_DeleteWithoutFromRemovesRow()
		{
			Sql sql = NewSql();
			sql.ExecuteQuery("INSERT INTO SkUsers (username) VALUES ('first')");
			int first = sql.LastId;
			sql.ExecuteQuery("SET ARITHABORT ON", false, false);
			sql.ExecuteQuery("INSERT INTO SkUsers (username, [name]) VALUES ('second', N'Second');");
			Assert.Equal(first + 1, sql.LastId);
			Assert.Equal("second", NewSql().LoadQuery("SELECT username FROM SkUsers WHERE id=" + sql.LastId).Rows[0]["username"]);

			sql.ExecuteQuery("DELETE [SkUsers] WHERE [id] = " + sql.LastId);
			Assert.Equal(0, sql.LastId);
			Assert.Null(NewSql().LoadQuery("SELECT username FROM SkUsers WHERE id=" + (first + 1)));
		}

		[Theory]
		[InlineData("SELECT x FROM SkNoSuchTable", 208)]
		[InlineData("SELECT noSuchColumn FROM SkUsers", 207)]
		[InlineData("SELECT FROM WHERE", 102)]
		public void LoadQuery_ServerErrorBecomesSqlError(string query, int number)
		{
			Sql sql = NewSql();
			Exception e = Assert.ThrowsAny<Exception>(() => sql.LoadQuery(query));
			Assert.Contains("Query: " + query, e.Message);
			Assert.Equal(number, sql.ErrorId);
		}

		[Fact]
		public void NamedTransaction_CommitsOrRollsBackWholeBatch()
		{
			NewSql().ExecuteQuery("BEGIN TRANSACTION Import\nINSERT INTO SkUsers (username) VALUES ('kept')\nINSERT INTO SkUsers (username) VALUES ('kept')\nCOMMIT TRANSACTION\n");
			Assert.Throws<Exception>(() => NewSql().ExecuteQuery("BEGIN TRANSACTION Test\nINSERT INTO SkUsers (username) VALUES ('dropped')\nINSERT INTO SkNoSuchTable (x) VALUES (1)\nCOMMIT TRANSACTION\n"));
			Assert.Equal(2, NewSql().LoadQuery("SELECT id FROM SkUsers WHERE username='kept'").Rows.Count);
			Assert.Null(NewSql().LoadQuery("SELECT id FROM SkUsers WHERE username='dropped'"));
		}

		[Theory]
		[InlineData("SELECT TOP 1 [code] FROM [SkLanguages] ORDER BY [priority] DESC", "sl")]
		[InlineData("SELECT code FROM SkLanguages WHERE 'http://x/sl/' LIKE '%/' + code + '/%'", "sl")]
		[InlineData("SELECT code FROM SkLanguages WHERE code = 'EN'", "en")]
		[InlineData("SELECT [name] FROM [SkLanguages] WHERE [code] = N'sl'", "Slovenščina")]
		[InlineData("SELECT LEN(name) FROM SkLanguages WHERE id=1", "7")]
		[InlineData("SELECT YEAR('2024-02-29T10:00:00') * 10000 + MONTH('2024-02-29T10:00:00') * 100 + DAY('2024-02-29T10:00:00')", "20240229")]
		[InlineData("SELECT DATEDIFF(s, '2024-01-01T23:59:00', '2024-01-02T00:01:05')", "125")]
		[InlineData("SELECT COUNT(*) FROM SkLanguages WHERE DATEDIFF(s, '2000-01-01T00:00:00', getdate()) > 60*30", "2")]
		public void LoadQuery_TSqlOfTheLibraryRunsAsOnSqlServer(string query, string expected)
		{
			Assert.Equal(expected, Convert.ToString(NewSql().LoadQuery(query).Rows[0][0], CultureInfo.InvariantCulture));
		}

		[Fact]
		public void SkAddWarning_RecordsOnceAndCountsRepeats()
		{
			string exec = "EXECUTE SkAddWarning @module='translations', @code='missing', @objectString='menu/home', @parameter1='2', @url='http://127.0.0.1:8090/";
			NewSql().ExecuteQuery(exec + "a'");
			NewSql().ExecuteQuery(exec + "b'");
			DataTable t = NewSql().LoadQuery("SELECT [count], url FROM SkWarnings WHERE module='translations' AND objectString='menu/home' AND parameter1='2'");
			Assert.Single(t.Rows);
			Assert.Equal(2, t.Rows[0]["count"]);
			Assert.Equal("http://127.0.0.1:8090/b", t.Rows[0]["url"]);
		}

		[Fact]
		public void RebuildSortOrder_RenumbersOneMenuInOrder()
		{
			Sql sql = NewSql();
			sql.ExecuteQuery("INSERT INTO [SkCatalogueMenuAssociations] ([recordId], [menuId], [sortOrder]) VALUES (5, 90, 3.5), (6, 90, 0.2), (7, 90, 2.45), (9, 91, 0.5)");
			sql.ExecuteQuery("INSERT INTO [SkCatalogueMenuAssociations] ([recordId], [menuId]) VALUES (8, 90)");
			sql.ExecuteQuery("INSERT INTO [SkCatalogueMenuAssociations] ([recordId], [menuId]) VALUES (4, 90)");
			sql.ExecuteQuery("EXECUTE [SkCatalogueMenuAssociationsRebuildSortOrder] @menuId = 90");
			DataTable t = sql.LoadQuery("SELECT [recordId], [sortOrder] FROM [SkCatalogueMenuAssociations] WHERE [menuId] IN (90, 91) ORDER BY [menuId], [sortOrder], [recordId]");
			int[] records = { 6, 7, 5, 4, 8, 9 };
			decimal[] orders = { 1, 2, 3, 4, 5, 0.5m };
			for (int i = 0; i < records.Length; i++)
			{
				Assert.Equal(records[i], t.Rows[i]["recordId"]);
				Assert.Equal(orders[i], (decimal)t.Rows[i]["sortOrder"]);
			}
		}
	}
}
