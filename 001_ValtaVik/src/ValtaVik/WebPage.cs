/*
 * Base page for the site: it prepares site and language state during init, then merges registered
 * CSS and JS files into cached bundles when it renders. Pages call
 * RegisterCssScript/RegisterJsScript before Render. Render turns URLs into physical paths, hashes
 * the file list into a cache filename, and rebuilds the SkCache row only when a source file is
 * newer. It then writes link/script tags into the StylesPlaceHolder/JsPlaceHolder controls, or one
 * tag per file when no placeholder exists. The page also caches rendered controls in application
 * state and offers translation and path helpers that depend on OnInit having run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;

using System.Data;

using Yahoo.Yui.Compressor;
using dotless.Core;
using dotless.Core.configuration;

namespace ValtaVik
{
	// Every web page will inherits from this web page.
	// Every child web page will use methods and properties from this class.
	public class WebPage : System.Web.UI.Page
	{
		/// <summary>
		/// When true, OnInit calls DataBind after core initialization, so it must be set before
		/// OnInit runs.
		/// </summary>
		public bool AutoDataBind = true;
		
		/// <summary>
		/// One connection object per page, used for the bundle cache queries and closed in
		/// OnUnload.
		/// </summary>
		protected Sql sql = new Sql();
		protected Xml xml = new Xml();
		
		/// <summary>
		/// Filled by reference in Core.Initialize during OnInit and null before that. The CSS cache
		/// key and the inserted rows read it.
		/// </summary>
		private SiteData currentSite;
		protected SiteData CurrentSite {
			get { return currentSite; }
		}
		
		private LanguageData currentLanguage;
		protected LanguageData CurrentLanguage {
			get { return currentLanguage; }
		}
		
		protected override PageStatePersister PageStatePersister
		{
			// Use the Session, instead of the ViewState, to do the saving of the viewstate.
			get { return new SessionPageStatePersister(this); }
		}
		
		/// <summary>
		/// Keeps registration order, which sets both the concatenation order and the bundle's cache
		/// key. Entries are compared as exact strings, so two different URL spellings of one file
		/// both register.
		/// </summary>
		private List<string> RegisteredCssScripts = new List<string>();
		public void RegisterCssScript(string script)
		{
			if (
				(!RegisteredCssScripts.Contains(script))
			   ) {
				RegisteredCssScripts.Add(script);
			}
		}
		
		private List<string> RegisteredJsScripts = new List<string>();
		public void RegisterJsScript(string script)
		{
			if (
				(!RegisteredJsScripts.Contains(script)) 
			   ) {
				RegisteredJsScripts.Add(script);
			}
		}
		
		/// <summary>
		/// Order matters: the error handler is attached before base.OnInit, and Core.Initialize
		/// must fill the site and language before ProcessApplication, localization and DataBind use
		/// them.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// Parse configuration settings.
			Core.LoadAndParseSiteConfig();
			
			// Enables or disables error handler.
			if (Common.VerifyTrue(Common.GetSetting("PageErrorHandlerEnabled"))) {
				bool process = true;
				// The remote address is matched by a substring search in this raw setting text, so
				// a non-empty list that contains the address turns the handler off for that
				// client.
				string ips = Common.GetSetting("PageErrorHandlerDisableFromIP");
				if (ips != null && ips != "") {
					if (ips.Contains(Request.ServerVariables["REMOTE_ADDR"])) {
						process = false;
					}
				}
				if (process) {
					this.Error += new EventHandler(ValtaVik.Error.ProcessError);
				}
			}
			
			// Initalize ValtaVik core.
			base.OnInit(e);
			Core.Initialize(ref currentSite, ref currentLanguage);
			Core.ProcessApplication(currentSite);
			Common.SetLocalization();
			
			if (AutoDataBind) this.DataBind();
		}
		
		protected override void Render(HtmlTextWriter writer)
		{
			// Looks on the master page when there is one, otherwise on the page itself.
			System.Web.UI.Control placeholder = null;
			if (Master != null) placeholder = Master.FindControl("StylesPlaceHolder");
			else placeholder = this.FindControl("StylesPlaceHolder");
			
			// Bundling happens only with a placeholder and at least one registration. Otherwise
			// the else branch emits each stylesheet separately.
			if (placeholder != null && RegisteredCssScripts.Count > 0) {
				// Turns each URL into a physical path: strip the absolute root URL, then the root
				// path prefix, then map the rest. With root path "/site/", "/site/styles/a.css"
				// becomes MapPath("~/styles/a.css").
				List<string> regScriptsByDir = new List<string>();
				for (int i = 0; i < RegisteredCssScripts.Count; i++) {
					string tmp = RegisteredCssScripts[i];
					tmp = Common.Replace(tmp, Common.RootUrl(), "");
					if (tmp.StartsWith(Common.RootUrlPath())) tmp = tmp.Substring(Common.RootUrlPath().Length);
					regScriptsByDir.Add(Server.MapPath("~/" + tmp));
				}
				
				string pageStartScript = "";
				string scriptNames = "";
				DateTime lastModified = DateTime.MinValue;
				for (int i = 0; i < regScriptsByDir.Count; i++) {
					FileInfo fileInfo = new FileInfo(regScriptsByDir[i]);
					// Missing files are left out of the name list, the timestamp and the client
					// list, but stay in regScriptsByDir for the combine loop.
					if (!fileInfo.Exists) continue;
					
					if (scriptNames != "") scriptNames += ";";
					scriptNames += regScriptsByDir[i];
					// For .less files this also walks @import targets, so editing an imported file
					// counts as a change.
					DateTime x = GetLastModified(regScriptsByDir[i], lastModified);
					if (x > lastModified) lastModified = x;
					// Records the app-relative, lowercased, forward-slash path that the page later
					// pushes into the client-side _cssScripts array.
					pageStartScript += "_cssScripts.push('" + regScriptsByDir[i].Replace(Server.MapPath("~/"), "").Replace("\\", "/").ToLower() + "');";
				}
				
				// The key hashes the site URL plus the semicolon-joined paths, so a different set
				// or order of files, or another site, gets its own bundle row.
				string cachedFile = "styles/cache/" + Common.Md5Hash(CurrentSite.Url + ":" + scriptNames) + ".css";
				int cachedScriptId = 0;
				DateTime cachedScriptLastModified = DateTime.MinValue;
				DataTable dt = sql.LoadQuery("SELECT id, [dateUpdated] FROM SkCache WHERE filename='" + Common.StringToSql(cachedFile)+"'", false);
				// A null table means no cached row, which leaves id 0 and forces a build.
				if (dt != null) {
					cachedScriptId = (int)dt.Rows[0]["id"];
					cachedScriptLastModified = (DateTime)dt.Rows[0]["dateUpdated"];
					cachedScriptLastModified = new DateTime(cachedScriptLastModified.Year, cachedScriptLastModified.Month, cachedScriptLastModified.Day, cachedScriptLastModified.Hour, cachedScriptLastModified.Minute, cachedScriptLastModified.Second);
				}
				
				// Both timestamps are cut to whole seconds so fractions do not decide the
				// comparison. For example, a file written at 12:00:05.73 equals a stored 12:00:05.
				lastModified = new DateTime(lastModified.Year, lastModified.Month, lastModified.Day, lastModified.Hour, lastModified.Minute, lastModified.Second);
				// Rebuilds when no row exists or the newest source is later than the stored date.
				if (cachedScriptId <= 0 || lastModified.Ticks > cachedScriptLastModified.Ticks) {
					StringBuilder combined = new StringBuilder();
					
					DotlessConfiguration config = DotlessConfiguration.GetDefault();
					config.CacheEnabled = true;
					config.Debug = false;
					config.DisableParameters = false;
					config.DisableUrlRewriting = false;
					config.DisableVariableRedefines = true;
					config.HandleWebCompression = true;
					config.ImportAllFilesAsLess = false;
					config.InlineCssFiles = false;
					config.KeepFirstSpecialComment = false;
					config.MinifyOutput = false;
					config.Web = true;
					config.MapPathsToWeb = true;
					
					for (int i = 0; i < regScriptsByDir.Count; i++) {
						// Goes through the ASP.NET cache, so an unchanged file is not read from
						// disk again.
						string content = ReadAndCacheContent(regScriptsByDir[i]);
						if (regScriptsByDir[i].ToLower().EndsWith(".less")) {
							try {
								// The header comment is appended before parsing, so a failed
								// compile leaves only the header for that file.
								combined.Append("/* " + regScriptsByDir[i] + " */\n");
								// Relative url() references are rewritten because the bundle is
								// served from styles/cache/, not from the source folder.
								combined.Append(FixCssUrls(LessWeb.Parse(content, config), regScriptsByDir[i]));
							} catch (FileNotFoundException ex) {
								SendToDeveloper("Failed to compile less: " + ex.FileName, "less file: " + regScriptsByDir[i]);
							} catch (Exception ex) {
								SendToDeveloper("Failed to compile less: " + ex.Message, "less file: " + regScriptsByDir[i]);
							}
						} else {
							combined.Append("/* " + regScriptsByDir[i] + " */\n");
							combined.Append(FixCssUrls(content, regScriptsByDir[i]));
						}
						combined.Append("\n");
					}
					
					string output = combined.ToString();
					
					// Enable compression only if it was not disabled
					if (!Common.VerifyTrue(Common.GetSetting("DisableCssCompression"))) {
						// If compression throws, the uncompressed combined text is still stored.
						CssCompressor compressor = new CssCompressor();
						try {
							// Compress and save everything into a variable
							output = compressor.Compress(output);
						} catch (Exception ex) {
							SendToDeveloper("Failed to compress css: " + ex.Message, "Cached filename: " + cachedFile + "; scripts=" + scriptNames);
						}
					}
					
					// Update, or add new cached script.
					if (cachedScriptId > 0)
						sql.ExecuteQuery("UPDATE SkCache SET content='" + Common.StringToSql(output) + "', dateUpdated=" + Common.DateToSql(lastModified) + ", size="+output.Length+" WHERE id=" + cachedScriptId, false);
					else
						sql.ExecuteQuery("INSERT INTO SkCache (content, dateUpdated, filename, siteId, size) VALUES ('" + Common.StringToSql(output) + "', " + Common.DateToSql(lastModified) + ", '" + Common.StringToSql(cachedFile) + "', " + CurrentSite.Id + ", "+output.Length+")", false);
				}
				
				// The href is the root path plus the same cachedFile name used as the SkCache
				// filename key.
				AddHtml(placeholder, "<link rel=\"stylesheet\" href=\"" + HttpUtility.HtmlEncode(Common.RootUrlPath() + cachedFile) + "\" type=\"text/css\" />");
				AddHtml(placeholder, "<script type=\"text/javascript\">var _cssScripts = new Array()</script>");
				// The client block pushes each bundled path into _cssScripts, which the preceding
				// inline script declares.
				ScriptManager.RegisterClientScriptBlock(this.Page, typeof(Page), "LoadedCssScripts", "if (_cssScripts) { " + pageStartScript + "}", true);
			} else {
				// No bundling here: each URL is registered as its own link tag, keyed by the URL
				// itself.
				for (int i = 0; i < RegisteredCssScripts.Count; i++)
					System.Web.UI.ScriptManager.RegisterClientScriptBlock(this.Page, typeof(System.Web.UI.Page), RegisteredCssScripts[i], "<link rel=\"stylesheet\" href=\"" + HttpUtility.HtmlEncode(RegisteredCssScripts[i]) + "\" type=\"text/css\" />", false);
			}
			
			// Same steps as the CSS block, with these differences: no @import walk, a key built
			// from the root URL, direct file reads, and no url() rewriting.
			placeholder = null;
			if (Master != null) placeholder = Master.FindControl("JsPlaceHolder");
			else placeholder = this.FindControl("JsPlaceHolder");
			
			if (placeholder != null && RegisteredJsScripts.Count > 0) {
				List<string> regScriptsByDir = new List<string>();
				for (int i = 0; i < RegisteredJsScripts.Count; i++) {
					string tmp = RegisteredJsScripts[i];
					tmp = Common.Replace(tmp, Common.RootUrl(), "");
					if (tmp.StartsWith(Common.RootUrlPath())) tmp = tmp.Substring(Common.RootUrlPath().Length);
					regScriptsByDir.Add(Server.MapPath("~/" + tmp));
				}
				
				string pageStartScript = "";
				string scriptNames = "";
				DateTime lastModified = DateTime.MinValue;
				for (int i = 0; i < regScriptsByDir.Count; i++) {
					FileInfo fileInfo = new FileInfo(regScriptsByDir[i]);
					if (!fileInfo.Exists) continue;
					
					if (scriptNames != "") scriptNames += ";";
					scriptNames += regScriptsByDir[i];
					// Only the file's own write time counts here, and the whole time including
					// fractions until the truncation below.
					if (fileInfo.LastWriteTime > lastModified) lastModified = fileInfo.LastWriteTime;
					
					// Add file to page header
					pageStartScript += "_jsScripts.push('" + regScriptsByDir[i].Replace(Server.MapPath("~/"), "").Replace("\\", "/").ToLower() + "');";
				}
				
				// Hashes Common.RootUrl() rather than CurrentSite.Url together with the path list.
				string cachedFile = "js/cache/" + Common.Md5Hash(Common.RootUrl() + ":" + scriptNames) + ".js";
				int cachedScriptId = 0;
				DateTime cachedScriptLastModified = DateTime.MinValue;
				DataTable dt = sql.LoadQuery("SELECT id, [dateUpdated] FROM SkCache WHERE filename='" + Common.StringToSql(cachedFile)+"'", false);
				if (dt != null) {
					cachedScriptId = (int)dt.Rows[0]["id"];
					cachedScriptLastModified = (DateTime)dt.Rows[0]["dateUpdated"];
					cachedScriptLastModified = new DateTime(cachedScriptLastModified.Year, cachedScriptLastModified.Month, cachedScriptLastModified.Day, cachedScriptLastModified.Hour, cachedScriptLastModified.Minute, cachedScriptLastModified.Second);
				}
				
				lastModified = new DateTime(lastModified.Year, lastModified.Month, lastModified.Day, lastModified.Hour, lastModified.Minute, lastModified.Second);
				if (cachedScriptId <= 0 || lastModified.Ticks > cachedScriptLastModified.Ticks) {
					StringBuilder combined = new StringBuilder();
					
					for (int i = 0; i < regScriptsByDir.Count; i++) {
						try {
							// Read directly rather than through ReadAndCacheContent. A read
							// failure skips that file's header and content and notifies the
							// developer.
							string content = File.ReadAllText(regScriptsByDir[i]);
							combined.Append("// " + regScriptsByDir[i].Replace(Server.MapPath("~/"), "").Replace("\\", "/").ToLower() + "\n");
							combined.Append(content);
							combined.Append("\n\n");
						} catch (Exception ex) {
							SendToDeveloper("Failed to read js script: " + regScriptsByDir[i], "Message: "+ex.Message);
						}
					}
					
					string output = combined.ToString();
					
					// Enable compression only if it was not disabled
					if (!Common.VerifyTrue(Common.GetSetting("DisableJsCompression"))) {
						JavaScriptCompressor compressor = new JavaScriptCompressor();
						try {
							// Compress and save everything into a variable
							compressor.CompressionType = CompressionType.Standard;
							compressor.ObfuscateJavascript = false;
							compressor.PreserveAllSemicolons = false;
							compressor.IgnoreEval = false;
							compressor.DisableOptimizations = true;
							
							output = compressor.Compress(output);
						} catch (Exception ex) {
							SendToDeveloper("Failed to compress js: " + ex.Message, "Cached filename: " + cachedFile + "; scripts=" + scriptNames);
						}
					}
					
					// Update, or add new cached script.
					if (cachedScriptId > 0)
						sql.ExecuteQuery("UPDATE SkCache SET content='" + Common.StringToSql(output) + "', dateUpdated=" + Common.DateToSql(lastModified) + ", size=" + output.Length + " WHERE id=" + cachedScriptId, false);
					else
						sql.ExecuteQuery("INSERT INTO SkCache (content, dateUpdated, filename, siteId, size) VALUES ('" + Common.StringToSql(output) + "', " + Common.DateToSql(lastModified) + ", '" + Common.StringToSql(cachedFile) + "', " + CurrentSite.Id + ", " + output.Length + ")", false);
				}
				
				// The bundle tag comes first and the inline array follows it, filled with the
				// paths of the bundled files.
				AddHtml(placeholder, "<script type=\"text/javascript\" src=\"" + HttpUtility.HtmlEncode(Common.RootUrlPath() + cachedFile) + "\"></script>");
				AddHtml(placeholder, "<script type=\"text/javascript\">var _jsScripts = new Array(); " + pageStartScript + "</script>");
			} else {
				// Without bundling, each file gets its own script include, keyed by its URL.
				for (int i = 0; i < RegisteredJsScripts.Count; i++)
					System.Web.UI.ScriptManager.RegisterClientScriptInclude(this.Page, typeof(System.Web.UI.Page), RegisteredJsScripts[i], RegisteredJsScripts[i]);
			}
			
			// Runs last so the controls added to the placeholders above are part of the output.
			base.Render(writer);
		}
		
		// Gets last modification date of the file.
		private DateTime GetLastModified(string file, DateTime lastModified)
		{
			// A missing file returns the passed value unchanged. A plain file returns its own
			// write time, and the caller takes the maximum. The ".less" check here is
			// case-sensitive.
			FileInfo fileInfo = new FileInfo(file);
			if (fileInfo.Exists) {
				if (file.EndsWith(".less")) {
					DateTime x = GetLastModifiedLess(lastModified, file);
					if (x > lastModified) lastModified = x;
					return lastModified;
				} else
					return fileInfo.LastWriteTime;
			} else return lastModified;
		}
		
		private DateTime GetLastModifiedLess(DateTime lastModified, string file)
		{
			string lessContent = Common.CheckStr(ReadAndCacheContent(file));
			int atImportIdx = lessContent.IndexOf("@import \"", 0);
			
			FileInfo fileInfo = new FileInfo(file);
			if (fileInfo.LastWriteTime > lastModified) lastModified = fileInfo.LastWriteTime;
			
			while (atImportIdx >= 0) {
				atImportIdx += 9;
				int k = atImportIdx;
				while (lessContent[k] != '\"' && k + 1 < lessContent.Length) k++;
				
				if (k - atImportIdx > 0) {
					string newfile = lessContent.Substring(atImportIdx, k - atImportIdx);
					// "~/" maps to the application root, and any name that does not start with "/"
					// is resolved against the importing file's folder. Names starting with "/" are
					// used as given.
					if (newfile.StartsWith("~/")) newfile = Server.MapPath("~/") + newfile.Substring(2);
					else if (!newfile.StartsWith("/")) newfile = fileInfo.DirectoryName + "/" + newfile;
					
					DateTime x = GetLastModifiedLess(lastModified, newfile);
					if (x > lastModified) {
						lastModified = x;
					}
				}
				
				// Searching resumes at the closing quote, so the same import is not found twice.
				atImportIdx = lessContent.IndexOf("@import \"", k);
			}
			return lastModified;
		}
		
		/// <summary>
		/// Keeps each file's text in the page Cache, keyed by the lowercased path, and reads the
		/// disk again only when there is no stored time or the file is newer.
		/// </summary>
		private string ReadAndCacheContent(string file)
		{
			FileInfo finfo = new FileInfo(file);
			DateTime lastModified = finfo.LastWriteTime;
			
			// Cache file content and last modified
			if (this.Cache["CachedFile/" + file.ToLower() + "/lastModified"] == null || (DateTime)this.Cache["CachedFile/" + file.ToLower() + "/lastModified"] < lastModified) {
				// The time is stored before the read. When the read fails, whatever content was
				// cached before, or null, is returned.
				this.Cache["CachedFile/" + file.ToLower() + "/lastModified"] = lastModified;
				try {
					this.Cache["CachedFile/" + file.ToLower() + "/content"] = File.ReadAllText(file);
				} catch (Exception ex) {
					SendToDeveloper("Failed to read and cache: " + file, "Message: " + ex.Message);
				}
			}
			
			return (string)this.Cache["CachedFile/" + file.ToLower() + "/content"];
		}
		
		/// <summary>
		/// Prefixes each relative url() in a stylesheet so that it resolves from styles/cache/. A
		/// null input gives "".
		/// </summary>
		private string FixCssUrls(string content, string file)
		{
			if (content == null) return "";
			
			for (int url = content.IndexOf("url(", 0); url >= 0; url = content.IndexOf("url(", url + 1)) {
				url += 4;
				
				int j = url;
				while (content[j] != ')' && j + 1 < content.Length) j++;
				
				// quota is 1 for an unquoted value. Quotes are added only so the next Substring
				// can strip two characters the same way in both cases.
				int quota = 0;
				string furl = content.Substring(url, j - url);
				if (!furl.StartsWith("\"") && !furl.StartsWith("'")) {
					quota = 1;
					furl = "\"" + furl + "\"";
				}
				
				// Values containing "://" and root-relative values starting with "/" are left as
				// they are.
				furl = furl.Substring(1, furl.Length - 2);
				if (!furl.Contains("://") && !furl.StartsWith("/")) {
					// We need to fix this css url to match real folder names
					FileInfo fileInfo = new FileInfo(file);
					string dir = fileInfo.Directory.FullName + "/";
					// For styles/themes/a.css, the prefix becomes "../../styles/themes/", so
					// url(img/x.png) becomes url(../../styles/themes/img/x.png).
					dir = "../../" + Common.Replace(dir, Server.MapPath("~/"), "").Replace("\\", "/");
					
					// Replace ~/ with site root url					
					if (furl.StartsWith("~/")) {
						// Removes the two "~/" characters and uses the root path instead, so with
						// "/site/" url("~/img/x.png") becomes url("/site/img/x.png").
						content = content.Remove(url + 1 - quota, 2);
						dir = Common.RootUrlPath();
					}
					
					// The insert position is just after an opening quote, or at the value's start
					// when unquoted. url then moves past the inserted text.
					content = content.Insert(url + 1 - quota, dir);
					url += quota + dir.Length;
				}
			}
			
			return content;
		}
		
		protected override void OnUnload(EventArgs e)
		{
			// Closes the shared connection only after the base unload has run.
			base.OnUnload(e);
			// Close SQL
			sql.Close();
		}
		
		public string Translate(string keyword)
		{
			// Requires OnInit to have set CurrentLanguage.
			return Core.Translate(keyword, CurrentLanguage.Id);
		}
		
		public string TranslateAuto(string path, string text, int primaryLanguageId)
		{
			return Core.TranslateAuto(path, text, CurrentLanguage.Id, primaryLanguageId);
		}
		
		/// <summary>
		/// Cached control section
		/// </summary>
		/// <param name = "dependency">Can be null, a DateTime, or an array of DateTimes</param>
		public bool UseCachedControl(string uniqueIdentifier, Control parent, object dependency)
		{
			// Uses the application state object of the current request.
			return UseCachedControl(Application, uniqueIdentifier, parent, dependency);
		}
		/// <summary>
		/// Returns true and adds the cached HTML as a literal only when control caching is enabled,
		/// an entry exists and its dependency string matches. Otherwise it returns false, and the
		/// caller should build the control and call AddCachedControl.
		/// </summary>
		public bool UseCachedControl(HttpApplicationState app, string uniqueIdentifier, Control parent, object dependency)
		{
			if (Common.VerifyTrue(Common.GetSetting("ControlCacheEnabled"))) {
				if (app["CachedControls"] != null) {
					Hashtable ht = (Hashtable)app["CachedControls"];
					if (ht[uniqueIdentifier] != null) {
						ValtaVik.Cache.CachedControl ccontrol;
						try {
							// An entry of another type makes the cast throw, which is treated as a
							// miss.
							ccontrol = (ValtaVik.Cache.CachedControl)ht[uniqueIdentifier];
						} catch {
							return false;
						}
						if (ccontrol.Dependency == ValtaVik.Cache.DependencyToString(dependency)) {
							parent.Controls.Add(new LiteralControl(ccontrol.Content));
							return true;
						}
					}
				}
			}
			return false;
		}
		
		public void AddCachedControl(Control control, string uniqueIdentifier, Control parent, object dependency)
		{
			AddCachedControl(this, Application, control, uniqueIdentifier, parent, dependency);
		}
		public void AddCachedControl(Control sender, HttpApplicationState app, Control control, string uniqueIdentifier, Control parent, object dependency)
		{
			// The lock covers only creating the shared table, so concurrent requests do not each
			// install their own.
			app.Lock();
			try {
				if (app["CachedControls"] == null)
					app["CachedControls"] = new Hashtable();
			} finally {
				app.UnLock();
			}
			
			Hashtable ht = (Hashtable)app["CachedControls"];
			
			// The control is placed under a hidden container in the sender's tree so it can
			// render. Visible=false keeps the original out of the page output, and only the
			// literal copy below is shown.
			Control tmpControl = new Control();
			tmpControl.Visible = false;
			tmpControl.EnableViewState = false;
			sender.Controls.Add(tmpControl);
			
			tmpControl.Controls.Add(control);
			
			StringBuilder stringBuilder = new StringBuilder();
			HtmlTextWriter htmlTextWriter = new HtmlTextWriter(new System.IO.StringWriter(stringBuilder));
			control.RenderControl(htmlTextWriter);
			
			ValtaVik.Cache.CachedControl ccontrol = new ValtaVik.Cache.CachedControl(stringBuilder.ToString(), ValtaVik.Cache.DependencyToString(dependency));
			// Writes are serialized on the table's SyncRoot because requests share the table.
			lock (ht.SyncRoot) {
				ht[uniqueIdentifier] = ccontrol;
			}
			parent.Controls.Add(new LiteralControl(stringBuilder.ToString()));
		}
		
		/// <summary>
		/// Appends to the text when the parent is exactly a Literal or LiteralControl; subclasses
		/// do not count. Any other parent gets a new child literal with view state off.
		/// </summary>
		protected void AddHtml(Control parent, string html)
		{
			if (parent.GetType() == typeof(System.Web.UI.WebControls.Literal)) {
				((System.Web.UI.WebControls.Literal)parent).Text += html;
			} else if (parent.GetType() == typeof(LiteralControl)) {
				((LiteralControl)parent).Text += html;
			} else {
				LiteralControl l = new LiteralControl(html);
				l.EnableViewState = false;
				parent.Controls.Add(l);
			}
		}
		
		/// <summary>
		/// Forwards to the cache layer with both flags set to true.
		/// </summary>
		public void DropSqlCacheCategory(string cat)
		{
			ValtaVik.Cache.DropSqlCacheCategory(cat, true, true);
		}
		
		protected void SendToDeveloper(string subject, string message)
		{
			string email = Common.GetSetting("PageErrorHandlerRecipients");
			// Nothing is sent when the recipients setting is null.
			if (email != null) ValtaVik.Error.SendToDeveloper(email, subject, message, this.Context, this.ViewState);
		}
		protected void SendToDeveloper(string email, string subject, string message)
		{
			ValtaVik.Error.SendToDeveloper(email, subject, message, this.Context, this.ViewState);
		}
		
		/// <summary>
		/// Returns the folder part of the page's app-relative path, so "~/admin/users/list.aspx"
		/// gives "admin/users/" and a page at the root gives "".
		/// </summary>
		public string ControlRelativePath()
		{
			string tmp = this.AppRelativeVirtualPath;
			tmp = tmp.Replace("~/", "");
			int lasInd = tmp.LastIndexOf("/");
			string controlPath = tmp.Substring(0, lasInd + 1);
			return controlPath;
		}
		public string ControlAbsolutePath()
		{
			return ControlAbsolutePath(false);
		}
		/// <summary>
		/// Prefixes that folder with the root URL when addHostName is true, otherwise with the root
		/// path.
		/// </summary>
		public string ControlAbsolutePath(bool addHostName)
		{
			string tmp = this.AppRelativeVirtualPath;
			tmp = tmp.Replace("~/", "");
			int lasInd = tmp.LastIndexOf("/");
			string controlPath = tmp.Substring(0, lasInd + 1);
			if (addHostName) return Common.RootUrl() + controlPath;
			else return Common.RootUrlPath() + controlPath;
		}
		public string ControlPhysicalPath()
		{
			// Maps the root-path form of the folder, without a host name, to its physical
			// directory.
			return Server.MapPath(ControlAbsolutePath());
		}
	}
}
