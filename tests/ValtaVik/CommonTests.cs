/*
 * Tests the static helpers of Common: SQL literal building, lenient number and boolean parsing,
 * date formatting and Unix-time conversion. The expected strings fix the exact output for nulls,
 * quotes, whitespace, JSON tokens and DBNull.
 */
using System;
using System.Data;
using Newtonsoft.Json.Linq;
using ValtaVik;
using Xunit;

namespace Tests.ValtaVik
{
	public class CommonTests
	{
		[Theory]
		[InlineData("O'Brien", -1, "O''Brien")]
		[InlineData(null, -1, "")]
		[InlineData("abc'def", 4, "abc''")]
		[InlineData("ab", 5, "ab")]
		public void StringToSql_DoublesQuotesAfterTruncating(string value, int maxLength, string expected)
		{
			Assert.Equal(expected, maxLength < 0 ? Common.StringToSql(value) : Common.StringToSql(value, maxLength));
		}

		[Fact]
		public void SqlBuildInsertQuery_QuotesSkipsAndNulls()
		{
			DataTable t = new DataTable();
			t.Columns.Add("id", typeof(int));
			t.Columns.Add("name", typeof(string));
			t.Columns.Add("price", typeof(decimal));
			t.Columns.Add("visible", typeof(bool));
			t.Columns.Add("date", typeof(DateTime));
			// The id column is in the skip array, so it is left out of the query. The string gets
			// an N prefix and a doubled quote, the decimal prints with a dot, true becomes 1 and
			// DBNull becomes NULL.
			t.Rows.Add(7, "it's", 1.5m, true, DBNull.Value);
			Assert.Equal("([name], [price], [visible], [date]) VALUES (N'it''s', 1.5, 1, NULL)",
				Common.SqlBuildInsertQuery(t, new[] { "id" }));
			Assert.Equal("'2024-01-31T13:05:07.250'", Common.DateToSql(new DateTime(2024, 1, 31, 13, 5, 7, 250)));
			// The pair (0, 0) is expected to give NULL rather than a digit.
			Assert.Equal("NULL", Common.IntToSql(0, 0));
		}

		[Theory]
		[InlineData("42", 42)]
		[InlineData(" 7 ", 7)]
		[InlineData("10px", -1)]
		[InlineData("", -1)]
		[InlineData(null, -1)]
		[InlineData(3.0, 3)]
		public void CheckNum_TextNumbersAndBadInput(object value, int expected)
		{
			Assert.Equal(expected, Common.CheckNum(value, -1));
		}

		[Fact]
		public void CheckNum_JsonValues()
		{
			JToken json = JToken.Parse("{\"id\":\"12\",\"n\":5,\"none\":null,\"obj\":{}}");
			Assert.Equal(12, Common.CheckNum(json["id"], -1));
			Assert.Equal(5, Common.CheckNum(json["n"], -1));
			Assert.Equal(-1, Common.CheckNum(json["none"], -1));
			Assert.Equal(-1, Common.CheckNum(json["obj"], -1));
			// JSON null, an object token and DBNull all return the fallback passed as the second
			// argument.
			Assert.Equal(-1, Common.CheckNum(DBNull.Value, -1));
		}

		[Theory]
		[InlineData("1", true, false)]
		[InlineData("true", true, false)]
		[InlineData("True", true, false)]
		[InlineData("0", false, true)]
		[InlineData("false", false, true)]
		[InlineData("maybe", false, false)]
		[InlineData(null, false, false)]
		[InlineData(true, true, false)]
		public void VerifyTrueAndFalse(object value, bool isTrue, bool isFalse)
		{
			Assert.Equal(isTrue, Common.VerifyTrue(value));
			Assert.Equal(isFalse, Common.VerifyFalse(value));
		}

		[Theory]
		[InlineData("dd.mm.yyyy", "07.03.2024")]
		[InlineData("hh.nn", "19.05")]
		public void FormatDateTime_MonthIsMmMinutesAreNn(string format, string expected)
		{
			// hh gives 19, so hours use a 24-hour clock.
			Assert.Equal(expected, Common.FormatDateTime(new DateTime(2024, 3, 7, 19, 5, 42), format));
		}

		[Fact]
		public void UnixTime_RoundTrip()
		{
			Assert.Equal(1704067200L, Common.DateTimeToUnixTime(new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc)));
			DateTime local = new DateTime(2024, 7, 1, 18, 30, 15);
			// DateTime equality compares ticks and ignores Kind, so this unspecified value passes
			// if the conversion back gives the same wall-clock time.
			Assert.Equal(local, Common.UnixTimeToDateTime(Common.DateTimeToUnixTime(local)));
		}
	}
}
