/*
 * Caches SQL query results in application state and keeps a second cache of arbitrary objects in
 * application or session state. Query results live in the "SqlCache" dictionary under the key
 * category + "/" + query. The "SqlCacheCategories" hashtable maps each category to the list of
 * keys it owns, which is what lets a whole category be dropped at once. Each drop stamps a
 * dateDeleted row in SkCacheCategories and mirrors that time in "SqlCacheDeleted/<category>", and
 * CheckAndDropSqlCache compares the two to pick up drops recorded in the database. Cached objects
 * are reused only while the string from DependencyToString still equals the one stored at save
 * time.
 */
using System;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;
using System.Web.Mail;
using System.Web.Security;
using System.Data;
using System.Security.Cryptography;
using System.Runtime;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Threading;
using System.Drawing.Design;

namespace ValtaVik
{
	public static partial class Cache
	{
		/// <summary>
		/// Starts as true, but Init overwrites it from the SqlCacheEnabled setting on every call.
		/// </summary>
		private static bool sqlCacheEnabled = true;
		/// <summary>
		/// Starts as 86400 seconds (one day), but Init replaces it from SqlCacheTimeout, passing
		/// 18000 seconds (five hours) as the fallback.
		/// </summary>
		private static int sqlCacheTimeout = 60 * 60 * 24; // seconds

		/// <summary>
        /// Initializes the Cache instance.
        /// </summary>
        public static void Init()
        {
            // The settings are reread on each call, so a changed setting applies from the next
            // LoadQuery, drop or statistics call.
            sqlCacheEnabled = Common.VerifyTrue(Common.GetSetting("SqlCacheEnabled"));
            sqlCacheTimeout = Common.CheckNum(Common.GetSetting("SqlCacheTimeout"), 18000);

            // Each collection is created only when absent, so entries already cached survive later
            // Init calls.
            if (Core.Application["SqlCache"] == null)
            {
                Core.Application.Lock();
                Core.Application["SqlCache"] = new Dictionary<string, SqlCacheEntry>();
                Core.Application.UnLock();
            }

            if (Core.Application["SqlCacheCategories"] == null)
            {
                Core.Application.Lock();
                Core.Application["SqlCacheCategories"] = new Hashtable();
                Core.Application.UnLock();
            }
        }

		/// <summary>
		/// Loads a query into the cache.
		/// </summary>
		/// <param name="query">SQL query</param>
		/// <param name="category">Cache category</param>
		/// <returns>DataTable</returns>
		public static DataTable LoadQuery(string query, string category)
		{
            // Uses closeConnectionAfter = true.
            return LoadQuery(query,category,true);
		}
        /// <summary>
        /// Loads a query into the cache.
        /// </summary>
        /// <param name="query">SQL query</param>
        /// <param name="category">Cache category</param>
        /// <returns>DataTable</returns>
        public static DataTable LoadQuery(string query, string category, bool closeConnectionAfter)
        {
            // Init must run first so that the two casts below find existing collections.
            Init();

            Dictionary<string, SqlCacheEntry> data = (Dictionary<string, SqlCacheEntry>)Core.Application["SqlCache"];
            Hashtable categories = (Hashtable)Core.Application["SqlCacheCategories"];

            if (sqlCacheEnabled)
            {
                bool create = false; // Create new cache entry?
                // The key includes the category, so one query cached under "registry" and under
                // "news" gives two entries, "registry/SELECT ..." and "news/SELECT ...".
                string fullQuery = category + "/" + query;

                SqlCacheEntry sqlCacheEntry;
                bool inCache;
                // The lock covers only the lookup; a database load for a missing entry runs after
                // UnLock, so other requests are not held during the query.
                Core.Application.Lock();
                try
                {
                    inCache = data.TryGetValue(fullQuery, out sqlCacheEntry);
                }
                finally
                {
                    Core.Application.UnLock();
                }

                // A fresh hit returns Source.Copy(), so callers can change the table without
                // altering the cached one. An entry whose Source is null keeps returning null
                // until it expires. With a timeout of 18000, an entry stored at 10:00:00 is stale
                // from 15:00:00, because the check uses >=.
                if (inCache)
                {
                    // Query in cache:

                    if ((DateTime.Now - sqlCacheEntry.Date).TotalSeconds >= sqlCacheTimeout)
                    {
                        // Query is outdated:
                        create = true;
                    }
                    else
                    {
                        // Query in cache and not outdated:
                        return sqlCacheEntry.Source == null ? null : sqlCacheEntry.Source.Copy();
                    }
                }
                else
                {
                    // Query not in cache:
                    create = true;
                }

                if (create)
                {
                    // Create new cache entry
                    Sql sql = new Sql();
                    // A null result is stored as well, so a query that returned null is not rerun
                    // until the entry expires or its category is dropped.
                    DataTable source = sql.LoadQuery(query,closeConnectionAfter);

                    Core.Application.Lock();
                    // The indexer overwrites a stale entry for the same key instead of adding a
                    // second one.
                    data[fullQuery] = new SqlCacheEntry(source, category, DateTime.Now);

                    if (categories[category] == null)
                        categories[category] = new List<string>();

                    // The Contains check keeps a refreshed key from appearing twice in its
                    // category list, which keeps the ItemCount from FetchStats equal to the number
                    // of distinct keys.
                    if (!((List<string>)categories[category]).Contains(fullQuery))
                    {
                        ((List<string>)categories[category]).Add(fullQuery);
                    }

                    Core.Application.UnLock();

                    // The copy is returned and the original stays in the cache.
                    return source == null ? null : source.Copy();
                }
            }
            else
            {
                // With caching off, the one-argument Sql.LoadQuery is used and
                // closeConnectionAfter is not passed on.
                Sql sql = new Sql();
                return sql.LoadQuery(query);
            }

            return null;
        }

        /// <summary>
        /// Gets the available cache categories.
        /// </summary>
        /// <returns>List of string</returns>
        public static List<string> GetSqlCacheCategories()
        {
            // The names are the hashtable keys, in no set order. A dropped category keeps its key
            // with an empty list, so it is still listed here.
            Init();

            Hashtable categories = (Hashtable)Core.Application["SqlCacheCategories"];
            List<string> temp = new List<string>();

            foreach (DictionaryEntry entry in categories)
                temp.Add((string)entry.Key);
            
            return temp;
        }

        /// <summary>
        /// Drops a specific category from the cache.
        /// </summary>
        /// <returns>0 on success, -1 if the category is not cached</returns>
        public static int DropSqlCacheCategory(string category)
        {
            // Locks application state and records the drop in the database.
            return DropSqlCacheCategory(category, true, true);
        }

        /// <summary>
        /// Drops a specific category from the cache.
        /// </summary>
        /// <returns>0 on success, -1 if the category is not cached</returns>
        public static int DropSqlCacheCategory(string category, bool updateInDatabase)
        {
            // Always takes the application lock.
            return DropSqlCacheCategory(category, true, updateInDatabase);
        }

        /// <summary>
        /// Drops a specific category from the cache.
        /// </summary>
        /// <returns>0 on success, -1 if the category is not cached</returns>
        public static int DropSqlCacheCategory(string category, bool lockApplication, bool updateInDatabase)
        {
            // The Sql instance is opened with closing turned off (false) so the same connection
            // serves the later SELECT; it is closed at the -1 return or after the dateDeleted
            // read.
            Sql sql = new Sql();
            DataTable sqlResult;

            if (updateInDatabase)
            {
                // A non-null result is treated as an existing row, whose dateDeleted is set to the
                // server time; otherwise a row is inserted for the category.
                sqlResult = sql.LoadQuery("SELECT id FROM SkCacheCategories WHERE category='" + Common.StringToSql(category) + "'", false);
                if (sqlResult != null)
                    sql.ExecuteQuery("UPDATE SkCacheCategories SET dateDeleted=getdate() WHERE id=" + sqlResult.Rows[0]["id"], false);
                else
                    sql.ExecuteQuery("INSERT INTO SkCacheCategories (category, dateDeleted) VALUES ('" + Common.StringToSql(category) + "', getdate())", false);
            }

            Init();

            Dictionary<string, SqlCacheEntry> data = (Dictionary<string, SqlCacheEntry>)Core.Application["SqlCache"];
            Hashtable categories = (Hashtable)Core.Application["SqlCacheCategories"];

            // Returns -1 when this process never cached the category, even though the database
            // timestamp above has already been written.
            if (categories[category] == null)
            {
                // Close is called only when updateInDatabase opened the connection above.
                if (updateInDatabase)
                    sql.Close();
                return -1;
            }
            else
            {
                // DropSqlCache passes false because it already holds the lock for the whole loop.
                if (lockApplication)
                    Core.Application.Lock();

                // Reads the stored dateDeleted back, so the local marker matches the database
                // value that CheckAndDropSqlCache compares against with dateDeleted > marker. When
                // no row comes back, the current time is used instead.
                sqlResult = sql.LoadQuery("SELECT dateDeleted FROM SkCacheCategories WHERE category='" + Common.StringToSql(category) + "'");
                if (sqlResult != null)
                    Core.Application["SqlCacheDeleted/" + category] = (DateTime)sqlResult.Rows[0][0];
                else
                    Core.Application["SqlCacheDeleted/" + category] = DateTime.Now;

                sql.Close();

                // Each key of the category is removed from SqlCache, then the list is cleared. The
                // category key stays in the hashtable with an empty list, so statistics then
                // report 0 items for it.
                List<string> _categories = (List<string>)categories[category];
                for (int i = 0;i<=_categories.Count-1;i++)
                    data.Remove(_categories[i]);
                _categories.Clear();

                if (lockApplication)
                    Core.Application.UnLock();

                // Forces a collection, then waits for finalizers, after the cached tables are
                // released.
                GC.Collect();
                GC.WaitForPendingFinalizers();

                return 0;
            }
        }

        /// <summary>
        /// Removes the complete SQL cache.
        /// </summary>
        /// <returns>String</returns>
        public static string DropSqlCache()
        {
            // Does not stamp the database.
            return DropSqlCache(false);
        }

        /// <summary>
        /// Removes the complete SQL cache.
        /// </summary>
        /// <returns>String</returns>
        public static string DropSqlCache(bool updateDatabase)
        {
            // The result reads like "Dropped categories on <root>: registry, news".
            string ret = "Dropped categories on " + Common.RootUrl() + ": ";

            // The lock is held across all category drops, so each inner call passes
            // lockApplication = false.
            Core.Application.Lock();

            List<string> keys = Categories;
            if (keys != null)
            {
                for (int i = 0; i <= keys.Count - 1; i++)
                {
                    if (i > 0) ret = ret + ", ";
                    ret = ret + keys[i];
                    // updateInDatabase is false, so no row is inserted or updated. The dateDeleted
                    // SELECT in DropSqlCacheCategory still runs for each category that has a list.
                    DropSqlCacheCategory(keys[i], false, false);
                }
            }

            // "ActiveApplicationId" in application state is cleared here as well.
            Core.Application["ActiveApplicationId"] = null;

            Core.Application.UnLock();

            if (updateDatabase)
            {
                Sql sql = new Sql();
                // A single UPDATE with no WHERE stamps every category row. After that,
                // CheckAndDropSqlCache finds dateDeleted newer than any local marker set before
                // it.
                sql.ExecuteQuery("UPDATE SkCacheCategories SET dateDeleted=getdate();");
            }

            return ret;
        }

        /// <summary>
        /// Gets the local path where HTML objects are saved.
        /// </summary>
        /// <returns>String</returns>
        public static string Folder()
        {
            string ret = "";

            // A non-empty PageCacheFolder setting wins; otherwise the "cache/" folder under the
            // root URL path is mapped to a disk path.
            if (Common.GetSetting("PageCacheFolder") != "")
                ret = Common.GetSetting("PageCacheFolder");
            else
                ret = Core.Server.MapPath(Common.RootUrlPath() + "cache/");

            // Ensures exactly one trailing backslash, so callers can append file names directly.
            if (ret.Substring(ret.Length - 1, 1) != "\\")
                ret = ret + "\\";

            return ret;
        }

		/// <summary>
		/// Gets the available cache categories.
		/// </summary>
		/// <returns>List of string</returns>
		public static List<string> Categories
		{
			get
			{
                // Each read builds a new list, so a caller can drop categories while iterating it
                // without changing the list being walked.
                Init();
                Hashtable categories = (Hashtable)Core.Application["SqlCacheCategories"];

                if (categories != null)
				{
					List<string> temp = new List<string>();
                    foreach (DictionaryEntry entry in categories)
                        temp.Add((string)entry.Key);
					return temp;
				}

				return null;
			}
		}

		/// <summary>
		/// Gets statistics from the SQL cache.
		/// </summary>
		/// <returns>List of SqlCacheStatistics instances</returns>
		public static List<Stats.SqlCacheStatistics> GetSqlStatistics()
		{
			// Categories is read twice here, and each read gives a separate snapshot. FetchStats
			// sets ItemCount to the length of the category's key list and leaves Size at 0.
			if (Categories != null)
			{
				List<Stats.SqlCacheStatistics> stats = new List<Stats.SqlCacheStatistics>();

				// Fetch all available statistics
				List<string> keys = Categories;
				for (int i = 0;i<=keys.Count-1;i++)
				{
					Stats.SqlCacheStatistics item = new Stats.SqlCacheStatistics(keys[i]);
					item.FetchStats();
					stats.Add(item);
				}

				return stats;
			}

			return null;
		}

        /// <summary>
        /// Converts a CacheDependencySql, CacheDependencyFile or CacheDependencyString into a string, based upon a SQL query result or given string.
        /// </summary>
        /// <param name="obj">Either a CacheDependencySql, CacheDependencyFile or CacheDependencyString</param>
        /// <returns>String</returns>
        public static string DependencyToString(object obj)
        {
            // A null dependency becomes "NULL", so an object saved and checked with null
            // dependencies always matches.
            if (Common.IsNull(obj))
                return "NULL";

            // Dispatch is on the full runtime type name; nested types are written with "+". A
            // subclass of these types has a different name and falls through to the exception.
            switch (obj.GetType().ToString())
            {
                case "ValtaVik.Cache+CacheDependencySql":
                    CacheDependencySql dep1 = (CacheDependencySql)obj;
                    // With a category, the dependency query is itself cached through LoadQuery, so
                    // the check hits the database only after a timeout or a drop. Without one, the
                    // query runs every time. In both cases the first column of the first row is
                    // used.
                    if (dep1.CacheCategory != "")
                    {
                        DataTable result1 = LoadQuery(dep1.Query, dep1.CacheCategory);
                        if (result1 != null) return Common.SqlFieldToString(result1.Rows[0][0]);
                    }
                    else
                    {
                        Sql sql = new Sql();
                        DataTable result2 = sql.LoadQuery(dep1.Query);
                        if (result2 != null) return Common.SqlFieldToString(result2.Rows[0][0]);
                    }
                    return "NULL";

                case "ValtaVik.Cache+CacheDependencyString":
                    CacheDependencyString dep2 = (CacheDependencyString)obj;
                    return dep2.Value;

                case "ValtaVik.Cache+CacheDependencyFile":
                    CacheDependencyFile dep3 = (CacheDependencyFile)obj;
                    // Date is captured when the dependency object is built. If the file info
                    // cannot be read, DateTime.Now is used, so that string differs between
                    // dependency objects built at different times.
                    return dep3.Date.ToString();

                default:
                    // Any type other than the three above throws, including a plain
                    // CacheDependency.
                    throw new Exception("DependencyToString(): object of type " + obj.GetType().ToString() + " not supported. Please upgrade your library!");
            }
        }

        /// <summary>
        /// Checks whether an object is cached with an unchanged dependency and retrieves it.
        /// </summary>
        /// <param name="uniqueId">Unique object identifier</param>
        /// <param name="obj">Receives the cached object</param>
        /// <param name="dependency">CacheDependencyString, CacheDependencySql, CacheDependencyFile or null</param>
        /// <param name="storage">Application or session storage</param>
        public static bool ObjectCached(string uniqueId, object dependency, ref object obj, StorageType storage)
        {
            // While ObjectCacheEnabled is off, this always returns false.
            if (Common.VerifyTrue(Common.GetSetting("ObjectCacheEnabled")))
            {
                bool exists = false;

                if (storage == StorageType.Application)
                    exists = (Core.Application["CachedObjects"] != null);
                else
                    exists = (HttpContext.Current.Session["CachedObjects"] != null);

                if (exists)
                {
                    Dictionary<string, CachedObject> data;

                    if (storage == StorageType.Application)
                        data = (Dictionary<string, CachedObject>)Core.Application["CachedObjects"];
                    else
                        data = (Dictionary<string, CachedObject>)HttpContext.Current.Session["CachedObjects"];

                    if (data != null)
                    {
                        CachedObject cachedObject;
                        bool found;
                        // Only application storage is locked. Session storage uses the current
                        // request's session dictionary.
                        if (storage == StorageType.Application)
                            Core.Application.Lock();
                        try
                        {
                            found = data.TryGetValue(uniqueId, out cachedObject);
                        }
                        finally
                        {
                            if (storage == StorageType.Application)
                                Core.Application.UnLock();
                        }

                        if (found)
                        {

                            // The dependency string is recomputed now and compared with the one
                            // stored at save time. If a SQL dependency's value changes from "5" to
                            // "6", the result is a miss. The old entry is not removed; the next
                            // SaveObject overwrites it.
                            if (cachedObject.Dependency == DependencyToString(dependency))
                            {
                                // Object in cache:
                                obj = cachedObject.Object;
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Uses application storage.
        /// </summary>
        public static bool ObjectCached(string uniqueId, object dependency, ref object obj)
        {
            return ObjectCached(uniqueId, dependency, ref obj, StorageType.Application);
        }

        /// <summary>
        /// Saves a generic object to the application instance and cache it.
        /// </summary>
        /// <param name="uniqueId">Unique object identifier</param>
        /// <param name="obj">Object that should be cached</param>
        /// <param name="dependency">CacheDependencyString, CacheDependencySql, CacheDependencyFile or null</param>
        /// <param name="storage">Application or session storage</param>
        public static void SaveObject(string uniqueId, object obj, object dependency, StorageType storage)
        {
            // Nothing is stored while the setting is off. The dictionary is created on first save,
            // inside the lock for application storage.
            if (Common.VerifyTrue(Common.GetSetting("ObjectCacheEnabled")))
            {
                Dictionary<string, CachedObject> data;

                if (storage == StorageType.Application)
                {
                    Core.Application.Lock();

                    if (Core.Application["CachedObjects"] == null)
                        Core.Application["CachedObjects"] = new Dictionary<string, CachedObject>();

                    data = (Dictionary<string, CachedObject>)Core.Application["CachedObjects"];
                }
                else
                {
                    if (HttpContext.Current.Session["CachedObjects"] == null)
                        HttpContext.Current.Session["CachedObjects"] = new Dictionary<string, CachedObject>();

                    data = (Dictionary<string, CachedObject>)HttpContext.Current.Session["CachedObjects"];
                }

                // For application storage this runs while the lock is held, so a SQL dependency
                // query executes inside it.
                data[uniqueId] = new CachedObject(obj, DependencyToString(dependency));

                if (storage == StorageType.Application)
                    Core.Application.UnLock();
            }
        }

        /// <summary>
        /// Uses application storage.
        /// </summary>
        public static void SaveObject(string uniqueId, object obj, object dependency)
        {
            SaveObject(uniqueId, obj, dependency, StorageType.Application);
        }

        /// <summary>
        /// Drops the entire cached object instance.
        /// </summary>
        /// <returns>String</returns>
        public static string DropObjectCache(StorageType storage)
        {
            // Creates an empty dictionary if none exists, so the count below is 0 rather than an
            // error.
            if (Common.VerifyTrue(Common.GetSetting("ObjectCacheEnabled")))
            {
                Dictionary<string, CachedObject> data;

                if (storage == StorageType.Application)
                {
                    Core.Application.Lock();

                    if (Core.Application["CachedObjects"] == null)
                        Core.Application["CachedObjects"] = new Dictionary<string, CachedObject>();

                    data = (Dictionary<string, CachedObject>)Core.Application["CachedObjects"];
                }
                else
                {
                    if (HttpContext.Current.Session["CachedObjects"] == null)
                        HttpContext.Current.Session["CachedObjects"] = new Dictionary<string, CachedObject>();

                    data = (Dictionary<string, CachedObject>)HttpContext.Current.Session["CachedObjects"];
                }

                string ret = "Dropped objects on " + Common.RootUrl() + ": ";
                int num = 0;

                if (data != null)
                {
                    // Keys are copied first, because removing from a Dictionary while enumerating
                    // it throws InvalidOperationException.
                    List<string> keys = new List<string>();
                    foreach (KeyValuePair<string,CachedObject> entry in data)
                        keys.Add(entry.Key);

                    for (int i = 0; i <= keys.Count - 1; i++)
                        data.Remove(keys[i]);

                    num = keys.Count;
                }

                // Appends the number removed, for example "... : 3".
                ret += num;

                if (storage == StorageType.Application)
                    Core.Application.UnLock();

                GC.Collect();
                return ret;
            }
            else return "ObjectCache disabled.";
        }

        /// <summary>
        /// Checks to see if the SQL cache is outdated and removes if needed.
        /// </summary>
        public static void CheckAndDropSqlCache()
        {
            // Builds one OR query over all local categories and asks the database which of them
            // were dropped after this process last dropped them.
            string query = "";

            // Get all cache categories:
            List<string> applicationalCategories = GetSqlCacheCategories();
            for (int i = 0; i <= applicationalCategories.Count - 1; i++)
            {
                // For categories "registry" (marker known) and "news" (no marker), the query
                // becomes "SELECT category FROM SkCacheCategories WHERE (category='registry' AND
                // dateDeleted > X) OR (category='news')".
                if (query == "") query += "SELECT category FROM SkCacheCategories WHERE ";
                else query += " OR ";

                // Get the date when the category was last updated within the application instance:
                if (Core.Application["SqlCacheDeleted/" + applicationalCategories[i]] != null)
                {
                    DateTime deleted = (DateTime)Core.Application["SqlCacheDeleted/" + applicationalCategories[i]];
                    query += "(category='" + Common.StringToSql(applicationalCategories[i]) + "' AND dateDeleted > " + Common.DateToSql(deleted) + ")";
                }
                else
                {
                    // A category with no marker is matched by name alone, so any database row for
                    // it causes a drop. Its marker is then set to the start of the year 2000
                    // (DateTime.MinValue plus 1999 years), and the drop below replaces it with the
                    // database time.
                    query += "(category='" + Common.StringToSql(applicationalCategories[i]) + "')";
                    Core.Application["SqlCacheDeleted/" + applicationalCategories[i]] = DateTime.MinValue.AddYears(1999);
                }
            }

            // An empty query means there are no local categories, so the database is not
            // contacted.
            if (query != "")
            {
                // Get the remote categories that has been deleted
                Sql sql = new Sql();
                DataTable sqlResult = sql.LoadQuery(query);

                if (sqlResult != null)
                    for (int i = 0; i <= sqlResult.Rows.Count - 1; i++)
                    {
                        // Drops locally with the application lock taken but without stamping the
                        // database again; the drop resets the local marker to the stored
                        // dateDeleted.
                        DropSqlCacheCategory((string)sqlResult.Rows[i]["category"], false);
                    }
            }
        }

	}
}
