/*
 * Builds HTML error reports from the current request and mails them. GenerateMessage turns the
 * exception, URL, form, query string, view state, session and server variables into three HTML
 * strings, using ParseObjectType and ParseObject to render values as nested tables.
 * SendToDeveloper and ProcessError both call it. They write the view-state and session parts to
 * temp files named with the returned random hash and pass those files as mail attachments.
 * ProcessError reads the server's last error and hands 404s to a dedicated page; for other errors
 * it mails the report to configured recipients and redirects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Mail;
using System.Web;
using System.Web.UI;
using System.IO;
using System.Reflection;
using System.Data.SqlClient;   



namespace ValtaVik
{
    public static class Error
    {
        /// <summary>
        /// Results come back through the ref parameters. message holds the error, page info, stack,
        /// code dump, query string, form and server variable sections. View state and session go to
        /// viewStateDump and SessionStateDump so callers can send them as separate attachments;
        /// those two stay empty when the view state or session is null or has no entries. errorHash
        /// is a fresh random string that callers use in the mail subject and temp file names.
        /// </summary>
        public static void GenerateMessage(HttpContext context, Exception e, StateBag viewState, HttpApplicationState applicationState, ref string message, ref string viewStateDump, ref string SessionStateDump, ref string errorHash)
        {
            StringBuilder str = new StringBuilder();
            System.Text.StringBuilder strVS = new System.Text.StringBuilder();
            StringBuilder strSession = new StringBuilder();
            errorHash = Common.RandomString(6, true, true, false);

            // With e null, as SendToDeveloper passes it, the error and stack sections are left out
            // and the report starts at page info.
            if (e != null)
            {
                str.Append("<div style=\"color: white; background-color: black; font-weight: bold; padding: 5px\">Error</div>");
                str.Append("<div style=\"background-color: #eeeeee; padding: 5px\">");
                str.Append(HttpUtility.HtmlEncode(e.Message) + " <br />");
                str.Append("</div>");
                str.Append("<br />");
            }

            str.Append("<div style=\"color: white; background-color: black; font-weight: bold; padding: 5px\">Page info</div>");
            str.Append("<div style=\"background-color: #eeeeee; padding: 5px\">");
            str.Append("<b>Date</b>&nbsp;" + Common.ShortDateTime() + "<br />");
            
             str.Append("<b>Url</b>&nbsp;&nbsp;<a href=\"" + HttpUtility.HtmlEncode(Common.CurrentUrl(false)) + "\">" + HttpUtility.HtmlEncode(Common.CurrentUrl(false)) + "</a><br />");
            // urlWithQuery starts as the URL with its query string. When form fields exist, it is
            // extended below into a link that repeats the post as a GET request.
            string urlWithQuery = Common.CurrentUrl(true);
            str.Append("<b>Url (with query)</b>&nbsp;&nbsp;<a href=\"" + HttpUtility.HtmlEncode(urlWithQuery) + "\">" + HttpUtility.HtmlEncode(urlWithQuery) + "</a><br />");
            if (context.Request.Form != null && context.Request.Form.Count > 0)
            {
                for (int i = 0; i <= context.Request.Form.Keys.Count - 1; i++)
                {
                    // The first appended field uses '?' only if the URL has no query yet, and
                    // every later one uses '&'. For example, "/page.aspx" with form fields a=1 and
                    // b=2 becomes "/page.aspx?a=1&b=2", while "/page.aspx?x=5" becomes
                    // "/page.aspx?x=5&a=1&b=2".
                    if (!urlWithQuery.Contains('?')) urlWithQuery += "?"; else urlWithQuery += "&";
                    urlWithQuery += HttpUtility.UrlEncode(context.Request.Form.Keys[i]) + "=" 
                        + HttpUtility.UrlEncode(context.Request.Form[context.Request.Form.Keys[i]]);
                }
                str.Append("<b>Url (full)</b>&nbsp;&nbsp;<a href=\"" + HttpUtility.HtmlEncode(urlWithQuery) + "\">" + HttpUtility.HtmlEncode(urlWithQuery) + "</a><br />");
            }
            str.Append("</div>");
            str.Append("<br />");

            if (e != null)
            {
                str.Append("<div style=\"color: white; background-color: black; font-weight: bold; padding: 5px\">Error stack</div>");
                str.Append("<div style=\"background-color: #eeeeee; padding: 5px\">" + HttpUtility.HtmlEncode(e.StackTrace).Replace("\n", "<br />") + "</div>");
                str.Append("<br />");
                // Only the first stack frame, where the exception was thrown, is used to find a
                // source location. A frame without " in " and ":line " parts, as when no debug
                // symbols are loaded, produces no code dump.
                string[] lines = e.StackTrace.Split('\n');
                if (lines.Length > 0)
                {
                    int p = lines[0].IndexOf(":line ");
                    if (p > 0)
                    {
                        int s = lines[0].IndexOf(" in ");
                        int x = lines[0].IndexOf(":line", s);
                        if (x > s)
                        {
                            string file = lines[0].Substring(s + 4, x - s - 4);
                            int line = Common.CheckNum(lines[0].Substring(p + 6).Trim());
                            if (line > 0)
                            {
                                string[] code = null;
                                try
                                {
                                    // Reading the source fails when the file is not present on the
                                    // server. The empty catch then leaves code null, and the dump
                                    // is skipped.
                                    code = File.ReadAllLines(file);  
                                }
                                catch
                                {
                                }

                                // line is one-based, so code.Length >= line guarantees that
                                // code[line - 1] exists.
                                if (code != null && code.Length >= line)
                                {
                                    int codeFrom = line - 5;
                                    int codeTo = line + 5;
                                    if (codeFrom <= 1) codeFrom = 0;
                                    if (codeTo >= code.Length) codeTo = code.Length - 1;
                                    str.Append("<div style=\"color: white; background-color: black; font-weight: bold; padding: 5px\">Code dump</div>");
                                    str.Append("<div style=\"background-color: #eeeeee; padding: 5px\">");
       
                                    for (int i = codeFrom; i <= codeTo; i++)
                                    {
                                        // Indices are zero-based, so the failing one-based line is
                                        // index line - 1, and that line is bolded. The number
                                        // printed before each line is this index, one less than
                                        // the editor line number.
                                        if (i == line - 1) str.Append("<b>");
                                        string iter = HttpUtility.HtmlEncode(code[i]);
                                        while (iter.Contains("\t")) iter = iter.Replace("\t", "&nbsp;&nbsp;&nbsp;&nbsp;");
                                        str.Append(i + ": " + iter + "<br />");
                                        if (i == line - 1) str.Append("</b>");
                                    }
                                    
                                    str.Append("</div>");
                                    str.Append("<br />");
                                }
                            }

                        }
                    }
                }
            }


            if (context.Request.QueryString != null) if (context.Request.QueryString.Count > 0)
                {
                    str.Append("<div style=\"color: white; background-color: black; font-weight: bold; padding: 5px\">QueryString dump</div>");
                    str.Append("<div style=\"background-color: #eeeeee; padding: 5px\">");
                    str.Append("<table>");
                    for (int i = 0; i <= context.Request.QueryString.Keys.Count - 1; i++)
                    {
                        string n = context.Request.QueryString.Keys[i];
                                                  
                        // ParseObjectType renders each key and value as a table row at depth 0.
                        // Query values are strings, so each one becomes a single row.
                        str.Append(ParseObjectType(context.Request.QueryString[i], n, 0));
                    }
                    str.Append("</table>");
                    str.Append("</div><br />");
                }



            // Form fields appear twice in the message: folded into the full URL above, and listed
            // here key by key.
            if (context.Request.Form != null) if (context.Request.Form.Count > 0)
                {
                    str.Append("<div style=\"color: white; background-color: black; font-weight: bold; padding: 5px\">Form dump</div>");
                    str.Append("<div style=\"background-color: #eeeeee; padding: 5px\">");
                    str.Append("<table>");
                    for (int i = 0; i <= context.Request.Form.Keys.Count - 1; i++)
                    {
                        string n = context.Request.Form.Keys[i];

                        str.Append(ParseObjectType(context.Request.Form[i], n, 0));
                    }

                    str.Append("</table>");
                    str.Append("</div><br />");
                }

            // View state and session are built into their own builders rather than str. They never
            // appear in the mail body and reach the reader only as attachments that the callers
            // write.
            if (viewState != null) 
                if (viewState.Count > 0)
            {
                strVS.Append("<div style=\"color: white; background-color: black; font-weight: bold; padding: 5px\">ViewState dump</div>");
                strVS.Append("<div style=\"background-color: #eeeeee; padding: 5px\">");
                strVS.Append("<table>");
                // StateBag keys are strings, so the cast holds. Each value may be any object and
                // is rendered recursively, up to the depth limit in ParseObjectType.
                foreach (var key in viewState.Keys) strVS.Append(ParseObjectType(viewState[(string)key], (string)key, 0));  
                strVS.Append("</table>");
                strVS.Append("</div><br />"); 
            }

            if (context.Session != null) if (context.Session.Count > 0)
            {
                strSession.Append("<div style=\"color: white; background-color: black; font-weight: bold; padding: 5px\">Session dump</div>");
                strSession.Append("<div style=\"background-color: #eeeeee; padding: 5px\">");
                strSession.Append("<table>");
                for (int i = 0; i <= context.Session.Keys.Count - 1; i++)
                {
                    string n = context.Session.Keys[i];                                        
                    // Session values are read by position i, which lines up with Keys[i], so names
                    // and values stay paired.
                    strSession.Append(ParseObjectType(context.Session[i], n, 0));
                }
                strSession.Append("</table>");
                strSession.Append("</div><br />"); 
            }

            if (context.Request.ServerVariables != null) if (context.Request.QueryString.Count > 0)
            {
                str.Append("<div style=\"color: white; background-color: black; font-weight: bold; padding: 5px\">ServerVariables dump</div>");
                str.Append("<div style=\"background-color: #eeeeee; padding: 5px\">");
                str.Append("<table>");
                for (int i = 0; i <= context.Request.ServerVariables.Keys.Count - 1; i++)
                {
                    string n = context.Request.ServerVariables.Keys[i];
 
                    str.Append(ParseObjectType(context.Request.ServerVariables[i], n, 0));
                }
                str.Append("</table>");
                str.Append("</div><br />");          
            }

            // The three builders are written out only at the end, so a throw anywhere above leaves
            // the ref parameters as the caller passed them.
            message = str.ToString();
            viewStateDump = strVS.ToString();
            SessionStateDump = strSession.ToString();
        }

        /// <summary>
        /// Convert.ToString turns the value into text, and both key and value are HTML-encoded.
        /// Markup in request data or session values therefore shows as text in the report.
        /// </summary>
        private static string AddItem(string key, object item)
        {
            return string.Format("<tr><td><b>{0}</b></td><td style=\"padding-left: 5px\">{1}</td></tr>", HttpUtility.HtmlEncode(key), HttpUtility.HtmlEncode(Convert.ToString(item)));
        }

        /// <summary>
        /// Renders one named value as a table row. Null becomes "[null]"; strings, the built-in
        /// numeric types, bool, char and DateTime print directly; enums and all other types become
        /// a nested bordered table built by ParseObject. depth counts nesting levels, and an object
        /// reached at depth 5 is replaced by a bare "...". This means a chain of references or a
        /// cycle stops after five levels.
        /// </summary>
        private static string ParseObjectType(object item, string name, int depth)
        {
            if (item == null)
            {
                return AddItem(name, "[null]");
            }
            else
            {
                Type itemType = item.GetType();

                if (itemType == typeof(string)
               || itemType == typeof(bool)
               || itemType == typeof(byte)
               || itemType == typeof(char)
               || itemType == typeof(decimal)
               || itemType == typeof(double)
               || itemType == typeof(float)
               || itemType == typeof(int)
               || itemType == typeof(long)
               || itemType == typeof(sbyte)
               || itemType == typeof(short)
               || itemType == typeof(uint)
               || itemType == typeof(ulong)
               || itemType == typeof(ushort)
               || itemType == typeof(DateTime))

                {
                    return AddItem(name, item);
                }
                else
                {
                    if (depth < 5)
                    {
                        return string.Format("<tr><td valign=top>{0}</td><td valign=top><table border=1>{1}</table></td></tr>", HttpUtility.HtmlEncode(name), ParseObject(item, depth));
                    }
                    else
                    {
                        return "...";
                    }
                }
            }
        }

        /// <summary>
        /// Builds the inner rows for ParseObjectType. Any IEnumerable, such as a list, array or
        /// dictionary, is walked in order with rows labelled "Item 1", "Item 2" and so on. Other
        /// objects list each public property by name. Strings never reach here because
        /// ParseObjectType prints them first.
        /// </summary>
        private static string ParseObject(object item, int depth)
        {
            StringBuilder str = new StringBuilder();
            if (item is System.Collections.IEnumerable)
            {
                IEnumerable list = (IEnumerable)item;
                int i = 1;
                foreach (object iter in list)
                {
                    str.Append(ParseObjectType(iter, string.Format("Item {0}", i), depth + 1));
                    i++;
                }
            }
            else
            {
                foreach (PropertyInfo prop in item.GetType().GetProperties())
                {
                    object o;
                    // A getter that throws shows as an empty value instead of stopping the report.
                    // This includes an indexer, which cannot be read without index arguments.
                    try
                    {
                        o = prop.GetValue(item, null);
                    }
                    catch
                    {
                        o = string.Empty;
                    }
                    str.Append(ParseObjectType(o, prop.Name, depth + 1));
                }
            }
            return str.ToString();
        }

        /// <summary>
        /// Mails a custom message to the addresses in email, followed by the page report that
        /// errors produce. The error and stack sections are missing because no exception is passed.
        /// Failures while writing attachments or sending are swallowed.
        /// </summary>
        public static void SendToDeveloper(string email, string subject, string message, HttpContext context, StateBag viewState)
        {
            StringBuilder str = new StringBuilder();

            str.Append("<div style=\"color: white; background-color: black; font-weight: bold; padding: 5px\">Message</div>");
            str.Append("<div style=\"background-color: #eeeeee; padding: 5px\">");
            str.Append(message + "<br />");
            str.Append("</div>");
            str.Append("<br />");


            string errMessage = "";
            string viewStateDump = "";
            string SessionStateDump = "";
            string ErrorHash = "";

            Error.GenerateMessage(context, null, viewState, null, ref errMessage, ref viewStateDump, ref SessionStateDump, ref ErrorHash);
            str.Append(errMessage);
            List<string> attachments = new List<string>();

            // The temp name is the system temp folder plus "err", the hash and a suffix. This ties
            // the viewstate and session files to the hash returned for this report.
            string vsFile = System.IO.Path.GetTempPath() + "err" + ErrorHash + "-viewstate.html";
            if (viewStateDump != "")
            {
                try
                {
                    System.IO.File.WriteAllText(vsFile, viewStateDump);
                }
                catch
                { 
                }
                // Attaching only when the file exists keeps a failed write from handing a missing
                // path to the mailer.
                if (System.IO.File.Exists(vsFile)) attachments.Add(vsFile);
            }

            string sessionFile = System.IO.Path.GetTempPath() + "err" + ErrorHash + "-session.html";
            if (SessionStateDump != "")
            {
                try
                {
                    System.IO.File.WriteAllText(sessionFile, SessionStateDump);
                }
                catch
                {
                }
                if (System.IO.File.Exists(sessionFile)) attachments.Add(sessionFile);
            }

            try
            {
                Email.SendHtmlEmail(new MailAddress("valtavik@mail.example", "ValtaVik4 Message"), Email.CreateRecipients(email), "[" + Common.RootUrl() + "] " + subject, str.ToString(), null, attachments);  
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Handles an unhandled page error; its event-handler signature lets it be wired to an
        /// application error event. It takes the last server error, sends HTTP 404s to 404.aspx
        /// under the site root with status 404, and reports everything else by mail. When
        /// PageErrorHandlerRecipients is unset or empty, the method returns without mailing or
        /// redirecting.
        /// </summary>
        public static void ProcessError(object sender, EventArgs e)
        {
            string errMessage = "";
            string viewStateDump = "";
            string SessionStateDump = "";
            string ErrorHash = "";

            Exception ex = HttpContext.Current.Server.GetLastError();

            try
            {
                // A non-HttpException or null makes this cast or the GetHttpCode call throw. The
                // catch then falls through to the full report.
                HttpException httpEx = (HttpException)ex;
                if (httpEx.GetHttpCode() == 404)
                {
                    HttpContext.Current.Response.StatusCode = 404;
                    // Transfer with preserveForm false runs 404.aspx within the same request, so
                    // the browser keeps the original URL.
                    HttpContext.Current.Server.Transfer(Common.RootUrlPath() + "404.aspx", false);
                    HttpContext.Current.Response.End();
                    return;
                }
            }
            // Transfer and End stop the request by aborting the thread; Mono does not raise the
            // abort again after a catch, so it is passed on here.
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch
            { 
            }

            // Reached for every error except a 404 handled above, including when ex is null or is
            // not an HttpException.
            Error.GenerateMessage(HttpContext.Current, ex, null, HttpContext.Current.Application, ref errMessage, ref viewStateDump, ref SessionStateDump, ref ErrorHash);

            string recipients = Common.GetSetting("PageErrorHandlerRecipients");
            if (recipients != null)
                if (recipients != "")
                {
                    // Recipients may be separated by commas or semicolons; both become ';' before
                    // the split. Each entry must be a non-empty valid address: the split keeps
                    // empty pieces, such as one after a trailing ';', and new MailAddress throws
                    // on them.
                    recipients = recipients.Replace(",", ";");
                    string[] arr = recipients.Split(';');
                    List<MailAddress> rec = new List<MailAddress>();
                    for (int i = 0; i <= arr.Length - 1; i++) rec.Add(new MailAddress(arr[i], ""));

                    string senderAddress = Common.GetSetting("PageErrorHandlerSender");
                    // A fixed fallback sender is used when the setting is missing or empty.
                    if (senderAddress == null || senderAddress == "") senderAddress = "weberror@mail.example";

                    List<string> attachments = new List<string>();

                    string vsFile = System.IO.Path.GetTempPath() + "err" + ErrorHash + "-viewstate.html";
                    if (viewStateDump != "")
                    {
                        try
                        {
                            System.IO.File.WriteAllText(vsFile, viewStateDump);
                        }
                        catch
                        {
                        }
                        if (System.IO.File.Exists(vsFile)) attachments.Add(vsFile);
                    }

                    string sessionFile = System.IO.Path.GetTempPath() + "err" + ErrorHash + "-session.html";
                    if (SessionStateDump != "")
                    {
                        try
                        {
                            System.IO.File.WriteAllText(sessionFile, SessionStateDump);
                        }
                        catch
                        {
                        }
                        if (System.IO.File.Exists(sessionFile)) attachments.Add(sessionFile);
                    }

                    // The subject carries the hash so the mail can be matched to its temp files. A
                    // send failure is not caught here, so it leaves this method before the temp
                    // files are deleted and before the redirect.
                    Email.SendHtmlEmail(new MailAddress(senderAddress, "ValtaVik4 Page Error"), rec, "[" + ErrorHash + "] Page error on " + Common.RootUrl(true), errMessage, null, attachments);

                    try
                    {
                        // File.Delete does nothing for a path that was never written, as when a
                        // dump was empty, and any other failure is ignored.
                        System.IO.File.Delete(vsFile);
                    }
                    catch
                    {
                    }

                    try
                    {
                        System.IO.File.Delete(sessionFile);
                    }
                    catch
                    {
                    }

                    // Redirect sends the browser to the 500 page and ends the request by aborting
                    // the thread.
                    HttpContext.Current.Response.Redirect("~/500.aspx");
                    HttpContext.Current.Response.End();
                }
        }

    }

}
