/*
 * Integration tests for the catalogue layer, run inside a request through the InRequest base and
 * SiteFixture. Each test writes its own types, fields, menus and associations straight into the
 * SkCatalogue* tables with raw SQL, calls Catalogue methods, then checks their results and the
 * rows read back through Db(). The helpers Insert, Type and Record are shared by every test, and
 * SearchType builds the field layout that the search-data test parses. Tests only look up rows
 * they created themselves, by the ids their inserts returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using ValtaVik;
using Xunit;

namespace Tests.Content
{
	public class CatalogueTests : InRequest
	{
		public CatalogueTests(SiteFixture site) : base(site) { }

		/// <summary>
		/// LastId is read from the same Sql object that ran the query, which is why both calls go
		/// through one local rather than two Db() calls.
		/// </summary>
		private static int Insert(string query)
		{
			Sql sql = Db();
			sql.ExecuteQuery(query);
			return sql.LastId;
		}

		/// <summary>
		/// Every type gets dataLanguageConfiguration 2, defaultVisibility 0 and defaultOrderRank 2,
		/// which the tests below expect back as Both, false and 2. The code goes into the SQL
		/// literal unescaped, so callers pass plain words.
		/// </summary>
		private static int Type(string code, bool useCode = true)
		{
			return Insert("INSERT INTO SkCatalogueTypes (name, code, useRecordCode, dataLanguageConfiguration, defaultVisibility, defaultOrderRank) VALUES (N'Type " + code + "', '" + code + "', " + (useCode ? 1 : 0) + ", 2, 0, 2)");
		}

		/// <summary>
		/// Rows[0] requires the record to exist. Columns come back in the order they are listed, as
		/// raw values such as DBNull.
		/// </summary>
		private static object[] Record(int id, string columns)
		{
			return Db().LoadQuery("SELECT " + columns + " FROM SkCatalogueRecords WHERE id=" + id).Rows[0].ItemArray;
		}

		[Fact]
		public void TypesAndRecords_Resolve()
		{
			int type = Type("products"), record = Catalogue.NewRecord(type, "Chair", "c1");
			// An inactive type (active 0): the lookups are expected to pass over it, so FindTypeId
			// gives 0 and CatalogueTypeData("old") throws.
			Insert("INSERT INTO SkCatalogueTypes (name, code, active) VALUES (N'Old', 'old', 0)");
			Assert.Equal(type, Catalogue.FindTypeId("products"));
			Assert.Equal(0, Catalogue.FindTypeId("old"));
			Assert.Equal("products", Catalogue.FindTypeCode(type));
			Assert.Null(Catalogue.FindTypeCode(type + 1));
			Assert.Equal(record, Catalogue.FindRecordId(type, "c1"));
			Assert.Equal(0, Catalogue.FindRecordId(type, "c9"));

			Catalogue.CatalogueTypeData data = new Catalogue.CatalogueTypeData("products");
			// Traced from Type("products"): useRecordCode 1 gives true, defaultVisibility 0 gives
			// false, orderRank stays 2 and configuration 2 reads as Both.
			Assert.Equal(new object[] { type, "Type products", true, false, 2, Catalogue.DataLanguageConfigurationType.Both },
				new object[] { data.Id, data.Name, data.UseRecordCode, data.DefaultVisibility, data.DefaultOrderRank, data.DataLanguageConfiguration });
			// With no id and an empty code, the type is expected to be found through the record id
			// alone.
			Assert.Equal(type, new Catalogue.CatalogueTypeData(0, "", record).Id);
			foreach (Func<object> find in new Func<object>[] { () => new Catalogue.CatalogueTypeData("old"), () => new Catalogue.CatalogueTypeData(0, "", 0) })
				Assert.Equal("Could not find catalogue type.", Assert.Throws<Exception>(find).Message);
		}

		[Fact]
		public void NewRecord_AndRename()
		{
			int type = Type("chairs"), plain = Type("notes", false);
			string error = "";
			// Each case is name, code and the expected error; a code of one space counts as
			// missing.
			foreach (string[] c in new[] { new[] { "", "", "Code and name must be specified." }, new[] { "", "x", "Name must be specified." }, new[] { "Chair", " ", "Code must be specified." } }) {
				Assert.Equal(0, Catalogue.NewRecord(type, c[0], c[1], ref error));
				Assert.Equal(c[2], error);
			}
			// " Chair " is expected to be stored trimmed. The new record takes the type's
			// defaults, orderRank 2 and visible false, and starts active.
			int chair = Catalogue.NewRecord(type, " Chair ", "k1", ref error), stool = Catalogue.NewRecord(type, "Stool", "k2");
			Assert.Equal(new object[] { "k1", "Chair", 2, false, true }, Record(chair, "code, name, orderRank, visible, active"));
			Assert.Equal(0, Catalogue.NewRecord(type, "Other", "k1", ref error));
			Assert.Equal("This code is already in use.", error);
			// The notes type was made with useRecordCode off, so an empty code is accepted there.
			Assert.True(Catalogue.NewRecord(plain, "Note", "") > 0);

			Assert.True(Catalogue.RenameRecord(chair, "Armchair"));
			Assert.False(Catalogue.RenameRecord(chair + 1000, "x", ref error));
			Assert.Equal("Record does not exist.", error);
			// A rename onto a code held by another record fails, and the next line checks that k1
			// still belongs to chair.
			Assert.False(Catalogue.RenameRecord(Db(), stool, "k1", "Stool", ref error));
			Assert.Equal("This code is already in use.", error);
			Assert.Equal(chair, Catalogue.FindRecordId(type, "k1"));
			Assert.True(Catalogue.RenameRecord(Db(), chair, "k3", "Big chair", ref error));
			Assert.Equal(new object[] { "k3", "Big chair" }, Record(chair, "code, name"));
			// After the rename, k1 is free (lookup gives 0) and k3 resolves to chair.
			Assert.Equal(new[] { 0, chair }, new[] { Catalogue.FindRecordId(type, "k1"), Catalogue.FindRecordId(type, "k3") });
		}

		[Fact]
		public void Content_PublishUnpublishHideDelete()
		{
			int type = Type("tables"), record = Catalogue.NewRecord(type, "Table", "t1");
			Sql sql = Db();
			string error = "";
			// A record or language that does not exist gives 0 and sets an error with no final
			// period, unlike the NewRecord messages.
			Assert.Equal(0, Catalogue.SaveRecordContent(type, record + 1000, "<a/>", "", 5, true, ref error));
			Assert.Equal("Record does not exist", error);
			Assert.Equal(0, Catalogue.SaveRecordContent(sql, type, record, 999, "<a/>", "", "", 5, true, ref error));
			Assert.Equal("Language does not exist", error);

			// Saved unpublished (false), so the record row keeps no link to it until
			// PublishRecordContent at the next step switches contentId and source to this draft.
			int draft = Catalogue.SaveRecordContent(type, record, "<a>1</a>", "one", 5, false);
			int content = Catalogue.SaveRecordContent(type, record, "<a>2</a>", "two", "note", 5, true);
			Assert.Equal(new object[] { content, "<a>2</a>", "two", 5 }, Record(record, "contentId, source, searchText, publishedAuthorId"));
			Assert.True(Catalogue.PublishRecordContent(record, draft, 6));
			Assert.Equal(new object[] { draft, "<a>1</a>" }, Record(record, "contentId, source"));
			Assert.False(Catalogue.PublishRecordContent(record + 1000, draft, 6, ref error));
			// Content for language 2 goes to SkCatalogueRecordLanguages, not to the record's own
			// source column.
			Assert.True(Catalogue.SaveRecordContent(sql, type, record, 2, "<a>sl</a>", "", "", 5, true, ref error) > 0);
			Assert.Equal("<a>sl</a>", sql.LoadQuery("SELECT source FROM SkCatalogueRecordLanguages WHERE recordId=" + record + " AND languageId=2").Rows[0][0]);

			Assert.True(Catalogue.UnpublishRecordContent(record, 7));
			// Unpublishing clears contentId to NULL and source to "", and publishedAuthorId
			// records the unpublishing author, 7.
			Assert.Equal(new object[] { DBNull.Value, "", 7 }, Record(record, "contentId, source, publishedAuthorId"));
			Catalogue.ChangeRecordVisibility(sql, record, true);
			Assert.Equal(true, Record(record, "visible")[0]);
			Assert.Equal(record, Catalogue.FindRecordId(type, "t1"));
			Catalogue.DeleteRecord(sql, record);
			// DeleteRecord only marks the row inactive. FindRecordId still finds it until
			// DropCache(type), so record lookups are held per type until they are dropped, and
			// then the code t1 can be used again.
			Assert.Equal(false, Record(record, "active")[0]);
			Assert.Equal(record, Catalogue.FindRecordId(type, "t1"));
			Catalogue.DropCache(type);
			Assert.Equal(0, Catalogue.FindRecordId(type, "t1"));
			Assert.True(Catalogue.NewRecord(type, "Table", "t1") > record);
		}

		/// <summary>
		/// qty is filled in through {0}. ok and guid hold values that cannot be parsed as a bit or
		/// a guid, title feeds the record's name, and the two size elements feed the one-to-many
		/// projection.
		/// </summary>
		private const string Product = "<price>12.50</price><qty>{0}</qty><label>Red</label><when>2024-02-29 13:05</when><ok>maybe</ok><guid>not-a-guid</guid><title>Renamed</title><sizes><size>38</size><size>40</size></sizes>";

		private static int SearchType()
		{
			int type = Type("shoes");
			// Each entry is code, searchColumn and xmlPath; 'title' goes to recordTitle, which
			// renames the record rather than filling a search column.
			foreach (string f in new[] { "'price', 'dec1', 'price'", "'qty', 'int1', 'qty'", "'label', 'strShort1', 'label'", "'when', 'dt1', 'when'", "'ok', 'bit1', 'ok'", "'guid', 'guid1', 'guid'", "'title', 'recordTitle', 'title'" })
				Insert("INSERT INTO SkCatalogueFieldData (typeId, code, searchColumn, xmlPath) VALUES (" + type + ", " + f + ")");
			int group = Insert("INSERT INTO SkCatalogueOneToManyProjectionGroups (typeId, code, xmlPath) VALUES (" + type + ", 'sizes', 'sizes/size')");
			// The projection field has an empty xmlPath, and the test expects each sizes/size
			// element's own text in int1.
			Insert("INSERT INTO SkCatalogueOneToManyProjectionFieldData (groupId, code, searchColumn, xmlPath) VALUES (" + group + ", 'size', 'int1', '')");
			return type;
		}

		[Fact]
		public void SaveSearchData_FillsSearchRowsAndProjections()
		{
			int type = SearchType(), record = Catalogue.NewRecord(type, "Shoe", "s1");
			Catalogue.SaveSearchData(type, record, string.Format(Product, 3));
			// "maybe" and "not-a-guid" are expected to become NULL, not to fail; strShort2 has no
			// field mapped, so it stays NULL.
			Assert.Equal(new object[] { 12.5m, 3, "Red", new DateTime(2024, 2, 29, 13, 5, 0), DBNull.Value, DBNull.Value, DBNull.Value },
				Db().LoadQuery("SELECT dec1, int1, strShort1, dt1, bit1, guid1, strShort2 FROM SkCatalogueRecordSearchData WHERE recordId=" + record).Rows[0].ItemArray);
			Assert.Equal("Renamed", Record(record, "name")[0]);
			string sizes = "SELECT int1 FROM SkCatalogueOneToManyProjectionSearchData WHERE languageId IS NULL AND recordId=" + record + " ORDER BY int1";
			Assert.Equal(new object[] { 38, 40 }, Db().LoadQuery(sizes).Rows.Cast<DataRow>().Select(r => r[0]));

			// The same content leaves the row alone (its hash is unchanged); other content rewrites it.
			Db().ExecuteQuery("UPDATE SkCatalogueRecordSearchData SET int1=99 WHERE recordId=" + record);
			Catalogue.SaveSearchData(type, record, string.Format(Product, 3));
			Assert.Equal(99, Db().LoadQuery("SELECT int1 FROM SkCatalogueRecordSearchData WHERE recordId=" + record).Rows[0][0]);
			// Here the content changes (qty 4, size 38 removed), so both the search row and the
			// projection rows are rewritten, leaving only 40.
			Catalogue.SaveSearchData(type, record, string.Format(Product, 4).Replace("<size>38</size>", ""));
			Assert.Equal(4, Db().LoadQuery("SELECT int1 FROM SkCatalogueRecordSearchData WHERE recordId=" + record).Rows[0][0]);
			Assert.Equal(new object[] { 40 }, Db().LoadQuery(sizes).Rows.Cast<DataRow>().Select(r => r[0]));

			// A qty that is not a number gives NULL in int1, while XML that does not parse makes
			// SaveSearchData throw.
			Catalogue.SaveSearchData(type, record, string.Format(Product, "many"));
			Assert.Equal(DBNull.Value, Db().LoadQuery("SELECT int1 FROM SkCatalogueRecordSearchData WHERE recordId=" + record).Rows[0][0]);
			Assert.ThrowsAny<Exception>(() => Catalogue.SaveSearchData(type, record, "<price>1</qty>"));
		}

		[Fact]
		public void MenuTreeFree_OrdersMenusAndRecords()
		{
			int type = Type("lamps");
			// sortOrder comes from the name's first letter: A gives 1, B 2, C 3, and the child A1
			// also gets 1. A parent of 0 is written as NULL, a root menu.
			Func<string, int, int> menu = (name, parent) => Insert("INSERT INTO SkCatalogueMenu (typeId, parentId, name, sortOrder) VALUES (" + type + ", " + (parent > 0 ? parent.ToString() : "NULL") + ", N'" + name + "', " + (name[0] - 'A' + 1) + ")");
			int a = menu("A", 0), b = menu("B", 0), c = menu("C", 0), c1 = menu("A1", c);
			// GetPath runs from the root down to the menu, and an unknown id gives null.
			Assert.Equal(new[] { c, c1 }, Catalogue.MenuTreeFree.GetPath(c1, type).Select(i => i.Id));
			Assert.Null(Catalogue.MenuTreeFree.GetPath(c1 + 1000, type));
			Func<string, int, decimal> at = (position, reference) => Catalogue.MenuTreeFree.GetMenuSortOrder(0, type, position, reference);
			// Roots sit at A=1, B=2, C=3. end gives 3 + 0.9; beginning and up from A give 0.1;
			// before B and up from C fall midway between A and B at 1.5; after B and down from A
			// give 2.5; down from C gives 3.9; an unknown position gives 9999.9.
			Assert.Equal(new[] { 3.9m, 0.1m, 1.5m, 2.5m, 1.5m, 2.5m, 0.1m, 3.9m, 0.1m, 9999.9m },
				new[] { at("end", 0), at("beginning", 0), at("before", b), at("after", b), at("up", c), at("down", a), at("up", a), at("down", c), at("before", 0), at("sideways", a) });
			// C's only child has sortOrder 1, so its end is 1.9, and "End" in capitals is expected
			// to work as well.
			Assert.Equal(1.9m, Catalogue.MenuTreeFree.GetMenuSortOrder(c, type, "End"));

			Sql sql = Db();
			int[] records = { Catalogue.NewRecord(type, "r1", "r1"), Catalogue.NewRecord(type, "r2", "r2"), Catalogue.NewRecord(type, "r3", "r3") };
			// Adding r3, r2 and r1 each at the end orders them r3, r2, r1. The repeated call for
			// records[0] must add no second row, because the query expects exactly three.
			foreach (int r in records.Reverse()) Catalogue.MenuTreeFree.CreateRecordMenuAssociation(sql, r, a, type);
			Catalogue.MenuTreeFree.CreateRecordMenuAssociation(sql, records[0], a, type);
			Assert.Equal(new object[] { records[2], records[1], records[0] }, sql.LoadQuery("SELECT recordId FROM SkCatalogueMenuAssociations WHERE menuId=" + a + " ORDER BY sortOrder").Rows.Cast<DataRow>().Select(r => r[0]));
			// With sortOrders 1, 2 and 3: end gives 3.9, before r2 gives 1.5 (between r3 and r2),
			// and asking with r2's id gives its own order, 2.
			Assert.Equal(new[] { 3.9m, 1.5m, 2m }, new[] { Catalogue.MenuTreeFree.GetRecordSortOrder(a, type, "end"), Catalogue.MenuTreeFree.GetRecordSortOrder(a, type, "before", records[1]), Catalogue.MenuTreeFree.GetRecordSortOrder(a, type, records[1], 0) });
			Assert.True(Catalogue.MenuTreeFree.CheckRecordMenuAssociation(sql, records[0], a));
			int association = (int)sql.LoadQuery("SELECT id FROM SkCatalogueMenuAssociations WHERE menuId=" + a + " AND recordId=" + records[0]).Rows[0][0];
			// An inherited association on menu b, pointing back to the direct one on a.
			Insert("INSERT INTO SkCatalogueMenuAssociations (recordId, menuId, isInherited, inheritedAssociationId) VALUES (" + records[0] + ", " + b + ", 1, " + association + ")");
			// With the last argument true, the inherited row on b is not counted as an
			// association.
			Assert.False(Catalogue.MenuTreeFree.CheckRecordMenuAssociation(sql, records[0], b, true));
			Catalogue.MenuTreeFree.DeleteRecordMenuAssociation(sql, association);
			// Deleting the direct association is expected to remove the inherited one made from it
			// as well. LoadQuery gives null, not an empty table, when no row matches.
			Assert.Null(sql.LoadQuery("SELECT id FROM SkCatalogueMenuAssociations WHERE recordId=" + records[0]));
		}

		[Fact]
		public void ListingSettingsAndFieldTypes()
		{
			Assert.Equal("[sortOrder] ASC, [code] ASC, [dateUpdated] DESC", new Catalogue.ListingSettings().GetDefaultOrderQueryPart("NAME"));
			Catalogue.ListingSettings custom = new Catalogue.ListingSettings(new List<Catalogue.ListingColumn>(), new Catalogue.ColumnOrderDefinition("pri]ce", SortDirection.Descending), 5);
			Assert.Equal(new object[] { "[pri]ce] DESC", 5 }, new object[] { custom.GetDefaultOrderQueryPart(), custom.ItemsPerPage });
			// Types follow the column's prefix (dec, strShort, guid), and recordTitle, which is
			// not a search column, is expected to give Unknown.
			Assert.Equal(new[] { Catalogue.SearchFieldType.Decimal, Catalogue.SearchFieldType.StringShort, Catalogue.SearchFieldType.Unique, Catalogue.SearchFieldType.Unknown },
				new[] { Catalogue.SearchFieldColumn.dec12, Catalogue.SearchFieldColumn.strShort3, Catalogue.SearchFieldColumn.guid5, Catalogue.SearchFieldColumn.recordTitle }.Select(Catalogue.FindSearchFieldType).ToArray());
			// Ranked3 labels rank 2 as "2 - Normal", Ranked5 gives the bare number, a rank outside
			// Ranked3's range gives "? - Unranked", and None gives an empty string.
			Assert.Equal(new[] { "2 - Normal", "4", "? - Unranked", "" },
				new[] { Catalogue.GetOrderRankText(Catalogue.OrderRankType.Ranked3, 2), Catalogue.GetOrderRankText(Catalogue.OrderRankType.Ranked5, 4), Catalogue.GetOrderRankText(Catalogue.OrderRankType.Ranked3, 4), Catalogue.GetOrderRankText(Catalogue.OrderRankType.None, 1) });
		}
	}
}
