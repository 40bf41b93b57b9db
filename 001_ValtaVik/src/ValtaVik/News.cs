/*
 * Reads, pages and publishes news articles held in SkNews, with their text in SkNewsContents.
 * ArticleView builds a query for ids of active articles with a non-null contentId, runs it through
 * Cache.LoadQuery under "news" and works out page counts. GetArticles then loads each id as a Row
 * through GetNewsData, so LoadArticles must run first. PublishDocument and UnPublishDocument set
 * or clear contentId, which decides whether an article shows in views and calendars. BuildCalendar
 * fills a Calendar → CalendarYear → CalendarMonth → CalendarDay tree from distinct article dates.
 * PreviewUrl picks a menu entry and turns it into a frontend link.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace ValtaVik {
    public class News {
        /// <summary>
        /// Only ContentId and Content can be changed after construction, and GetNewsDataFromContent
        /// and GetNewsDataFromTemp overwrite them.
        /// </summary>
        public class Row {
            private int id;
            private int categoryId;
            private string title;
            private int contentId;
            private string content;
            private System.DateTime date;
            private bool active;

            public Row(int id, int categoryId, string title, int contentId, string content, System.DateTime date, bool active) {
                this.id=id;
                this.categoryId=categoryId;
                this.title=title;
                this.contentId=contentId;
                this.content=content;
                this.date=date;
                this.active=active;
            }

            public int Id {
                get { return id; }
            }

            public int CategoryId {
                get { return categoryId; }
            }

            public string Title {
                get { return title; }
            }

            public int ContentId {
                get { return contentId; }
                set { contentId=value; }
            }

            public string Content {
                get { return content; }
                set { content=value; }
            }

            public System.DateTime Date {
                get { return date; }
            }

            public bool Active {
                get { return active; }
            }

        }

        /// <summary>
        /// Works in one of two modes: it builds its query from the filter fields, or it runs a
        /// caller-supplied SQL string. When sql is non-empty, the filters are ignored.
        /// </summary>
        public class ArticleView {
            public enum Order { Ascending, Descending };

            /// <summary>
            /// A value of zero or less means a single page that holds every item.
            /// </summary>
            private int itemsPerPage=10;
            private int itemsTotal=0;
            private int pagesTotal=0;
            /// <summary>
            /// Zero adds no TOP clause. It only takes effect if set before the first LoadArticles,
            /// because the generated query is then stored in sql and reused.
            /// </summary>
            private int itemsMax=0;

            /// <summary>
            /// An empty value means "build from filters". LoadArticles stores the generated query
            /// here.
            /// </summary>
            private string sql="";
            private int categoryId=0;
            private int siteId=0;
            private int month=0;
            private int year=0;
            private Order order=Order.Descending;

            /// <summary>
            /// Stays null until LoadArticles runs.
            /// </summary>
            private DataTable rows=null;

            public ArticleView(int categoryId) {
                Init(categoryId, 0, 0, 0, Order.Descending);
            }

            public ArticleView(int categoryId, int siteId) {
                Init(categoryId, siteId, 0, 0, Order.Descending);
            }

            public ArticleView(int categoryId, int siteId, Order order) {
                Init(categoryId, siteId, 0, 0, order);
            }

            public ArticleView(int categoryId, int siteId, int year, int month, Order order) {
                Init(categoryId, siteId, year, month, order);
            }

            /// <summary>
            /// The query must return an int "id" column, because GetArticles reads each row's "id"
            /// and casts it to int.
            /// </summary>
            public ArticleView(string sql) {
                Init(sql);
            }

            private void Init(int categoryId, int siteId, int year, int month, Order order) {
                this.categoryId=categoryId;
                this.siteId=siteId;
                this.year=year;
                this.month=month;
                this.order=order;
            }

            private void Init(string sql) {
                this.sql=sql;
            }

            public int ItemsPerPage {
                set { itemsPerPage=value; }
            }

            public int ItemsTotal {
                get { return itemsTotal; }
            }

            public int PagesTotal {
                get { return pagesTotal; }
            }

            public void LoadArticles() {
                if (sql=="") {
                    string limitMax="";
                    if (itemsMax>0)
                        limitMax="TOP "+itemsMax;

                    string sqlCmd="SELECT "+limitMax+" N.id FROM SkNews N";
                    // The site join and filter apply only when no category is given. With a
                    // category, siteId is ignored. If both are zero, every category is included.
                    if (categoryId==0 && siteId>0) {
                        sqlCmd+=" LEFT JOIN SkNewsCategorySites C ON N.categoryId=C.id";
                    }
                    sqlCmd+=" WHERE N.active=1 AND NOT N.contentId IS NULL";
                    if (categoryId==0 && siteId>0) {
                        sqlCmd+=" AND C.siteId="+siteId;
                    }
                    if (categoryId!=0) {
                        sqlCmd+=" AND N.categoryId="+categoryId;
                    }
                    if (year!=0) {
                        sqlCmd+=" AND Year(N.[date]) = "+year;
                    }
                    if (month!=0) {
                        sqlCmd+=" AND Month(N.[date]) = "+month;
                    }
                    sqlCmd+=" ORDER BY N.[date]"; if (order==Order.Ascending) sqlCmd+=" ASC"; else sqlCmd+=" DESC";

                    sql=sqlCmd;
                }
                // A null result leaves itemsTotal at 0.
                rows=Cache.LoadQuery(sql, "news");

                itemsTotal=0;
                if (rows!=null)
                    itemsTotal=rows.Rows.Count;

                // The result is the ceiling of items divided by page size. For 25 items at 10 per
                // page, 25 % 10 is 5, so 2+1 gives 3 pages. 20 items give 2 pages, and 0 items
                // give 0 pages.
                if (itemsPerPage>0) {
                    if (itemsTotal % itemsPerPage==0)
                        pagesTotal=itemsTotal / itemsPerPage;
                    else
                        pagesTotal=(itemsTotal / itemsPerPage)+1;
                } else {
                    pagesTotal=1;
                }
            }

            public List<Row> GetArticles() {
                return GetArticles(0);
            }

            /// <summary>
            /// Page 0 returns every loaded article, and pages 1..pagesTotal return one slice. A
            /// negative page or one past pagesTotal throws. With no items, pagesTotal is 0, so only
            /// page 0 is allowed and it returns null.
            /// </summary>
            public List<Row> GetArticles(int page) {
                // HttpContext.Current is used directly, so this needs a running web request.
                HttpContext.Current.Trace.Write("News: GetArticles("+page+") start");
                if (page>pagesTotal || page<0)
                    throw new Exception("GetArticles(): page("+page+") out of bounds.");

                int i;
                List<Row> result=new List<Row>();
                if (page>0) {
                    // Positions are 1-based. For page 2 at 10 per page, startItem is 11 and
                    // maxItem is 21, which reads rows 10..19. The itemsTotal bound cuts the last
                    // page short.
                    int startItem=((page-1)*itemsPerPage)+1;
                    // With no page size, pagesTotal is 1 and startItem is 1, so page 1 covers
                    // every row.
                    int maxItem=(itemsPerPage>0) ? startItem+itemsPerPage : itemsTotal+1;
                    for (i=startItem; i<maxItem && i<=itemsTotal; i++) {
                        // Each id costs a separate GetNewsData lookup.
                        result.Add(GetNewsData((int)(rows.Rows[i-1]["id"])));
                    }
                } else {
                    for (i=0; i<=(itemsTotal-1); i++) {
                        result.Add(GetNewsData((int)(rows.Rows[i]["id"])));
                    }
                }
                HttpContext.Current.Trace.Write("News: GetArticles("+page+") end");

                // An empty result comes back as null rather than an empty list.
                if (result.Count==0)
                    return null;

                return result;
            }

            public int ItemsMax {
                get { return itemsMax; }
                set { itemsMax=value; }
            }
        }

        /// <summary>
        /// A leaf of the calendar tree, holding one day number.
        /// </summary>
        public class CalendarDay {
            private int day;

            public int Day {
                get { return day; }
            }

            public CalendarDay(int day) {
                this.day=day;
            }
        }

        public class CalendarMonth {
            private int month;
            private List<CalendarDay> days=new List<CalendarDay>();

            public int Month {
                get { return month; }
            }

            public CalendarMonth(int month) {
                this.month=month;
            }

            public void Add(CalendarDay day) {
                days.Add(day);
            }

            /// <summary>
            /// HasDay and FindDay both scan in insertion order and match the first equal day.
            /// FindDay returns its index, or -1 if none matches.
            /// </summary>
            public bool HasDay(int day) {
                for (int i=0; i<=(days.Count-1); i++) {
                    if (day==days[i].Day)
                        return true;
                }
                return false;
            }

            public int FindDay(int day) {
                for (int i=0; i<=(days.Count-1); i++) {
                    if (day==days[i].Day)
                        return i;
                }
                return -1;
            }
        }

        public class CalendarYear {
            private int year;
            private List<CalendarMonth> months=new List<CalendarMonth>();

            public int Year {
                get { return year; }
            }

            public List<CalendarMonth> Months {
                get { return months; }
            }

            public CalendarYear(int year) {
                this.year=year;
            }

            public void Add(CalendarMonth month) {
                months.Add(month);
            }

            /// <summary>
            /// Linear scan over the months in insertion order. FindMonth returns the list index, or
            /// -1 if none matches.
            /// </summary>
            public bool HasMonth(int month) {
                for (int i=0; i<=(months.Count-1); i++) {
                    if (month==months[i].Month)
                        return true;
                }
                return false;
            }

            public int FindMonth(int month) {
                for (int i=0; i<=(months.Count-1); i++) {
                    if (month==months[i].Month)
                        return i;
                }
                return -1;
            }
        }

        /// <summary>
        /// The root of the tree built by BuildCalendar. Years stay in the order they were added,
        /// which is ascending there.
        /// </summary>
        public class Calendar {
            private List<CalendarYear> years=new List<CalendarYear>();

            public List<CalendarYear> Years {
                get { return years; }
            }

            public void Add(CalendarYear year) {
                years.Add(year);
            }

            public bool HasYear(int year) {
                for (int i=0; i<=(years.Count-1); i++) {
                    if (year==years[i].Year)
                        return true;
                }
                return false;
            }

            public int FindYear(int year) {
                for (int i=0; i<=(years.Count-1); i++) {
                    if (year==years[i].Year)
                        return i;
                }
                return -1;
            }
        }

        /// <summary>
        /// Does nothing unless both ids are positive. Setting contentId makes the article visible
        /// to ArticleView and BuildCalendar, which require a non-null contentId. datePublished
        /// comes from the database server's clock through getdate().
        /// </summary>
        public static void PublishDocument(int id, int contentId, int userId) {
            if (id>0 && contentId>0) {
                Sql sql=new Sql();

                string cmd="UPDATE SkNews SET contentId="+contentId+", datePublished=getdate(), publishedAuthorId="+userId+" WHERE id="+id;
                sql.ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// Clearing contentId hides the article from views and calendars. The SkNews row itself
        /// stays.
        /// </summary>
        public static void UnPublishDocument(int newsId) {
            if (newsId>0) {
                Sql sql=new Sql();

                string cmd="UPDATE SkNews SET contentId=NULL "+" WHERE id="+newsId;
                sql.ExecuteQuery(cmd);
            }
        }

        /// <summary>
        /// The LEFT JOIN still returns the article when contentId is null or has no contents row.
        /// Its contentId and source are then passed through Common.SqlToInt and SqlToString. Only
        /// the first row is read. A non-positive id or a null table gives null.
        /// </summary>
        public static Row GetNewsData(int id) {
            if (id>0) {
                string cmd="SELECT N.id, N.categoryId, N.title, N.contentId, N.[date], N.active, C.source FROM SkNews N LEFT JOIN SkNewsContents C ON (N.contentId=C.id) WHERE N.id="+id;
                DataTable dbRow=Cache.LoadQuery(cmd, "news");
                if (dbRow!=null) {
                    return new Row((int)dbRow.Rows[0]["id"], (int)dbRow.Rows[0]["categoryId"], (string)dbRow.Rows[0]["title"], Common.SqlToInt(dbRow.Rows[0]["contentId"]), 
                                        Common.SqlToString(dbRow.Rows[0]["source"]), (DateTime)dbRow.Rows[0]["date"], (bool)dbRow.Rows[0]["active"]);
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// The id here is a SkNewsContents id. The owning article is loaded, and then its Content
        /// and ContentId are replaced with this contents row, which may differ from the published
        /// one.
        /// </summary>
        public static Row GetNewsDataFromContent(int id) {
            if (id>0) {
                string cmd="SELECT newsId, source FROM SkNewsContents WHERE id="+id;
                DataTable dbRow=Cache.LoadQuery(cmd, "news");
                if (dbRow!=null) {
                    Row tempData=News.GetNewsData((int)dbRow.Rows[0]["newsId"]);
                    if (tempData!=null) {
                        tempData.Content=(string)dbRow.Rows[0]["source"];
                        tempData.ContentId=id;
                        return tempData;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The id is a SkTemporary id. Its objectId is used as the news id and data2 as the
        /// content, and ContentId is set to 0 because the text does not come from SkNewsContents.
        /// </summary>
        public static Row GetNewsDataFromTemp(int id) {
            if (id>0) {
                string cmd="SELECT objectId, data1, data2 FROM SkTemporary WHERE id="+id;
                DataTable dbRow=Cache.LoadQuery(cmd, "news");
                if (dbRow!=null) {
                    Row tempData=News.GetNewsData((int)dbRow.Rows[0]["objectId"]);
                    if (tempData!=null) {
                        tempData.Content=(string)dbRow.Rows[0]["data2"];
                        tempData.ContentId=0;
                        return tempData;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the uniform keyword "news" and the projection path "category".
        /// </summary>
        public static string PreviewUrl(SiteData currentSite, int categoryId, int siteId) {
            return News.PreviewUrl(currentSite, categoryId, "news", "category", siteId);
        }

        /// <summary>
        /// Looks up the active uniform with that keyword and uses the first row's id. If none is
        /// found, it returns an empty string.
        /// </summary>
        public static string PreviewUrl(SiteData currentSite, int categoryId, string newsUniformKeyword, string projectionPath, int siteId) {
            string sql="SELECT id FROM SkUniforms WHERE keyword='"+Common.StringToSql(newsUniformKeyword)+"' AND active=1";
            DataTable uniformsData=Cache.LoadQuery(sql, "uniforms");
            if (uniformsData!=null) {
                int newsUniformId=(int)uniformsData.Rows[0]["id"];
                return News.PreviewUrl(currentSite, categoryId, newsUniformId, projectionPath, siteId);
            }
            return "";
        }

        /// <summary>
        /// First tries the menu projection for the category. If that gives no positive id, it falls
        /// back to the first active menu item of the site that uses the uniform. The result is an
        /// empty string when the uniform id is not positive or no menu item is found.
        /// </summary>
        public static string PreviewUrl(SiteData currentSite, int categoryId, int newsUniformId, string projectionPath, int siteId) {
            string result="";
            int menuId=0;
            if (newsUniformId>0) {
                if (categoryId>0) {
                    menuId=Menu.FindProjection(siteId, projectionPath, categoryId, newsUniformId);
                }
                if (menuId<=0) {
                    string sql="SELECT TOP 1 M.id FROM SkMenu M WHERE M.active=1 AND M.siteId="+siteId+" AND M.uniformId="+newsUniformId;
                    DataTable sqlMenu=Cache.LoadQuery(sql, "menu");
                    if (sqlMenu!=null) {
                        menuId=(int)sqlMenu.Rows[0]["id"];
                    }
                }
            }
            if (menuId>0) {
                // A frontend URL registered for siteId takes precedence over the current site's
                // own FrontendUrl.
                if (currentSite.FrontendUrls[siteId]!=null)
                    result=(string)currentSite.FrontendUrls[siteId]+Menu.CreateLink(menuId);
                else
                    result=currentSite.FrontendUrl+Menu.CreateLink(menuId);
            }
            return result;
        }

        /// <summary>
        /// Returns null when the query yields a null table.
        /// </summary>
        public static News.Calendar BuildCalendar(int categoryId, int siteId, bool addMonths, bool addDays) {
            // Days nest inside months, so asking for days forces months on as well.
            if (addDays)
                addMonths=true;

            if (categoryId==0 && siteId<=0)
                throw new Exception("siteId needs to be specified if categoryId is unknown.");

            string sql="SELECT DISTINCT Year(N.[date]) as year";
            if (addMonths)
                sql+=", Month(N.[date]) as month";
            if (addDays)
                sql+=", Day(N.[date]) as day";

            sql+=" FROM SkNews N";
            // Without a category, articles are tied to the site through SkNewsCategorySites.
            if (categoryId==0)
                sql+=" LEFT JOIN SkNewsCategorySites C ON N.categoryId=C.id";
            sql+=" WHERE N.active=1 AND NOT N.contentId IS NULL";
            if (categoryId>0)
                sql+=" AND N.categoryId="+categoryId;
            else
                sql+=" AND C.siteId="+siteId;
            // Columns are sorted by position, so rows arrive grouped by year, then month, then
            // day. The loop below relies on this to detect group changes by comparing with the
            // previous node.
            sql+=" ORDER BY 1 ASC";
            if (addMonths)
                sql+=", 2 ASC";
            if (addDays)
                sql+=", 3 ASC";

            DataTable rows=Cache.LoadQuery(sql, "news");
            if (rows!=null) {
                News.Calendar result=new News.Calendar();
                // Placeholder nodes numbered 0 make the first row differ from them. They are never
                // added to the result.
                News.CalendarYear year=new News.CalendarYear(0);
                News.CalendarMonth month=new News.CalendarMonth(0);
                News.CalendarDay day=new News.CalendarDay(0);
                int y;
                int m=0;
                int d=0;

                for (int i=0; i<=(rows.Rows.Count-1); i++) {
                    y=(int)rows.Rows[i]["year"];
                    if (addMonths)
                        m=(int)rows.Rows[i]["month"];
                    if (addDays)
                        d=(int)rows.Rows[i]["day"];
                    // A new year resets the month placeholder, so the same month in consecutive
                    // years still starts a new node. For example, rows (2020,12) then (2021,12):
                    // month is reset to 0, and 12 != 0 adds a month 12 under 2021.
                    if (year.Year!=y) {
                        year=new News.CalendarYear(y);
                        result.Add(year);
                        month=new News.CalendarMonth(0);
                    }
                    if (addMonths) {
                        if (month.Month!=m) {
                            month=new News.CalendarMonth(m);
                            year.Add(month);
                            // Resetting the day in the same way keeps day 5 of one month from
                            // being merged with day 5 of the next month.
                            day=new News.CalendarDay(0);
                        }
                    }
                    if (addDays) {
                        if (day.Day!=d) {
                            day=new News.CalendarDay(d);
                            month.Add(day);
                        }
                    }
                }
                return result;
            }
            return null;
        }
    }
}
