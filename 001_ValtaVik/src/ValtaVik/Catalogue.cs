/*
 * Reads and writes catalogue types, records, menus and their search projections in the SkCatalogue
 * tables, using the Sql connection helper and the Cache query helper. Lookups go through
 * Cache.LoadQuery under either the shared "catalogue" category or a per-type "catalogue/<type
 * code>" category. Methods that change records then call DropCache or Cache.DropSqlCacheCategory
 * on those same categories. Publishing copies a content revision onto the record. SaveSearchData
 * then parses that revision's XML into typed search columns and one-to-many projection rows,
 * comparing an MD5 hash per row to skip or reuse rows that have not changed. Menu and record
 * positions are decimal sort orders placed between or beyond neighbouring values.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace ValtaVik
{
    /// <summary>
    /// Static holder for the catalogue helpers and their nested data types. Every method reaches
    /// the database through the Sql or Cache helpers, so there is no instance state to keep in sync
    /// between calls.
    /// </summary>
    public static class Catalogue
    {
        /// <summary>
        /// Find a catalogue's ID by its code
        /// </summary>
        /// <param name="code">Catalogue code</param>
        /// <returns></returns>
        public static int FindTypeId(string code)
        {
            // Only active types match, and the code is escaped with StringToSql before it is
            // placed inside the quoted literal. The result is cached under the shared "catalogue"
            // category, which DropCache clears along with the per-type one.
            DataTable dt = Cache.LoadQuery("SELECT [id] FROM [SkCatalogueTypes] WHERE [code] = '" + Common.StringToSql(code) + "' AND [active] = 1", "catalogue");
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                // Only the first row is read. The query has no ORDER BY, so if several active
                // types share a code, the database decides which id comes back. Returning 0 on no
                // match lets callers test for a missing type without catching exceptions.
                return Common.CheckNum(dt.Rows[0]["id"]);
            }
            return 0;
        }

        /// <summary>
        /// Find the code of a particular catalogue by its id
        /// </summary>
        /// <param name="id">Catalogue ID</param>
        /// <returns></returns>
        public static string FindTypeCode(int id)
        {
            // The reverse of FindTypeId, also cached under "catalogue". On no match it returns
            // null. The many category strings built as "catalogue/" + FindTypeCode(typeId) then
            // become plain "catalogue/", because concatenating null in C# adds nothing.
            DataTable dt = Cache.LoadQuery("SELECT [code] FROM [SkCatalogueTypes] WHERE [id] = '" + Common.IntToSql(id) + "' AND [active] = 1", "catalogue");
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                return Common.CheckStr(dt.Rows[0]["code"]);
            }
            return null;
        }

        /// <summary>
        /// Find a catalogue's record Id by its type id and code
        /// </summary>
        /// <param name="typeId">Catalogue type ID</param>
        /// <param name="code">Catalogue code</param>
        /// <returns></returns>
        public static int FindRecordId(int typeId, string code)
        {
            // The lookup is cached in the per-type category "catalogue/<type code>", which
            // DropCache(typeId) clears after inserts and code changes. A code that exists only on
            // an inactive record, or under another type, gives 0.
            DataTable dt = Cache.LoadQuery("SELECT [id] FROM [SkCatalogueRecords] WHERE [active] = 1 AND [typeId] = " + Common.IntToSql(typeId) + " AND [code] = '" + Common.StringToSql(code) + "'", "catalogue/" + FindTypeCode(typeId));
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                return Common.CheckNum(dt.Rows[0]["id"]);
            }
            return 0;
        }


        /// <summary>
        /// Find a catalogue's search field type from its column type
        /// </summary>
        /// <returns></returns>
        public static SearchFieldType FindSearchFieldType(SearchFieldColumn column)
        {
            // Matching is by prefix on the lower-cased enum name, so the numeric suffix is
            // ignored. For example, strShort12 becomes "strshort12" and maps to StringShort, and
            // dec7 maps to Decimal. The two extra members, none and recordTitle, match no prefix
            // and fall through to Unknown.
            string check = Common.CheckStr(column.ToString()).Trim().ToLower();
            if (check.StartsWith("strlong")) return SearchFieldType.StringLong;
            else if (check.StartsWith("strshort")) return SearchFieldType.StringShort;
            else if (check.StartsWith("int")) return SearchFieldType.Integer;
            else if (check.StartsWith("bit")) return SearchFieldType.Boolean;
            else if (check.StartsWith("dec")) return SearchFieldType.Decimal;
            else if (check.StartsWith("dt")) return SearchFieldType.DateTime;
            else if (check.StartsWith("guid")) return SearchFieldType.Unique;
            return SearchFieldType.Unknown;
        }

        /// <summary>
        /// Get order rank text
        /// </summary>
        /// <param name="type"></param>
        /// <param name="rank"></param>
        /// <returns></returns>
        public static string GetOrderRankText(OrderRankType type, int rank)
        {
            // This check runs before the type switch, so a rank of zero or below reads "? -
            // Unranked" even for OrderRankType.None.
            if (rank <= 0) return "? - Unranked";
            switch (type)
            {
                // With no ranking scheme, any positive rank renders as an empty string rather than
                // a number.
                case OrderRankType.None:
                    return "";
                // Ranked2 shares the three-level labels. Rank 1 gives "1 - Important" and rank 2
                // gives "2 - Normal". Rank 3 would give "3 - Not important", although
                // OrderRankingData sets Ranked2's maximum rank to 2.
                case OrderRankType.Ranked2:
                case OrderRankType.Ranked3:
                    switch (rank)
                    {
                        case 1: return "1 - Important";
                        case 2: return "2 - Normal";
                        case 3: return "3 - Not important";
                        default: return "? - Unranked";
                    }

                // On the five-level scale only the ends and the middle carry words. For example,
                // rank 3 gives "3 - Normal", rank 4 gives a bare "4", and rank 6 gives "? -
                // Unranked".
                case OrderRankType.Ranked5:
                    switch (rank)
                    {
                        case 1: return "1 - Important";
                        case 2: return "2";
                        case 3: return "3 - Normal";
                        case 4: return "4";
                        case 5: return "5 - Not important";
                        default: return "? - Unranked";
                    }
            }
            // Reached only when type holds a value outside the four named members; for example,
            // (OrderRankType)9 with rank 4 returns "4".
            return rank.ToString();
        }


        /// <summary>
        /// Drop cache for a catalogue
        /// </summary>
        public static int DropCache(int typeId)
        {
            // Clears both the per-type category and the shared "catalogue" category and returns
            // the sum of the two counts. Shared entries such as type and record-type lookups would
            // otherwise stay stale after a record changes. For a typeId with no active type, the
            // first category name is just "catalogue/".
            int droppedPages = 0;
            droppedPages = Cache.DropSqlCacheCategory("catalogue/" + FindTypeCode(typeId), true);
            droppedPages += Cache.DropSqlCacheCategory("catalogue", true);
            return droppedPages;
        }

        /// <summary>
        /// Snapshot of one active SkCatalogueTypes row, loaded once when constructed and exposed
        /// through read-only properties. Every constructor ends in FindData, which throws when the
        /// id does not resolve to an active type. A constructed instance therefore always holds
        /// values read from a real row.
        /// </summary>
        public class CatalogueTypeData
        {
            public int Id { get { return id; } }
            public string Name { get { return name; } }
            public string Code { get { return code; } }
            public string Module { get { return module; } }
            public int UniformId { get { return uniformId; } }
            public int LangUniformId { get { return langUniformId; } }
            public bool UseRecordCode { get { return useRecordCode; } }
            public DataLanguageConfigurationType DataLanguageConfiguration { get { return dataLanguageConfiguration; } }
            public bool DefaultVisibility { get { return defaultVisibility; } }
            public int DefaultOrderRank { get { return defaultOrderRank; } }

            /// <summary>
            /// The starting value -1 stays in place only until a lookup fills it; if nothing
            /// resolves, FindData receives -1 and throws.
            /// </summary>
            private int id = -1;
            private string name = "";
            private string code = "";
            private string module = "";
            private int uniformId = 0;
            private int langUniformId = 0;
            private bool useRecordCode = false;
            /// <summary>
            /// Used only until FindData runs; FindData also uses LanguageIndependentOnly as its
            /// fallback when the stored text parses to no enum member.
            /// </summary>
            private DataLanguageConfigurationType dataLanguageConfiguration = DataLanguageConfigurationType.LanguageIndependentOnly;
            private bool defaultVisibility = true;
            private int defaultOrderRank = 0;

            /// <summary>
            /// Loads by id alone; the code field is filled from the row by FindData.
            /// </summary>
            public CatalogueTypeData(int id)
            {
                this.id = id;
                FindData();
            }

            /// <summary>
            /// Resolves the code to an id first. An unknown or inactive code leaves id at -1, so
            /// the FindData call that follows throws.
            /// </summary>
            public CatalogueTypeData(string code)
            {
                this.code = code;
                FindId();
                FindData();
            }

            /// <summary>
            /// An id above zero wins and the code is ignored. The code is used only when the id is
            /// zero or negative and the code is not empty. FindData then overwrites the code from
            /// the row, so a passed code that disagrees with the id is replaced.
            /// </summary>
            public CatalogueTypeData(int id, string code)
            {
                this.id = id;
                this.code = Common.CheckStr(code);
                if (id <= 0 && code != "") FindId();
                FindData();
            }

            /// <summary>
            /// The type is resolved in three steps: the given id, then the code, then the type of
            /// an active record. For example, (0, "", 42) loads the type that record 42 belongs to,
            /// and (5, "x", 42) loads type 5 without either lookup.
            /// </summary>
            public CatalogueTypeData(int id, string code, int recordId)
            {
                this.id = id;
                this.code = Common.CheckStr(code);

                if (id <= 0 && code != "") FindId();

                // Tests the field, not the parameter, because FindId may already have filled
                // this.id from the code.
                if (this.id <= 0 && recordId > 0)
                {
                    string qry = "SELECT [typeId] FROM [SkCatalogueRecords] WHERE [id] = " + Common.IntToSql(recordId) + " AND [active] = 1";
                    DataTable dt = Cache.LoadQuery(qry, "catalogue");
                    if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                    {
                        this.id = Common.CheckNum(dt.Rows[0]["typeId"]);
                    }
                }

                FindData();
            }

            /// <summary>
            /// Leaves id unchanged when no active type has this code, so the later FindData decides
            /// the failure.
            /// </summary>
            private void FindId()
            {
                DataTable dt = Cache.LoadQuery("SELECT [id] FROM [SkCatalogueTypes] WHERE [code] = '" + Common.StringToSql(code) + "' AND [active] = 1", "catalogue");
                if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                {
                    id = Common.CheckNum(dt.Rows[0]["id"]);
                }
            }

            /// <summary>
            /// Fills every property from the type row through the cached "catalogue" category.
            /// Because constructors call it last, these values replace anything set earlier,
            /// including the code.
            /// </summary>
            private void FindData()
            {
                DataTable dt = Cache.LoadQuery("SELECT [name], [code], [module], [uniformId], [langUniformId], [useRecordCode], [dataLanguageConfiguration], [defaultVisibility], [defaultOrderRank] FROM [SkCatalogueTypes] WHERE [id] = " + Common.IntToSql(id) + " AND [active] = 1", "catalogue");
                if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                {
                    name = Common.CheckStr(dt.Rows[0]["name"]);
                    code = Common.CheckStr(dt.Rows[0]["code"]);
                    module = Common.CheckStr(dt.Rows[0]["module"]);
                    uniformId = Common.CheckNum(dt.Rows[0]["uniformId"]);
                    langUniformId = Common.CheckNum(dt.Rows[0]["langUniformId"]);
                    // VerifyTrue turns the stored bit into a bool; the same helper is used for
                    // defaultVisibility below.
                    useRecordCode = Common.VerifyTrue(dt.Rows[0]["useRecordCode"]);
                    dataLanguageConfiguration = Common.StringToEnum<DataLanguageConfigurationType>(Common.CheckStr(dt.Rows[0]["dataLanguageConfiguration"]), DataLanguageConfigurationType.LanguageIndependentOnly);
                    defaultVisibility = Common.VerifyTrue(dt.Rows[0]["defaultVisibility"]);
                    defaultOrderRank = Common.CheckNum(dt.Rows[0]["defaultOrderRank"]);
                }
                else
                {
                    // No fallback object is produced: construction fails here, so callers such as
                    // NewRecord see an exception rather than a null instance.
                    throw new Exception("Could not find catalogue type.");
                }
            }
        }

        /// <summary>
        /// Describes how one catalogue type's document maps into search columns. It has separate
        /// settings for the language-independent and language-specific parts, chosen by
        /// DataLanguageConfiguration. Both parts start as empty SingleLangConfig instances, so
        /// callers can fill them without null checks.
        /// </summary>
        public class CatalogueDocumentConfig
        {
            public DataLanguageConfigurationType DataLanguageConfiguration { get { return dataLanguageConfiguration; } set { dataLanguageConfiguration = value; } }
            public SingleLangConfig LanguageIndependent { get { return languageIndependent; } set { languageIndependent = value; } }
            public SingleLangConfig LanguageSpecific { get { return languageSpecific; } set { languageSpecific = value; } }

            public CatalogueDocumentConfig() { }

            private DataLanguageConfigurationType dataLanguageConfiguration = DataLanguageConfigurationType.LanguageIndependentOnly;
            private SingleLangConfig languageIndependent = new SingleLangConfig();
            private SingleLangConfig languageSpecific = new SingleLangConfig();

            /// <summary>
            /// Settings for one language part: the uniform to use, a view name, the search field
            /// definitions, and any one-to-many projections.
            /// </summary>
            public class SingleLangConfig
            {
                public int UniformId { get { return uniformId; } set { uniformId = value; } }
                /// <summary>
                /// Write-only: assigning a keyword resolves it to an active SkUniforms id, cached
                /// under "uniforms", and stores that id in UniformId. An unknown or inactive
                /// keyword throws, and the previous UniformId is left as it was.
                /// </summary>
                public string UniformCode
                {
                    set
                    {
                        DataTable dt = Cache.LoadQuery("SELECT [id] FROM [SkUniforms] WHERE [keyword] = '" + Common.StringToSql(Common.CheckStr(value)) + "' AND [active] = 1", "uniforms");
                        if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                        {
                            uniformId = Common.CheckNum(dt.Rows[0]["id"]);
                        }
                        else
                        {
                            throw new Exception("Uniform \"" + Common.CheckStr(value) + "\" does not exist");
                        }
                    }
                }
                public string ViewName { get { return viewName; } set { viewName = Common.CheckStr(value); } }
                /// <summary>
                /// The setter accepts any list, null included. OneToManyProjections has no setter,
                /// but its list starts empty and can be added to.
                /// </summary>
                public List<SearchFieldDefinition> Columns { get { return columns; } set { columns = value; } }
                public List<OneToManyProjectionConfig> OneToManyProjections { get { return oneToManyProjections; } }

                private int uniformId = 0;
                private string viewName = "";
                private List<SearchFieldDefinition> columns = new List<SearchFieldDefinition>();
                private List<OneToManyProjectionConfig> oneToManyProjections = new List<OneToManyProjectionConfig>();

                public SingleLangConfig() { }
            }



            /// <summary>
            /// One repeating XML section to project. XmlPath selects the repeated element, and
            /// Columns describes the fields to read from each occurrence. Unlike SingleLangConfig,
            /// Columns starts as null, so a list has to be assigned before adding to it.
            /// </summary>
            public class OneToManyProjectionConfig
            {
                public string ViewName { get { return viewName; } set { viewName = Common.CheckStr(value); } }
                public string XmlPath { get { return xmlPath; } set { xmlPath = Common.CheckStr(value); } }
                public List<SearchFieldDefinition> Columns { get { return columns; } set { columns = value; } }
                private string viewName = "";
                private string xmlPath = "";
                private List<SearchFieldDefinition> columns = null;

                public OneToManyProjectionConfig() { }
            }
        }

        /// <summary>
        /// Identifier, display name and a child flag for one menu entry. The constructors assign
        /// the fields directly, while the property setters pass values through CheckStr.
        /// </summary>
        public class CatalogueMenuItem
        {
            public string Identifier { get { return identifier; } set { identifier = Common.CheckStr(value); } }
            public string Name { get { return name; } set { name = Common.CheckStr(value); } }
            public bool HasChildren { get { return hasChildren; } set { hasChildren = value; } }

            private string identifier = "";
            private string name = "";
            private bool hasChildren = false;

            public CatalogueMenuItem(string identifier, string name, bool hasChildren)
            {
                this.identifier = identifier;
                this.name = name;
                this.hasChildren = hasChildren;
            }
            public CatalogueMenuItem(string identifier, string name)
            {
                this.identifier = identifier;
                this.name = name;
                this.hasChildren = false;
            }
        }

        /// <summary>
        /// Listing Column
        /// </summary>
        public class ListingColumn
        {
            /// <summary>
            /// The filter type
            /// </summary>
            public enum FilterType
            {
                /// <summary>
                /// The default listing columns use TextSearch for code and name and None for the
                /// update date; Distinct and Boolean are left to custom column lists.
                /// </summary>
                None,
                TextSearch,
                Distinct,
                Boolean
            }

            public string Code { get { return code; } }
            public string Title { get { return title; } }
            public SortDirection InitialSortOrder { get { return initialSortOrder; } }
            public SearchFieldType Type { get { return type; } }
            public FilterType Filter { get { return filter; } }
            public string Width { get { return width; } }

            private string code = "";
            private string title = "";
            private SortDirection initialSortOrder = SortDirection.Ascending;
            private SearchFieldType type = SearchFieldType.Unknown;
            private FilterType filter = FilterType.None;
            private string width = "";

            /// <summary>
            /// The six constructors differ only in which optional values they take. Anything not
            /// passed keeps its field default: Ascending sort, Unknown type, no filter and an empty
            /// width.
            /// </summary>
            public ListingColumn(string code, string title, SearchFieldType type)
            {
                this.code = Common.CheckStr(code);
                this.title = Common.CheckStr(title);
                this.type = type;
            }

            public ListingColumn(string code, string title, SortDirection initialSortOrder, SearchFieldType type)
            {
                this.code = Common.CheckStr(code);
                this.title = Common.CheckStr(title);
                this.initialSortOrder = initialSortOrder;
                this.type = type;
            }

            public ListingColumn(string code, string title, SortDirection initialSortOrder, SearchFieldType type, FilterType filter)
            {
                this.code = Common.CheckStr(code);
                this.title = Common.CheckStr(title);
                this.initialSortOrder = initialSortOrder;
                this.type = type;
                this.filter = filter;
            }

            public ListingColumn(string code, string title, SearchFieldType type, string width)
            {
                this.code = Common.CheckStr(code);
                this.title = Common.CheckStr(title);
                this.type = type;
                this.width = Common.CheckStr(width);
            }

            public ListingColumn(string code, string title, SortDirection initialSortOrder, SearchFieldType type, string width)
            {
                this.code = Common.CheckStr(code);
                this.title = Common.CheckStr(title);
                this.initialSortOrder = initialSortOrder;
                this.type = type;
                this.width = Common.CheckStr(width);
            }

            public ListingColumn(string code, string title, SortDirection initialSortOrder, SearchFieldType type, FilterType filter, string width)
            {
                this.code = Common.CheckStr(code);
                this.title = Common.CheckStr(title);
                this.initialSortOrder = initialSortOrder;
                this.type = type;
                this.filter = filter;
                this.width = Common.CheckStr(width);
            }
        }

        /// <summary>
        /// Ordering column and direction
        /// </summary>
        public class ColumnOrderDefinition
        {
            /// <summary>
            /// One entry of an ORDER BY clause; ListingSettings keeps a list of these as the
            /// initial ordering.
            /// </summary>
            public string ColumnCode { get { return columnCode; } }
            public SortDirection Direction { get { return direction; } }

            private string columnCode = "";
            private SortDirection direction = SortDirection.Ascending;

            public ColumnOrderDefinition(string columnCode)
            {
                this.columnCode = columnCode;
                this.direction = SortDirection.Ascending;
            }

            public ColumnOrderDefinition(string columnCode, SortDirection direction)
            {
                this.columnCode = columnCode;
                this.direction = direction;
            }

            public override string ToString()
            {
                // Renders the SQL fragment directly; for example, ("dateUpdated", Descending)
                // gives "[dateUpdated] DESC". The column code goes through StringToSql because it
                // is placed inside the brackets.
                return "[" + Common.StringToSql(columnCode) + "] " + (direction == SortDirection.Ascending ? "ASC" : "DESC");
            }
        }

        /// <summary>
        /// Listing Settings
        /// </summary>
        public class ListingSettings
        {
            /// <summary>
            /// Columns and InitialOrder return the stored lists themselves, so changes a caller
            /// makes to them show in later calls such as GetDefaultOrderQueryPart.
            /// </summary>
            public List<ListingColumn> Columns { get { return columns; } }
            public List<ColumnOrderDefinition> InitialOrder { get { return initialOrder; } }
            public int ItemsPerPage { get { return itemsPerPage; } }

            private List<ListingColumn> columns = null;
            private List<ColumnOrderDefinition> initialOrder = null;
            /// <summary>
            /// Constructors that take no page size pass this field to Init, so the default of 20
            /// carries through unless a count is given.
            /// </summary>
            private int itemsPerPage = 20;

            /// <summary>
            /// Constructor with default
            /// </summary>
            public ListingSettings()
            {
                // Only this parameterless constructor uses GetDefaultColumns; every other overload
                // takes the columns given, along with the default order when none is passed.
                Init(GetDefaultColumns(), GetDefaultOrder(), itemsPerPage);
            }

            /// <summary>
            /// Constructor with custom columns
            /// </summary>
            /// <param name="columns"></param>
            public ListingSettings(List<ListingColumn> columns)
            {
                Init(columns, GetDefaultOrder(), itemsPerPage);
            }

            /// <summary>
            /// Constructor with custom columns and results per page
            /// </summary>
            /// <param name="columns"></param>
            /// <param name="itemsPerPage"></param>
            public ListingSettings(List<ListingColumn> columns, int itemsPerPage)
            {
                Init(columns, GetDefaultOrder(), itemsPerPage);
            }

            /// <summary>
            /// Constructor with custom order
            /// </summary>
            /// <param name="order"></param>
            public ListingSettings(List<ListingColumn> columns, ColumnOrderDefinition initialOrder)
            {
                Init(columns, initialOrder, itemsPerPage);
            }

            /// <summary>
            /// Constructor with custom columns and custom order
            /// </summary>
            /// <param name="columns"></param>
            /// <param name="order"></param>
            public ListingSettings(List<ListingColumn> columns, List<ColumnOrderDefinition> initialOrder)
            {
                Init(columns, initialOrder, itemsPerPage);
            }

            /// <summary>
            /// Constructor with custom columns, custom order and custom results per page
            /// </summary>
            /// <param name="columns"></param>
            /// <param name="order"></param>
            /// <param name="customItemsPerPage"></param>
            public ListingSettings(List<ListingColumn> columns, ColumnOrderDefinition initialOrder, int itemsPerPage)
            {
                Init(columns, initialOrder, itemsPerPage);
            }

            /// <summary>
            /// Constructor with custom columns, custom order and custom results per page
            /// </summary>
            /// <param name="columns"></param>
            /// <param name="order"></param>
            /// <param name="customItemsPerPage"></param>
            public ListingSettings(List<ListingColumn> columns, List<ColumnOrderDefinition> initialOrder, int itemsPerPage)
            {
                Init(columns, initialOrder, itemsPerPage);
            }

            private void Init(List<ListingColumn> columns, List<ColumnOrderDefinition> initialOrder, int itemsPerPage)
            {
                this.columns = columns;
                this.initialOrder = initialOrder;
                this.itemsPerPage = itemsPerPage;
            }

            /// <summary>
            /// A single ordering is wrapped into a one-element list, so InitialOrder is always a
            /// list whichever overload is used.
            /// </summary>
            private void Init(List<ListingColumn> columns, ColumnOrderDefinition initialOrder, int itemsPerPage)
            {
                this.columns = columns;
                List<ColumnOrderDefinition> defs = new List<ColumnOrderDefinition>();
                defs.Add(initialOrder);
                this.initialOrder = defs;
                this.itemsPerPage = itemsPerPage;
            }

            /// <summary>
            /// Default columns are code and name, both text-searchable and sorted ascending, plus
            /// the last-update date sorted newest first.
            /// </summary>
            private List<ListingColumn> GetDefaultColumns()
            {
                List<ListingColumn> cols = new List<ListingColumn>();
                cols.Add(new ListingColumn("code", "Code", SortDirection.Ascending, SearchFieldType.StringLong, ListingColumn.FilterType.TextSearch));
                cols.Add(new ListingColumn("name", "Title", SortDirection.Ascending, SearchFieldType.StringLong, ListingColumn.FilterType.TextSearch));
                cols.Add(new ListingColumn("dateUpdated", "Last update date", SortDirection.Descending, SearchFieldType.DateTime, ListingColumn.FilterType.None));
                return cols;
            }

            /// <summary>
            /// The default order applies sortOrder first, then name and code as tie-breakers, and
            /// finally the newest update.
            /// </summary>
            private List<ColumnOrderDefinition> GetDefaultOrder()
            {
                List<ColumnOrderDefinition> orders = new List<ColumnOrderDefinition>();
                orders.Add(new ColumnOrderDefinition("sortOrder", SortDirection.Ascending));
                orders.Add(new ColumnOrderDefinition("name", SortDirection.Ascending));
                orders.Add(new ColumnOrderDefinition("code", SortDirection.Ascending));
                orders.Add(new ColumnOrderDefinition("dateUpdated", SortDirection.Descending));
                return orders;
            }

            public string GetDefaultOrderQueryPart()
            {
                return GetDefaultOrderQueryPart("");
            }

            /// <summary>
            /// Joins the initial order, leaving out one column compared case-insensitively. For
            /// example, skipping "NAME" with the defaults gives "[sortOrder] ASC, [code] ASC,
            /// [dateUpdated] DESC". An empty or null order list gives "".
            /// </summary>
            public string GetDefaultOrderQueryPart(string skipColumn)
            {
                skipColumn = Common.CheckStr(skipColumn).ToLower();
                string qry = "";
                if (initialOrder != null && initialOrder.Count > 0)
                {
                    for (int i = 0; i < initialOrder.Count; i++)
                    {
                        if (initialOrder[i].ColumnCode.ToLower() != skipColumn)
                        {
                            if (qry != "") qry += ", ";
                            qry += initialOrder[i].ToString();
                        }
                    }
                }
                return qry;
            }
        }

        /// <summary>
        /// Working state for one projected row in SaveOneToManyProjectionGroup: the row's hash, its
        /// column-to-SQL-literal map, and whether an existing row with the same hash already covers
        /// it.
        /// </summary>
        private class OneToManyProjection_RowToSave
        {
            public string Hash { get { return hash; } }
            public Dictionary<string, string> SearchColumns { get { return searchColumns; } }
            public bool IsSaved { get { return isSaved; } set { isSaved = value; } }

            private string hash = null;
            private Dictionary<string, string> searchColumns = new Dictionary<string, string>();
            private bool isSaved = false;

            public OneToManyProjection_RowToSave(string hash, Dictionary<string, string> searchColumns)
            {
                this.hash = hash;
                this.searchColumns = searchColumns;
            }
        }

        /// <summary>
        /// The numbers are fixed explicitly. FindData parses the stored text by name and falls back
        /// to LanguageIndependentOnly.
        /// </summary>
        public enum DataLanguageConfigurationType
        {
            LanguageSpecificOnly = 0,
            LanguageIndependentOnly = 1,
            Both = 2
        }

        /// <summary>
        /// Helpers for a free-form menu tree stored per type in SkCatalogueMenu, where each item
        /// has a parentId and a decimal sortOrder. There are also helpers for
        /// SkCatalogueMenuAssociations, which links records to menu items with their own sort
        /// order.
        /// </summary>
        public static class MenuTreeFree
        {
            public static List<ItemData> GetPath(int id, int typeId)
            {
                // Returns null rather than an empty list when the starting item is missing,
                // inactive, or belongs to another type.
                ItemData item = new ItemData(id, typeId);
                if (item.Id == 0) return null;
                List<ItemData> path = new List<ItemData>();
                path.Add(item);
                int parentId = item.ParentId;
                // Climbs at most 20 ancestors, inserting each at the front so the list runs from
                // root to item. For example, item 7 with parent 4, whose parent is 0, gives [4,
                // 7]. Deeper chains, or a parent cycle, are cut off after 20 steps without an
                // error.
                for (int infiniteLoopProtection = 20; infiniteLoopProtection > 0 && parentId > 0; infiniteLoopProtection--)
                {
                    ItemData next = new ItemData(parentId, typeId);
                    if (next.Id > 0)
                    {
                        path.Insert(0, next);
                        parentId = next.ParentId;
                    }
                    else
                    {
                        // A parent that cannot be loaded ends the climb and returns the partial
                        // path.
                        return path;
                    }
                }
                return path;
            }

            public class ItemData
            {
                public int Id { get { return id; } }
                public string Name { get { return name; } }
                public int ParentId { get { return parentId; } }
                public decimal SortOrder { get { return sortOrder; } }

                private int id = 0;
                private string name = "";
                private int parentId = 0;
                private decimal sortOrder = 0;

                /// <summary>
                /// Loads an active item of the given type through the per-type cache. On no match
                /// every field stays at its default, so an Id of 0 is how callers detect a missing
                /// item.
                /// </summary>
                public ItemData(int id, int typeId)
                {
                    string qry = "SELECT [name], [parentId], [sortOrder] FROM [SkCatalogueMenu] WHERE [id] = " + Common.IntToSql(id) + " AND [active] = 1 AND [typeId] = " + Common.IntToSql(typeId);
                    DataTable dt = Cache.LoadQuery(qry, "catalogue/" + Catalogue.FindTypeCode(typeId));
                    if (dt != null && dt.Rows != null && dt.Rows.Count >= 1)
                    {
                        this.id = id;
                        this.name = Common.CheckStr(dt.Rows[0]["name"]);
                        this.parentId = Common.CheckNum(dt.Rows[0]["parentId"]);
                        this.sortOrder = Common.CheckNumDecimal(dt.Rows[0]["sortOrder"]);
                    }
                }
            }

            /// <summary>
            /// With no reference item, "before" and "after" are rewritten to "beginning" and "end"
            /// in the overload below.
            /// </summary>
            public static decimal GetMenuSortOrder(int parentId, int typeId, string position)
            {
                return GetMenuSortOrder(parentId, typeId, position, 0);
            }

            public static decimal GetMenuSortOrder(int parentId, int typeId, string position, int referenceMenuId)
            {
                //before & after are the same as beginning & end without reference menu Id specification, so change the position to those if needs be
                position = Common.CheckStr(position).Trim().ToLower();
                // Without a reference item, "before" and "after" have nothing to be relative to,
                // so they fall back to the list ends. "up" and "down" are not rewritten and end up
                // in the not-found fallback.
                if (referenceMenuId <= 0)
                {
                    if (position == "before") position = "beginning";
                    if (position == "after") position = "end";
                }

                DataTable dt;
                switch (position)
                {
                    case "end":
                        // Places the item just past the largest sibling value; for example, a
                        // maximum of 5.0 gives 5.9. Siblings are items of the same type and parent
                        // that are still active.
                        dt = Cache.LoadQuery("SELECT MAX([sortOrder]) AS [sortOrder] FROM [SkCatalogueMenu] WHERE [typeId] = " + Common.IntToSql(typeId) + " AND " + ParentIdQueryPart(parentId) + " AND [active] = 1", "catalogue/" + FindTypeCode(typeId));
                        if (dt != null && dt.Rows != null && dt.Rows.Count >= 1)
                        {
                            return Common.CheckNumDecimal(dt.Rows[0]["sortOrder"]) + 0.9m;
                        }
                        break;


                    case "beginning":
                        // Mirrors "end"; for example, a minimum of 1.0 gives 0.1, and a minimum of
                        // 0.5 gives a negative -0.4, which decimal holds without trouble.
                        dt = Cache.LoadQuery("SELECT MIN([sortOrder]) AS [sortOrder] FROM [SkCatalogueMenu] WHERE [typeId] = " + Common.IntToSql(typeId) + " AND " + ParentIdQueryPart(parentId) + " AND [active] = 1", "catalogue/" + FindTypeCode(typeId));
                        if (dt != null && dt.Rows != null && dt.Rows.Count >= 1)
                        {
                            return Common.CheckNumDecimal(dt.Rows[0]["sortOrder"]) - 0.9m;
                        }
                        break;


                    // before and after use offsets of one, landing next to the reference. up and
                    // down use two, landing on the far side of the neighbour, which swaps the item
                    // with it.
                    case "before":
                        return GetMenuSortOrder(parentId, typeId, referenceMenuId, -1);
                    case "after":
                        return GetMenuSortOrder(parentId, typeId, referenceMenuId, 1);
                    case "up":
                        return GetMenuSortOrder(parentId, typeId, referenceMenuId, -2);
                    case "down":
                        return GetMenuSortOrder(parentId, typeId, referenceMenuId, 2);
                }
                // Any position text not listed above, such as "middle", yields 9999.9, which puts
                // the item at the end of ordinary values.
                return 9999.9m;
            }

            public static decimal GetMenuSortOrder(int parentId, int typeId, int referenceMenuId, int offset)
            {
                // Offset 0 is never produced by the string overload; it returns the reference
                // item's own sort order, but only if that item sits under the given parent.
                if (offset == 0)
                {
                    ItemData item = new ItemData(referenceMenuId, typeId);
                    if (item.ParentId == parentId) return item.SortOrder;
                }
                else
                {
                    // Siblings are ordered with name and id as tie-breakers, so equal sort orders
                    // still give a stable index for the reference item.
                    DataTable dt = Cache.LoadQuery("SELECT [id], [sortOrder] FROM [SkCatalogueMenu] WHERE [typeId] = " + Common.IntToSql(typeId) + " AND " + ParentIdQueryPart(parentId) + " AND [active] = 1 ORDER BY [sortOrder], [name], [id]", "catalogue/" + Catalogue.FindTypeCode(typeId));
                    if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (Common.CheckNum(dt.Rows[i]["id"]) == referenceMenuId)
                            {
                                decimal sortOrder = (decimal)0.0;
                                decimal swapSortOrder = (decimal)0.0;
                                if (offset < 0)
                                {
                                    // Worked example with sibling orders [1, 2, 3] and the
                                    // reference at index 1. Offset -1 averages rows 0 and 1 and
                                    // gives 1.5, just before the reference. Offset -2 needs row
                                    // -1, which does not exist, so the else branch returns 1 - 0.9
                                    // = 0.1.
                                    if (i + offset >= 0)
                                    {
                                        sortOrder = Common.CheckNumDecimal(dt.Rows[i + offset]["sortOrder"]);
                                        swapSortOrder = Common.CheckNumDecimal(dt.Rows[i + offset + 1]["sortOrder"]);
                                        return (sortOrder + swapSortOrder) / 2;
                                    }
                                    else
                                    {
                                        return Common.CheckNumDecimal(dt.Rows[0]["sortOrder"]) - 0.9m;
                                    }
                                }
                                else if (offset > 0)
                                {
                                    // With the same [1, 2, 3] and index 1: offset 1 averages rows
                                    // 2 and 1 to give 2.5, and offset 2 needs row 3, which does
                                    // not exist, so it returns the last value 3 + 0.9 = 3.9.
                                    if (i + offset < dt.Rows.Count)
                                    {
                                        sortOrder = Common.CheckNumDecimal(dt.Rows[i + offset]["sortOrder"]);
                                        swapSortOrder = Common.CheckNumDecimal(dt.Rows[i + offset - 1]["sortOrder"]);
                                        return (sortOrder + swapSortOrder) / 2;
                                    }
                                    else
                                    {
                                        return Common.CheckNumDecimal(dt.Rows[dt.Rows.Count - 1]["sortOrder"]) + 0.9m;
                                    }
                                }
                                // Only reachable with offset 0, which is handled above; the break
                                // just stops the scan.
                                break;
                            }
                        }
                    }
                }
                // Returned when the reference item is not among this parent's active siblings, or
                // when the same-parent test at offset 0 fails.
                return 9999.9m;
            }

            public static string ParentIdQueryPart(int parentId)
            {
                // Top-level items are stored with a NULL parent, so zero or a negative id becomes
                // an IS NULL test; for example, 5 gives "[parentId] = 5" and 0 gives "[parentId]
                // IS NULL".
                return (parentId > 0 ? "[parentId] = " + Common.IntToSql(parentId) : "[parentId] IS NULL");
            }

            /// <summary>
            /// Defaults to rebuilding the menu's record sort order after the insert.
            /// </summary>
            public static void CreateRecordMenuAssociation(Sql sql, int recordId, int menuId, int typeId)
            {
                CreateRecordMenuAssociation(sql, recordId, menuId, typeId, true);
            }

            public static void CreateRecordMenuAssociation(Sql sql, int recordId, int menuId, int typeId, bool rebuildSortOrder)
            {
                // Only a direct, non-inherited link blocks the insert, so an inherited link to the
                // same menu does not prevent adding a direct one.
                if (CheckRecordMenuAssociation(sql, recordId, menuId, true)) return;

                string qry = "INSERT INTO [SkCatalogueMenuAssociations] ([recordId], [menuId]) VALUES (" + Common.IntToSql(recordId) + ", " + Common.IntToSql(menuId) + ")";
                sql.ExecuteQuery(qry);
                // The stored procedure runs after the insert, so it sees the new row.
                if (rebuildSortOrder) sql.ExecuteQuery("EXECUTE [SkCatalogueMenuAssociationsRebuildSortOrder] @menuId = " + Common.IntToSql(menuId));
            }

            public static bool CheckRecordMenuAssociation(Sql sql, int recordId, int menuId)
            {
                return CheckRecordMenuAssociation(sql, recordId, menuId, false);
            }

            /// <summary>
            /// Reads through the given connection rather than the cache, so a row inserted on the
            /// same connection moments earlier is seen.
            /// </summary>
            public static bool CheckRecordMenuAssociation(Sql sql, int recordId, int menuId, bool onlyNoninherited)
            {
                string qry = "SELECT [id] FROM [SkCatalogueMenuAssociations] WHERE [recordId] = " + Common.IntToSql(recordId) + " AND [menuId] = " + Common.IntToSql(menuId);
                if (onlyNoninherited) qry += " AND [isInherited] = 0";
                DataTable dt = sql.LoadQuery(qry);
                if (dt != null && dt.Rows != null && dt.Rows.Count >= 1) return true;
                return false;
            }

            /// <summary>
            /// Removes the rows whose inheritedAssociationId points at this association, then the
            /// association itself. Both deletes run on the given connection.
            /// </summary>
            public static void DeleteRecordMenuAssociation(Sql sql, int associationId)
            {
                sql.ExecuteQuery("DELETE [SkCatalogueMenuAssociations] WHERE [inheritedAssociationId] = " + Common.IntToSql(associationId));
                sql.ExecuteQuery("DELETE [SkCatalogueMenuAssociations] WHERE [id] = " + Common.IntToSql(associationId));
            }

            public static decimal GetRecordSortOrder(int menuId, int typeId, string position)
            {
                return GetRecordSortOrder(menuId, typeId, position, 0);
            }

            /// <summary>
            /// Same position rules as GetMenuSortOrder, but over the record links of a single menu.
            /// These queries have no active filter, because SkCatalogueMenuAssociations is filtered
            /// only by menuId.
            /// </summary>
            public static decimal GetRecordSortOrder(int menuId, int typeId, string position, int referenceRecordId)
            {
                //before & after are the same as beginning & end without reference record Id specification, so change the position to those if needs be
                position = Common.CheckStr(position).Trim().ToLower();
                if (referenceRecordId <= 0)
                {
                    if (position == "before") position = "beginning";
                    if (position == "after") position = "end";
                }

                DataTable dt;
                switch (position)
                {
                    case "end":
                        // For example, a largest record sort order of 12.0 in this menu gives 12.9
                        // for "end".
                        dt = Cache.LoadQuery("SELECT MAX([sortOrder]) AS [sortOrder] FROM [SkCatalogueMenuAssociations] WHERE [menuId] = " + Common.IntToSql(menuId), "catalogue/" + Catalogue.FindTypeCode(typeId));
                        if (dt != null && dt.Rows != null && dt.Rows.Count >= 1)
                        {
                            return Common.CheckNumDecimal(dt.Rows[0]["sortOrder"]) + 0.9m;
                        }
                        break;


                    case "beginning":
                        dt = Cache.LoadQuery("SELECT MIN([sortOrder]) AS [sortOrder] FROM [SkCatalogueMenuAssociations] WHERE [menuId] = " + Common.IntToSql(menuId), "catalogue/" + Catalogue.FindTypeCode(typeId));
                        if (dt != null && dt.Rows != null && dt.Rows.Count >= 1)
                        {
                            return Common.CheckNumDecimal(dt.Rows[0]["sortOrder"]) - 0.9m;
                        }
                        break;


                    case "before":
                        return GetRecordSortOrder(menuId, typeId, referenceRecordId, -1);
                    case "after":
                        return GetRecordSortOrder(menuId, typeId, referenceRecordId, 1);
                    case "up":
                        return GetRecordSortOrder(menuId, typeId, referenceRecordId, -2);
                    case "down":
                        return GetRecordSortOrder(menuId, typeId, referenceRecordId, 2);
                }
                return 9999.9m;
            }

            /// <summary>
            /// Same index arithmetic as the menu version, with the same [1, 2, 3] examples. Links
            /// are ordered by sortOrder and then recordId, so ties keep a fixed order.
            /// </summary>
            public static decimal GetRecordSortOrder(int menuId, int typeId, int referenceRecordId, int offset)
            {
                if (offset == 0)
                {
                    // Offset 0 returns the reference record's own sort order in this menu, or
                    // falls through to 9999.9 if the record is not linked here.
                    DataTable dt = Cache.LoadQuery("SELECT [sortOrder] FROM [SkCatalogueMenuAssociations] WHERE [menuId] = " + Common.IntToSql(menuId) + " AND [recordId] = " + Common.IntToSql(referenceRecordId), "catalogue/" + Catalogue.FindTypeCode(typeId));
                    if (dt != null && dt.Rows != null && dt.Rows.Count >= 1)
                    {
                        return Common.CheckNumDecimal(dt.Rows[0]["sortOrder"]);
                    }
                }
                else
                {
                    DataTable dt = Cache.LoadQuery("SELECT [recordId], [sortOrder] FROM [SkCatalogueMenuAssociations] WHERE [menuId] = " + Common.IntToSql(menuId) + " ORDER BY [sortOrder], [recordId]", "catalogue/" + Catalogue.FindTypeCode(typeId));
                    if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (Common.CheckNum(dt.Rows[i]["recordId"]) == referenceRecordId)
                            {
                                decimal sortOrder = (decimal)0.0;
                                decimal swapSortOrder = (decimal)0.0;
                                if (offset < 0)
                                {
                                    if (i + offset >= 0)
                                    {
                                        sortOrder = Common.CheckNumDecimal(dt.Rows[i + offset]["sortOrder"]);
                                        swapSortOrder = Common.CheckNumDecimal(dt.Rows[i + offset + 1]["sortOrder"]);
                                        return (sortOrder + swapSortOrder) / 2;
                                    }
                                    else
                                    {
                                        return Common.CheckNumDecimal(dt.Rows[0]["sortOrder"]) - 0.9m;
                                    }
                                }
                                else if (offset > 0)
                                {
                                    if (i + offset < dt.Rows.Count)
                                    {
                                        sortOrder = Common.CheckNumDecimal(dt.Rows[i + offset]["sortOrder"]);
                                        swapSortOrder = Common.CheckNumDecimal(dt.Rows[i + offset - 1]["sortOrder"]);
                                        return (sortOrder + swapSortOrder) / 2;
                                    }
                                    else
                                    {
                                        return Common.CheckNumDecimal(dt.Rows[dt.Rows.Count - 1]["sortOrder"]) + 0.9m;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                // Returned when the reference record is not linked to this menu or the position
                // text is unknown.
                return 9999.9m;
            }
        }

        public enum MenuControlType
        {
            None = 0,
            Tree = 1,
            List = 2,
            TreeFree = 3,
            Custom = 4
        }

        public enum OrderRankType
        {
            None,
            Ranked2,
            Ranked3,
            Ranked5
        }

        /// <summary>
        /// Holds the rank range and default rank for a ranking scheme. The values are filled by the
        /// Type setter, so the constructor goes through the property rather than the field.
        /// </summary>
        public class OrderRankingData
        {
            public OrderRankType Type
            {
                get { return type; }
                set
                {
                    type = value;
                    // For example, Ranked5 gives a range of 1 to 5 with default 3. None matches no
                    // case, so on a new instance MinRank, MaxRank and DefaultRank stay 0.
                    switch (Type)
                    {
                        case OrderRankType.Ranked2:
                            minRank = 1;
                            maxRank = 2;
                            defaultRank = 2;
                            break;
                        case OrderRankType.Ranked3:
                            minRank = 1;
                            maxRank = 3;
                            defaultRank = 2;
                            break;
                        case OrderRankType.Ranked5:
                            minRank = 1;
                            maxRank = 5;
                            defaultRank = 3;
                            break;
                    }
                }
            }
            public int MinRank { get { return minRank; } }
            public int MaxRank { get { return maxRank; } }
            public int DefaultRank { get { return defaultRank; } }

            private OrderRankType type = OrderRankType.None;
            private int minRank = 0;
            private int maxRank = 0;
            private int defaultRank = 0;

            public OrderRankingData(OrderRankType type)
            {
                Type = type;
            }
        }

        public enum SearchFieldType
        {
            StringLong,
            StringShort,
            Integer,
            Decimal,
            Boolean,
            DateTime,
            Unique,
            Unknown
        }

        /// <summary>
        /// Each member name is also a physical column name in the search data tables, because
        /// SaveSearchData writes "[" + name + "]" directly into SQL. The members are strLong1-5,
        /// strShort1-20, int1-50, bit1-50, dec1-50, dt1-20 and guid1-5, plus two extras. Of these,
        /// none marks an unmapped field, and recordTitle routes a value to the record name; neither
        /// is ever written as a column.
        /// </summary>
        public enum SearchFieldColumn
        {
            strLong1,
            strLong2,
            strLong3,
            strLong4,
            strLong5,
            strShort1,
            strShort2,
            strShort3,
            strShort4,
            strShort5,
            strShort6,
            strShort7,
            strShort8,
            strShort9,
            strShort10,
            strShort11,
            strShort12,
            strShort13,
            strShort14,
            strShort15,
            strShort16,
            strShort17,
            strShort18,
            strShort19,
            strShort20,
            int1,
            int2,
            int3,
            int4,
            int5,
            int6,
            int7,
            int8,
            int9,
            int10,
            int11,
            int12,
            int13,
            int14,
            int15,
            int16,
            int17,
            int18,
            int19,
            int20,
            int21,
            int22,
            int23,
            int24,
            int25,
            int26,
            int27,
            int28,
            int29,
            int30,
            int31,
            int32,
            int33,
            int34,
            int35,
            int36,
            int37,
            int38,
            int39,
            int40,
            int41,
            int42,
            int43,
            int44,
            int45,
            int46,
            int47,
            int48,
            int49,
            int50,
            bit1,
            bit2,
            bit3,
            bit4,
            bit5,
            bit6,
            bit7,
            bit8,
            bit9,
            bit10,
            bit11,
            bit12,
            bit13,
            bit14,
            bit15,
            bit16,
            bit17,
            bit18,
            bit19,
            bit20,
            bit21,
            bit22,
            bit23,
            bit24,
            bit25,
            bit26,
            bit27,
            bit28,
            bit29,
            bit30,
            bit31,
            bit32,
            bit33,
            bit34,
            bit35,
            bit36,
            bit37,
            bit38,
            bit39,
            bit40,
            bit41,
            bit42,
            bit43,
            bit44,
            bit45,
            bit46,
            bit47,
            bit48,
            bit49,
            bit50,
            dec1,
            dec2,
            dec3,
            dec4,
            dec5,
            dec6,
            dec7,
            dec8,
            dec9,
            dec10,
            dec11,
            dec12,
            dec13,
            dec14,
            dec15,
            dec16,
            dec17,
            dec18,
            dec19,
            dec20,
            dec21,
            dec22,
            dec23,
            dec24,
            dec25,
            dec26,
            dec27,
            dec28,
            dec29,
            dec30,
            dec31,
            dec32,
            dec33,
            dec34,
            dec35,
            dec36,
            dec37,
            dec38,
            dec39,
            dec40,
            dec41,
            dec42,
            dec43,
            dec44,
            dec45,
            dec46,
            dec47,
            dec48,
            dec49,
            dec50,
            dt1,
            dt2,
            dt3,
            dt4,
            dt5,
            dt6,
            dt7,
            dt8,
            dt9,
            dt10,
            dt11,
            dt12,
            dt13,
            dt14,
            dt15,
            dt16,
            dt17,
            dt18,
            dt19,
            dt20,
            guid1,
            guid2,
            guid3,
            guid4,
            guid5,
            none,
            recordTitle
        }

        /// <summary>
        /// Maps one value in the content XML, found by XmlPath, onto one search column. Type is set
        /// only by the constructors below, from the column; the parameterless constructor leaves it
        /// Unknown.
        /// </summary>
        public class SearchFieldDefinition
        {
            public int Id
            {
                get { return id; }
            }
            public SearchFieldType Type
            {
                get { return type; }
            }
            public string Code
            {
                get { return code; }
                set
                {
                    code = Common.CheckStr(value);
                }
            }
            public SearchFieldColumn Column
            {
                get { return column; }
                set
                {
                    column = value;
                }
            }
            public string XmlPath
            {
                get { return xmlPath; }
                set
                {
                    xmlPath = Common.CheckStr(value);
                }
            }
            public bool IsLanguageSpecific
            {
                get { return isLanguageSpecific; }
                set { isLanguageSpecific = value; }
            }

            private int id = 0;
            private SearchFieldType type = SearchFieldType.Unknown;
            private string code = "";
            private SearchFieldColumn column = SearchFieldColumn.none;
            private string xmlPath = "";
            private bool isLanguageSpecific = false;

            public SearchFieldDefinition() { }
            /// <summary>
            /// Uses the column name as the code, so SearchFieldDefinition(SearchFieldColumn.int3,
            /// "price") gets code "int3" and type Integer.
            /// </summary>
            public SearchFieldDefinition(SearchFieldColumn column, string xmlPath)
            {
                type = FindSearchFieldType(column);
                Code = column.ToString();
                Column = column;
                XmlPath = xmlPath;
            }
            public SearchFieldDefinition(string code, SearchFieldColumn column, string xmlPath)
            {
                type = FindSearchFieldType(column);
                Code = code;
                Column = column;
                XmlPath = xmlPath;
            }
            /// <summary>
            /// Expects a row with id, code, searchColumn, xmlPath and isLanguageSpecific columns. A
            /// searchColumn text that names no member becomes none, and its type becomes Unknown.
            /// </summary>
            public SearchFieldDefinition(DataRow dataRow)
            {
                id = Common.CheckNum(dataRow["id"]);
                Code = Common.CheckStr(dataRow["code"]);
                Column = Common.StringToEnum<SearchFieldColumn>(Common.CheckStr(dataRow["searchColumn"]), SearchFieldColumn.none);
                type = FindSearchFieldType(Column);
                XmlPath = Common.CheckStr(dataRow["xmlPath"]);
                IsLanguageSpecific = Common.SqlToBit(dataRow["isLanguageSpecific"]);
            }

            /// <summary>
            /// Compares every property except Id, so a definition loaded from the database matches
            /// an equivalent one built in code.
            /// </summary>
            public bool Compare(SearchFieldDefinition fieldDefinition)
            {
                if (Type != fieldDefinition.Type) return false;
                if (Code != fieldDefinition.Code) return false;
                if (Column != fieldDefinition.Column) return false;
                if (XmlPath != fieldDefinition.XmlPath) return false;
                if (IsLanguageSpecific != fieldDefinition.IsLanguageSpecific) return false;
                return true;
            }
        }

        /// <summary>
        /// Projects a catalogue's XML into its associated tables for search
        /// </summary>
        /// <param name="recordId">Catalog record ID</param>
        /// <param name="contentXml">XML of any single-language content associated with the base record</param>
        /// <returns></returns>
        public static void SaveSearchData(int typeId, int recordId, string contentXml)
        {
            //default params
            Sql sql = new Sql();

            //call overload with defaults
            SaveSearchData(sql, typeId, recordId, contentXml);
        }

        /// <summary>
        /// Projects a catalogue's XML into its associated tables for search
        /// </summary>
        /// <param name="sql">Sql Connection</param>
        /// <param name="recordId">Catalog record ID</param>
        /// <param name="contentXml">XML of any single-language content associated with the base record</param>
        /// <returns></returns>
        public static void SaveSearchData(Sql sql, int typeId, int recordId, string contentXml)
        {
            //default params
            SaveSearchData(sql, typeId, recordId, 0, contentXml);
        }

        /// <summary>
        /// The overloads above default to a new Sql connection and languageId 0, meaning the
        /// language-independent part. Field values are read from the XML, converted to SQL
        /// literals, and written as one row in either SkCatalogueRecordSearchData or
        /// SkCatalogueRecordLanguageSearchData. The write is skipped when the stored hash already
        /// matches.
        /// </summary>
        public static void SaveSearchData(Sql sql, int typeId, int recordId, int languageId, string contentXml)
        {
            // A positive languageId selects the language-specific fields and tables; zero or
            // negative selects the language-independent ones.
            bool useLangMode = (languageId > 0 ? true : false);

            // Loads all field definitions for the type over the given connection. The language
            // filter is applied in the loop below instead of in the query.
            DataTable dt = sql.LoadQuery("SELECT [id], [code], [type], [searchColumn], [xmlPath], [isLanguageSpecific] FROM [SkCatalogueFieldData] WHERE [typeId] = " + Common.IntToSql(typeId));

            Hashtable searchColumns = new Hashtable();
            // Every column starts as NULL, so the full set is written on each save. A column no
            // longer filled by any field is cleared rather than keeping its old value.
            foreach (SearchFieldColumn column in Enum.GetValues(typeof(SearchFieldColumn)))
            {
                searchColumns.Add(column.ToString(), "NULL");
            }

            bool updateTitle = false;
            string title = "";
            // The whole content XML is parsed once, and each field reads its own path from it.
            XmlF x = new XmlF(contentXml);
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // For example, with languageId 3 only rows marked isLanguageSpecific are used,
                    // and with languageId 0 only the others are.
                    if (Common.VerifyTrue(dt.Rows[i]["isLanguageSpecific"]) == useLangMode)
                    {
                        string sqlValue = "";
                        SearchFieldDefinition def = new SearchFieldDefinition(dt.Rows[i]);
                        string xmlValue = Common.CheckStr(x.GetTagValue(def.XmlPath)).Trim();
                        // A recordTitle field renames the record instead of filling a column. An
                        // empty title leaves the name unchanged.
                        if (def.Column == SearchFieldColumn.recordTitle)
                        {
                            xmlValue = xmlValue.Trim();
                            if (xmlValue != "")
                            {
                                updateTitle = true;
                                title = xmlValue;
                            }
                        }
                        else
                        {
                            // Text that does not convert yields "", which leaves the column at
                            // NULL rather than storing a bad literal.
                            sqlValue = SearchFieldValueToSql(def.Type, xmlValue);
                            if (sqlValue != "")
                            {
                                // If two fields point at the same column, the later row from the
                                // query overwrites the earlier value.
                                searchColumns[def.Column.ToString()] = sqlValue;
                            }
                        }
                    }
                }
            }

            string hash = "";
            string coalesceStr = "";
            foreach (DictionaryEntry item in searchColumns)
            {
                // The hash covers every key, including none and recordTitle, which are always
                // NULL. An example fragment is "[int1](5)[strShort1](N'abc')". Any change to a
                // converted value therefore changes the hash.
                coalesceStr += "[" + Common.CheckStr(item.Key) + "](" + Common.CheckStr(item.Value) + ")";
            }
            hash = Common.Md5Hash(coalesceStr);

            // Renaming happens before the search row is written, and any error from the rename is
            // discarded.
            if (updateTitle)
            {
                string error = "";
                RenameRecord(sql, recordId, languageId, title, ref error);
            }

            // Picks the search data table and key for the language mode: recordId alone, or
            // recordId plus languageId.
            DataTable dt2 = sql.LoadQuery((languageId > 0 ? "SELECT [id], [hash] FROM [SkCatalogueRecordLanguageSearchData] WHERE [recordId] = " + Common.IntToSql(recordId) + " AND [languageId] = " + Common.IntToSql(languageId) : "SELECT [id], [hash] FROM [SkCatalogueRecordSearchData] WHERE [recordId] = " + Common.IntToSql(recordId)));
            if (dt2 != null && dt2.Rows != null && dt2.Rows.Count > 0)
            {
                //hash exists
                StringBuilder str = new StringBuilder();
                foreach (DictionaryEntry item in searchColumns)
                {
                    string v = Common.CheckStr(item.Value);
                    string k = Common.CheckStr(item.Key);
                    // The two pseudo columns have no physical column and are left out of both the
                    // UPDATE and the INSERT.
                    if (k != "none" && k != "recordTitle")
                    {
                        if (v.Trim() == "") v = "NULL";
                        str.Append(", [" + k + "] = " + v);
                    }
                }
                // Each part starts with ", ", so the string slots directly after the "[hash] =
                // '...'" assignment in the SET list.
                string updateStr = str.ToString().Trim();

                if (updateStr != "")
                {
                    //no match, update data
                    if (hash != Common.CheckStr(dt2.Rows[0]["hash"]))
                    {
                        string qry = (languageId <= 0 ? "UPDATE [SkCatalogueRecordSearchData] SET [hash] = '" + Common.StringToSql(hash) + "' " + updateStr + " WHERE [recordId] = " + Common.IntToSql(recordId) : "UPDATE [SkCatalogueRecordLanguageSearchData] SET [hash] = '" + Common.StringToSql(hash) + "' " + updateStr + " WHERE [recordId] = " + Common.IntToSql(recordId) + " AND [languageId] = " + Common.IntToSql(languageId));
                        // Switches the session setting on before the write; every insert and
                        // update of search rows in this file is preceded by the same statement.
                        sql.ExecuteQuery("SET ARITHABORT ON", false, false);
                        sql.ExecuteQuery(qry);
                    }
                }
            }
            else
            {
                //hash doesn't exist, so insert
                StringBuilder cols = new StringBuilder();
                StringBuilder vals = new StringBuilder();
                foreach (DictionaryEntry item in searchColumns)
                {
                    string v = Common.CheckStr(item.Value);
                    string k = Common.CheckStr(item.Key);
                    if (k != "none" && k != "recordTitle")
                    {
                        if (v.Trim() == "") v = "NULL";
                        cols.Append(", [" + k + "]");
                        vals.Append(",  " + v);
                    }
                }
                string addCols = cols.ToString();
                string addVals = vals.ToString();

                // A new row stores the key, the hash and every real column. The hash lets the next
                // save detect that nothing changed.
                string qry = (languageId <= 0 ? "INSERT INTO [SkCatalogueRecordSearchData] ([recordId], [hash]" + addCols + ") VALUES (" + Common.IntToSql(recordId) + ", '" + Common.StringToSql(hash) + "'" + addVals + ")" : "INSERT INTO [SkCatalogueRecordLanguageSearchData] ([recordId], [languageId], [hash]" + addCols + ") VALUES (" + Common.IntToSql(recordId) + ", " + Common.IntToSql(languageId) + ", '" + Common.StringToSql(hash) + "'" + addVals + ")");
                sql.ExecuteQuery("SET ARITHABORT ON", false, false);
                sql.ExecuteQuery(qry);
            }

            // One-to-many projections are refreshed on every call, even when the main row was
            // unchanged.
            SaveOneToManyProjectionGroup(sql, recordId, typeId, languageId, contentXml);
        }

        /// <summary>
        /// Returns a ready SQL literal, "NULL", or "" when the text cannot be converted.
        /// SaveSearchData treats "" as leaving the column NULL. Booleans that read as neither true
        /// nor false, unparseable dates, invalid GUIDs and the Unknown type all give "".
        /// </summary>
        private static string SearchFieldValueToSql(SearchFieldType type, string value)
        {
            switch (type)
            {
                case SearchFieldType.Boolean:
                    if (Common.VerifyTrue(value)) return "1";
                    else if (Common.VerifyFalse(value)) return "0";
                    break;
                case SearchFieldType.DateTime:
                    // DateTime.MinValue is the fallback for unparseable text, so only a date later
                    // than it is written.
                    DateTime d = Common.CheckDateTime(value, DateTime.MinValue);
                    if (d > DateTime.MinValue) return Common.DateToSql(d).ToString();
                    break;
                case SearchFieldType.Decimal:
                    // Parsed twice with different second arguments, as in the integer case below;
                    // only when both reads agree is the value written, otherwise NULL.
                    decimal v1 = Common.CheckNumDecimal(value, 1);
                    decimal v2 = Common.CheckNumDecimal(value, 2);
                    return (v1 == v2 ? Common.DecimalToSql(v1) : "NULL");
                case SearchFieldType.Integer:
                    // Read twice like a decimal: text that is no whole number is stored as NULL.
                    return (Common.CheckNum(value, 1) == Common.CheckNum(value, 2) ? Common.IntToSql(Common.CheckNum(value)) : "NULL");
                case SearchFieldType.StringLong:
                    // Non-empty text becomes an N'' literal; the long column passes 4000 to
                    // StringToSql, and the short one below passes 250.
                    return (value != "" ? "N'" + Common.StringToSql(value, 4000) + "'" : "NULL");
                case SearchFieldType.StringShort:
                    return (value != "" ? "N'" + Common.StringToSql(value, 250) + "'" : "NULL");
                case SearchFieldType.Unique:
                    // The text is written only when SqlVerifyUniqueIdentifier accepts it;
                    // otherwise "" leaves the column NULL.
                    if (Common.SqlVerifyUniqueIdentifier(value)) return "'" + Common.StringToSql(value) + "'";
                    break;
            }
            return "";
        }

        /// <summary>
        /// Rebuilds the rows in SkCatalogueOneToManyProjectionSearchData for each active projection
        /// group of the type in the current language mode. Existing rows are matched by hash and
        /// kept, changed rows are overwritten in place, missing rows are inserted and surplus rows
        /// are deleted. Row ids are reused rather than all rows being replaced.
        /// </summary>
        private static void SaveOneToManyProjectionGroup(Sql sql, int recordId, int typeId, int languageId, string contentXml)
        {
            // Only groups whose language flag matches the mode are processed, the same split as in
            // SaveSearchData.
            DataTable dt = sql.LoadQuery("SELECT [id], [code], [xmlPath] FROM [SkCatalogueOneToManyProjectionGroups] WHERE [typeId] = " + Common.IntToSql(typeId) + " AND [isLanguageSpecific] = " + Common.BitToSql(languageId > 0) + " AND [active] = 1");
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                Xml x = new Xml(contentXml);

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int id = Common.CheckNum(dt.Rows[i]["id"]);
                    //get existing identifier intersection table values
                    Dictionary<int, string> intersections = new Dictionary<int, string>();
                    // Language-independent rows are found with [languageId] IS NULL. So rows this
                    // method inserts with languageId 0 are found again only if
                    // IntToSql(languageId, 0) writes NULL for zero.
                    DataTable dt2 = sql.LoadQuery("SELECT [id], [hash] FROM [SkCatalogueOneToManyProjectionSearchData] WHERE [recordId] = " + Common.IntToSql(recordId) + " AND [groupId] = " + Common.IntToSql(id) + " AND [languageId] " + (languageId > 0 ? " = " + Common.IntToSql(languageId) : " IS NULL"));
                    if (dt2 != null && dt2.Rows != null && dt2.Rows.Count > 0)
                    {
                        for (int j = 0; j < dt2.Rows.Count; j++)
                        {
                            // Keyed by row id, with the hash as value, so several existing rows
                            // with the same hash can each be matched once.
                            intersections.Add(Common.CheckNum(dt2.Rows[j]["id"]), Common.CheckStr(dt2.Rows[j]["hash"]));
                        }
                    }

                    //get existing many projections
                    List<OneToManyProjection_RowToSave> toSave = new List<OneToManyProjection_RowToSave>();
                    // The CAST supplies the isLanguageSpecific column that the
                    // SearchFieldDefinition(DataRow) constructor reads, taking it from the current
                    // mode rather than from the field table.
                    DataTable dt3 = sql.LoadQuery("SELECT [id], [code], [type], [searchColumn], [xmlPath], CAST(" + Common.BitToSql(languageId > 0) + " AS bit) AS [isLanguageSpecific] FROM [SkCatalogueOneToManyProjectionFieldData] WHERE [groupId] = " + Common.IntToSql(id));
                    string xmlPath = Common.CheckStr(dt.Rows[i]["xmlPath"]);
                    List<XmlRecord> recs = null;
                    // A path with a slash is split at the last slash. For example, "items/item"
                    // reads the value at "items" and then collects its "item" children. A path
                    // without a slash is collected from the document directly.
                    if (xmlPath.Contains("/"))
                    {
                        string parentXmlPath = xmlPath.Substring(0, xmlPath.LastIndexOf("/"));
                        string childXmlPath = xmlPath.Substring(xmlPath.LastIndexOf("/") + 1);
                        recs = x.GetTagValues(x.GetTagValue(parentXmlPath), childXmlPath);
                    }
                    else
                    {
                        recs = x.GetTagValues(xmlPath);
                    }
                    // With no matching XML records, toSave stays empty, so every existing row for
                    // this group is deleted below.
                    if (recs != null && recs.Count > 0)
                    {
                        //save projection rows
                        for (int j = 0; j < recs.Count; j++)
                        {
                            Dictionary<string, string> searchColumns = new Dictionary<string, string>();
                            // Each projected row starts from all-NULL columns, just like the main
                            // search row.
                            foreach (SearchFieldColumn column in Enum.GetValues(typeof(SearchFieldColumn)))
                            {
                                searchColumns.Add(column.ToString(), "NULL");
                            }

                            if (dt3 != null && dt3.Rows != null && dt3.Rows.Count > 0)
                            {
                                for (int k = 0; k < dt3.Rows.Count; k++)
                                {
                                    string sqlValue = "";
                                    SearchFieldDefinition def = new SearchFieldDefinition(dt3.Rows[k]);
                                    string xmlValue = "";
                                    // A field with an empty XmlPath takes the repeated element's
                                    // own content, which suits lists of plain values.
                                    if (def.XmlPath == "") xmlValue = Common.CheckStr(recs[j].Content).Trim();
                                    else xmlValue = Common.CheckStr(x.GetTagValue(recs[j].Content, def.XmlPath)).Trim();
                                    sqlValue = SearchFieldValueToSql(def.Type, xmlValue);
                                    if (sqlValue != "")
                                    {
                                        searchColumns[def.Column.ToString()] = sqlValue;
                                    }
                                }
                            }

                            string hash = "";
                            string coalesceStr = "";
                            foreach (KeyValuePair<string, string> item in searchColumns)
                            {
                                coalesceStr += "[" + Common.CheckStr(item.Key) + "](" + Common.CheckStr(item.Value) + ")";
                            }
                            // The hash is built the same way as in SaveSearchData, so identical
                            // column values always give identical hashes.
                            hash = Common.Md5Hash(coalesceStr);

                            toSave.Add(new OneToManyProjection_RowToSave(hash, searchColumns));
                        }
                    }

                    //see which hashes are the same as existing, remove IDs from intersections
                    for (int j = 0; j < toSave.Count; j++)
                    {
                        // Worked example: existing rows {10: A, 11: B} and new rows [A, C, D]. A
                        // matches row 10 and is marked saved. C then overwrites row 11. D is
                        // inserted as a new row, and nothing is left to delete.
                        string hash = toSave[j].Hash;
                        if (intersections.ContainsValue(hash))
                        {
                            foreach (KeyValuePair<int, string> item in intersections)
                            {
                                if (item.Value == hash)
                                {
                                    toSave[j].IsSaved = true;
                                    // The break is needed because removing from the dictionary
                                    // would invalidate the foreach enumerator on its next step.
                                    // Breaking also makes one new row claim only one existing row.
                                    intersections.Remove(item.Key);
                                    break;
                                }
                            }
                        }
                    }

                    //collect the remaining intersections id value list
                    List<int> intersectionIds = new List<int>();
                    // Whatever remains here are existing rows that no new row matched by hash.
                    // They are reused for changed rows first, and any still left over are deleted.
                    foreach (KeyValuePair<int, string> item in intersections)
                    {
                        intersectionIds.Add(item.Key);
                    }

                    //save remaining toSave
                    for (int j = 0; j < toSave.Count; j++)
                    {
                        if (!toSave[j].IsSaved)
                        {
                            // Reuses the first leftover id instead of deleting it and inserting a
                            // new row, then drops that id from the list so it is not reused.
                            if (intersectionIds.Count > 0)
                            {
                                //update the first intersection id
                                int updateId = intersectionIds[0];

                                StringBuilder str = new StringBuilder();
                                foreach (KeyValuePair<string, string> item in toSave[j].SearchColumns)
                                {
                                    string v = Common.CheckStr(item.Value);
                                    string k = Common.CheckStr(item.Key);
                                    if (k != "none" && k != "recordTitle")
                                    {
                                        if (v.Trim() == "") v = "NULL";
                                        str.Append(", [" + k + "] = " + v);
                                    }
                                }
                                string updateStr = str.ToString().Trim();
                                if (updateStr != "")
                                {
                                    // Overwrites both the hash and all columns of the reused row,
                                    // so it fully takes on the new row's identity.
                                    string qry = "UPDATE [SkCatalogueOneToManyProjectionSearchData] SET [hash] = '" + Common.StringToSql(toSave[j].Hash) + "' " + updateStr + " WHERE [id] = " + Common.IntToSql(updateId);
                                    sql.ExecuteQuery("SET ARITHABORT ON", false, false);
                                    sql.ExecuteQuery(qry);
                                }

                                //remove from intersection list
                                intersectionIds.Remove(updateId);
                            }
                            else
                            {
                                //no more intersections to update, insert a new one
                                StringBuilder cols = new StringBuilder();
                                StringBuilder vals = new StringBuilder();
                                foreach (KeyValuePair<string, string> item in toSave[j].SearchColumns)
                                {
                                    string v = Common.CheckStr(item.Value);
                                    string k = Common.CheckStr(item.Key);
                                    if (k != "none" && k != "recordTitle")
                                    {
                                        if (v.Trim() == "") v = "NULL";
                                        cols.Append(", [" + k + "]");
                                        vals.Append(",  " + v);
                                    }
                                }
                                string addCols = cols.ToString();
                                string addVals = vals.ToString();

                                // The insert runs only once all leftover ids have been reused, and
                                // writes recordId, groupId, languageId and the hash in front of
                                // the columns.
                                string qry = "INSERT INTO [SkCatalogueOneToManyProjectionSearchData] ([recordId], [groupId], [languageId], [hash]" + addCols + ") VALUES (" + Common.IntToSql(recordId) + ", " + Common.IntToSql(id) + ", " + Common.IntToSql(languageId, 0) + ", '" + Common.StringToSql(toSave[j].Hash) + "'" + addVals + ")";
                                sql.ExecuteQuery("SET ARITHABORT ON", false, false);
                                sql.ExecuteQuery(qry);
                            }
                        }
                    }

                    //delete remaining intersections
                    if (intersectionIds != null && intersectionIds.Count > 0)
                    {
                        // Leftover ids are joined into one IN list; for example, [11, 14] gives
                        // "DELETE ... WHERE [id] IN (11, 14)".
                        string delStr = "";
                        for (int j = 0; j < intersectionIds.Count; j++)
                        {
                            delStr += (j > 0 ? ", " : "") + Common.IntToSql(intersectionIds[j]);
                        }
                        if (delStr != "")
                        {
                            sql.ExecuteQuery("DELETE FROM [SkCatalogueOneToManyProjectionSearchData] WHERE [id] IN (" + delStr + ")");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create a new catalogue record
        /// </summary>
        /// <param name="catalogueId">Catalogue ID</param>
        /// <param name="name">Name</param>
        /// <returns></returns>
        public static int NewRecord(int typeId, string name)
        {
            //default params
            string error = "";

            //call overload with defaults
            return NewRecord(typeId, name, "", ref error);
        }

        /// <summary>
        /// Create a new catalogue record
        /// </summary>
        /// <param name="catalogueId">Catalogue ID</param>
        /// <param name="name">Name</param>
        /// <param name="code">Code</param>
        /// <returns></returns>
        public static int NewRecord(int typeId, string name, string code)
        {
            //default params
            string error = "";

            //call overload with defaults
            return NewRecord(typeId, name, code, ref error);
        }

        /// <summary>
        /// Create a new catalogue record
        /// </summary>
        /// <param name="catalogueId">Catalogue ID</param>
        /// <param name="name">Name</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static int NewRecord(int typeId, string name, ref string error)
        {
            //call overload with defaults
            return NewRecord(typeId, name, "", ref error);
        }

        /// <summary>
        /// Create a new catalogue record
        /// </summary>
        /// <param name="catalogueId">Catalogue ID</param>
        /// <param name="name">Name</param>
        /// <param name="code">Code</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static int NewRecord(int typeId, string name, string code, ref string error)
        {
            //default params
            Sql sql = new Sql();

            //call overload with defaults
            return NewRecord(sql, typeId, name, code, ref error);
        }

        /// <summary>
        /// Create a new catalogue record
        /// </summary>
        /// <param name="sql">Sql Connection</param>
        /// <param name="uniformId">Uniform ID</param>
        /// <param name="name">Name</param>
        /// <param name="code">Code</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static int NewRecord(Sql sql, int typeId, string name, string code, ref string error)
        {
            // Name and code are trimmed first, so whitespace-only input counts as empty in the
            // checks below.
            error = "";
            name = Common.CheckStr(name).Trim();
            code = Common.CheckStr(code).Trim();
            // An unknown or inactive typeId makes this constructor throw from FindData, rather
            // than setting error.
            CatalogueTypeData type = new CatalogueTypeData(typeId);
            if (type == null)
            {
                error = "Catalogue type does not exist.";
                return 0;
            }
            // Checks run in order and the first failure wins. If the type uses record codes and
            // both values are empty, the error is "Code and name must be specified.". If the type
            // does not use codes, only an empty name is rejected.
            if (name == "" && code == "" && type.UseRecordCode)
            {
                error = "Code and name must be specified.";
                return 0;
            }
            else if (name == "")
            {
                error = "Name must be specified.";
                return 0;
            }
            else if (code == "" && type.UseRecordCode)
            {
                error = "Code must be specified.";
                return 0;
            }
            else
            {
                // Codes must be unique among active records of the type, and this is checked only
                // when the type uses record codes. The check goes through the per-type cache,
                // which this method clears after the insert.
                if (type.UseRecordCode)
                {
                    //check for duplicates
                    DataTable dt = Cache.LoadQuery("SELECT TOP 1 [id] FROM [SkCatalogueRecords] WHERE [typeId] = " + Common.IntToSql(typeId) + " AND [code] = '" + Common.StringToSql(code) + "' AND [active] = 1", "catalogue/" + FindTypeCode(typeId));
                    if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                    {
                        error = "This code is already in use.";
                        return 0;
                    }
                }

                //set return to nothing
                int newId = 0;

                //insert new catalogue
                string qry = "INSERT INTO [SkCatalogueRecords] ([typeId], [code], [name], [dateCreated], [orderRank], [visible], [active]) VALUES (" + Common.IntToSql(typeId) + ", '" + Common.StringToSql(code) + "', N'" + Common.StringToSql(name) + "', GETDATE(), " + Common.IntToSql(type.DefaultOrderRank) + ", " + Common.BitToSql(type.DefaultVisibility) + ", 1)";
                // The new record takes its order rank and visibility from the type's defaults, is
                // marked active, and has dateCreated set by the database.
                sql.ExecuteQuery("SET ARITHABORT ON", false, false);
                sql.ExecuteQuery(qry);
                // LastId is read right after the insert on the same connection, so it refers to
                // the row just created.
                newId = sql.LastId;
                // Clears the per-type category so cached code and record lookups include the new
                // record.
                DropCache(typeId);

                //return id
                return newId;
            }
        }

        /// <summary>
        /// Rename a catalogue record
        /// </summary>
        /// <param name="id">Record ID</param>
        /// <param name="name">Name</param>
        /// <returns></returns>
        public static bool RenameRecord(int id, string name)
        {
            //default params
            string error = "";

            //overload
            return RenameRecord(id, name, ref error);
        }

        /// <summary>
        /// Rename a catalogue record
        /// </summary>
        /// <param name="id">Record ID</param>
        /// <param name="name">Name</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static bool RenameRecord(int id, string name, ref string error)
        {
            //default params
            Sql sql = new Sql();

            //call overload with defaults
            return RenameRecord(sql, id, name, ref error);
        }

        /// <summary>
        /// Rename a catalogue record
        /// </summary>
        /// <param name="sql">Sql Connection</param>
        /// <param name="id">Record ID</param>
        /// <param name="name">Name</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static bool RenameRecord(Sql sql, int id, string name, ref string error)
        {
            //verify record
            bool verify = false;
            // Existence is checked over the given connection, whatever the record's active flag.
            DataTable dt = sql.LoadQuery("SELECT [id] FROM [SkCatalogueRecords] WHERE [id] = " + Common.IntToSql(id));
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                verify = true;
            }
            if (!verify)
            {
                error = "Record does not exist.";
                return false;
            }

            // Only an exactly empty name is rejected here. This overload does not trim, so
            // whitespace passes, and it does not drop any cache after the update.
            if (name == "")
            {
                error = "Name must be specified.";
                return false;
            }

            sql.ExecuteQuery("SET ARITHABORT ON", false, false);
            sql.ExecuteQuery("UPDATE [SkCatalogueRecords] SET [name] = N'" + Common.StringToSql(name) + "' WHERE [id] = " + Common.IntToSql(id));
            return true;
        }

        /// <summary>
        /// Rename a catalogue record
        /// </summary>
        /// <param name="sql">Sql Connection</param>
        /// <param name="id">Record ID</param>
        /// <param name="code">New code</param>
        /// <param name="name">New title</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static bool RenameRecord(Sql sql, int id, string code, string name, ref string error)
        {
            //verify record
            bool needCode = false;
            int typeId = 0;
            bool verify = false;
            DataTable dt = sql.LoadQuery("SELECT [id] FROM [SkCatalogueRecords] WHERE [id] = " + Common.IntToSql(id));
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                verify = true;
            }
            if (!verify)
            {
                error = "Record does not exist.";
                return false;
            }
            // Loads the record's type and whether it uses codes; an inactive type fails with
            // "Catalogue type does not exist.".
            dt = Cache.LoadQuery("SELECT t.[id], t.[useRecordCode] FROM [SkCatalogueTypes] t JOIN [SkCatalogueRecords] r ON r.[typeId] = t.[id] AND r.[id] = " + id + " WHERE t.[active] = 1", "catalogue");
            if (dt != null && dt.Rows != null && dt.Rows.Count >= 1)
            {
                typeId = Common.CheckNum(dt.Rows[0]["id"]);
                needCode = Common.VerifyTrue(dt.Rows[0]["useRecordCode"]);
            }
            else
            {
                error = "Catalogue type does not exist.";
                return false;
            }

            // Same validation order and messages as NewRecord, but without trimming.
            if (name == "" && code == "" && needCode)
            {
                error = "Code and name must be specified.";
                return false;
            }
            else if (name == "")
            {
                error = "Name must be specified.";
                return false;
            }
            else if (code == "" && needCode)
            {
                error = "Code must be specified.";
                return false;
            }

            // The duplicate check excludes the record itself, so saving a record with its
            // unchanged code succeeds.
            if (needCode)
            {
                //check for duplicates
                dt = Cache.LoadQuery("SELECT TOP 1 [id] FROM [SkCatalogueRecords] WHERE [typeId] = " + Common.IntToSql(typeId) + " AND [code] = '" + Common.StringToSql(code) + "' AND [active] = 1 AND [id] != " + Common.IntToSql(id), "catalogue/" + FindTypeCode(typeId));
                if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                {
                    error = "This code is already in use.";
                    return false;
                }
            }

            sql.ExecuteQuery("SET ARITHABORT ON", false, false);
            // Both code and name are written, even for types that do not use codes.
            sql.ExecuteQuery("UPDATE [SkCatalogueRecords] SET [code] = '" + Common.StringToSql(code) + "', [name] = N'" + Common.StringToSql(name) + "' WHERE [id] = " + Common.IntToSql(id));
            // Code and name changes affect cached lookups such as FindRecordId, so both cache
            // categories for the type are cleared.
            DropCache(typeId);

            return true;
        }

        /// <summary>
        /// Rename a catalogue record
        /// </summary>
        /// <param name="sql">Sql Connection</param>
        /// <param name="id">Record ID</param>
        /// <param name="languageId">Language Id</param>
        /// <param name="name">Name</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static bool RenameRecord(Sql sql, int id, int languageId, string name, ref string error)
        {
            // Language zero or below means the base record, so the name overload that updates
            // SkCatalogueRecords handles it.
            if (languageId <= 0)
            {
                //renaming the language independent version so is like regular rename function
                return RenameRecord(sql, id, name, ref error);
            }

            //verify record
            bool verify = false;
            DataTable dt = sql.LoadQuery("SELECT [id] FROM [SkCatalogueRecords] WHERE [id] = " + Common.IntToSql(id));
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                verify = true;
            }
            if (!verify)
            {
                error = "Record does not exist.";
                return false;
            }

            // In this branch languageId is positive, so this test does not reject an empty name
            // for a language version.
            if (name == "" && languageId <= 0)
            {
                error = "Name must be specified.";
                return false;
            }

            sql.ExecuteQuery("SET ARITHABORT ON", false, false);
            DataTable dt2 = sql.LoadQuery("SELECT [id] FROM [SkCatalogueRecordLanguages] WHERE [recordId] = " + Common.IntToSql(id) + " AND [languageId] = " + Common.IntToSql(languageId));
            // Upsert keyed on recordId and languageId: an existing language row gets a new name,
            // otherwise one is created.
            if (dt2 != null && dt2.Rows != null && dt2.Rows.Count >= 1)
            {
                //update
                string qry = "UPDATE [SkCatalogueRecordLanguages] SET [name] = N'" + Common.StringToSql(name) + "' WHERE [id] = " + Common.IntToSql(Common.CheckNum(dt2.Rows[0]["id"]));
                sql.ExecuteQuery("SET ARITHABORT ON", false, false);
                sql.ExecuteQuery(qry);

            }
            else
            {
                //insert
                string qry = "INSERT INTO [SkCatalogueRecordLanguages] ([recordId], [languageId], [name], [contentId], [source], [searchText], [datePublished], [publishedAuthorId]) VALUES (" + Common.IntToSql(id) + ", " + Common.IntToSql(languageId) + ", N'" + Common.StringToSql(name) + "', NULL, NULL, NULL, GETDATE(), 0)";
                // A row created by renaming has no content yet: contentId, source and searchText
                // are NULL, datePublished is the current time, and publishedAuthorId is 0.
                sql.ExecuteQuery("SET ARITHABORT ON", false, false);
                sql.ExecuteQuery(qry);
            }

            return true;
        }

        /// <summary>
        /// Save catalogue record content version without making it active
        /// </summary>
        /// <param name="id">Record ID</param>
        /// <param name="contentXml">Content XML</param>
        /// <param name="contentText">Content text</param>
        /// <param name="authorId">Author ID</param>
        /// <param name="publish">Publish content (delete other content versions and update record)</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static int SaveRecordContent(int typeId, int recordId, string contentXml, string contentText, int authorId, bool publish)
        {
            //default params
            string error = "";

            //call overload with defaults
            return SaveRecordContent(typeId, recordId, contentXml, contentText, "", authorId, publish, ref error);
        }

        /// <summary>
        /// Save catalogue record content version without making it active
        /// </summary>
        /// <param name="id">Record ID</param>
        /// <param name="contentXml">Content XML</param>
        /// <param name="contentText">Content text</param>
        /// <param name="note">Notes XML</param>
        /// <param name="authorId">Author ID</param>
        /// <param name="publish">Publish content (delete other content versions and update record)</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static int SaveRecordContent(int typeId, int recordId, string contentXml, string contentText, string note, int authorId, bool publish)
        {
            //default params
            string error = "";

            //call overload with defaults
            return SaveRecordContent(typeId, recordId, contentXml, contentText, note, authorId, publish, ref error);
        }

        /// <summary>
        /// Save catalogue record content version without making it active
        /// </summary>
        /// <param name="id">Record ID</param>
        /// <param name="contentXml">Content XML</param>
        /// <param name="contentText">Content text</param>
        /// <param name="authorId">Author ID</param>
        /// <param name="publish">Publish content (delete other content versions and update record)</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static int SaveRecordContent(int typeId, int recordId, string contentXml, string contentText, int authorId, bool publish, ref string error)
        {
            //call overload
            return SaveRecordContent(typeId, recordId, contentXml, contentText, "", authorId, publish, ref error);

        }

        /// <summary>
        /// Save catalogue record content version without making it active
        /// </summary>
        /// <param name="id">Record ID</param>
        /// <param name="contentXml">Content XML</param>
        /// <param name="contentText">Content text</param>
        /// <param name="note">Notes XML</param>
        /// <param name="authorId">Author ID</param>
        /// <param name="publish">Publish content (delete other content versions and update record)</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static int SaveRecordContent(int typeId, int recordId, string contentXml, string contentText, string note, int authorId, bool publish, ref string error)
        {
            //default params
            Sql sql = new Sql();

            //call overload;
            return SaveRecordContent(sql, typeId, recordId, contentXml, contentText, note, authorId, publish, ref error);
        }

        /// <summary>
        /// Save catalogue record content version without making it active
        /// </summary>
        /// <param name="sql">Sql Connection</param>
        /// <param name="uniformId">Uniform ID</param>
        /// <param name="id">Record ID</param>
        /// <param name="contentXml">Content XML</param>
        /// <param name="contentText">Content text</param>
        /// <param name="page">Page object</param>
        /// <param name="authorId">Author ID</param>
        /// <param name="publish">Publish content (delete other content versions and update record)</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static int SaveRecordContent(Sql sql, int typeId, int recordId, string contentXml, string contentText, string note, int authorId, bool publish, ref string error)
        {
            //call overload
            return SaveRecordContent(sql, typeId, recordId, 0, contentXml, contentText, note, authorId, publish, ref error);
        }

        /// <summary>
        /// Save catalogue record content version without making it active
        /// </summary>
        /// <param name="sql">Sql Connection</param>
        /// <param name="uniformId">Uniform ID</param>
        /// <param name="id">Record ID</param>
        /// <param name="languageId">Language ID</param>
        /// <param name="contentXml">Content XML</param>
        /// <param name="contentText">Content text</param>
        /// <param name="page">Page object</param>
        /// <param name="authorId">Author ID</param>
        /// <param name="publish">Publish content (delete other content versions and update record)</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static int SaveRecordContent(Sql sql, int typeId, int recordId, int languageId, string contentXml, string contentText, string note, int authorId, bool publish, ref string error)
        {
            //verify record
            bool verify = false;
            // The record must be active, checked through the per-type cache; an inactive or
            // missing record returns 0 with an error.
            DataTable dt = Cache.LoadQuery("SELECT [id] FROM [SkCatalogueRecords] WHERE [id] = " + Common.IntToSql(recordId) + " AND [active] = 1", "catalogue/" + FindTypeCode(typeId));
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                verify = true;
            }
            if (!verify)
            {
                error = "Record does not exist";
                return 0;
            }

            //verify language
            if (languageId < 0) languageId = 0;
            // Negative language ids were already clamped to 0 above. Only a positive id is
            // checked, through the cached "languages" category.
            if (languageId > 0)
            {
                //verify record
                dt = Cache.LoadQuery("SELECT [id] FROM [SkLanguages] WHERE [id] = " + Common.IntToSql(languageId), "languages");
                if (dt == null || dt.Rows == null || dt.Rows.Count <= 0)
                {
                    error = "Language does not exist";
                    return 0;
                }
            }

            //insert revision
            int newId = 0;
            // Every save adds a new revision row; earlier revisions are not touched. The note is
            // passed to StringToSql with 1024, while the XML and text are passed without a length.
            string qry = "INSERT INTO [SkCatalogueRecordContents] ([recordId], [languageId], [source], [searchText], [authorId], [date], [notes]) VALUES (" + Common.IntToSql(recordId) + ", " + Common.IntToSql(languageId, 0) + ", N'" + Common.StringToSql(contentXml) + "', N'" + Common.StringToSql(contentText) + "', " + Common.IntToSql(authorId) + ", GETDATE(), N'" + Common.StringToSql(note, 1024) + "')";
            sql.ExecuteQuery(qry);
            // The new revision id is what the caller gets back, and it is also the id handed to
            // PublishRecordContent.
            newId = sql.LastId;

            //publish
            if (newId > 0 && publish)
            {
                // A publish failure only sets error; the method still returns the new revision id.
                PublishRecordContent(sql, recordId, newId, languageId, authorId, ref error);
            }

            //return
            return newId;
        }

        /// <summary>
        /// Trigger a catalogues projections to be rebuilt
        /// </summary>
        /// <param name="sql">Sql connection</param>
        /// <param name="typeId">Catalogue record ID</param>
        public static void RebuildCatalogueProjections(Sql sql, int recordId)
        {
            // Language 0 marks the base record rather than a language row.
            RebuildCatalogueProjections(sql, recordId, 0);
        }

        /// <summary>
        /// Trigger a catalogues projections to be rebuilt
        /// </summary>
        /// <param name="sql">Sql connection</param>
        /// <param name="typeId">Catalogue record ID</param>
        /// <param name="languageId">Language ID</param>
        public static void RebuildCatalogueProjections(Sql sql, int recordId, int languageId)
        {
            string qry;
            // Only clears the [isProjected] flag on the record or its language row; the projection
            // rebuild itself is not done here.
            if (languageId > 0)
            {
                qry = "UPDATE [SkCatalogueRecordLanguages] SET [isProjected] = 0 WHERE [recordId] = " + Common.IntToSql(recordId) + " AND [languageId] = " + Common.IntToSql(languageId);
                sql.ExecuteQuery(qry);
            }
            else
            {
                qry = "UPDATE [SkCatalogueRecords] SET [isProjected] = 0 WHERE [id] = " + Common.IntToSql(recordId);
                sql.ExecuteQuery(qry);
            }
        }

        /// <summary>
        /// Publish content
        /// </summary>
        /// <param name="recordId">Record ID</param>
        /// <param name="contentId">Content version ID</param>
        /// <param name="userId">User ID (for workgroup checking)</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static bool PublishRecordContent(int recordId, int contentId, int userId)
        {
            //default params
            string error = "";

            //call overload with defaults
            return PublishRecordContent(recordId, contentId, userId, ref error);
        }

        /// <summary>
        /// Publish content
        /// </summary>
        /// <param name="recordId">Record ID</param>
        /// <param name="contentId">Content version ID</param>
        /// <param name="userId">User ID (for workgroup checking)</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static bool PublishRecordContent(int recordId, int contentId, int userId, ref string error)
        {
            //default params
            Sql sql = new Sql();

            //call overload with defaults
            return PublishRecordContent(sql, recordId, contentId, userId, ref error);
        }

        /// <summary>
        /// Publish content
        /// </summary>
        /// <param name="sql">Sql Connection</param>
        /// <param name="recordId">Record ID</param>
        /// <param name="contentId">Content version ID</param>
        /// <param name="userId">User ID (for workgroup checking)</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static bool PublishRecordContent(Sql sql, int recordId, int contentId, int userId, ref string error)
        {
            //look up original content
            DataTable dt = sql.LoadQuery("SELECT c.[source], c.[searchText], c.[date] FROM [SkCatalogueRecordContents] c JOIN [SkCatalogueRecords] r ON r.[id] = c.[recordId] WHERE c.[id] = " + Common.IntToSql(contentId) + " AND r.[id] = " + Common.IntToSql(recordId) + " AND r.[active] = 1");
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                string source = Common.CheckStr(dt.Rows[0]["source"]);
                // Copies the revision's source and search text onto the record. dateUpdated takes
                // the revision's own date, while datePublished is set to now.
                string qry = "UPDATE [SkCatalogueRecords] SET [contentId] = " + Common.IntToSql(contentId) + ", [source] = N'" + Common.StringToSql(source) + "', [searchText] = N'" + Common.StringToSql(Common.CheckStr(dt.Rows[0]["searchText"])) + "', [datePublished] = GETDATE(), [dateUpdated] = " + Common.DateToSql(Common.SqlToDateTime(dt.Rows[0]["date"])) + ", [publishedAuthorId] = " + Common.IntToSql(userId) + " WHERE [id] = " + Common.IntToSql(recordId);
                sql.ExecuteQuery("SET ARITHABORT ON", false, false);
                sql.ExecuteQuery(qry);

                // The type is looked up after the update so search data can be rebuilt. The record
                // was already found active by the first query.
                DataTable dt2 = sql.LoadQuery("SELECT t.[id], t.[uniformId] FROM [SkCatalogueRecords] r JOIN [SkCatalogueTypes] t ON t.[id] = r.[typeId] WHERE r.[id] = " + Common.IntToSql(recordId));
                if (dt2 != null && dt2.Rows != null && dt2.Rows.Count > 0)
                {
                    int typeId = Common.CheckNum(dt2.Rows[0]["id"]);
                    int uniformId = Common.CheckNum(dt2.Rows[0]["uniformId"]);
                    // Search columns are rebuilt from the published source first, then the record
                    // is flagged for projection rebuild.
                    SaveSearchData(sql, typeId, recordId, source);
                    RebuildCatalogueProjections(sql, recordId);
                }

                return true;
            }
            else
            {
                // Also returned when the revision belongs to a different record, because the join
                // requires both ids to match.
                error = "Record or content does not exist or are not associated.";
                return false;
            }
        }

        /// <summary>
        /// Publish content
        /// </summary>
        /// <param name="sql">Sql Connection</param>
        /// <param name="languageId">Language ID</param>
        /// <param name="recordId">Record ID</param>
        /// <param name="contentId">Content version ID</param>
        /// <param name="userId">User ID (for workgroup checking)</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static bool PublishRecordContent(Sql sql, int recordId, int contentId, int languageId, int userId, ref string error)
        {
            // Zero or negative language publishes to the base record through the overload above.
            if (languageId <= 0)
            {
                //publishing the language independent version so is like regular publish function
                return PublishRecordContent(sql, recordId, contentId, userId, ref error);
            }

            //look up original content
            DataTable dt = sql.LoadQuery("SELECT c.[source], c.[searchText], c.[date] FROM [SkCatalogueRecordContents] c JOIN [SkCatalogueRecords] r ON r.[id] = c.[recordId] WHERE c.[id] = " + Common.IntToSql(contentId) + " AND r.[id] = " + Common.IntToSql(recordId) + " AND r.[active] = 1");
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                //verify language
                if (languageId > 0)
                {
                    // The language is checked only after the revision is found, so an unknown
                    // revision reports the record error first.
                    DataTable dt2 = Cache.LoadQuery("SELECT [id] FROM [SkLanguages] WHERE [id] = " + Common.IntToSql(languageId), "languages");
                    if (dt2 == null || dt2.Rows == null || dt2.Rows.Count <= 0)
                    {
                        error = "Language does not exist";
                        return false;
                    }
                }

                string source = Common.CheckStr(dt.Rows[0]["source"]);
                string searchText = Common.CheckStr(dt.Rows[0]["searchText"]);
                //check if language version exists
                DataTable dt3 = sql.LoadQuery("SELECT [id] FROM [SkCatalogueRecordLanguages] WHERE [recordId] = " + Common.IntToSql(recordId) + " AND [languageId] = " + Common.IntToSql(languageId));
                // Upsert of the language row for this record and language. Unlike the base
                // publish, dateUpdated is not written here; the record's own dateUpdated is
                // updated below.
                if (dt3 != null && dt3.Rows != null && dt3.Rows.Count >= 1)
                {
                    //update
                    string qry = "UPDATE [SkCatalogueRecordLanguages] SET [contentId] = " + Common.IntToSql(contentId) + ", [source] = N'" + Common.StringToSql(source) + "', [searchText] = N'" + Common.StringToSql(searchText) + "', [datePublished] = GETDATE(), [publishedAuthorId] = " + Common.IntToSql(userId) + " WHERE [id] = " + Common.IntToSql(Common.CheckNum(dt3.Rows[0]["id"]));
                    sql.ExecuteQuery("SET ARITHABORT ON", false, false);
                    sql.ExecuteQuery(qry);
                }
                else
                {
                    //insert
                    string qry = "INSERT INTO [SkCatalogueRecordLanguages] ([recordId], [languageId], [contentId], [source], [searchText], [datePublished], [publishedAuthorId]) VALUES (" + Common.IntToSql(recordId) + ", " + Common.IntToSql(languageId) + ", " + Common.IntToSql(contentId) + ", N'" + Common.StringToSql(source) + "', N'" + Common.StringToSql(searchText) + "', GETDATE(), " + Common.IntToSql(userId) + ")";
                    sql.ExecuteQuery("SET ARITHABORT ON", false, false);
                    sql.ExecuteQuery(qry);
                }

                // The base record's dateUpdated takes the revision date, so the record shows as
                // changed when any language is published.
                string qry3 = "UPDATE [SkCatalogueRecords] SET [dateUpdated] = " + Common.DateToSql(Common.SqlToDateTime(dt.Rows[0]["date"])) + " WHERE [id] = " + Common.IntToSql(recordId);
                sql.ExecuteQuery("SET ARITHABORT ON", false, false);
                sql.ExecuteQuery(qry3);
                DataTable dt4 = sql.LoadQuery("SELECT t.[id], t.[uniformId] FROM [SkCatalogueRecords] r JOIN [SkCatalogueTypes] t ON t.[id] = r.[typeId] WHERE r.[id] = " + Common.IntToSql(recordId));
                if (dt4 != null && dt4.Rows != null && dt4.Rows.Count > 0)
                {
                    int typeId = Common.CheckNum(dt4.Rows[0]["id"]);
                    int uniformId = Common.CheckNum(dt4.Rows[0]["uniformId"]);
                    // Rebuilds the language-specific search row and projections for this language
                    // only.
                    SaveSearchData(sql, typeId, recordId, languageId, source);
                    RebuildCatalogueProjections(sql, recordId, languageId);
                }

                return true;
            }
            else
            {
                error = "Record or content does not exist or are not associated.";
                return false;
            }
        }



        /// <summary>
        /// Unpublish content
        /// </summary>
        /// <param name="id">Content item's ID</param>
        /// <returns></returns>
        public static bool UnpublishRecordContent(int recordId, int userId)
        {
            //default params
            string error = "";

            //call overload with defaults
            return UnpublishRecordContent(recordId, userId, ref error);
        }

        /// <summary>
        /// Unpublish content
        /// </summary>
        /// <param name="id">Content item's ID</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static bool UnpublishRecordContent(int recordId, int userId, ref string error)
        {
            //default params
            Sql sql = new Sql();

            //call overload with defaults
            return UnpublishRecordContent(sql, recordId, userId, ref error);
        }

        /// <summary>
        /// Unpublish content
        /// </summary>
        /// <param name="sql">Sql Connection</param>
        /// <param name="id">Content item's ID</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static bool UnpublishRecordContent(Sql sql, int recordId, int userId, ref string error)
        {
            //call overload with defaults
            return UnpublishRecordContent(sql, recordId, 0, userId, ref error);
        }

        /// <summary>
        /// Unpublish content
        /// </summary>
        /// <param name="sql">Sql Connection</param>
        /// <param name="id">Content item's ID</param>
        /// <param name="languageId">Language ID</param>
        /// <param name="error">Error</param>
        /// <returns></returns>
        public static bool UnpublishRecordContent(Sql sql, int recordId, int languageId, int userId, ref string error)
        {
            //update record tabl
            string qry;
            // Clears the published content but keeps the record and its revisions, so a later
            // PublishRecordContent can bring a revision back.
            if (languageId > 0)
            {
                qry = "UPDATE [SkCatalogueRecordLanguages] SET [contentId] = NULL, [source] = N'', [searchText] = N'', [datePublished] = GETDATE(), [publishedAuthorId] = " + Common.IntToSql(userId) + " WHERE [recordId] = " + Common.IntToSql(recordId) + " AND [languageId] = " + Common.IntToSql(languageId);
                sql.ExecuteQuery("SET ARITHABORT ON", false, false);
                sql.ExecuteQuery(qry, false);

                // Marks the base record as changed when one language is unpublished.
                qry = "UPDATE [SkCatalogueRecords] SET [dateUpdated] = GETDATE() WHERE [id] = " + Common.IntToSql(recordId);
                sql.ExecuteQuery(qry);
            }
            else
            {
                qry = "UPDATE [SkCatalogueRecords] SET [contentId] = NULL, [source] = N'', [searchText] = N'', [datePublished] = GETDATE(), [dateUpdated] = GETDATE(), [publishedAuthorId] = " + Common.IntToSql(userId) + " WHERE [id] = " + Common.IntToSql(recordId);
                sql.ExecuteQuery("SET ARITHABORT ON", false, false);
                sql.ExecuteQuery(qry);
            }

            //remove search data
            if (languageId > 0)
            {
                // Removes this language's search row, projections and one-to-many rows, so the
                // record no longer appears in language searches.
                sql.ExecuteQuery("SET ARITHABORT ON", false, false);
                sql.ExecuteQuery("DELETE FROM [SkCatalogueRecordLanguageSearchData] WHERE [recordId] = " + Common.IntToSql(recordId) + " AND [languageId] = " + Common.IntToSql(languageId), false);
                sql.ExecuteQuery("DELETE FROM [SkCatalogueRecordLanguageProjections] WHERE [recordId] = " + Common.IntToSql(recordId) + " AND [languageId] = " + Common.IntToSql(languageId), false);
                sql.ExecuteQuery("DELETE FROM [SkCatalogueOneToManyProjectionSearchData] WHERE [recordId] = " + Common.IntToSql(recordId) + " AND [languageId] = " + Common.IntToSql(languageId));
            }
            else
            {
                // Removes the base search row and projections, and only the language-independent
                // one-to-many rows, which are matched by [languageId] IS NULL.
                sql.ExecuteQuery("SET ARITHABORT ON", false, false);
                sql.ExecuteQuery("DELETE FROM [SkCatalogueRecordSearchData] WHERE [recordId] = " + Common.IntToSql(recordId), false);
                sql.ExecuteQuery("DELETE FROM [SkCatalogueRecordProjections] WHERE [recordId] = " + Common.IntToSql(recordId), false);
                sql.ExecuteQuery("DELETE FROM [SkCatalogueOneToManyProjectionSearchData] WHERE [recordId] = " + Common.IntToSql(recordId) + " AND [languageId] IS NULL ");
            }

            // Always returns true; error is never set on this path.
            return true;
        }

        /// <summary>
        /// Activates or deactivates a specific catalogue record.
        /// </summary>
        /// <param name="sql">A Sql connection</param>
        /// <param name="recordId">The catalogue record ID</param>
        /// <param name="active">Whether or not whether record should be activated.</param>
        public static void SetRecordActive(Sql sql, int recordId, bool active)
        {
            // Delegates to ChangeRecordVisibility, so the column written is [visible];
            // DeleteRecord is the method that writes [active].
            ChangeRecordVisibility(sql, recordId, active);
        }

        /// <summary>
        /// Change the visibility of a specific catalogue record.
        /// </summary>
        /// <param name="sql">A Sql connection</param>
        /// <param name="recordId">The catalogue record ID</param>
        /// <param name="active">Whether or not whether record should be activated.</param>
        public static void ChangeRecordVisibility(Sql sql, int recordId, bool isVisible)
        {
            sql.ExecuteQuery("SET ARITHABORT ON", false, false);
            sql.ExecuteQuery("UPDATE [SkCatalogueRecords] SET [visible] = " + Common.BitToSql(isVisible) + " WHERE [id] = " + Common.IntToSql(recordId));
            // Only the shared "catalogue" category is dropped, not the per-type "catalogue/<code>"
            // one that DropCache also clears.
            Cache.DropSqlCacheCategory("catalogue");
        }

        /// <summary>
        /// Deactivate a record so it no longer appears in the system
        /// </summary>
        /// <param name="sql">Sql connection</param>
        /// <param name="recordId">Record ID</param>
        public static void DeleteRecord(Sql sql, int recordId)
        {
            sql.ExecuteQuery("SET ARITHABORT ON", false, false);
            // Soft delete: the row stays but fails every [active] = 1 filter in this class, such
            // as FindRecordId and SaveRecordContent.
            sql.ExecuteQuery("UPDATE [SkCatalogueRecords] SET [active] = 0 WHERE [id] = " + Common.IntToSql(recordId));
            Cache.DropSqlCacheCategory("catalogue");
        }
    }
}
