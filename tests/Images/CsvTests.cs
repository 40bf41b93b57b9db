/*
 * Checks CSV.ReadTabDelimited on tab-separated strings by turning each returned DataTable into one
 * string, so a whole table is compared in a single assertion.
 */
using System.Data;
using System.Linq;
using Tests.Content;
using ValtaVik;
using Xunit;

namespace Tests.Images
{
	public class CsvTests : InRequest
	{
		public CsvTests(SiteFixture site) : base(site) { }

		/// <summary>
		/// Joins each row's cells with | and the rows with ;, and gives "null" when no table comes
		/// back.
		/// </summary>
		private static string Rows(DataTable t)
		{
			return t == null ? "null" : string.Join(";", t.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
		}

		[Fact]
		public void ReadTabDelimited_ReadsTheTable()
		{
			// The first line is kept as the first row and sets the column count to 3; the blank
			// line between Ann and Bob is skipped.
			DataTable t = new CSV().ReadTabDelimited("name\tnote\tprice\nAnn\tsays \"hi, there\"\t1,5\n\nBob\t\t2\n");
			Assert.Equal(3, t.Columns.Count);
			Assert.Equal("name|note|price;Ann|says \"hi, there\"|1,5;Bob||2", Rows(t));
		}

		/// <summary>
		/// Expected: rows whose cell count differs from the first line's are dropped, quotes and
		/// commas stay literal, \r\n ends a line, and text with no lines gives no table.
		/// </summary>
		[Theory]
		[InlineData("a\tb\tc\nx\ty\nd\te\tf\nu\tv\tw\tz", "a|b|c;d|e|f")]
		[InlineData("a\tb\tc\td\r\n\"e\"\t,\t\"\t\"\"", "a|b|c|d;\"e\"|,|\"|\"\"")]
		[InlineData("a\nb", "a;b")]
		[InlineData("", "null")]
		[InlineData("\n\r\n\n", "null")]
		public void ReadTabDelimited_Rules(string text, string rows)
		{
			Assert.Equal(rows, Rows(new CSV().ReadTabDelimited(text)));
		}
	}
}
