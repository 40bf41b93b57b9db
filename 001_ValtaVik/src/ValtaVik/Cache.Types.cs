using System;
using System.Collections.Generic;
using System.Web;
using System.Collections;
using System.Data;

namespace ValtaVik
{
	public static partial class Cache
	{
		#region class Stats
		[Serializable]
		public class Stats {
			/// <summary>
			/// Combines two lists of SqlCacheStatistics into one big list.
			/// </summary>
			/// <param name="stats1">Source 1</param>
			/// <param name="stats2">Source 2</param>
			/// <returns>List of SqlCacheStatistics</returns>
			public static List<SqlCacheStatistics> Combine(List<SqlCacheStatistics> stats1, List<SqlCacheStatistics> stats2)
			{
				// Merges by category name. Counts are summed for names found in both lists; stats1
				// order comes first, then names found only in stats2. Example: [a:3, b:1] and
				// [b:2, c:5] give [a:3, b:3, c:5]. The inputs are not modified, and Size is not
				// carried over.
				List<Cache.Stats.SqlCacheStatistics> data = new List<Cache.Stats.SqlCacheStatistics>();

				// Add all items of the first list into the new list
				if (stats1 != null)
				{
					for(int i = 0; i<=stats1.Count-1;i++)
					{
						Cache.Stats.SqlCacheStatistics item = new Cache.Stats.SqlCacheStatistics(stats1[i].Category);
						item.ItemCount = stats1[i].ItemCount;

						// Search for additional items in the other list!
						if (stats2 != null)
						{
							for (int a = 0; a <= stats2.Count-1 ; a++)
								if (stats1[i].Category == stats2[a].Category)
								{
									item.ItemCount = item.ItemCount + stats2[a].ItemCount;
									// Only the first stats2 entry with a matching name is added.
									// Further duplicates in stats2 are lost, because the second
									// pass treats them as found.
									break;
								}
						}

						data.Add(item);
					}
				}

				// Search for items that exists in the second list that doesnt exist in the first list:
				if (stats2 != null)
				{
					for(int i = 0; i <= stats2.Count-1;i++)
					{
						bool found = false;
						if (stats1 != null)
						{
							for (int a = 0; a <= stats1.Count-1; a++)
								if (stats2[i].Category == stats1[a].Category)
								{
									found = true;
									break;
								}
						}

						if (!found)
						{
							Cache.Stats.SqlCacheStatistics item = new Cache.Stats.SqlCacheStatistics(stats2[i].Category);
							item.ItemCount = stats2[i].ItemCount;
							data.Add(item);
						}
					}
				}

				return data;
			}

			[Serializable]
			public class SqlCacheStatistics {
				private string category = "";
				private long itemCount = 0;
				private long size = 0;

				public SqlCacheStatistics() { }

				/// <summary>
				/// Initializes a new SqlCacheStatistics instance.
				/// </summary>
				public SqlCacheStatistics(string category)
				{
					this.category = category;
					size = 0;
					itemCount = 0;
				}

				/// <summary>
				/// Gets the name of the cache category.
				/// </summary>
				/// <returns>String</returns>
				public string Category
				{
					get { return category; }
				}

				/// <summary>
				/// Gets the number of item cached in the category.
				/// </summary>
				/// <returns>Long</returns>
				public long ItemCount
				{
					set { itemCount = value; }
					get { return itemCount; }
				}

				/// <summary>
				/// Gets the approximate size of the category.
				/// </summary>
				/// <returns>Long</returns>
				public long Size
				{
					set { size = value; }
					get { return size; }
				}

				/// <summary>
				/// Gets the date for the last deletion.
				/// </summary>
				/// <returns>DateTime</returns>
				public DateTime Deleted
				{
					get
					{
						// MinValue means this server has neither dropped nor checked the category.
						// After a first CheckAndDropSqlCache, it holds the placeholder or a drop
						// date from the database.
						if (Core.Application["SqlCacheDeleted/" + category] == null) return DateTime.MinValue;
						return (DateTime)Core.Application["SqlCacheDeleted/" + category];
					}
				}

				private long GetRowSize(DataTable table, int row)
				{
					long size = 0;
					for (int i = 0; i <= table.Columns.Count - 1; i++)
						size += Common.SqlFieldToString(table.Rows[row][i]).Length;
					return size;
				}

				/// <summary>
				/// Fetches statistics about the specific cache category.
				/// </summary>
				public void FetchStats()
				{
					Cache.Init();

					Dictionary<string, SqlCacheEntry> data = (Dictionary<string, SqlCacheEntry>)Core.Application["SqlCache"];
					Hashtable categories = (Hashtable)Core.Application["SqlCacheCategories"];

					// ItemCount is the number of keys recorded for the category, expired entries
					// included. It is 0 after a drop because the key list is cleared.
					if (categories[category] == null)
					{
						itemCount = 0;
						size = 0;
					}
					else
					{
						itemCount = ((List<string>)categories[category]).Count;
						// Size is always reset to 0 here.
						size = 0;
					}
				}
			}

			/// <summary>
			/// Initializes a new version of the Stats class.
			/// </summary>
			public Stats() { }
		}
		#endregion

		#region class CachedControl
		public class CachedControl
		{
			private string content;
			private string dependency;
			private DateTime updated;

			public CachedControl(string content, string dependency)
			{
				this.content = content;
				this.dependency = dependency;
				this.updated = DateTime.Now;
			}

			public string Content
			{
				get { return content; }
			}

			public string Dependency
			{
				get { return dependency; }
			}

			public DateTime Updated
			{
				get { return updated; }
			}
		}
		#endregion

		#region class CachedObject
		public class CachedObject
		{
			private object obj;
			private string dependency;
			private DateTime updated;

			public CachedObject(object obj, string dependency)
			{
				this.obj = obj;
				this.dependency = dependency;
				this.updated = DateTime.Now;
			}

			public object Object
			{
				get { return obj; }
			}

			/// <summary>
			/// Holds the DependencyToString value from save time, which ObjectCached compares
			/// against the current value.
			/// </summary>
			public string Dependency
			{
				get { return dependency; }
			}

			public DateTime Updated
			{
				get { return updated; }
			}
		}
		#endregion

		#region class CacheDependency
		/// <summary>
		/// Marker base only. DependencyToString accepts just the three exact subclasses below,
		/// matched by type name.
		/// </summary>
		public class CacheDependency
		{
			public CacheDependency() { }
		}
		#endregion

		#region class CacheDependencySql
		public class CacheDependencySql : Cache.CacheDependency
		{
			private string query = "";
			private string cacheCategory = "";

			/// <summary>
			/// Initializes a new CacheDependencySql instance.
			/// </summary>
			/// <param name="query">SQL query</param>
			/// <param name="cacheCategory">Cache category (optimal)</param>
			public CacheDependencySql(string query,string cacheCategory)
			{
				this.query = query;
				// An empty cacheCategory makes DependencyToString run the query directly on each
				// evaluation instead of going through the SQL cache.
				this.cacheCategory = cacheCategory;
			}

			/// <summary>
			/// Gets the associated SQL query.
			/// </summary>
			/// <returns>String</returns>
			public string Query
			{
				get { return query; }
			}

			/// <summary>
			/// Gets the query cache category.
			/// </summary>
			/// <returns>String</returns>
			public string CacheCategory
			{
				get { return cacheCategory; }
			}
		}
		#endregion

		#region class CacheDependencyString
		public class CacheDependencyString : Cache.CacheDependency
		{
			string value = "";

			/// <summary>
			/// Initializes a new CacheDependencyString instance.
			/// </summary>
			/// <param name="value">The value</param>
			public CacheDependencyString(string value)
			{
				this.value = value;
			}

			/// <summary>
			/// Gets the depedency value.
			/// </summary>
			/// <returns>String</returns>
			public string Value
			{
				get { return value; }
			}
		}
		#endregion

		#region class CacheDependencyFile
		public class CacheDependencyFile : Cache.CacheDependency
		{
			private string file = "";
			private DateTime date = DateTime.MinValue;

			/// <summary>
			/// Initializes a new CacheDependencyFile instance.
			/// </summary>
			/// <param name="file">File path</param>
			public CacheDependencyFile(string file)
			{
				this.file = file;
				// Reads the getter while date is still MinValue, so the file's write time is fixed
				// at construction. Later changes to the file are not seen by this instance. If
				// reading fails, the current time is captured instead, and a later instance will
				// produce a different dependency string.
				this.date = Date;
			}

			/// <summary>
			/// Gets the file path.
			/// </summary>
			/// <returns>String</returns>
			public string File
			{
				get { return file; }
			}

			/// <summary>
			/// Gets the file write time.
			/// </summary>
			/// <returns>DateTime</returns>
			public DateTime Date
			{
				get
				{
					if (date == DateTime.MinValue)
					{
						try
						{
							System.IO.FileInfo info = new System.IO.FileInfo(File);
							return info.LastWriteTime;
						}
						catch
						{
							return DateTime.Now;
						}
					}
					return date;
				}
			}
		}
		#endregion

		#region class SqlCacheEntry
		public class SqlCacheEntry {
			private string category;
			private DateTime date;
			private DataTable source;

			/// <summary>
			/// Initializes a new SqlCacheEntry instance.
			/// </summary>
			/// <param name="source">DataTable</param>
			/// <param name="category">Cache category</param>
			public SqlCacheEntry(DataTable source, string category, DateTime date)
			{
				this.category = category;
				this.date = date;
				// Source may be null; LoadQuery stores it and returns null for it. Date is the
				// load time that expiry is measured from.
				this.source = source;
			}

			/// <summary>
			/// Gets/sets the cache category.
			/// </summary>
			/// <returns>String</returns>
			public string Category
			{
				set { category = value; }
				get { return category; }
			}

			/// <summary>
			/// Gets/sets the cache date.
			/// </summary>
			/// <returns>DateTime</returns>
			public DateTime Date
			{
				set { date = value; }
				get { return date; }
			}

			/// <summary>
			/// Gets/sets the cached DataTable value.
			/// </summary>
			/// <returns>DataTable</returns>
			public DataTable Source
			{
				set { source = value; }
				get { return source; }
			}
		}
		#endregion

		#region enum StorageType
		/// <summary>
		/// Session storage needs HttpContext.Current.Session to be available in the calling
		/// request.
		/// </summary>
		public enum StorageType
		{
			Application,
			Session
		}
		#endregion
	}
}
