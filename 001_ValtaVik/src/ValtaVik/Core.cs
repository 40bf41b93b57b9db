/*
 * Resolves which site and language an ASP.NET request belongs to by matching the request URL
 * against site aliases. It also serves cached lookups of languages, sites, uniforms, users and
 * translations, mostly through category-keyed Cache queries. Application and Server must be
 * assigned before members that use them, because shared values live in application state: the
 * active application id, its last update time, the system/SQL clock difference and parsed
 * site.config keys under "SiteConfig/". ProcessApplication registers and touches this application
 * instance, and GetApplicationUrls later uses those activity times to list live alias URLs.
 * TranslateAuto encodes text into a keyword path and, on a miss, creates the entry tree and a
 * primary-language row, then drops the translations cache.
 */
using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.Services;
using System.Web.Configuration;
using System.Web.Compilation;

namespace ValtaVik
{
    /// <summary>
    /// Core functions. Generic kit for site structure management. Initializes site.
    /// </summary>
    public static class Core
    {
        /// <summary>
        /// Application state of the running web application.
        /// </summary>
        public static HttpApplicationState Application;

        /// <summary>
        /// LoadAndParseSiteConfig maps "~/" through this, so it must be assigned before that call.
        /// </summary>
        public static HttpServerUtility Server;
        

        /// <summary>
        /// Current Application.
        /// </summary>
        public static int ActiveApplicationId
        {
            // Yields -1 until a value is stored. ProcessApplication treats any value of 0 or less
            // as "no application known yet".
            get
            {
                if (Application["ActiveApplicationId"] != null)
                    return (int)Application["ActiveApplicationId"];
                else
                    return -1;
            }
            set
            {
                Application["ActiveApplicationId"] = value;
            }
        }

        /// <summary>
        /// DateTime.MinValue when unset, so the first ProcessApplication call always passes its
        /// 300-second check.
        /// </summary>
        public static DateTime ActiveApplicationLastUpdate
        {
            get
            {
                if (Application["ActiveApplicationLastUpdate"] != null)
                    return (DateTime)Application["ActiveApplicationLastUpdate"];
                else
                    return DateTime.MinValue;
            }
            set
            {
                Application["ActiveApplicationLastUpdate"] = value;
            }
        }

        /// <summary>
        /// Get currently active urls that are in frontheads
        /// </summary>
        public static List<string> ActiveFrontendApplicationUrls
        {
            get
            {
                return GetApplicationUrls(true, false);
            }
        }
        /// <summary>
        /// Get currently active urls that are in backheads
        /// </summary>
        public static List<string> ActiveBackendApplicationUrls
        {
            get
            {
                return GetApplicationUrls(false, true);
            }
        }

        /// <summary>
        /// Returns lower-cased alias URLs of applications active within the last 60*30 = 1800
        /// seconds whose url equals an active alias. Following the code, showFrontends keeps
        /// aliases that have a backendAliasId and showBackends keeps those that have a
        /// frontendAliasId; passing both true requires both. Duplicates are not removed.
        /// </summary>
        private static List<string> GetApplicationUrls(bool showFrontends, bool showBackends) {
            Sql sql = new Sql();

            string query = "SELECT App.id, A.aliasUrl, A.clusterAliasId1, A.clusterAliasId2 FROM SkApplications App, SkSiteAliases A WHERE App.url = A.aliasUrl AND DATEDIFF(s, App.lastActivity, getdate()) < 60*30";
            if (showFrontends) query += " AND NOT A.backendAliasId IS NULL";
            if (showBackends) query += " AND NOT A.frontendAliasId IS NULL";

            query += " AND A.active=1";


            List<string> ret = new List<string>();

            DataTable dt = sql.LoadQuery(query);
            if (dt != null)
            {
                for (int itr = 0; itr <= dt.Rows.Count - 1; itr++)
                {
                    // A clustered alias with both cluster ids set contributes the two referenced
                    // alias URLs instead of its own. With only one id set, it falls to the else
                    // branch and its own URL is used.
                    if (!Common.IsNull(dt.Rows[itr]["clusterAliasId1"]) && !Common.IsNull(dt.Rows[itr]["clusterAliasId2"]))
                    {
                        // add both
                        DataTable dt2 = sql.LoadQuery("SELECT aliasUrl FROM SkSiteAliases WHERE id=" + (int)dt.Rows[itr]["clusterAliasId1"]);
                        // A cluster id that points at no alias row is skipped silently.
                        if (dt2 != null)
                            ret.Add(((string)dt2.Rows[0]["aliasUrl"]).ToLower());

                        dt2 = sql.LoadQuery("SELECT aliasUrl FROM SkSiteAliases WHERE id=" + (int)dt.Rows[itr]["clusterAliasId2"]);
                        if (dt2 != null)
                            ret.Add(((string)dt2.Rows[0]["aliasUrl"]).ToLower());
                    }
                    else
                    {
                        ret.Add(((string)dt.Rows[itr]["aliasUrl"]).ToLower());
                    }
                }
            }


            return ret;
        }

        /// <summary>
        /// Get list of active site languages (sorted by priority, name)
        /// </summary>
        public static List<LanguageData> Languages
        {
            // Returns an empty list, not null, when no active language is found, because ret is
            // already initialized. Each access rebuilds the list from the cached query.
            get
            {
                List<LanguageData> ret = new List<LanguageData>();

                DataTable dt = Cache.LoadQuery("SELECT id, [name], code FROM SkLanguages WHERE active=1 ORDER BY priority, [name]", "languages", false);
                if (dt != null)
                {
                    ret = new List<LanguageData>();
                    for (int itr = 0; itr <= dt.Rows.Count - 1; itr++)
                        ret.Add(new LanguageData((int)dt.Rows[itr]["id"], (string)dt.Rows[itr]["code"], (string)dt.Rows[itr]["name"]));
                }

                return ret;
            }
        }

        /// <summary>
        /// Get language name by it's id
        /// </summary>
        public static string GetLanguageName(int id)
        {
            // Linear search over Languages. An unknown id falls back to its own text, e.g. id 7
            // gives "7".
            List<LanguageData> languages = Languages;

            if (languages != null)
            {
                for (int itr = 0; itr <= languages.Count - 1; itr++)
                {
                    if (languages[itr].Id == id)
                        return languages[itr].Name;
                }

                return id.ToString();
            }
            else
            {
                return id.ToString();
            }
        }

        /// <summary>
        /// Get language code by it's id
        /// </summary>
        public static string GetLanguageCode(int id)
        {
            // Same search as GetLanguageName; an unknown id falls back to the id as text.
            List<LanguageData> languages = Languages;

            if (languages != null)
            {
                for (int itr = 0; itr <= languages.Count - 1; itr++)
                {
                    if (languages[itr].Id == id)
                        return languages[itr].Code;
                }

                return id.ToString();
            }
            else
            {
                return id.ToString();
            }
        }

        /// <summary>
        /// Get LanguageData object by it's id
        /// </summary>
        public static LanguageData GetLanguage(int id)
        {
            // Returns null for an id that is not among the active languages.
            List<LanguageData> languages = Languages;

            if (languages != null)
            {
                for (int itr = 0; itr <= languages.Count - 1; itr++)
                {
                    if (languages[itr].Id == id)
                        return languages[itr];
                }

                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get site name by it's id.
        /// </summary>
        public static string GetSiteName(int id)
        {
            // An unknown id gives an empty string. GetSiteCode follows the same rule, and
            // GetSiteLanguageId returns 0.
            string query = "SELECT [name] FROM SkSites WHERE id=" + id;
            DataTable dt = Cache.LoadQuery(query, "sites");

            if (dt != null)
                return (string)dt.Rows[0]["name"];
            else
                return "";
        }

        /// <summary>
        /// Get site code by it's id.
        /// </summary>
        public static string GetSiteCode(int id)
        {
            string query = "SELECT [code] FROM SkSites WHERE id=" + id;
            DataTable dt = Cache.LoadQuery(query, "sites");

            if (dt != null)
                return (string)dt.Rows[0]["code"];
            else
                return "";
        }

        /// <summary>
        /// Get site language id by it's site id
        /// </summary>
        public static int GetSiteLanguageId(int id)
        {
            string query = "SELECT languageId FROM SkSites WHERE id=" + id;
            DataTable dt = Cache.LoadQuery(query, "sites");

            if (dt != null)
                return (int)dt.Rows[0]["languageId"];
            else
                return 0;
        }

        /// <summary>
        /// Get SiteData object by it's id.
        /// </summary>
        public static SiteData GetSite(int id)
        {
            // Sites may be null, hence the check. Only visible sites are searched, and the
            // SiteData found carries an empty Url, a null Uri and alias id 0, unlike the one built
            // by Initialize.
            List<SiteData> sites = Sites;

            if (sites != null)
            {
                for (int itr = 0; itr < sites.Count; itr++)
                {
                    if (sites[itr].Id == id)
                        return sites[itr];
                }

                return null;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Get SiteData object by it's code.
        /// </summary>
        public static SiteData GetSite(string code)
        {
            List<SiteData> sites = Sites;

            if (sites != null)
            {
                for (int itr = 0; itr < sites.Count; itr++)
                {
                    // Plain string equality, so the code comparison is ordinal and case-sensitive.
                    if (sites[itr].Code == code)
                        return sites[itr];
                }

                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get site frontend url by site id.
        /// </summary>
        public static string GetSiteFrontendUrl(int id)
        {
            // Picks an active alias without a frontendAliasId, preferring rows with primary set
            // through the descending sort. Returns null when no alias qualifies.
            string query = "SELECT TOP 1 [aliasUrl] FROM [SkSiteAliases] WHERE [siteId] = " + Common.IntToSql(id, 0) + " AND [active] = 1 AND [frontendAliasId] IS NULL ORDER BY [primary] DESC";

            DataTable dt = Cache.LoadQuery(query, "sites");
            if (dt != null)
                return Common.CheckStr(dt.Rows[0]["aliasUrl"]);
            else
                return null;
        }

        /// <summary>
        /// Get site frontend url by site code.
        /// </summary>
        public static string GetSiteFrontendUrl(string code)
        {
            // Resolves the code through GetSite, so the code of a site that is not visible yields
            // null.
            SiteData site = GetSite(code);
            if (site == null)
                return null;
            return GetSiteFrontendUrl(site.Id);
        }

        /// <summary>
        /// Get translation for specified path (for current language)
        /// </summary>
        public static string Translate(string path, int languageId)
        {
            // Only the path is lower-cased before the lookup. On a miss, each call writes a
            // warning with the path, the language id and the current URL, and returns the path
            // prefixed with "_", e.g. "menu/home" becomes "_menu/home".
            path = path.ToLower();

            DataTable dt = Cache.LoadQuery("SELECT translation FROM skTranslations WHERE languageId=" + languageId + " AND path='" + Common.StringToSql(path) + "'", "translations");
            if (dt != null)
                return (string)dt.Rows[0]["translation"];
            else
            {
                Sql sql = new Sql();
                sql.ExecuteQuery("EXECUTE SkAddWarning @module='translations', @code='missing', @objectString='" + Common.StringToSql(path) + "', @parameter1='" + languageId + "', @url='" + Common.StringToSql(Common.CurrentUrl()) + "'");

                return "_" + path;
            }
        }

        /// <summary>
        /// Get list of site sistributions.
        /// </summary>
        public static List<SiteData> Sites
        {
            // Stays null when no visible site exists. Rows are ordered by [order] and then name;
            // Url is empty, Uri null and alias id 0 in every entry.
            get
            {
                List<SiteData> ret = null;

                DataTable dt = Cache.LoadQuery("SELECT id, code, [name], languageId, includeInSiteMapIndex FROM SkSites WHERE visible=1 ORDER BY [order], name", "sites", false);
                if (dt != null)
                {
                    ret = new List<SiteData>();
                    for (int itr = 0; itr <= dt.Rows.Count - 1; itr++)
                        ret.Add(new SiteData((int)dt.Rows[itr]["id"], (int)dt.Rows[itr]["languageId"], (string)dt.Rows[itr]["code"], (string)dt.Rows[itr]["name"], "", null, 0, (bool)dt.Rows[itr]["includeInSiteMapIndex"]));
                }

                return ret;
            }
        }

        /// <summary>
        /// Turns text into a keyword built from a limited character set. Listed accented letters
        /// map to ASCII and spaces to "_"; each run of digits becomes "&lt;N&gt;"; any other
        /// character outside the 26 lower-case letters plus "_-+" becomes "&lt;" + its decimal char
        /// code + "&gt;". Example "page 12!": the text becomes "page_12!", the digit run 12 becomes
        /// "&lt;N&gt;", and "!" becomes "&lt;33&gt;", giving "page_&lt;N&gt;&lt;33&gt;".
        /// </summary>
        private static string EncodeTranslationKeyword(string text)
        {
            string validIdentifierCharacters = "qwertzuiopasdfghjklyxcvbnm_-+";
            string numberCharacters = "0123456789";

            string firstPart = "", secondPart = "";

            text = text.Replace("š", "s");
            text = text.Replace("đ", "d");
            text = text.Replace("č", "c");
            text = text.Replace("ć", "c");
            text = text.Replace("ž", "z");

            text = text.Replace("Š", "S");
            text = text.Replace("Đ", "D");
            text = text.Replace("Č", "C");
            text = text.Replace("Ć", "C");
            text = text.Replace("Ž", "Z");

            text = text.Replace(" ", "_");

            int itr = 0;
            int tempStartIndex = -1;
            int tempEndIndex = -1;
            string tempString = "";
            while (itr < text.Length)
            {
                // An allowed character first closes any pending digit run. After the replacement
                // itr points back at this character, and continue revisits it with tempStartIndex
                // reset, so it is passed on the next pass.
                if (validIdentifierCharacters.Contains(text[itr]+""))
                {
                    if (tempStartIndex > -1)
                    {
                        firstPart = text.Substring(0, tempStartIndex);
                        secondPart = text.Substring(tempEndIndex + 1);
                        tempString = "<N>";
                        text = firstPart + tempString + secondPart;

                        // Moves itr by the length change of the replacement: for L digits, (L-1) -
                        // 3 + 1 = L - 3 is subtracted. In "page_12!", itr goes from 7 to 8, still
                        // on "!".
                        itr -= (tempEndIndex - tempStartIndex) - tempString.Length + 1;
                    }
                    else
                        itr++;

                    tempStartIndex = -1;

                    continue;
                }

                if (numberCharacters.Contains(text[itr]+""))
                {
                    // Only the first digit sets the start; every digit moves the end, so the run
                    // spans tempStartIndex..tempEndIndex.
                    if (tempStartIndex == -1)
                        tempStartIndex = itr;

                    tempEndIndex = itr;

                    itr++;
                    continue;
                }

                if (tempStartIndex > -1)
                {
                    firstPart = text.Substring(0, tempStartIndex);
                    secondPart = text.Substring(tempEndIndex + 1);
                    tempString = "<N>";
                    text = firstPart + tempString + secondPart;

                    itr -= (tempEndIndex - tempStartIndex) - tempString.Length + 1;
                }
                tempStartIndex = -1;

                // Replaces the current character with its char code in angle brackets.
                firstPart = text.Substring(0, itr);
                secondPart = text.Substring(itr + 1);
                tempString = "<" + ((int)text[itr]) + ">";
                text = firstPart + tempString + secondPart;

                // Jumps past the inserted token, so its "<", digits and ">" are never encoded
                // again.
                itr += tempString.Length;
                continue;
            }

            // Closes a digit run that reaches the end of the text, which the loop cannot do
            // itself.
            if (tempStartIndex > -1)
            {
                firstPart = text.Substring(0, tempStartIndex);
                secondPart = text.Substring(tempEndIndex + 1);
                tempString = "<N>";
                text = firstPart + tempString + secondPart;
            }

            return text;
        }

        /// <summary>
        /// Returns the next run of digits at or after offset and moves offset just past it. For
        /// "a12b3" from 0 it returns "12" with offset 3, then "3" with offset 5. When no run
        /// remains it returns "" and offset is left unchanged.
        /// </summary>
        private static string FindNextNumber(string text, ref int offset)
        {
            int itr = 0;
            int tempStartIndex = -1;
            int tempEndIndex = -1;
            string tempString = "";

            string numberCharacters = "0123456789";

            itr = offset;

            while (itr < text.Length)
            {
                if (numberCharacters.Contains(text[itr] + ""))
                {
                    if (tempStartIndex == -1)
                        tempStartIndex = itr;

                    tempEndIndex = itr;

                    itr++;
                    continue;
                }
                else
                {
                    if (tempStartIndex > -1)
                    {
                        tempString = text.Substring(tempStartIndex, tempEndIndex - tempStartIndex + 1);

                        // tempString's length equals end - start + 1, so this subtraction is zero
                        // and itr stays on the first non-digit after the run.
                        itr -= (tempEndIndex - tempStartIndex) - tempString.Length + 1;
                        offset = itr;

                        return tempString;
                    }

                    tempStartIndex = -1;
                    itr++;
                    continue;
                }
            }

            if (tempStartIndex > -1)
            {
                tempString = text.Substring(tempStartIndex, tempEndIndex - tempStartIndex + 1);

                itr -= (tempEndIndex - tempStartIndex) - tempString.Length + 1;
                offset = itr;

                return tempString;
            }

            return "";
        }

        /// <summary>
        /// Copies numbers from the original text into the translation by position: the i-th digit
        /// run of the translation is replaced by the i-th run of the original, stopping when either
        /// runs out. Example: original "Page 12 of 40" with stored "Stran 1 od 2" gives "Stran 12
        /// od 40".
        /// </summary>
        private static string DecodeTranslationKeyword(string keyword, string originalText, string translatedText)
        {
            int originalTextOffset = 0;
            string getNumberFromOriginal = FindNextNumber(originalText, ref originalTextOffset);

            int translatedTextOffset = 0;
            string getNumberFromTranslated = "";

            while (getNumberFromOriginal != "")
            {
                getNumberFromTranslated = FindNextNumber(translatedText, ref translatedTextOffset);

                if (getNumberFromTranslated != "")
                {
                    // translatedTextOffset sits just past the found number, so stepping back by
                    // its length gives the number's start.
                    string firstPart = translatedText.Substring(0, translatedTextOffset - getNumberFromTranslated.Length);
                    string secondPart = translatedText.Substring(translatedTextOffset);

                    translatedText = firstPart + getNumberFromOriginal + secondPart;

                    // Shifts the offset by the length difference, so it stays just past the
                    // inserted number and the next search starts after it. Replacing "1" with "12"
                    // moves it from 7 to 8.
                    translatedTextOffset += getNumberFromOriginal.Length - getNumberFromTranslated.Length;
                }
                else
                {
                    break;
                }

                getNumberFromOriginal = FindNextNumber(originalText, ref originalTextOffset);
            }

            return translatedText;
        }

        /// <summary>
        /// Get translation for specified path (for current language)
        /// </summary>
        public static string TranslateAuto(string path, string text, int languageId, int primaryLanguageId)
        {
            // The primary language is never looked up; its text is returned unchanged.
            if (primaryLanguageId == languageId)
                return text;

            if (path != null && path != "")
            {
                bool addWarningQuery = false;

                // The keyword never contains "/" because that character is encoded as "<47>".
                // Splitting fullPath on "/" therefore ends with exactly this keyword as the last
                // segment.
                string translationEncoded = EncodeTranslationKeyword(text.ToLower().Trim());

                string fullPath = path + "/" + translationEncoded;

                // look for the translation
                DataTable dt = Cache.LoadQuery("SELECT translation FROM SkTranslations WHERE path='" + Common.StringToSql(fullPath) + "' AND languageId=" + languageId, "translations");
                if (dt != null)
                {
                    // A hit returns the stored translation with its numbers replaced by those of
                    // the current text, so one row serves every numeric variant.
                    return DecodeTranslationKeyword(translationEncoded, text, (string)dt.Rows[0]["translation"]);
                }
                else
                {
                    // no translation found. look for path...
                    Sql sql = new Sql();
                    // 0 stands for the root, rendered as "parentId IS NULL" in lookups and as NULL
                    // in inserts.
                    int currentParentId = 0;

                    // Tries the whole path first. Only when that fails is the tree walked segment
                    // by segment.
                    dt = Cache.LoadQuery("SELECT TOP 1 id FROM SkTranslationEntries WHERE path='" + Common.StringToSql(fullPath) + "' AND active=1", "translations");
                    if (dt != null)
                    {
                        currentParentId = (int)dt.Rows[0]["id"];
                    }
                    else
                    {
                        string[] groups1 = fullPath.Split('/');

                        for (int itr2 = 0; itr2 <= groups1.Length - 1; itr2++)
                        {
                            // Finds the child entry with this keyword under the current parent, so
                            // equal keywords under different parents stay distinct.
                            dt = Cache.LoadQuery("SELECT TOP 1 id FROM SkTranslationEntries WHERE keyword='" + Common.StringToSql(groups1[itr2]) + "' AND parentId" + (currentParentId > 0 ? "=" + currentParentId : " IS NULL") + " AND active=1", "translations");
                            if (dt != null)
                            {
                                currentParentId = (int)dt.Rows[0]["id"];
                            }
                            else
                            {
                                // A missing segment is inserted, and sql.LastId becomes the parent
                                // for the next segment. After the loop, currentParentId holds the
                                // leaf entry's id.
                                sql.ExecuteQuery("INSERT INTO SkTranslationEntries (keyword, parentId, typeId) VALUES ('" + Common.StringToSql(groups1[itr2]) + "', " + (currentParentId > 0 ? currentParentId.ToString() : "NULL") + ", 10);", false);
                                currentParentId = sql.LastId;
                                addWarningQuery = true;
                            }
                        }
                    }

                    // Only the primary-language row is ensured. The requested language gets no
                    // row, so later calls for it keep taking this branch and returning the
                    // original text until a translation exists.
                    dt = Cache.LoadQuery("SELECT id FROM SkTranslations WHERE entryId=" + currentParentId + " AND languageId=" + primaryLanguageId, "translations");

                    if (dt == null)
                    {
                        sql.ExecuteQuery("INSERT INTO SkTranslations (entryId, path, translation, languageId) VALUES (" + currentParentId + ", '" + Common.StringToSql(fullPath) + "', '" + Common.StringToSql(text) + "', " + primaryLanguageId + ");", false);
                        addWarningQuery = true;
                    }

                    sql.Close();
                    // Dropped only after an insert, so cached misses for this path stop hiding the
                    // new rows.
                    if (addWarningQuery)
                        Cache.DropSqlCacheCategory("translations", true, true);

                    return text;
                }
            }
            else
            {
                throw new Exception("TranslateAuto: you need to specify path");
            }
        }

        /// <summary>
        /// Get author name by user id
        /// </summary>
        public static string GetAuthorName(int id)
        {
            // Formats the user as "name (username)", or just the username when name is null.
            // "(nobody)" is returned when no user row exists.
            DataTable dt = Cache.LoadQuery("SELECT username, name FROM SkUsers WHERE id=" + id, "users");

            if (dt != null)
            {
                if (!Common.IsNull(dt.Rows[0]["name"]))
                    return (string)dt.Rows[0]["name"] + " (" + (string)dt.Rows[0]["username"] + ")";
                else
                    return (string)dt.Rows[0]["username"];
            }
            else
            {
                return "(nobody)";
            }
        }

        /// <summary>
        /// Get author name by user id
        /// </summary>
        public static string GetAuthorName(object id)
        {
            // Accepts a boxed int or a database null. Null or database null gives "(nobody)";
            // anything else must unbox to int.
            if (id == null || Common.IsNull(id))
                return "(nobody)";

            return GetAuthorName((int)id);
        }

        /// <summary>
        /// Get uniform name by id
        /// </summary>
        public static string GetUniformName(object id)
        {
            // Database null gives "n/a"; any other value must unbox to int.
            if (Common.IsNull(id))
                return "n/a";

            return GetUniformName((int)id);
        }
        /// <summary>
        /// Get uniform name by id
        /// </summary>
        public static string GetUniformName(int id)
        {
            // Formats the uniform as "name (keyword)", or "n/a" when the id is unknown.
            DataTable dt = Cache.LoadQuery("SELECT keyword, name FROM SkUniforms WHERE id=" + id, "uniforms");

            if (dt != null)
            {
                return (string)dt.Rows[0]["name"] + " (" + (string)dt.Rows[0]["keyword"] + ")";
            }
            else
            {
                return "n/a";
            }
        }

        /// <summary>
        /// Get uniform key by id
        /// </summary>
        public static string GetUniformKeyword(int id)
        {
            // Returns "n/a" when the id is unknown.
            DataTable dt = Cache.LoadQuery("SELECT keyword FROM SkUniforms WHERE id=" + id, "uniforms");

            if (dt != null)
            {
                return (string)dt.Rows[0]["keyword"];
            }
            else
            {
                return "n/a";
            }
        }

        /// <summary>
        /// Get uniform id by keyword
        /// </summary>
        public static int GetUniformId(string keyword)
        {
            // Returns 0 when no uniform has the keyword.
            DataTable dt = Cache.LoadQuery("SELECT id FROM SkUniforms WHERE keyword='" + Common.StringToSql(keyword) + "'", "uniforms");

            if (dt != null)
            {
                return (int)dt.Rows[0]["id"];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Initializes SiteData and LanguageData by loading them from the database (initializes for current request)
        /// </summary>
        public static void Initialize(ref SiteData siteData, ref LanguageData languageData)
        {
            // The result is cached per root URL as a Hashtable holding both objects, with a
            // dependency built from a "sites" category query. A hit skips alias resolution
            // entirely.
            string key = Common.RootUrl();
            Cache.CacheDependencySql sqlDependency = new Cache.CacheDependencySql("SELECT getdate()", "sites");
            object cached = new Object();
            if (Cache.ObjectCached(key, sqlDependency, ref cached))
            {
                siteData = (SiteData)((Hashtable)cached)["SiteData"];
                languageData = (LanguageData)((Hashtable)cached)["LanguageData"];

                HttpContext.Current.Trace.Write("Core.Initialize() cached, url=" + key + ", siteId=" + siteData.Id + " (" + siteData.Url + ")");
            }
            else
            {
                // Port and host are taken from the full root URL, for the port rewrite applied
                // once an alias is found.
                Uri currentUrl = new Uri(Common.RootUrl(true));
                string urlScheme = currentUrl.Scheme;
                int urlPort = currentUrl.Port;
                string urlHost = currentUrl.Host;

                // With "__core_debug" set, the gathered HTML trace is written and the response is
                // ended before any site is resolved or cached.
                bool verbose = Common.VerifyTrue(HttpContext.Current.Request.QueryString["__core_debug"]);
                
                string gathered = "Looking through aliases for: " + HttpUtility.HtmlEncode(Common.RootUrl(true)) + "<br />";

                DataTable dt;
                Sql sql = new Sql();

                string query;

                // Matches every alias contained anywhere in the URL and keeps the longest one, so
                // the most specific alias wins. If both "host/" and "host/shop/" occur in the URL,
                // "host/shop/" is chosen.
                query = "SELECT TOP 1 S.id as s_id, S.languageId as s_languageId, S.code as s_code, S.name as s_name, A.aliasUrl a_aliasUrl, A.id as a_id, L.id as l_id, L.code as l_code, S.includeInSiteMapIndex as s_includeInSiteMapIndex FROM SkSites S, skSiteAliases A, SkLanguages L WHERE S.id = A.siteID AND L.id = S.languageId AND '" + Common.StringToSql(Common.RootUrl(true)) + "' LIKE '%' + A.aliasUrl + '%' ORDER BY LEN(A.aliasUrl) DESC";
                    
                gathered += "Loading query: " + HttpUtility.HtmlEncode(query) + "<br />";
                dt = sql.LoadQuery(query, false);

                if (dt == null)
                {
                    gathered += "Query returned no results<br />";

                    gathered += "Looking through aliases for: " + HttpUtility.HtmlEncode(Common.RootUrl()) + "<br />";

                    // Second attempt uses RootUrl() without the argument, for when the first form
                    // matched nothing.
                    query = "SELECT TOP 1 S.id as s_id, S.languageId as s_languageId, S.code as s_code, S.name as s_name, A.aliasUrl a_aliasUrl, A.id as a_id, L.id as l_id, L.code as l_code, S.includeInSiteMapIndex as s_includeInSiteMapIndex FROM SkSites S, skSiteAliases A, SkLanguages L WHERE S.id = A.siteID AND L.id = S.languageId AND '" + Common.StringToSql(Common.RootUrl()) + "' LIKE '%' + A.aliasUrl + '%' ORDER BY LEN(A.aliasUrl) DESC";

                    gathered += "Loading query: " + HttpUtility.HtmlEncode(query) + "<br />";
                    dt = sql.LoadQuery(query, false);

                    if (dt == null)
                    {
                        gathered += "Query returned no results<br />";
                    }
                    else
                    {
                        gathered += "Query was successful, site with id " + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[0]["s_id"])) + " found (2nd try).<br />";
                    }
                    
                }
                else
                {
                    gathered += "Query was successful, site with id " + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[0]["s_id"])) + " found.<br />";
                }

                if (dt == null)
                {
                    gathered += "Alias was not found. Looking for wildcard alias.<br />";
                    // Last resort is an alias stored as "*". Its a_aliasUrl column is replaced by
                    // the request's root URL, so the resulting SiteData carries that URL.
                    query = "SELECT TOP 1 S.id as s_id, S.languageId as s_languageId, S.code as s_code, S.name as s_name, '" + Common.StringToSql(Common.RootUrl()) + "' as a_aliasUrl, A.id as a_id, L.id as l_id, L.code as l_code, S.includeInSiteMapIndex as s_includeInSiteMapIndex FROM SkSites S, skSiteAliases A, SkLanguages L WHERE S.id = A.siteID AND L.id = S.languageId AND A.aliasUrl='*'";

                    dt = sql.LoadQuery(query, false);

                    if (dt != null)
                    {
                        gathered += "Wildcard alias found. Site id " + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[0]["s_id"])) + "<br />";
                    }
                    else
                        gathered += "Wildcard alias not found.<br />";
                }

                sql.Close();

                if (verbose)
                {
                    HttpContext.Current.Response.Write(gathered);
                    HttpContext.Current.Response.End();
                }
                
                if (dt != null)
                {
                    // found site alias
                    string aliasUrl = (string)dt.Rows[0]["a_aliasUrl"];
                    int aliasId = (int)dt.Rows[0]["a_id"];

                    // For any port other than 80, the port is inserted after the host, e.g.
                    // "/host/" becomes "/host:8080/", so the stored Url matches the address
                    // actually used.
                    if (urlPort != 80)
                    {
                        aliasUrl = aliasUrl.Replace("/" + urlHost + "/", "/" + urlHost + ":" + urlPort + "/");
                    }

                    siteData = new SiteData((int)dt.Rows[0]["s_id"], (int)dt.Rows[0]["s_languageId"], (string)dt.Rows[0]["s_code"], (string)dt.Rows[0]["s_name"], aliasUrl.ToLower(), new Uri(aliasUrl.ToLower()), aliasId, (bool)dt.Rows[0]["s_includeInSiteMapIndex"]);
                    // GetLanguage only searches active languages, so languageData is null when the
                    // site's language is inactive.
                    languageData = GetLanguage((int)dt.Rows[0]["l_id"]);

                    Hashtable cacheData = new Hashtable();
                    cacheData["SiteData"] = siteData;
                    cacheData["LanguageData"] = languageData;
                    Cache.SaveObject(key, cacheData, sqlDependency);

                    HttpContext.Current.Trace.Write("Core.Initialize() not cached, url=" + key + ", siteId=" + siteData.Id + " (" + siteData.Url + ")");
                }
                else
                {
                    // we did not find an alias in our database
                    Cache.DropSqlCacheCategory("sites");
                    throw new Exception("No alias found for this url. (" + Common.RootUrl(true) + ")");
                }
            }
        }

        /// <summary>
        /// Update current application
        /// </summary>
        public static void ProcessApplication(SiteData site)
        {
            // Runs at most once per 300 seconds per application state. The timestamp is set only
            // at the end, so a throwing query leaves the next request to retry.
            if ((DateTime.Now - ActiveApplicationLastUpdate).TotalSeconds >= 300)
            {
                Sql sql = new Sql();

                // update current application
                if (ActiveApplicationId > 0)
                {
                    // A stored id whose row no longer exists is reset, so the lookup by URL below
                    // runs again.
                    if (sql.LoadQuery("SELECT id FROM SkApplications WHERE id=" + ActiveApplicationId, false) == null)
                        ActiveApplicationId = -1;
                }

                if (ActiveApplicationId <= 0)
                {
                    // Finds the application by the site's Url, inserting a row and taking
                    // sql.LastId when none exists.
                    DataTable dt = sql.LoadQuery("SELECT id FROM SkApplications WHERE url='" + Common.StringToSql(site.Url) + "'", false);
                    if (dt != null)
                        ActiveApplicationId = (int)dt.Rows[0]["id"];
                    else
                    {
                        sql.ExecuteQuery("INSERT INTO SkApplications (url) VALUES ('" + Common.StringToSql(site.Url) + "');", false);
                        ActiveApplicationId = sql.LastId;
                    }
                }

                // Refreshes lastActivity, which GetApplicationUrls compares against its 30-minute
                // window.
                sql.ExecuteQuery("UPDATE SkApplications SET lastActivity=getdate() WHERE id=" + ActiveApplicationId, false);

                // Links the alias to this application only once; an existing link row is left as
                // is.
                if (sql.LoadQuery("SELECT id FROM SkSiteAliasApplications WHERE aliasId=" + site.AliasId + " AND applicationId=" + ActiveApplicationId) == null)
                {
                    sql.ExecuteQuery("INSERT INTO SkSiteAliasApplications (siteId, aliasId, applicationId) VALUES (" + site.Id + ", " + site.AliasId + ", " + ActiveApplicationId + ")");
                }

                sql.Close();

                ActiveApplicationLastUpdate = DateTime.Now;
            }
        }

        /// <summary>Get time difference between system time and sql time</summary>
        public static double SystemSqlTimeDifference
        {
            // Measured once and kept in application state: web server time minus SQL server time
            // in milliseconds, positive when the web clock is ahead (1.5 s ahead gives 1500). A
            // failed query stores 0, which is then kept as well.
            get
            {
                double difference = 0;

                if (Application["TimeDifference/System:Sql"] == null)
                {
                    Sql sql = new Sql();
                    DataTable dt = sql.LoadQuery("SELECT getdate()");

                    if (dt != null)
                    {
                        difference = (DateTime.Now - (DateTime)dt.Rows[0][0]).TotalMilliseconds;
                    }

                    Application["TimeDifference/System:Sql"] = difference;
                    return difference;
                }
                else
                    return (double)Application["TimeDifference/System:Sql"];
            }
        }

        /// <summary>
        /// Each "add" child of the config tag is stored as Application["SiteConfig/" + lower-cased
        /// key] = value. Blank keys are skipped, and a later file overwrites keys set by an earlier
        /// one.
        /// </summary>
        private static void ParseSiteConfig(string content)
        {
            Xml xmlEngine = new Xml(content);

            content = xmlEngine.GetTagValue(content, "config");
            List <XmlRecord> xmlRecords = xmlEngine.BreakXml1Level(content);

            if (xmlRecords != null)
            {
                for (int itr = 0; itr < xmlRecords.Count; itr++)
                {
                    if (xmlRecords[itr].Tag == "add")
                    {
                        string key = Common.CheckStr(xmlRecords[itr].Attributes["key"]).ToLower();
                        string value = Common.CheckStr(xmlRecords[itr].Attributes["value"]);

                        if (key != "") Application["SiteConfig/" + key] = value;
                    }
                }
            }
        }

        /// <summary>
        /// A read failure throws only when the file must exist; otherwise the file is skipped
        /// silently.
        /// </summary>
        private static void LoadSiteConfig(string file, bool mustExist)
        {
            string content = "";
            
            // suppress exception if not mandatory to exist
            try
            {
                content = System.IO.File.ReadAllText(file);
            }
            catch (Exception ex)
            {
                if (mustExist)
                    throw new Exception("Could not read site config: " + file + ": " + ex.Message);
                else
                    return;
            }

            ParseSiteConfig(content);
        }

        /// <summary>
        /// Load and parse all site.config settings
        /// </summary>
        public static void LoadAndParseSiteConfig()
        {
            LoadAndParseSiteConfig(true, true);
        }

        /// <summary>
        /// Load and parse all site.config settings
        /// </summary>
        public static void LoadAndParseSiteConfig(bool loadParentConfig, bool loadCurrentConfig)
        {
            // The two files read are site.config in the application root and site.config in its
            // parent directory.
            DirectoryInfo parentPath = new DirectoryInfo(Server.MapPath("~/"));

            string filenameParent = parentPath.Parent.FullName + "\\site.config";

            string filenameCurrent = parentPath.FullName + "\\site.config";

            string dependencyParent = "";
            string dependencyCurrent = "";
            string dependencyFinal = "";

            if (loadParentConfig)
            {
                Cache.CacheDependencyFile dependencyFileParent = new Cache.CacheDependencyFile(filenameParent);
                dependencyParent = Cache.DependencyToString(dependencyFileParent);
            }

            if (loadCurrentConfig)
            {
                Cache.CacheDependencyFile dependencyFileCurrent;

                // When the parent config is also loaded, the current file is optional, so a
                // failure creating its dependency is ignored and its part stays empty.
                if (loadParentConfig)
                {
                    try
                    {
                        dependencyFileCurrent = new Cache.CacheDependencyFile(filenameCurrent);
                        dependencyCurrent = Cache.DependencyToString(dependencyFileCurrent);
                    }
                    catch {}
                }
                else
                {
                    dependencyFileCurrent = new Cache.CacheDependencyFile(filenameCurrent);
                    dependencyCurrent = Cache.DependencyToString(dependencyFileCurrent);
                }
            }

            // Combines both dependency strings, e.g. "/" + current when only the current file is
            // loaded. Files are reparsed only when this value differs from the stored one.
            dependencyFinal = dependencyParent + "/" + dependencyCurrent;

            if (Common.CheckStr(Application["SiteConfig/dep"]) != dependencyFinal)
            {
                // The parent is loaded first, so keys in the current site.config override the
                // parent's.
                if (loadParentConfig)
                    LoadSiteConfig(filenameParent, true);

                if (loadCurrentConfig)
                    LoadSiteConfig(filenameCurrent, !loadParentConfig);  // throw exception if not loaded parent config

                Application["SiteConfig/dep"] = dependencyFinal;
            }
        }

        /// <summary>
        /// Sets if QuickEdit should be enabled or disabled for this browser
        /// </summary>
        public static void SetQuickeditState(bool enabled)
        {
            HttpContext c = HttpContext.Current;

            Uri url = new Uri(Common.RootUrl());
            // The cookie name ends in an MD5 hash of the lower-cased host, giving each host its
            // own QuickEdit cookie.
            string cookieNameSuffix = Common.Md5Hash(url.Host.ToLower());

            if (enabled)
            {
                if (c.Request.Cookies["ValtaVik4QuickEdit" + "/" + cookieNameSuffix] == null)
                {
                    HttpCookie cookie = new HttpCookie("ValtaVik4QuickEdit" + "/" + cookieNameSuffix);
                    cookie.Value = "true";
                    // Created only when absent and kept for 365 days.
                    cookie.Expires = DateTime.Now.AddDays(365);
                    c.Response.Cookies.Add(cookie);
                }
            }
            else
            {
                if (c.Request.Cookies["ValtaVik4QuickEdit" + "/" + cookieNameSuffix] != null)
                {
                    // Clears the cookie by resending it with an expiry in the past.
                    c.Response.Cookies["ValtaVik4QuickEdit" + "/" + cookieNameSuffix].Expires = DateTime.Now.AddDays(-1);
                }
            }

            // With the "interactive" request flag the outcome is reported as text. Otherwise the
            // fixed bytes below are sent as image/gif. Both branches end the response.
            if (Common.RequestAnyBool("interactive"))
            {
                c.Response.Write(HttpUtility.HtmlEncode(url.Host.ToLower()) + ": Quick Edit " + (enabled ? "Enabled" : "Disabled") + "<br />");
                c.Response.End();
            }
            else
            {
                byte[] bytes = { 71, 73, 70, 56, 57, 97, 1, 0, 1, 0, 128, 0, 0, 0, 0, 0, 255, 255, 255, 33, 249, 4, 3, 0, 0, 1, 0, 44, 0, 0, 0, 0, 1, 0, 1, 0, 0, 2, 2, 76, 1, 0, 59 };
                c.Response.ContentType = "image/gif";
                c.Response.BinaryWrite(bytes);
                c.Response.End();
            }
        }
    }
}
