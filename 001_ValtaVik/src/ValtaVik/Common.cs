using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace ValtaVik
{
	/// <summary>
	/// Shared helpers: T-SQL literals, DBNull-safe readers, converters with defaults, settings,
	/// URL and path helpers, hashing, strings, files and date helpers.
	/// </summary>
	public static class Common
	{
		private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		#region SQL literals
		/// <summary>Doubles single quotes; the caller adds the quotes (or N'...').</summary>
		public static string StringToSql(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>Cuts the text to maxLength characters, then doubles single quotes.</summary>
		public static string StringToSql(string value, int maxLength)
		{
			if (value != null && maxLength >= 0 && value.Length > maxLength) value = value.Substring(0, maxLength);
			return StringToSql(value);
		}

		public static string IntToSql(int value)
		{
			return value.ToString(Inv);
		}

		/// <summary>"NULL" when value equals nullValue.</summary>
		public static string IntToSql(int value, int nullValue)
		{
			return value == nullValue ? "NULL" : IntToSql(value);
		}

		public static string BitToSql(bool value)
		{
			return value ? "1" : "0";
		}

		/// <summary>A whole quoted ISO 8601 literal with milliseconds, e.g. '2024-01-31T13:05:00.250'.</summary>
		public static string DateToSql(DateTime value)
		{
			return "'" + value.ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv) + "'";
		}

		public static string DecimalToSql(decimal value)
		{
			return value.ToString(Inv);
		}

		/// <summary>"([c1], [c2]) VALUES (v1, v2)" for the first row; the caller prepends INSERT INTO.</summary>
		public static string SqlBuildInsertQuery(DataTable table, string[] excludeColumns)
		{
			return SqlBuildInsertQuery(table, 0, excludeColumns);
		}

		public static string SqlBuildInsertQuery(DataTable table, int row, string[] excludeColumns)
		{
			StringBuilder cols = new StringBuilder(), vals = new StringBuilder();
			foreach (DataColumn c in table.Columns)
			{
				if (excludeColumns != null && Array.FindIndex(excludeColumns, x => string.Equals(x, c.ColumnName, StringComparison.OrdinalIgnoreCase)) >= 0) continue;
				if (cols.Length > 0) { cols.Append(", "); vals.Append(", "); }
				cols.Append("[" + c.ColumnName.Replace("]", "]]") + "]");
				vals.Append(ValueToSql(table.Rows[row][c]));
			}
			return "(" + cols + ") VALUES (" + vals + ")";
		}

		private static string ValueToSql(object v)
		{
			if (IsNull(v)) return "NULL";
			if (v is bool) return BitToSql((bool)v);
			if (v is DateTime) return DateToSql((DateTime)v);
			if (v is byte[]) return "0x" + BitConverter.ToString((byte[])v).Replace("-", "");
			if (v is Guid) return "'" + v + "'";
			if (v is string || v is char) return "N'" + StringToSql(v.ToString()) + "'";
			if (v is IFormattable) return ((IFormattable)v).ToString(null, Inv);
			return "N'" + StringToSql(v.ToString()) + "'";
		}

		/// <summary>True when the text is a uniqueidentifier (GUID) that SQL Server accepts.</summary>
		public static bool SqlVerifyUniqueIdentifier(string value)
		{
			Guid g;
			return value != null && Guid.TryParse(value.Trim(), out g);
		}
		#endregion

		#region Field readers
		public static bool IsNull(object value)
		{
			return value == null || value is DBNull;
		}

		public static string SqlToString(object value)
		{
			return SqlToString(value, "");
		}

		public static string SqlToString(object value, string defaultValue)
		{
			return IsNull(value) ? defaultValue : Convert.ToString(value, Inv);
		}

		public static int SqlToInt(object value)
		{
			return SqlToInt(value, 0);
		}

		public static int SqlToInt(object value, int defaultValue)
		{
			return CheckNum(value, defaultValue);
		}

		public static bool SqlToBit(object value)
		{
			return SqlToBit(value, false);
		}

		public static bool SqlToBit(object value, bool defaultValue)
		{
			return IsNull(value) ? defaultValue : VerifyTrue(value);
		}

		public static DateTime SqlToDateTime(object value)
		{
			return SqlToDateTime(value, DateTime.MinValue);
		}

		public static DateTime SqlToDateTime(object value, DateTime defaultValue)
		{
			return CheckDateTime(value, defaultValue);
		}

		public static decimal SqlToDecimal(object value, decimal defaultValue)
		{
			return CheckNumDecimal(value, defaultValue);
		}

		/// <summary>Text of a field, never null (DBNull gives ""); dates keep milliseconds.</summary>
		public static string SqlFieldToString(object value)
		{
			if (IsNull(value)) return "";
			if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
			if (value is byte[]) return Convert.ToBase64String((byte[])value);
			return Convert.ToString(value, Inv);
		}
		#endregion

		#region Converters
		/// <summary>null and DBNull give "".</summary>
		public static string CheckStr(object value)
		{
			return IsNull(value) ? "" : Convert.ToString(value, Inv);
		}

		public static int CheckNum(object value)
		{
			return CheckNum(value, 0);
		}

		/// <summary>
		/// Whole number from text ("10px" is not a number), a number, a JSON value (any
		/// IConvertible) or a grid cell; defaultValue when it cannot be read.
		/// </summary>
		public static int CheckNum(object value, int defaultValue)
		{
			if (IsNull(value)) return defaultValue;
			int r;
			if (!(value is string) && value is IConvertible)
			{
				try { return Convert.ToInt32(value, Inv); }
				catch { }
			}
			return int.TryParse(value.ToString().Trim(), NumberStyles.Integer, Inv, out r) ? r : defaultValue;
		}

		public static decimal CheckNumDecimal(object value)
		{
			return CheckNumDecimal(value, 0m);
		}

		public static decimal CheckNumDecimal(object value, decimal defaultValue)
		{
			if (IsNull(value)) return defaultValue;
			decimal r;
			if (!(value is string) && value is IConvertible)
			{
				try { return Convert.ToDecimal(value, Inv); }
				catch { }
			}
			string s = value.ToString().Trim();
			return decimal.TryParse(s, NumberStyles.Float, Inv, out r) || decimal.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out r) ? r : defaultValue;
		}

		public static double CheckNumDouble(object value)
		{
			return CheckNumDouble(value, 0d);
		}

		public static double CheckNumDouble(object value, double defaultValue)
		{
			if (IsNull(value)) return defaultValue;
			double r;
			if (!(value is string) && value is IConvertible)
			{
				try { return Convert.ToDouble(value, Inv); }
				catch { }
			}
			string s = value.ToString().Trim();
			return double.TryParse(s, NumberStyles.Float, Inv, out r) || double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out r) ? r : defaultValue;
		}

		public static DateTime CheckDateTime(object value, DateTime defaultValue)
		{
			if (IsNull(value)) return defaultValue;
			if (value is DateTime) return (DateTime)value;
			DateTime r;
			string s = value.ToString().Trim();
			return DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out r) || DateTime.TryParse(s, Inv, DateTimeStyles.None, out r) ? r : defaultValue;
		}

		/// <summary>true for a true bool, a non-zero number, or the text "1" / "true" (any case).</summary>
		public static bool VerifyTrue(object value)
		{
			if (IsNull(value)) return false;
			if (value is bool) return (bool)value;
			string s = value.ToString().Trim().ToLowerInvariant();
			if (s == "true") return true;
			return !(value is string) && value is IConvertible ? CheckNumDouble(value, 0d) != 0d : s == "1";
		}

		/// <summary>true for a false bool, a zero number, or the text "0" / "false" (any case).</summary>
		public static bool VerifyFalse(object value)
		{
			if (IsNull(value)) return false;
			if (value is bool) return !(bool)value;
			string s = value.ToString().Trim().ToLowerInvariant();
			if (s == "false") return true;
			return !(value is string) && value is IConvertible ? CheckNumDouble(value, 1d) == 0d : s == "0";
		}

		public static bool VerifyEmail(string email)
		{
			if (email == null || !Regex.IsMatch(email, @"^[^@\s;,<>""]+@[^@\s;,<>""]+\.[^@\s;,<>"".]+$")) return false;
			try { return new MailAddress(email).Address == email; }
			catch (FormatException) { return false; }
		}

		/// <summary>Enum member by name (any case); defaultValue when there is none.</summary>
		public static T StringToEnum<T>(string value, T defaultValue) where T : struct
		{
			T r;
			return value != null && Enum.TryParse(value.Trim(), true, out r) && Enum.IsDefined(typeof(T), r) ? r : defaultValue;
		}
		#endregion

		#region Settings and web
		/// <summary>
		/// A site.config value (Core.LoadAndParseSiteConfig), else a web.config / app.config
		/// appSettings value; keys are case-insensitive; "" when absent.
		/// </summary>
		public static string GetSetting(string key)
		{
			if (string.IsNullOrEmpty(key)) return "";
			HttpApplicationState app = Core.Application;
			if (app == null && HttpContext.Current != null) app = HttpContext.Current.Application;
			if (app != null && app["SiteConfig/" + key.ToLower()] != null) return CheckStr(app["SiteConfig/" + key.ToLower()]);
			try { return CheckStr(ConfigurationManager.AppSettings[key]); }
			catch (Exception) { return ""; } // no readable config file (e.g. a request made outside hosting)
		}

		private static HttpRequest Request
		{
			get { return HttpContext.Current.Request; }
		}

		/// <summary>Virtual root of the application, always ending in "/".</summary>
		public static string RootUrlPath()
		{
			string p = HttpContext.Current != null ? Request.ApplicationPath : HttpRuntime.AppDomainAppVirtualPath;
			if (string.IsNullOrEmpty(p)) p = "/";
			return p.EndsWith("/") ? p : p + "/";
		}

		/// <summary>Scheme, host, port and the application root, e.g. http://host/app/.</summary>
		public static string RootUrl()
		{
			return Request.Url.GetLeftPart(UriPartial.Authority) + RootUrlPath();
		}

		/// <summary>With fullPath, the whole current URL without its query; else RootUrl().</summary>
		public static string RootUrl(bool fullPath)
		{
			return fullPath ? Request.Url.GetLeftPart(UriPartial.Path) : RootUrl();
		}

		public static string CurrentUrl()
		{
			return CurrentUrl(true);
		}

		public static string CurrentUrl(bool withQuery)
		{
			return withQuery ? Request.Url.AbsoluteUri : Request.Url.GetLeftPart(UriPartial.Path);
		}

		/// <summary>Path of the requested URL as the browser sent it, optionally with its query.</summary>
		public static string CurrentUrlPath(bool withQuery)
		{
			string raw = Request.RawUrl;
			int q = raw.IndexOf('?');
			return withQuery || q < 0 ? raw : raw.Substring(0, q);
		}

		/// <summary>Physical folder of the application root, ending in a separator.</summary>
		public static string PhysicalRootPath()
		{
			string p = HttpRuntime.AppDomainAppPath;
			if (string.IsNullOrEmpty(p) && Core.Server != null) p = Core.Server.MapPath("~/");
			if (string.IsNullOrEmpty(p)) p = AppDomain.CurrentDomain.BaseDirectory;
			return p.EndsWith("\\") || p.EndsWith("/") ? p : p + Path.DirectorySeparatorChar;
		}

		/// <summary>VerifyTrue of a query string, form, cookie or server variable value.</summary>
		public static bool RequestAnyBool(string name)
		{
			return HttpContext.Current != null && VerifyTrue(Request[name]);
		}

		/// <summary>Sets the thread's culture from the "Culture" setting (e.g. sl-SI), when set.</summary>
		public static void SetLocalization()
		{
			string name = GetSetting("Culture");
			if (name == "") return;
			CultureInfo c = CultureInfo.GetCultureInfo(name);
			Thread.CurrentThread.CurrentCulture = c;
			Thread.CurrentThread.CurrentUICulture = c;
		}

		/// <summary>The current date and time, short form of the current culture.</summary>
		public static string ShortDateTime()
		{
			return DateTime.Now.ToString("g");
		}
		#endregion

		#region Strings and files
		/// <summary>MD5 of the UTF-8 text as 32 lower-case hex digits.</summary>
		public static string Md5Hash(string value)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] h = md5.ComputeHash(Encoding.UTF8.GetBytes(value ?? ""));
				StringBuilder sb = new StringBuilder(32);
				foreach (byte b in h) sb.Append(b.ToString("x2"));
				return sb.ToString();
			}
		}

		/// <summary>Random letters (both cases) and digits.</summary>
		public static string RandomString(int length)
		{
			return RandomString(length, true, true, true);
		}

		public static string RandomString(int length, bool lowerCase, bool upperCase, bool digits)
		{
			string chars = (lowerCase ? "abcdefghijklmnopqrstuvwxyz" : "") + (upperCase ? "ABCDEFGHIJKLMNOPQRSTUVWXYZ" : "") + (digits ? "0123456789" : "");
			if (chars == "" || length <= 0) return "";
			byte[] bytes = new byte[length * 4];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
			StringBuilder sb = new StringBuilder(length);
			for (int i = 0; i < length; i++) sb.Append(chars[(int)(BitConverter.ToUInt32(bytes, i * 4) % (uint)chars.Length)]);
			return sb.ToString();
		}

		/// <summary>Replaces every occurrence of find, ignoring case.</summary>
		public static string Replace(string source, string find, string replacement)
		{
			if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(find)) return source;
			return Regex.Replace(source, Regex.Escape(find), (replacement ?? "").Replace("$", "$$"), RegexOptions.IgnoreCase);
		}

		/// <summary>Replaces every &lt;tag ...&gt; / &lt;tag/&gt; (any case, any attributes) with replacement.</summary>
		public static string ReplaceTag(string html, string tag, string replacement)
		{
			if (string.IsNullOrEmpty(html) || string.IsNullOrEmpty(tag)) return html;
			return Regex.Replace(html, "<" + Regex.Escape(tag) + @"(\s[^>]*)?/?>", (replacement ?? "").Replace("$", "$$"), RegexOptions.IgnoreCase);
		}

		public static string ShortenString(string value, int maxLength)
		{
			if (value == null) return "";
			return value.Length > maxLength ? value.Substring(0, maxLength) : value;
		}

		public static string NewLineToBreak(string value)
		{
			return CheckStr(value).Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "<br />");
		}

		/// <summary>Last part of a path or URL, after the last '/' or '\'.</summary>
		public static string GetFileName(string path)
		{
			path = CheckStr(path);
			return path.Substring(path.LastIndexOfAny(new[] { '/', '\\' }) + 1);
		}

		public static bool CreateFullPath(string path)
		{
			string error = "";
			return CreateFullPath(path, ref error);
		}

		/// <summary>Creates the folder and its parents; false with the reason in error on failure.</summary>
		public static bool CreateFullPath(string path, ref string error)
		{
			try
			{
				Directory.CreateDirectory(path);
				return true;
			}
			catch (Exception e)
			{
				error = e.Message;
				return false;
			}
		}

		/// <summary>Saves url to file, creating its folder; an existing file is kept unless overwrite.</summary>
		public static void Download(string url, string file, bool overwrite)
		{
			if (!overwrite && File.Exists(file)) return;
			string dir = Path.GetDirectoryName(file);
			if (!string.IsNullOrEmpty(dir)) CreateFullPath(dir);
			using (WebClient wc = new WebClient()) wc.DownloadFile(url, file);
		}

		/// <summary>Base64 text of a [Serializable] object, for SkRegistry's object column.</summary>
		public static string Serialize(object value)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				new BinaryFormatter().Serialize(ms, value);
				return Convert.ToBase64String(ms.ToArray());
			}
		}

		public static object DeSerialize(string value)
		{
			using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(value)))
				return new BinaryFormatter().Deserialize(ms);
		}

		/// <summary>Percent-encodes every character that is not safe in a URL query value.</summary>
		public static string StringToUrlSafe(string value)
		{
			return Uri.EscapeDataString(CheckStr(value));
		}
		#endregion

		#region Dates
		/// <summary>
		/// Formats with the tokens yyyy, yy, mm (month), dd, hh (24-hour), nn (minutes), ss;
		/// any other character is copied, e.g. "dd.mm.yyyy" or "hh.nn".
		/// </summary>
		public static string FormatDateTime(DateTime value, string format)
		{
			StringBuilder sb = new StringBuilder();
			string f = CheckStr(format);
			for (int i = 0; i < f.Length;)
			{
				string t4 = i + 4 <= f.Length ? f.Substring(i, 4).ToLowerInvariant() : "";
				string t2 = i + 2 <= f.Length ? f.Substring(i, 2).ToLowerInvariant() : "";
				if (t4 == "yyyy") { sb.Append(value.Year.ToString("0000", Inv)); i += 4; continue; }
				int n = t2 == "yy" ? value.Year % 100 : t2 == "mm" ? value.Month : t2 == "dd" ? value.Day
					: t2 == "hh" ? value.Hour : t2 == "nn" ? value.Minute : t2 == "ss" ? value.Second : -1;
				if (n >= 0) { sb.Append(n.ToString("00", Inv)); i += 2; }
				else sb.Append(f[i++]);
			}
			return sb.ToString();
		}

		/// <summary>Seconds since 1970-01-01 UTC to local time.</summary>
		public static DateTime UnixTimeToDateTime(double unixTime)
		{
			return UnixEpoch.AddSeconds(unixTime).ToLocalTime();
		}

		/// <summary>Whole seconds since 1970-01-01 UTC (local and unspecified times are local).</summary>
		public static long DateTimeToUnixTime(DateTime value)
		{
			return (long)Math.Floor((value.ToUniversalTime() - UnixEpoch).TotalSeconds);
		}
		#endregion
	}
}
