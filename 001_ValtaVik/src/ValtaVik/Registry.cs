using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ValtaVik
{
	/// <summary>
	/// Writes values to the registry.
	/// </summary>
	public static class Registry
	{
		#region Validators
		public static bool ValidateKey(string keyword)
		{
			// Only lowercase ASCII letters, digits, '_', '+' and '-' pass. An empty key passes,
			// since the loop never runs.
			const string validChars = "qwertzuiopasdfghjklyxcvbnm1234567890_+-";

			for (int i = 0; i <= keyword.Length - 1; i++)
			{
				if (validChars.IndexOf(keyword[i]) < 0)
					return false;
			}

			return true;
		}
		#endregion

		#region GetXXX
		public static int GetInt(string path,int defaultValue)
		{
			return GetInt(path, defaultValue, 0);
		}

		/// <summary>
		/// Normalizes a registry path by collapsing double slashes and removing a leading slash.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <returns>String</returns>
		private static string FixPath(string path)
		{
			// Example: "//site//title" becomes "/site/title" and then "site/title".
			path = Common.Replace(path, "//", "/");
			if (path.StartsWith("/")) path = path.Substring(1, path.Length - 1);

			return path;
		}

		/// <summary>
		/// Gets an int value from a specific path.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <param name="userId">User id (when 0, the value is global).</param>
		/// <returns>Int32</returns>
		public static int GetInt(string path, int defaultValue, int userId)
		{
			// A userId of 0 or below selects the global row (userId IS NULL). The result is cached
			// in the "registry" category, and the Save methods do not drop it. New values are seen
			// only after Update() or expiry.
			DataTable query = Cache.LoadQuery("SELECT [int] FROM SkRegistry "
													+ "WHERE "
													+ "userId " + (userId > 0 ? "=" + userId : " IS NULL")
													+ " AND "
													+ "path='" + Common.StringToSql(FixPath(path)) + "'", "registry");

			// A path with no row yields defaultValue.
			if (query != null)
				return Common.SqlToInt(query.Rows[0]["int"], defaultValue);
			else
				return defaultValue;
		}

		public static string GetString(string path,string defaultValue)
		{
			return GetString(path, defaultValue, 0);
		}

		/// <summary>
		/// Gets a string value from a specific path.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <param name="userId">User id (when 0, the value is global).</param>
		/// <returns>String</returns>
		public static string GetString(string path, string defaultValue, int userId)
		{
			DataTable query = Cache.LoadQuery("SELECT [string] FROM SkRegistry "
													+ "WHERE "
													+ "userId " + (userId > 0 ? "=" + userId : " IS NULL")
													+ " AND "
													+ "path='" + Common.StringToSql(FixPath(path)) + "'","registry");
			if (query != null)
				return Common.SqlToString(query.Rows[0]["string"], defaultValue);
			else
				return defaultValue;
		}

		/// <summary>
		/// Gets a bool value from a specific path.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <returns>Bool</returns>
		public static bool GetBool(string path, bool defaultValue)
		{
			return GetBool(path, defaultValue, 0);
		}

		/// <summary>
		/// Gets a bool value from a specific path.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <param name="userId">User id (when 0, the value is global).</param>
		/// <returns>Bool</returns>
		public static bool GetBool(string path, bool defaultValue, int userId)
		{
			DataTable query = Cache.LoadQuery("SELECT [bool] FROM SkRegistry "
													+ "WHERE "
													+ "userId " + (userId > 0 ? "=" + userId : " IS NULL")
													+ " AND "
													+ "path='" + Common.StringToSql(FixPath(path)) + "'","registry");

			if (query != null)
				return Common.SqlToBit(query.Rows[0]["bool"], defaultValue);
			else
				return defaultValue;
		}

		/// <summary>
		/// Gets a decimal value from a specific path.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <returns>Decimal</returns>
		public static decimal GetDecimal(string path, decimal defaultValue)
		{
			return GetDecimal(path, defaultValue, 0);
		}

		/// <summary>
		/// Gets a decimal value from a specific path.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <param name="userId">User id (when 0, the value is global).</param>
		/// <returns>Decimal</returns>
		public static decimal GetDecimal(string path, decimal defaultValue, int userId)
		{
			DataTable query = Cache.LoadQuery("SELECT [decimal] FROM SkRegistry "
													+ "WHERE "
													+ "userId " + (userId > 0 ? "=" + userId : " IS NULL")
													+ " AND "
													+ "path='" + Common.StringToSql(FixPath(path)) + "'", "registry");

			if (query != null)
				return Common.SqlToDecimal(query.Rows[0]["decimal"], defaultValue);
			else
				return defaultValue;
		}

		/// <summary>
		/// Gets a datetime value from a specific path.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <returns>DateTime</returns>
		public static DateTime GetDateTime(string path, DateTime defaultValue)
		{
			return GetDateTime(path, defaultValue, 0);
		}

		/// <summary>
		/// Gets a datetime value from a specific path.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <param name="userId">User id (when 0, the value is global).</param>
		/// <returns>DateTime</returns>
		public static DateTime GetDateTime(string path, DateTime defaultValue, int userId)
		{
			DataTable query = Cache.LoadQuery("SELECT [datetime] FROM SkRegistry "
													+ "WHERE "
													+ "userId " + (userId > 0 ? "=" + userId : " IS NULL")
													+ " AND "
													+ "path='" + Common.StringToSql(FixPath(path)) + "'", "registry");

			if (query != null)
				return Common.SqlToDateTime(query.Rows[0]["datetime"], defaultValue);
			else
				return defaultValue;
		}

		/// <summary>
		/// Gets an object from a specific path.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <returns>Object</returns>
		public static object GetObject(string path)
		{
			return GetObject(path, 0);
		}

		/// <summary>
		/// Gets an object from a specific path.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="userId">User id (when 0, the value is global).</param>
		/// <returns>Object</returns>
		public static object GetObject(string path, int userId)
		{
			DataTable query = Cache.LoadQuery("SELECT [object] FROM SkRegistry "
													+ "WHERE "
													+ "userId " + (userId > 0 ? "=" + userId : " IS NULL")
													+ " AND "
													+ "path='" + Common.StringToSql(FixPath(path)) + "'", "registry");

			if (query != null)
			{
				// An empty stored string reads back as null. SaveObject stores "" for a null
				// value.
				string obj = Common.SqlToString(query.Rows[0]["object"],"");
				if (obj!="") return Common.DeSerialize(obj);
				return null;
			}

			return null;
		}
		#endregion

		#region SaveXXX
		/// <summary>
		/// Saves a string.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="value">Value.</param>
		public static void SaveString(string path, string value)
		{
			SaveString(path, value, 0);
		}

		/// <summary>
		/// Saves a string.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="value">Value.</param>
		/// <param name="userId">User id (when 0, the value is global).</param>
		public static void SaveString(string path, string value, int userId)
		{
			// Only the [string] column of the leaf node is written; the other typed columns keep
			// their values.
			int pathId = UpdatePath(path, userId);
			if (pathId > 0)
			{
				Sql sql = new Sql();
				sql.ExecuteQuery("UPDATE SkRegistry SET [string]='" + Common.StringToSql(value) + "', dateUpdated=getdate() WHERE id=" + pathId);
			}
		}

		/// <summary>
		/// Saves a bool.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="value">Value.</param>
		public static void SaveBool(string path, bool value)
		{
			SaveBool(path, value, 0);
		}

		/// <summary>
		/// Saves a bool.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="value">Value.</param>
		/// <param name="userId">User id (when 0, the value is global).</param>
		public static void SaveBool(string path, bool value, int userId)
		{
			int pathId = UpdatePath(path, userId);
			if (pathId > 0)
			{
				Sql sql = new Sql();
				sql.ExecuteQuery("UPDATE SkRegistry SET [bool]=" + Common.BitToSql(value) + ", dateUpdated=getdate() WHERE id=" + pathId);
			}
		}

		/// <summary>
		/// Saves a decimal.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="value">Value.</param>
		public static void SaveDecimal(string path, decimal value)
		{
			SaveDecimal(path, value, 0);
		}

		/// <summary>
		/// Saves a decimal.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="value">Value.</param>
		/// <param name="userId">User id (when 0, the value is global).</param>
		public static void SaveDecimal(string path, decimal value, int userId)
		{
			int pathId = UpdatePath(path, userId);
			if (pathId > 0)
			{
				Sql sql = new Sql();
				sql.ExecuteQuery("UPDATE SkRegistry SET [decimal]=" + Common.DecimalToSql(value) + ", dateUpdated=getdate() WHERE id=" + pathId);
			}
		}

		/// <summary>
		/// Saves a int value.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="value">Value.</param>
		public static void SaveInt(string path,int value)
		{
			SaveInt(path, value, 0);
		}

		/// <summary>
		/// Saves an int (ordered) value.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="value">Value.</param>
		/// <param name="userId">User id (when 0, the value is global).</param>
		public static void SaveInt(string path, int value, int userId)
		{
			int pathId = UpdatePath(path, userId);
			if(pathId > 0)
			{
				Sql sql = new Sql();
				sql.ExecuteQuery("UPDATE SkRegistry SET [int]=" + value + ", dateUpdated=getdate() WHERE id=" + pathId);
			}
		}

		/// <summary>
		/// Saves a DateTime value.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="value">Value.</param>
		public static void SaveDateTime(string path, DateTime value)
		{
			SaveDateTime(path, value, 0);
		}

		/// <summary>
		/// Saves a DateTime value.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="value">Value.</param>
		/// <param name="userId">User id (when 0, the value is global).</param>
		public static void SaveDateTime(string path, DateTime value, int userId)
		{
			int pathId = UpdatePath(path, userId);
			if (pathId > 0)
			{
				Sql sql = new Sql();
				sql.ExecuteQuery("UPDATE SkRegistry SET [datetime]=" + Common.DateToSql(value) + ", dateUpdated=getdate() WHERE id=" + pathId);
			}
		}

		/// <summary>
		/// Saves an object.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="value">Value.</param>
		public static void SaveObject(string path, object value)
		{
			SaveObject(path, value, 0);
		}

		/// <summary>
		/// Saves an object.
		/// </summary>
		/// <param name="path">Registry path.</param>
		/// <param name="value">Value.</param>
		/// <param name="userId">User id (when 0, the value is global).</param>
		public static void SaveObject(string path, object value, int userId)
		{
			int pathId = UpdatePath(path, userId);
			if (pathId > 0)
			{
				Sql sql = new Sql();
				string serialized = "";

				// A null value is stored as an empty string, which GetObject returns as null.
				if (value != null)
					serialized = Common.Serialize(value);

				sql.ExecuteQuery("UPDATE SkRegistry SET [object]='" + Common.StringToSql(serialized) + "', dateUpdated=getdate() WHERE id=" + pathId);
			}
		}
		#endregion

		#region Helper functions
		private static int UpdatePath(string path, int userId)
		{
			Sql sql = new Sql();

			string fixedPath = FixPath(path);

			string[] subPaths = fixedPath.Split('/');
			string actualPath = "";
			int parentId = 0;

			// Walks the path one segment at a time, finding or inserting each node under the
			// previous one, and returns the leaf id. Every node, parents included, carries the
			// same userId, so each user has a separate tree.
			for (int i = 0; i <= subPaths.Length - 1; i++)
			{
				// Segments are trimmed and lowercased before validation, so "Site/Title" is stored
				// as "site/title". The Get methods pass the path after FixPath only, without this
				// step.
				subPaths[i] = subPaths[i].Trim().ToLower();

				if (ValidateKey(subPaths[i]))
				{
					if (actualPath != "") actualPath += "/";
					actualPath += subPaths[i];

					DataTable query = Cache.LoadQuery("SELECT id FROM SkRegistry "
													+ "WHERE "
													+ "parentId " + (parentId > 0 ? "=" + parentId : " IS NULL")
													+ " AND "
													+ "userId " + (userId > 0 ? "=" + userId : " IS NULL")
													+ " AND "
													+ "[key]='" + Common.StringToSql(subPaths[i]) + "'","registry");

					if (query != null)
						parentId = (int)query.Rows[0]["id"];

					else
					{
						sql.ExecuteQuery("INSERT INTO SkRegistry (parentId, userId, [key], path) VALUES ("
										 + (parentId > 0 ? parentId.ToString() : "NULL") + ", "
										 + (userId > 0 ? userId.ToString() : "NULL") + ", "
										 + "'" + Common.StringToSql(subPaths[i]) + "', "
										 + "'" + Common.StringToSql(actualPath) + "');", false);

						// The same Sql instance is reused for the next segment, and both exits
						// close it explicitly because the insert is run with false.
						parentId = sql.LastId;
					}
				}
				else
				{
					sql.Close();
					// Nodes already inserted for earlier segments remain when a later segment is
					// invalid.
					throw new Exception("CreatePath(" + path + "): Invalid registry path (" + subPaths[i] + ")");
				}
			}

			sql.Close();

			return parentId;
		}
		#endregion

		/// <summary>
		/// Removes the Registry cache in order for it's data to be fresh.
		/// </summary>
		public static void Update()
		{
			// Drops the registry category locally and stamps the table, so other servers drop it
			// on their next CheckAndDropSqlCache.
			Cache.DropSqlCacheCategory("registry",true,true);
		}
	}
}
