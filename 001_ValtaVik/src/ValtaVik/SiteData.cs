using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace ValtaVik
{
	public class SiteData
	{
		private int id = 0;
		private int languageId = 0;
		private int aliasId = 0;
		private string code = "";

		private string url = "";
		private string title = "";
		private string name = "";
		private Uri uri = null;
		private string frontendUrl = "";
		private Hashtable frontendUrls = new Hashtable();						// Mapping between the siteId and frontendUrl
		private string backendUrl = "";

		private Hashtable globals = new Hashtable();
		private bool isBackend = false;
		private bool isFrontend = false;					// Is this a frontend site?
		private bool includeInSiteMapIndex = false;

		#region SiteData()
		public SiteData(int id, int languageId, string code, string name, string url, Uri uri, int aliasId, bool includeInSiteMapIndex)
		{
			this.id = id;
			this.languageId = languageId;
			this.aliasId = aliasId;
			this.code = code;
			this.name = name;
			this.url = url;
			this.uri = uri;
			this.includeInSiteMapIndex = includeInSiteMapIndex;

			// Retreive frontendAliasId and backendAliasId from db, if this is a frontend/backend aliasId that will tell it and set the frontend/backendUrl
			int backendAliasId = 0;
			int frontendAliasId = 0;
			DataTable dt = Cache.LoadQuery("SELECT frontendAliasId, backendAliasId FROM SkSiteAliases WHERE id=" + aliasId, "sites");
			if (dt != null)
			{
				frontendAliasId = Common.SqlToInt(dt.Rows[0]["frontendAliasId"], 0);
				backendAliasId = Common.SqlToInt(dt.Rows[0]["backendAliasId"], 0);
			}

			// If this is a backend site, retreive url to frontend
			if (frontendAliasId > 0)
			{
				isBackend = true;

				// We will load backend alias and several urls (if one site has several url's), first one as the frontend and rest in fronendUrls: key(siteId) = value(frontendUrl)
				dt = Cache.LoadQuery("SELECT siteId, aliasUrl FROM SkSiteAliases WHERE active=1 AND backendAliasId=" + aliasId + " ORDER BY [primary] DESC", "sites");
				if (dt != null)
				{
					for (int i = 0; i <= dt.Rows.Count - 1; i++)
					{
						if (i == 0)
							frontendUrl = (string)dt.Rows[i]["aliasUrl"];

						frontendUrls[(int)dt.Rows[i]["siteId"]] = (string)dt.Rows[i]["aliasUrl"];
					}
				}
			}

			// If frontend site, retreive url to backend
			if (backendAliasId > 0)
			{
				isFrontend = true;
				dt = Cache.LoadQuery("SELECT aliasUrl FROM SkSiteAliases WHERE id=" + backendAliasId, "sites");
				if (dt != null) backendUrl = (string)dt.Rows[0]["aliasUrl"];
			}

			// Load site title from settings table as the default site title. Overwrite with globals setting if present
			title = Common.GetSetting("PageTitle");

			dt = Cache.LoadQuery("SELECT code, source FROM SkSiteGlobals WHERE siteId=" + this.id, "sites");
			if (dt != null)
			{
				for (int i = 0; i <= dt.Rows.Count - 1; i++)
				{
					// A null source is stored as an empty string, so values in Globals are never
					// null. Duplicate codes keep the last row.
					string xml = !Common.IsNull(dt.Rows[i]["source"]) ? (string)dt.Rows[i]["source"] : "";
					globals[(string)dt.Rows[i]["code"]] = xml;

					// Only the "title" code is parsed here; other globals stay as raw XML strings.
					if ((string)dt.Rows[i]["code"] == "title")
					{
						Xml TitlesXml = new Xml();
						string pageTitle = TitlesXml.GetTagValue(xml, "title");
						if (pageTitle != null && pageTitle != "") title = pageTitle;
					}
				}
			}
		} // SiteData


		#endregion

		#region public Properties
		public int Id { get { return id; } }
		public int LanguageId { get { return languageId; } }
		public string Code { get { return code; } }
		public string Name { get { return name; } }
		public string Url { get { return url; } }
		public string UrlPath { get { return uri.AbsolutePath; } }
		public Uri UrlUri { get { return uri; } }
		public int AliasId { get { return aliasId; } }
		public string FrontendUrl { get { return frontendUrl; } }
		public Hashtable FrontendUrls { get { return frontendUrls; } }
		public string BackendUrl { get { return backendUrl; } }
		public bool IsBackend { get { return isBackend; } }
		public bool IsFrontend { get { return isFrontend; } }
		public Hashtable Globals { get { return globals; } }
		public string Title { get { return title; } }
		#endregion
	}
}
