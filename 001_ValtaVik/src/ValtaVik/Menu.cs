/*
 * Reads and edits a site's page tree, stored as SkMenu rows that link to SkContents content and
 * SkMenuAliases URL aliases. GetMenuData turns one active SkMenu row into a Menu.Row snapshot, and
 * the tree helpers (GetChildren, GetPath, DeleteRecursive, Find, GetAliases) call it once per page
 * id, so most reads pass through Cache.LoadQuery under the "menu" category. Find and
 * GetPartialUrlAppendix map a request path to a page id. GetAliases and CreateLink go the other
 * way and build a link string for a page. LoadSettings merges settings XML up the ancestor chain,
 * and AddMenu, AddContent and PublishContent call DropCache(true) after writing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Collections;

namespace ValtaVik
{
    public static class Menu
    {
        /// <summary>
        /// Snapshot of one SkMenu row. Both constructors set every field through Init, and only
        /// SortOrder has a setter, which AddMenu uses to push a new page to the end of its
        /// siblings.
        /// </summary>
        public class Row
        {
            /// <summary>
            /// Computed on every read through CreateLink, which keeps the result in the cache per
            /// menu id, so repeated reads do not rebuild the alias list.
            /// </summary>
            public string Link { get { return CreateLink(Id); } }

            /// <summary>
            /// Shared by both constructors. They differ only in where uniformKeyword comes from: a
            /// database lookup or a caller argument.
            /// </summary>
            void Init(int id, string menuTitle, string contentTitle, string keyword, string target, int contentId, string content, int uniformId, string uniformKeyword, int siteId, int parentId, DateTime dateCreated, DateTime datePublished, int publishedAuthorId, bool published, decimal sortOrder, bool visible, bool hasChildren, bool hasVisibleChildren, bool hasPublishedChildren, bool firstPage, bool active, bool disableCache, bool sticky, bool showInIndex)
            {
                this.id = id;
                this.menuTitle = menuTitle;
                this.contentTitle = contentTitle;
                this.keyword = keyword;
                this.target = target;
                this.contentId = contentId;
                this.content = content;
                this.uniformId = uniformId;
                this.uniformKeyword = uniformKeyword;
                this.siteId = siteId;
                this.parentId = parentId;
                this.dateCreated = dateCreated;
                this.datePublished = datePublished;
                this.publishedAuthorId = publishedAuthorId;
                this.published = published;
                this.sortOrder = sortOrder;
                this.visible = visible;
                this.hasChildren = hasChildren;
                this.hasVisibleChildren = hasVisibleChildren;
                this.hasPublishedChildren = hasPublishedChildren;
                this.firstPage = firstPage;
                this.active = active;
                this.disableCache = disableCache;
                this.sticky = sticky;
                this.showInIndex = showInIndex;
            }

            /// <summary>
            /// Init overwrites every one of these fields, so these initial values are never
            /// observed. This is why callers such as the short AddMenu overload can pass null for
            /// keyword and content.
            /// </summary>
            int id = 0;
            string menuTitle = "";
            string contentTitle = "";
            string keyword = "";
            string target = "";
            int contentId = 0;
            string content = "";
            int uniformId = 0;
            string uniformKeyword = "";
            int siteId = 0;
            int parentId = 0;
            DateTime dateCreated;
            DateTime datePublished;
            int publishedAuthorId = 0;
            bool published = false;
            decimal sortOrder = 0;
            bool visible = false;
            bool hasChildren = false;
            bool hasVisibleChildren = false;
            bool hasPublishedChildren = false;
            bool firstPage = false;
            bool active = false;
            bool disableCache = false;
            bool sticky = false;
            bool showInIndex = false;

            /// <summary>
            /// Used by GetMenuData and by the short AddMenu overload. It resolves uniformKeyword
            /// from SkUniforms through the cached "uniforms" category, so every page read here
            /// costs one more cached query. If no table comes back, uniformKeyword stays "".
            /// </summary>
            public Row(int id, string menuTitle, string contentTitle, string keyword, string target, int contentId, string content, int uniformId, int siteId, int parentId, DateTime dateCreated, DateTime datePublished, int publishedAuthorId, bool published, decimal sortOrder, bool visible, bool hasChildren, bool hasVisibleChildren, bool hasPublishedChildren, bool firstPage, bool active, bool disableCache, bool sticky, bool showInIndex)
            {
                string uniformKeyword = "";
                DataTable dt;
                dt = Cache.LoadQuery("SELECT keyword FROM SkUniforms WHERE id=" + uniformId, "uniforms");
                // A non-null table is treated as having at least one row, the same rule every
                // LoadQuery caller in this class follows.
                if (dt != null) uniformKeyword = (string)dt.Rows[0]["keyword"];

                Init(id, menuTitle, contentTitle, keyword, target, contentId, content, uniformId, uniformKeyword, siteId, parentId, dateCreated, datePublished, publishedAuthorId, published, sortOrder, visible, hasChildren, hasVisibleChildren, hasPublishedChildren, firstPage, active, disableCache, sticky, showInIndex);
            }

            /// <summary>
            /// Takes uniformKeyword from the caller and skips the SkUniforms lookup.
            /// </summary>
            public Row(int id, string menuTitle, string contentTitle, string keyword, string target, int contentId, string content, int uniformId, string uniformKeyword, int siteId, int parentId, DateTime dateCreated, DateTime datePublished, int publishedAuthorId, bool published, decimal sortOrder, bool visible, bool hasChildren, bool hasVisibleChildren, bool hasPublishedChildren, bool firstPage, bool active, bool disableCache, bool sticky, bool showInIndex)
            {
                Init(id, menuTitle, contentTitle, keyword, target, contentId, content, uniformId, uniformKeyword, siteId, parentId, dateCreated, datePublished, publishedAuthorId, published, sortOrder, visible, hasChildren, hasVisibleChildren, hasPublishedChildren, firstPage, active, disableCache, sticky, showInIndex);
            }

            public int Id { get { return id; } }
            public string MenuTitle { get { return menuTitle; } }
            public string ContentTitle { get { return contentTitle; } }
            /// <summary>
            /// Prefers the content title. For example, contentTitle "" with menuTitle "Home" gives
            /// "Home".
            /// </summary>
            public string Title { get { return ContentTitle != "" ? ContentTitle : MenuTitle; } }
            public string Keyword { get { return keyword; } }
            /// <summary>
            /// An empty target reads as "_top". Because AddMenu inserts row.Target, a page added
            /// with an empty target is stored with "_top".
            /// </summary>
            public string Target { get { return target == "" ? "_top" : target; } }
            public int ContentId { get { return contentId; } }
            public string Content { get { return content; } }
            public int UniformId { get { return uniformId; } }
            public int SiteId { get { return siteId; } }
            public int ParentId { get { return parentId; } }
            public DateTime DateCreated { get { return dateCreated; } }
            public DateTime DatePublished { get { return datePublished; } }
            public int PublishedAuthorId { get { return publishedAuthorId; } }
            /// <summary>
            /// Not a stored column. GetMenuData sets it to whether the page's contentId is
            /// non-null, so UnPublishDocument makes it false on the next read.
            /// </summary>
            public bool Published { get { return published; } }
            public decimal SortOrder { get { return sortOrder; } set { sortOrder = value; } }
            public bool Visible { get { return visible; } }
            public bool HasChildren { get { return hasChildren; } }
            public bool HasVisibleChildren { get { return hasVisibleChildren; } }
            public bool HasPublishedChildren { get { return hasPublishedChildren; } }
            public bool FirstPage { get { return firstPage; } }
            public bool Active { get { return active; } }
            public bool DisableCache { get { return disableCache; } }
            public bool Sticky { get { return sticky; } }
            /// <summary>
            /// Exposes the showInIndex field under a different name.
            /// </summary>
            public bool UseInIndex { get { return showInIndex; } }
        }

        /// <summary>
        /// Convenience overloads. Unless stated, onlyVisible is true, onlyPublished is false, and
        /// parent 0 means top-level pages.
        /// </summary>
        public static List<Menu.Row> GetChildren(int siteId, bool includeContent) { return GetChildren(siteId, 0, true, includeContent, false); }
        public static List<Menu.Row> GetChildren(int siteId, int parentEntryId, bool includeContent) { return GetChildren(siteId, parentEntryId, true, includeContent, false); }
        public static List<Menu.Row> GetChildren(int siteId, bool onlyVisible, bool includeContent) { return GetChildren(siteId, 0, onlyVisible, includeContent, false); }
        public static List<Menu.Row> GetChildren(int siteId, int parentEntryId, bool onlyVisible, bool includeContent) { return GetChildren(siteId, parentEntryId, onlyVisible, includeContent, false); }
        /// <summary>
        /// Queries only the ids, in sortOrder, then loads each page through GetMenuData, so a list
        /// of n children costs n+1 cached queries. It returns null rather than an empty list when
        /// the query yields no table, which is why DeleteRecursive checks for null.
        /// </summary>
        public static List<Menu.Row> GetChildren(int siteId, int parentEntryId, bool onlyVisible, bool includeContent, bool onlyPublished)
        {
            DataTable dt;
            string sql = "SELECT id FROM SkMenu WHERE active=1 AND siteId=" + siteId;
            if (onlyVisible) sql += " AND visible=1";
            // "Published" here means a contentId is set, the same test GetMenuData uses for
            // Row.Published.
            if (onlyPublished) sql += " AND NOT contentId IS NULL";
            // Any id of 0 or below selects top-level pages, those whose parentId is NULL.
            if (parentEntryId <= 0) sql += " AND parentId IS NULL";
            else sql += " AND parentId=" + parentEntryId;
            sql += " ORDER BY [sortOrder]";

            dt = Cache.LoadQuery(sql, "menu");
            if (dt != null)
            {
                List<Menu.Row> list = new List<Menu.Row>();
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    // includeContent is passed through, so each child row carries its content
                    // source only when asked.
                    list.Add(GetMenuData((int)dt.Rows[i]["id"], includeContent));
                }
                return list;
            }
            else return null;
        }

        /// <summary>
        /// Returns null for a missing id and also for an inactive (soft-deleted) page, because of
        /// the active=1 filter. Deleted pages therefore look the same as missing ones to every
        /// caller. The SkContents join and its source column are added only when includeContent is
        /// true.
        /// </summary>
        public static Menu.Row GetMenuData(int id, bool includeContent)
        {
            string sql = "SELECT M.id, M.menuTitle, M.contentTitle, M.keyword, M.target, M.contentId, M.uniformId, M.siteId, M.parentId, M.dateCreated, M.datePublished, M.publishedAuthorId, M.sortOrder, M.visible, M.hasChildren, M.hasVisibleChildren, M.hasPublishedChildren, M.firstPage, M.active, M.disableCache, M.sticky, M.showInIndex";
            if (includeContent) sql += ", C.source";
            sql += " FROM SkMenu M";
            if (includeContent) sql += " LEFT JOIN SkContents C ON M.contentId=C.id ";
            sql += " WHERE M.id=" + id + " AND M.active=1";

            DataTable dt;
            dt = Cache.LoadQuery(sql, "menu");
            if (dt != null)
            {
                // Nullable columns become "", 0 or DateTime.MinValue. The columns cast directly
                // (menuTitle, siteId, dateCreated, sortOrder and the bit flags) are read as
                // non-null. The content argument touches the source column only when
                // includeContent is true, because the column exists only in that query shape.
                Menu.Row row = new Row((int)dt.Rows[0]["id"]
                                     , (string)dt.Rows[0]["menuTitle"]
                                     , Common.IsNull(dt.Rows[0]["contentTitle"]) ? "" : (string)dt.Rows[0]["contentTitle"]
                                     , Common.IsNull(dt.Rows[0]["keyword"]) ? "" : (string)dt.Rows[0]["keyword"]
                                     , Common.IsNull(dt.Rows[0]["target"]) ? "" : (string)dt.Rows[0]["target"]
                                     , Common.IsNull(dt.Rows[0]["contentId"]) ? 0 : (int)dt.Rows[0]["contentId"]
                                     , includeContent ? Common.SqlToString(dt.Rows[0]["source"]) : ""
                                     , Common.IsNull(dt.Rows[0]["uniformId"]) ? 0 : (int)dt.Rows[0]["uniformId"]
                                     , (int)dt.Rows[0]["siteId"]
                                     , Common.IsNull(dt.Rows[0]["parentId"]) ? 0 : (int)dt.Rows[0]["parentId"]
                                     , (DateTime)dt.Rows[0]["dateCreated"]
                                     , Common.IsNull(dt.Rows[0]["datePublished"]) ? DateTime.MinValue : (DateTime)dt.Rows[0]["datePublished"]
                                     , Common.IsNull(dt.Rows[0]["publishedAuthorId"]) ? 0 : (int)dt.Rows[0]["publishedAuthorId"]
                                     , !Common.IsNull(dt.Rows[0]["contentId"])
                                     , (decimal)dt.Rows[0]["sortOrder"]
                                     , (bool)dt.Rows[0]["visible"]
                                     , (bool)dt.Rows[0]["hasChildren"]
                                     , (bool)dt.Rows[0]["hasVisibleChildren"]
                                     , (bool)dt.Rows[0]["hasPublishedChildren"]
                                     , (bool)dt.Rows[0]["firstPage"]
                                     , (bool)dt.Rows[0]["active"]
                                     , (bool)dt.Rows[0]["disableCache"]
                                     , (bool)dt.Rows[0]["sticky"]
                                     , Common.SqlToBit(dt.Rows[0]["showInIndex"], true)
                                     );
                return row;
            }
            else return null;
        }

        /// <summary>
        /// Passes -1 to GetMenuData when no active page of the site is marked as first page.
        /// </summary>
        public static Menu.Row GetFirstPageMenuData(int siteId, bool includeContent) { return GetMenuData(GetFirstPageMenuId(siteId), includeContent); }

        /// <summary>
        /// Takes the first returned row, and the query has no ORDER BY, so with several flagged
        /// pages the choice is left to the database. Returns -1 when none is found.
        /// </summary>
        public static int GetFirstPageMenuId(int siteId)
        {
            DataTable dt;
            dt = Cache.LoadQuery("SELECT id FROM SkMenu WHERE siteId=" + siteId + " AND firstPage=1 AND Active=1", "menu");
            if (dt != null) return (int)dt.Rows[0]["id"];
            else return -1;
        }

        /// <summary>
        /// Returns "" when the page is missing or inactive. Otherwise it returns the content title
        /// only if requested and non-empty, else the menu title.
        /// </summary>
        public static string GetMenuTitle(int id, bool contentTitleIfPresent)
        {
            Menu.Row row = GetMenuData(id, false);
            if (row != null)
            {
                if (row.ContentTitle != "" && contentTitleIfPresent) return row.ContentTitle;
                else return row.MenuTitle;
            }
            else return "";
        }

        /// <summary>
        /// Follows parentId links upward and reverses the list, so the root comes first. For
        /// example, page 7 under 3 under 1 gives [1, 3, 7]. The result is empty when the page or one
        /// of its ancestors is missing or inactive.
        /// </summary>
        public static List<Menu.Row> GetPath(int id)
        {
            // Returns a list of rows making a way to the specified node
            string cacheKey = "MenuPath/" + id;
            // The result is cached under a per-id key, with a dependency in the "menu" category,
            // the same category the queries below use. Empty results are cached too.
            Cache.CacheDependencySql dep = new Cache.CacheDependencySql("SELECT getdate()", "menu");
            object objRet = new object();
            if (Cache.ObjectCached(cacheKey, dep, ref objRet))
            {
                return (List<Menu.Row>)objRet;
            }

            List<Menu.Row> list = new List<Menu.Row>();
            Menu.Row row = GetMenuData(id, false);
            if (row != null)
            {
                list.Add(row);
                // GetMenuData maps a NULL parentId to 0, so the climb ends at a top-level page.
                while (row.ParentId > 0)
                {
                    row = GetMenuData(row.ParentId, false);
                    // A missing or inactive ancestor makes the whole path empty. Find, GetAliases
                    // and FindFirstContentPartTag therefore treat a page under a deleted parent as
                    // having no path.
                    if (row == null) { list.Clear(); break; }
                    list.Add(row);
                }
            }
            // The list was built leaf first. Reversing it puts the root at index 0 and the
            // requested page last.
            list.Reverse();

            Cache.SaveObject(cacheKey, list, dep);

            return list;
        }

        /// <summary>
        /// Joins MenuTitle (not Title) along the path. For example, Home &gt; About &gt; Team with
        /// "/" gives "Home/About/Team". Returns "" when the path is empty.
        /// </summary>
        public static string GetPathAsString(int id, string delimiter)
        {
            string s = "";
            List<Menu.Row> rows = GetPath(id);
            if (rows.Count > 0)
            {
                for (int i = 0; i <= rows.Count - 1; i++)
                {
                    if (i > 0) s += delimiter;
                    s += rows[i].MenuTitle;
                }
            }
            return s;
        }
        public static string GetPathAsString(int id) { return GetPathAsString(id, "/"); }

        /// <summary>
        /// Clears only the "menu" category. The overload below also clears "contents" and passes
        /// the flag through to Cache.DropSqlCacheCategory.
        /// </summary>
        public static void DropCache() { Cache.DropSqlCacheCategory("menu", false); }
        public static void DropCache(bool updateInDatabase) { Cache.DropSqlCacheCategory("menu", updateInDatabase); Cache.DropSqlCacheCategory("contents", updateInDatabase); }

        /// <summary>
        /// Opens one Sql connection for the whole subtree and closes it at the end. It returns a
        /// table mapping each copied source page id to its new id, keyed by the boxed int ids.
        /// </summary>
        public static Hashtable CopyRecursive(int sourceId, int destinationId, int destinationSiteId, decimal sortOrder, bool copyContents, bool copyKeywords, bool copyAliases, bool copySticky)
        {
            Hashtable transformations = new Hashtable();
            Sql sql = new Sql();

            CopyRecursive(sql, sourceId, destinationId, destinationSiteId, sortOrder, ref transformations, copyContents, copyKeywords, copyAliases, copySticky);

            sql.Close();
            return transformations;
        }

        /// <summary>
        /// Rewrites the loaded source row in memory (new parent, site, sort order and optionally
        /// sticky) and builds the INSERT from that DataTable. The new id is read from sql.LastId
        /// right after the page insert, before alias and content inserts change it. Each child is
        /// then copied under the new node.
        /// </summary>
        public static void CopyRecursive(Sql sql, int sourceId, int destinationId, int destinationSiteId, decimal sortOrder, ref Hashtable transformations, bool copyContents, bool copyKeywords, bool copyAliases, bool copySticky)
        {
            string query;
            DataTable dt;
            dt = sql.LoadQuery("SELECT * FROM SkMenu WHERE id=" + sourceId, false);
            if (dt != null)
            {
                // Set new destination
                if (destinationId > 0) dt.Rows[0]["parentId"] = destinationId;
                else dt.Rows[0]["parentId"] = System.DBNull.Value;

                // Update destination site id
                dt.Rows[0]["siteId"] = destinationSiteId;

                // And sortOrder
                dt.Rows[0]["sortOrder"] = sortOrder;

                // If !copySticky, unsticky the node
                if (!copySticky) dt.Rows[0]["sticky"] = false;

                // Make one row insert
                query = "INSERT INTO SkMenu ";
                // With copyKeywords false, keyword and firstPage are left out of the INSERT, so
                // the copy carries neither the source's keyword nor its first-page flag. The id
                // column is always left out, so the copy gets a new id.
                if (copyKeywords) query += Common.SqlBuildInsertQuery(dt, new string[1] { "id" });
                else query += Common.SqlBuildInsertQuery(dt, new string[3] { "id", "keyword", "firstPage" });
                // The copy keeps the source's contentId at first. It is repointed below only when
                // copyContents copies the published content record.
                sql.ExecuteQuery(query, false);

                // Remember last id inserted
                int nodeId = sql.LastId, i, newContentId;
                // Records old id to new id for this node. The recursion fills the same table for
                // every descendant.
                transformations[sourceId] = nodeId;

                DataTable aliases, contents, children;
                // Aliases are copied with the destination site id, not the source's.
                if (copyAliases)
                {
                    // Make copy of aliases
                    aliases = sql.LoadQuery("SELECT alias, isRoot FROM SkMenuAliases WHERE menuId=" + sourceId, false);
                    if (aliases != null)
                    {
                        for (i = 0; i <= aliases.Rows.Count - 1; i++)
                        {
                            sql.ExecuteQuery("INSERT INTO SkMenuAliases (menuId, alias, siteId, isRoot) VALUES (" + nodeId + ", '" + Common.StringToSql((string)aliases.Rows[i]["alias"]) + "', " + destinationSiteId + ", " + Common.BitToSql((bool)aliases.Rows[i]["isRoot"]) + ")", false);
                        }
                    }
                }
                // Every content version of the source page is duplicated with menuId repointed to
                // the new page. The id column is left out, so each copy gets a new id.
                if (copyContents)
                {
                    // Make copy of contents
                    contents = sql.LoadQuery("SELECT * FROM SkContents WHERE menuId=" + sourceId, false);
                    
                    if (contents != null)
                    {
                        for (i = 0; i <= contents.Rows.Count - 1; i++)
                        {
                            // Insert content with new menu parent
                            contents.Rows[i]["menuId"] = nodeId;
                            query = "INSERT INTO SkContents " + Common.SqlBuildInsertQuery(contents, i, new string[1] { "id" });
                            sql.ExecuteQuery(query, false);
                            // Read immediately after the content insert, because the next insert
                            // replaces LastId.
                            newContentId = sql.LastId;

                            // Update published document
                            if (!Common.IsNull(dt.Rows[0]["contentId"]))
                            {
                                // Repoints the copy's published content at the copied version. For
                                // example, if the source publishes content 40 and versions 39 and
                                // 40 become 71 and 72, the new page's contentId becomes 72.
                                if ((int)contents.Rows[i]["id"] == (int)dt.Rows[0]["contentId"])
                                {
                                    query = "UPDATE SkMenu SET contentId=" + newContentId + " WHERE id=" + nodeId;
                                    sql.ExecuteQuery(query, false);
                                }
                            }
                        }
                    }

                }

                // Recursively do the same on all active entries underneath
                children = sql.LoadQuery("SELECT * FROM SkMenu WHERE active=1 AND parentId=" + sourceId, false);
                if (children != null)
                {
                    for (i = 0; i <= children.Rows.Count - 1; i++)
                        CopyRecursive(sql, (int)children.Rows[i]["id"], nodeId, destinationSiteId, (decimal)children.Rows[i]["sortOrder"], ref transformations, copyContents, copyKeywords, copyAliases, copySticky);
                }
            }
        }

        /// <summary>
        /// Does nothing for a missing or inactive page, or for a sticky page when deleteSticky is
        /// false. Otherwise it opens a connection for the recursive pass and closes it afterwards.
        /// </summary>
        public static void DeleteRecursive(int id, bool deleteSticky)
        {
            Menu.Row row = Menu.GetMenuData(id, false);
            if (row != null)
            {
                if (!row.Sticky || deleteSticky)
                {
                    Sql sql = new Sql();
                    DeleteRecursive(sql, row.SiteId, id, deleteSticky);
                    sql.Close();
                }
            }
        }

        /// <summary>
        /// Deletion is soft: pages are only marked active=0. Children are handled before their
        /// parent, and a page with a surviving (sticky) descendant stays. Returns whether the page
        /// was deleted.
        /// </summary>
        public static bool DeleteRecursive(Sql sql, int siteId, int id, bool deleteSticky)
        {
            // Starts true and turns false when any child is kept, either because the child is
            // sticky or because the child's own recursion kept it. Children are listed with
            // onlyVisible false, so hidden pages are deleted too.
            bool deleteParent = true;
            // First delete all children
            List<Menu.Row> children = Menu.GetChildren(siteId, id, false, false, false);
            if (children != null)
            {
                for (int i = 0; i <= children.Count - 1; i++)
                {
                    // Example: page A has children B (sticky) and C. With deleteSticky false, C is
                    // marked inactive and B stays, so A is kept and the call returns false.
                    if (!children[i].Sticky || deleteSticky) { if (!DeleteRecursive(sql, siteId, children[i].Id, deleteSticky)) deleteParent = false; }
                    else deleteParent = false;
                }
            }

            // And only now, the parent
            if (deleteParent) sql.ExecuteQuery("UPDATE SkMenu SET active=0 WHERE id=" + id, false);
            return deleteParent;
        }

        /// <summary>
        /// Searches the "settings" XML of published content, from startNode up toward the root.
        /// </summary>
        public static int FindFirstSettingsTag(Sql sql, int startNode, string tag, bool skipFirstNode, bool emptyToo)
        {
            return Menu.FindFirstContentPartTag(sql, startNode, tag, skipFirstNode, emptyToo, "settings");
        }
        /// <summary>
        /// Returns the first page on the path, from the leaf (or its parent when skipFirstNode)
        /// back to the root, whose published content matches. With an empty tag, any non-null value
        /// of the sqlAttribute column counts. With a tag, Xml.GetTagValue must return non-null, and
        /// it must also be non-blank unless emptyToo is set. Returns -1 otherwise.
        /// </summary>
        static int FindFirstContentPartTag(Sql sql, int startNode, string tag, bool skipFirstNode, bool emptyToo, string sqlAttribute)
        {
            DataTable dt;
            int i;

            List<Menu.Row> path = GetPath(startNode);
            if (path.Count > 0)
            {
                // Select path's last item if we must not skip it
                i = path.Count - 1;

                // But if we must - select the path's one-before-last item
                if (skipFirstNode) i--;

                // And go backwards to root
                for (int k = i; k >= 0; k--)
                {
                    // The INNER JOIN yields no table for pages without published content, so the
                    // loop moves on to the next ancestor.
                    dt = Cache.LoadQuery(@"SELECT C." + sqlAttribute + @" as xml FROM SkMenu M INNER JOIN SkContents C ON C.id=M.contentId WHERE M.id=" + path[k].Id, "menu");
                    if (dt != null)
                    {
                        if (tag != "")
                        {
                            if (!Common.IsNull(dt.Rows[0]["xml"]))
                            {
                                Xml xml = new Xml((string)dt.Rows[0]["xml"]);
                                string sVal = xml.GetTagValue(tag);
                                if (sVal != null)
                                {
                                    // With emptyToo set, a present but blank tag still counts as a
                                    // match.
                                    if (emptyToo)
                                    {
                                        // Did have, but empty
                                        return path[k].Id;
                                    }
                                    else if (sVal.Trim() != "") return path[k].Id;
                                    else continue;
                                }
                            }
                            // Nope, missing or empty
                        }
                        else
                        {
                            // Just not empty
                            if (!Common.IsNull(dt.Rows[0]["xml"])) return path[k].Id;
                        }
                    }
                }
            }

            // Also the result when the path is empty, for example for a missing start page or one
            // with a deleted ancestor.
            return -1;
        }

        /// <summary>
        /// Runs only when both ids are positive. It reads the content's uniformId first and then
        /// sets contentId, publish date, author and uniformId on the given page. Unlike
        /// PublishContent, the page comes from the caller rather than from the content's menuId,
        /// and no DropCache call follows.
        /// </summary>
        public static void PublishDocument(int menuId, int contentId, int userId)
        {
            if (menuId > 0 && contentId > 0)
            {
                Sql sql = new Sql();
                DataTable dt = sql.LoadQuery("SELECT uniformId FROM SkContents WHERE id=" + contentId);
                sql.ExecuteQuery("UPDATE SkMenu SET contentId=" + contentId + " WHERE id=" + menuId, false);
                sql.ExecuteQuery("UPDATE SkMenu SET datePublished=getdate(), publishedAuthorId=" + userId + ", uniformId=" + (int)dt.Rows[0]["uniformId"] + " WHERE id=" + menuId);
            }
        }

        /// <summary>
        /// Clears contentId and uniformId, so later reads report Published as false. The page also
        /// drops out of GetChildren when onlyPublished is set. Ids of 0 or below are ignored.
        /// </summary>
        public static void UnPublishDocument(int menuId)
        {
            if (menuId > 0)
            {
                Sql sql = new Sql();
                string query = "UPDATE SkMenu SET contentId=NULL, uniformId=NULL WHERE id=" + menuId;
                sql.ExecuteQuery(query);
            }
        }

        /// <summary>
        /// Sets visible=1, which the onlyVisible filter of GetChildren checks. Ids of 0 or below
        /// are ignored.
        /// </summary>
        public static void Show(int id)
        {
            if (id > 0)
            {
                Sql sql = new Sql();
                string query = "UPDATE SkMenu SET visible=1 WHERE id=" + id;
                sql.ExecuteQuery(query);
            }
        }

        /// <summary>
        /// Counterpart of Show, with the same id guard.
        /// </summary>
        public static void Hide(int id)
        {
            if (id > 0)
            {
                Sql sql = new Sql();
                string query = "UPDATE SkMenu SET visible=0 WHERE id=" + id;
                sql.ExecuteQuery(query);
            }
        }

        public static string GetPartialMatchUrlPart()
        {
            return "";
        }

        /// <summary>
        /// Resolves a request alias to a page id. First it tries the whole string as a page
        /// keyword. Then it matches the '/'-separated segments one by one against SkMenuAliases,
        /// and each segment's page must be a child of the previous segment's page. If a segment
        /// fails, it is tried as a numeric page id that must have the last matched page on its
        /// path. Returns -1 when nothing usable matched.
        /// </summary>
        public static int Find(string alias, int siteId)
        {
            // Debug output is turned on by the PageRequestDebug setting or by the __req_debug
            // query parameter, so this method needs a current HTTP request.
            bool debug = Common.VerifyTrue(Common.GetSetting("PageRequestDebug")) || Common.VerifyTrue(System.Web.HttpContext.Current.Request.QueryString["__req_debug"]);
            string query;
            DataTable dt;

            if (debug) System.Web.HttpContext.Current.Response.Write(@"Looking for keyword " + HttpUtility.HtmlEncode(alias) + @" on site " + siteId + @"<br />");
            
            // First, find menu id by keyword
            query = @"SELECT id FROM SkMenu WHERE keyword='" + Common.StringToSql(alias) + @"' AND Active=1 AND siteId=" + siteId;
            dt = ValtaVik.Cache.LoadQuery(query, "menu");
            // A whole-alias keyword match wins outright, and the segment walk is skipped.
            if (dt != null) return (int)dt.Rows[0]["id"];
            else
            {
                if (debug) System.Web.HttpContext.Current.Response.Write(@"Keyword not found, continuing.<br />");

                // Begin divining
                string[] parts = alias.Split('/');
                Menu.Row row = null, lastRow = null;
                DataTable dtTemp = null;
                bool foundWhole = false;
                int foundPart = -1;
                

                // Detect from left to right, until not found, or right of form
                //    check if menu still exists
                //    and have right parent.
                // If link cannot be made, we are done!

                // Find first item
                for (int i = 0; i <= parts.GetLength(0) - 1; i++)
                {
                    // Candidates are sorted with isRoot aliases first, then by parentId, so the
                    // first row is preferred for the root check on the first segment.
                    query = @"SELECT A.menuId, A.isRoot FROM SkMenuAliases A, SkMenu M WHERE A.menuId=M.id AND M.active=1 AND A.alias=N'" + Common.StringToSql(parts[i]) + @"' AND A.siteId=" + siteId + " ORDER BY isRoot DESC, parentId";
                    if (debug) System.Web.HttpContext.Current.Response.Write("[" + HttpUtility.HtmlEncode(query) + @"]<br />");

                    dtTemp = ValtaVik.Cache.LoadQuery(query, "menu");
                    if (dtTemp != null)
                    {
                        int k = 0;
                        if (debug) System.Web.HttpContext.Current.Response.Write(dtTemp.Rows[0]["menuId"]+"<br />");
                        // The first candidate is used only for the root-level check below. The
                        // page actually chosen is taken from index k.
                        row = GetMenuData((int)dtTemp.Rows[0]["menuId"], false);

                        // After the first segment, the code scans all candidates for this alias
                        // and picks the one whose parent is the previous segment's page. Without
                        // one, the walk stops and lastRow stays at the previous segment.
                        if (lastRow != null)
                        {
                            if (debug) System.Web.HttpContext.Current.Response.Write(@"Checking if " + row.Id + " is a child of " + lastRow.Id + @"<br />");
                            bool found = false;
                            for (int j = 0; j <= dtTemp.Rows.Count - 1; j++)
                            {
                                if (debug && j > 0) System.Web.HttpContext.Current.Response.Write(@"Checking if " + dtTemp.Rows[0]["menuId"] + @" is a child of " + lastRow.Id + @"<br />");
                                Menu.Row rowOnesmore = GetMenuData((int)dtTemp.Rows[j]["menuId"], false);
                                if (rowOnesmore.ParentId == lastRow.Id)
                                {
                                    if (debug) System.Web.HttpContext.Current.Response.Write("Yes. Id="+rowOnesmore.Id+"<br />");
                                    found = true;
                                    k = j;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                if (debug) System.Web.HttpContext.Current.Response.Write(@"No.<br />");
                                break;
                            }
                        }
                        // The first segment must point at a top-level page or at an alias flagged
                        // isRoot. Failing this returns -1 at once, without trying the numeric
                        // fallback.
                        if (i == 0)
                        {
                            if (debug) System.Web.HttpContext.Current.Response.Write(@"Checking if " + dtTemp.Rows[0]["menuId"] + @" is on a root level or has isRoot defined.<br />");
                            if (!(bool)dtTemp.Rows[0]["isRoot"] && row.ParentId > 0)
                            {
                                if (debug) System.Web.HttpContext.Current.Response.Write(@"Check failed. Bad alias!<br />");
                                return -1;
                            }
                        }
                        // k stays 0 on the first segment. On later segments it is the index of the
                        // child that matched.
                        lastRow = GetMenuData((int)dtTemp.Rows[k]["menuId"], false);
                        if (debug) System.Web.HttpContext.Current.Response.Write(@"Last valid page: " + lastRow.Id + @" (parent = " + lastRow.ParentId + @")<br />");

                        // Index of the last matched segment, or -1 when the first segment matched
                        // no alias.
                        foundPart = i;
                        if (i == parts.GetLength(0) - 1) foundWhole = true;
                    }
                    else
                    {
                        // Part not found, stop here
                        break;
                    }
                }

                // Set only when the last segment matched, so every segment resolved down the tree.
                if (foundWhole)
                {
                    // We have a whole match :)
                    if (debug) System.Web.HttpContext.Current.Response.Write(@"We have complete match!<br />");
                    return lastRow.Id;
                }
                else
                {
                    // Partial match :(
                    if (debug) System.Web.HttpContext.Current.Response.Write(@"Incomplete match!<br />");
                    // Maybe we have a menuId, check?
                    int possibleMenuId = Common.CheckNum(parts[foundPart + 1], 0);
                    // foundPart + 1 is always a valid index here, because the walk broke before
                    // the last segment. Example: in "about/42", "about" matches page 5 and "42" is
                    // not an alias, so page 42 is accepted if page 5 is on its path. A bare "42"
                    // with no keyword or alias resolves straight to page 42.
                    if (possibleMenuId > 0)
                    {
                        // Yeah baby, we have a possible candidate! But first, double check
                        if (debug) System.Web.HttpContext.Current.Response.Write(@"We have possible menuId, checking parents.<br />");
                        row = GetMenuData(possibleMenuId, false);
                        if (row != null)
                        {
                            // So far, so well. Now need to check if previous page is it's parent.
                            // We cannot check it on certain level, coz then numeric nodes are invalid.
                            if (debug) System.Web.HttpContext.Current.Response.Write(@"Menu exists, checking alias parents.<br />");
                            if (lastRow != null)
                            {
                                if (row.ParentId > 0)
                                {
                                    // Menu has parent. But we need to check if somewhere under parent path there is what we 
                                    // need
                                    List<Menu.Row> path = GetPath(possibleMenuId);
                                    // The path includes the page itself and all its ancestors, so
                                    // the numeric page may sit any depth below the last matched
                                    // page, not only directly beneath it.
                                    for (int i = path.Count - 1; i >= 0; i--)
                                    {
                                        if (path[i].Id == lastRow.Id)
                                        {
                                            // We found matching parent!
                                            if (debug) System.Web.HttpContext.Current.Response.Write(@"Parent alias found in menu path!<br />");
                                            return possibleMenuId;
                                        }
                                    }
                                    // Everything we had until now is invalid
                                    if (debug) System.Web.HttpContext.Current.Response.Write(@"Alias parent and menu parent don't match!<br />");
                                    // A mismatch falls back to the last page the aliases did
                                    // resolve, not to -1.
                                    return lastRow.Id;
                                }
                                else
                                {
                                    // Menu has no parents and we are not first part
                                    if (debug) System.Web.HttpContext.Current.Response.Write(@"Menu parent is null. Check failed. Returning last valid page<br />");
                                    return lastRow.Id;
                                }
                            }
                            else
                            {
                                // First part, no parent
                                if (debug) System.Web.HttpContext.Current.Response.Write(@"No alias parents defined, we got our match!<br />");
                                // With no matched segment there is nothing to check against, so
                                // any existing page id is accepted. This is how the "/id" links
                                // from GetAliases resolve.
                                return possibleMenuId;
                            }
                        }
                        else
                        {
                            if (debug) System.Web.HttpContext.Current.Response.Write(@"Page with this id not found!<br />");
                            if (lastRow != null) return lastRow.Id;
                            else return -1;
                        }
                    }
                    else
                    {
                        // A non-numeric, non-matching segment gives the last valid page, or -1
                        // when nothing matched.
                        if (lastRow != null) return lastRow.Id;
                        else return -1;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the shortest prefix of the current URL path that Find resolves to currentMenuId
        /// and returns the rest of the path. Example: for "/about/team/extra/1" with "about/team"
        /// resolving to the current page, it returns "/extra/1". Returns null when no prefix
        /// matches.
        /// </summary>
        public static string GetPartialUrlAppendix(int currentSiteId, int currentMenuId)
        {
            string url = Common.CurrentUrlPath(false);
            // Removes the application root path from the URL when the site is not mounted at "/".
            if (Common.RootUrlPath() != "/") url = url.Replace(Common.RootUrlPath(), "");
            if (!url.StartsWith("/")) url = "/" + url;

            
            string[] parts = url.Split('/');
            if (parts.Length > 0)
            {
                for (int i = 0; i <= parts.Length - 1; i++)
                {
                    // parts[0] is the empty string before the leading slash, so the join starts at
                    // index 1 and takes i segments. The i = 0 case yields "" and is skipped.
                    string s = string.Join("/", parts, 1, i);
                    if (s != "")
                    {
                        if (Find(s, currentSiteId) == currentMenuId)
                        {
                            return url.Substring(s.Length + 1);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Like the first step of Find, but returns 0 instead of -1 when no active page has this
        /// keyword on the site.
        /// </summary>
        public static int FindKeyword(string keyword, int siteId)
        {
            DataTable dt;
            dt = ValtaVik.Cache.LoadQuery("SELECT id FROM SkMenu WHERE siteId=" + siteId + " AND active=1 AND keyword='" + Common.StringToSql(keyword) + "'", "menu");
            if (dt != null) return (int)dt.Rows[0]["id"];
            else return 0;
        }

        /// <summary>
        /// Builds link candidates in increasing preference, and CreateLink takes the last one. The
        /// order is "/id", then the best root alias (primary first, then alphabetical), then
        /// "/keyword", then a path of non-root aliases. Example: Home("home") &gt; About("about")
        /// &gt; Team(no alias, id 42) adds "/home/about/42".
        /// </summary>
        public static List<string> GetAliases(int menuId)
        {
            List<string> list = new List<string>();
            DataTable dt;

            // First - and always - add the id
            list.Add("/"+menuId);

            // Then, root keyword
            string query = "SELECT TOP 1 alias FROM SkMenuAliases A INNER JOIN SkMenu M ON M.id=A.menuId AND M.active=1 WHERE menuId=" + menuId + " AND isRoot=1 ORDER BY [primary] DESC, alias";
            dt = Cache.LoadQuery(query, "menu");
            if (dt != null) list.Add("/" + (string)dt.Rows[0]["alias"]);

            // Then root keyword from SkMenu
            Menu.Row row = Menu.GetMenuData(menuId, false);
            if (row != null && row.Keyword != "")
                list.Add("/" + row.Keyword);

            // Then combinations of primary = 1 keywords
            List<Menu.Row> path = Menu.GetPath(menuId);
            if (path != null)
            {
                // Placeholder for the alias path. Each ancestor's alias is appended to it in
                // root-to-leaf order.
                list.Add("");
                bool found = false;
                for (int i = 0; i <= path.Count - 1; i++)
                {
                    query = "SELECT TOP 1 alias FROM SkMenuAliases A INNER JOIN SkMenu M ON M.id=A.menuId AND M.active=1 WHERE menuId=" + path[i].Id + " AND isRoot=0 ORDER BY [primary] DESC, alias";
                    dt = Cache.LoadQuery(query, "menu");
                    if (dt != null)
                    {
                        // Only isRoot=0 aliases are used for path segments. The first ancestor
                        // without one ends the path.
                        list[list.Count - 1] += "/";
                        list[list.Count - 1] += (string)dt.Rows[0]["alias"];
                        if (i == path.Count - 1) found = true;
                    }
                    else break;
                }
                // If the path stopped early, the page id is appended so Find can resolve it
                // through its numeric fallback. If even the root had no alias, the empty entry is
                // removed.
                if (!found)
                {
                    if (list[list.Count - 1] == "") list.RemoveAt(list.Count - 1);
                    else list[list.Count - 1] += "/" + menuId;
                }
            }

            return list;
        }

        /// <summary>
        /// Cached per menu id in the "menu" category. GetAliases always returns at least "/id", and
        /// the last entry has its leading slash stripped, so "/home/about/42" becomes
        /// "home/about/42" and a page with no aliases links as its bare id.
        /// </summary>
        public static string CreateLink(int menuId)
        {
            string cacheKey = "LinkToMenu/" + menuId;
            Cache.CacheDependencySql dep = new Cache.CacheDependencySql("SELECT getdate()", "menu");
            object objRet = new object();
            if (Cache.ObjectCached(cacheKey, dep, ref objRet))
            {
                return (string)objRet;
            }

            string link = menuId.ToString();
            List<string> aliases = GetAliases(menuId);
            if (aliases != null)
            {
                if (aliases.Count > 0)
                {
                    if (aliases[aliases.Count - 1][0] != '/')
                    {
                        link = aliases[aliases.Count - 1];
                    }
                    else link = aliases[aliases.Count - 1].Substring(1);
                }
            }

            Cache.SaveObject(cacheKey, link, dep);

            return link;
        }

        /// <summary>
        /// Returns the id of an active page on the site whose published content has a projection at
        /// this path matching filterQuery, or 0. filterQuery is added to the WHERE clause as given.
        /// The query uses TOP 1 with no ORDER BY.
        /// </summary>
        static int _FindProjection(int siteId, string path, string filterQuery)
        {
            string query;
            DataTable dt;
            query = "SELECT TOP 1 M.id as menuId FROM SkContentProjections CT INNER JOIN SkMenu M ON (M.contentId=CT.contentId AND M.active=1 AND M.siteId=" + siteId + ") WHERE path='" + Common.StringToSql(path) + "' AND " + filterQuery;
            dt = Cache.LoadQuery(query, "menu");
            if (dt != null) return (int)dt.Rows[0]["menuId"];
            else return 0;
        }

        /// <summary>
        /// The value's type chooses the column: integer values compare with valueInteger.
        /// </summary>
        public static int FindProjection(int siteId, string path, int value)
        {
            return _FindProjection(siteId, path, @"valueInteger=" + value);
        }

        /// <summary>
        /// String values compare with valueString, passed through Common.StringToSql.
        /// </summary>
        public static int FindProjection(int siteId, string path, string value)
        {
            return _FindProjection(siteId, path, @"valueString='" + Common.StringToSql(value) + "'");
        }

        /// <summary>
        /// Decimal values compare with valueDecimal, formatted by Common.DecimalToSql.
        /// </summary>
        public static int FindProjection(int siteId, string path, decimal value)
        {
            return _FindProjection(siteId, path, @"valueDecimal='" + Common.DecimalToSql(value) + "'");
        }

        /// <summary>
        /// A positive uniformId also restricts the page's uniformId. Otherwise the call falls back
        /// to the unfiltered overload.
        /// </summary>
        public static int FindProjection(int siteId, string path, int value, int uniformId)
        {
            if (uniformId > 0)
                return _FindProjection(siteId, path, @"valueInteger=" + value + @" AND M.uniformId=" + uniformId);
            else return FindProjection(siteId, path, value);
        }

        /// <summary>
        /// Same uniform filter as the integer version, for string values.
        /// </summary>
        public static int FindProjection(int siteId, string path, string value, int uniformId)
        {
            if (uniformId > 0)
                return _FindProjection(siteId, path, @"valueString='" + Common.StringToSql(value) + @"' AND M.uniformId=" + uniformId);
            else return FindProjection(siteId, path, value);
        }

        /// <summary>
        /// Same uniform filter as the integer version, for decimal values.
        /// </summary>
        public static int FindProjection(int siteId, string path, decimal value, int uniformId)
        {
            if (uniformId > 0)
                return _FindProjection(siteId, path, @"valueDecimal='" + Common.DecimalToSql(value) + @"' AND M.uniformId=" + uniformId);
            else return FindProjection(siteId, path, value);
        }

        /// <summary>
        /// Collects settings from the page and from each ancestor with published settings, starting
        /// nearest the page and merging each later one in with Xml.AddXml. Example: page 7
        /// (settings) under 3 (none) under 1 (settings) merges 7 then 1. Stops when
        /// FindFirstSettingsTag returns -1, and yields "" when none is found.
        /// </summary>
        public static void LoadSettings(int menuId, ref string settingsXml)
        {
            DataTable dt;
            string xml = "";
            int menuIter;
            Xml x = new Xml();
            Sql sql = new Sql();
            menuIter = FindFirstSettingsTag(sql, menuId, @"", false, true);
            while (menuIter > 0)
            {
                // With an empty tag, FindFirstSettingsTag returns only pages whose settings column
                // is non-null, so the cast below reads a value that was just checked.
                dt = Cache.LoadQuery(@"SELECT C.settings FROM SkMenu M INNER JOIN SkContents C ON C.id=M.contentId WHERE M.id=" + menuIter, "menu");
                if (dt != null)
                {
                    if (xml != "")
                    {
                        xml = x.AddXml(xml, (string)dt.Rows[0]["settings"]);
                    }
                    else xml = (string)dt.Rows[0]["settings"];
                }
                // Skips the page just used and continues upward from its parent. On a top-level
                // page, the skip leaves no path entries and the loop ends.
                menuIter = FindFirstSettingsTag(sql, menuIter, @"", true, true);
            }
            sql.Close();
            settingsXml = xml;
        }

        /// <summary>
        /// Position of id in the path list, or -1 when absent or when the list is null.
        /// </summary>
        public static int FindIdInPath(int id, List<Menu.Row> path)
        {
            if (path != null)
            {
                for (int p = 0; p <= path.Count - 1; p++)
                {
                    if (path[p].Id == id) return p;
                }
            }
            return -1;
        }

        public static bool IdInPath(int id, List<Menu.Row> path)
        {
            return FindIdInPath(id, path) >= 0;
        }

        /// <summary>
        /// Defaults ignoreSortOrder to true, so a new page is placed after its siblings.
        /// </summary>
        public static int AddMenu(Menu.Row row) { return AddMenu(row, true); }
        /// <summary>
        /// Returns the new page id, or 0 when the title check blocks the insert. DateCreated,
        /// DatePublished and showInIndex are not in the INSERT. After inserting, both cache
        /// categories are dropped with the update flag.
        /// </summary>
        public static int AddMenu(Menu.Row row, bool ignoreSortOrder)
        {
            // Insert into menu
            Sql sql = new Sql();
            // Refuses a second active page with the same title under the same parent (top-level
            // pages: of the same site) and returns 0 in that case.
            if (sql.LoadQuery("SELECT id FROM SkMenu WHERE active=1 AND siteId=" + row.SiteId + " AND menuTitle='" + Common.StringToSql(row.MenuTitle) + "' AND parentId" + (row.ParentId > 0 ? @"=" + row.ParentId : " IS NULL")) == null)
            {
                // The large value puts the page after siblings with ordinary sort orders. For
                // example, siblings at 1, 2 and 3 place the new page fourth.
                if (ignoreSortOrder) row.SortOrder = 999999.9M;
                sql.ExecuteQuery("INSERT INTO SkMenu (menuTitle, contentTitle, keyword, contentId, uniformId, active, siteId, parentId, visible, firstPage, disableCache, target, sticky, [sortOrder]) VALUES ('" + Common.StringToSql(row.MenuTitle) + "', '" + Common.StringToSql(row.ContentTitle) + "', '" + Common.StringToSql(row.Keyword) + "', " + Common.IntToSql(row.ContentId, 0) + ", " + Common.IntToSql(row.UniformId, 0) + ", " + Common.BitToSql(row.Active) + ", " + row.SiteId + ", " + Common.IntToSql(row.ParentId, 0) + ", " + Common.BitToSql(row.Visible) + ", " + Common.BitToSql(row.FirstPage) + ", " + Common.BitToSql(row.DisableCache) + ", '" + Common.StringToSql(row.Target) + "', " + Common.BitToSql(row.Sticky) + ", " + Common.DecimalToSql(row.SortOrder) + ");");
                DropCache(true);
                return sql.LastId;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds an active, non-sticky, unpublished page with null keyword and content and
        /// uniformId 0, so the Row constructor runs its SkUniforms lookup for id 0. The page is
        /// then added at the end of its siblings.
        /// </summary>
        public static int AddMenu(int parentId, int siteId, string menuTitle, string contentTitle, string target, bool visible)
        {
            Menu.Row row = new Menu.Row(0, menuTitle, contentTitle, null, target, 0, null, 0, siteId, parentId, System.DateTime.Now, System.DateTime.MinValue, 0, false, 0, visible, false, false, false, false, true, false, false, false);
            return AddMenu(row);
        }

        /// <summary>
        /// Inserts a content record for the page without publishing it, writing NULL for a null
        /// settings or notes value. Returns the new content id.
        /// </summary>
        public static int AddContent(int menuId, int uniformId, string settings, string source, int authorId, string notes)
        {
            Sql sql = new Sql();
            sql.ExecuteQuery("INSERT INTO SkContents (source, settings, authorId, menuId, uniformId, notes) VALUES ('" + Common.StringToSql(source) + "', " + (settings != null ? "'" + Common.StringToSql(settings) + "'" : "NULL") + ", " + authorId + ", " + menuId + ", " + uniformId + ", " + (notes != null ? "'" + Common.StringToSql(notes) + "'" : "NULL") + ")");
            DropCache(true);
            return sql.LastId;
        }

        /// <summary>
        /// Publishes content on the page named by the content's own menuId, copying its uniformId
        /// and setting the date and author. Returns false when the content id does not exist.
        /// </summary>
        public static bool PublishContent(int contentId, int userId)
        {
            Sql sql = new Sql();
            DataTable dt = sql.LoadQuery("SELECT menuId, uniformId FROM SkContents WHERE id=" + contentId);
            if (dt != null)
            {
                sql.ExecuteQuery("UPDATE SkMenu SET contentId=" + contentId + ", uniformId=" + (int)dt.Rows[0]["uniformId"] + ", datePublished=getdate(), publishedAuthorId=" + userId + " WHERE id=" + (int)dt.Rows[0]["menuId"]);
                DropCache(true);
                return true;
            }
            else return false;
        }
    }
}
