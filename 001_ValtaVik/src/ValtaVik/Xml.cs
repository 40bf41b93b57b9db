/*
 * Pulls values out of loosely structured XML fragments held as strings. Text with no XML
 * declaration is wrapped in a declaration and a synthetic <root> element, then read forward-only
 * with XmlTextReader. GetTagValue returns the content of the first element with a given name,
 * resolving slash-separated paths by feeding each step's result into the next lookup.
 * BreakXml1Level splits the root's direct children into XmlRecord entries; GetTagValues, AddXml
 * and CombineDocuments build on those entries. Verify reports parse errors with line numbers
 * shifted back past the wrapper, and HTML can be loaded through SgmlReader into an XmlDocument.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Security.Cryptography;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Xml;
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Net.Mail;
using LumenWorks.Framework.IO.Csv;
using System.Web.Services;
using System.Collections.Generic;
using Sgml;

namespace ValtaVik
{
    public class Xml
    {

        /// <summary>
        /// This is the default source for every overload that takes no content argument; it is set
        /// by the constructors and by LoadXml.
        /// </summary>
        string content = "";
        public const int ERROR_INVALIDXML = 1;
        /// <summary>
        /// The three last-error fields are reset to empty or zero at the start of each GetTagValue
        /// and BreakXml1Level call.
        /// </summary>
        string lastErrorMsg = "";
        string lastErrorXml = "";
        int lastErrorId = 0;
        /// <summary>
        /// InitializeContent sets this flag when the text already has its own declaration. While it
        /// is true, FixLineNumber returns error messages unchanged, because no wrapper lines were
        /// added.
        /// </summary>
        bool xmlDeclarationInContent = false;
        /// <summary>
        /// The defaults are AntiXss and Trim (value 3). The flags combine bitwise.
        /// </summary>
        ContentOptions options = ContentOptions.AntiXss | ContentOptions.Trim;

        public enum ContentOptions
        {
            AntiXss = 1,
            Trim = 2,
            HtmlEncode = 4,
        }

        public string LastErrorMsg
        {
            get
            {
                return lastErrorMsg;
            }
        }
        public string LastErrorXml
        {
            get
            {
                return lastErrorXml;
            }
        }
        public int LastErrorId
        {
            get
            {
                return lastErrorId;
            }
        }
        public string LoadedXml
        {
            get
            {
                return content;
            }
        }
        public ContentOptions Options
        {
            get
            {
                return options;
            }
        }
        /// <summary>
        /// Each Option property sets or clears only its own bit. For example, with options = 3
        /// (AntiXss | Trim), setting OptionTrim to false gives 3 &amp; ~2 = 1, which leaves AntiXss
        /// on.
        /// </summary>
        public bool OptionAntiXss
        {
            get
            {
                return (options & ContentOptions.AntiXss) == ContentOptions.AntiXss;
            }
            set
            {
                if (value)
                {
                    options |= ContentOptions.AntiXss;
                }
                else
                {
                    options &= ~ContentOptions.AntiXss;
                }
            }
        }
        public bool OptionTrim
        {
            get
            {
                return (options & ContentOptions.Trim) == ContentOptions.Trim;
            }
            set
            {
                if (value)
                {
                    options |= ContentOptions.Trim;
                }
                else
                {
                    options &= ~ContentOptions.Trim;
                }
            }
        }
        public bool OptionHtmlEncode
        {
            get
            {
                return (options & ContentOptions.HtmlEncode) == ContentOptions.HtmlEncode;
            }
            set
            {
                if (value)
                {
                    options |= ContentOptions.HtmlEncode;
                }
                else
                {
                    options &= ~ContentOptions.HtmlEncode;
                }
            }
        }

        public Xml()
        {
            this.content = "";
        }
        public Xml(string content)
        {
            this.content = content;
        }

        /// <summary>
        /// The given flags replace the defaults completely; they are not added to them.
        /// </summary>
        public Xml(string content, ContentOptions opt)
        {
            this.options = opt;
            this.content = content;
        }

        public void LoadXml(string content)
        {
            this.content = content;
        }

        string InitializeContent(string content)
        {
            if (content != null && content != "")
            {
                if (content.IndexOf("<?xml") >= 0)
                {
                    this.xmlDeclarationInContent = true;
                    return content;
                }
            }
                return "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\n<root>\n" +
                    content +
                    "\n</root>";

        }

        string PrepareOutputContent(string output, ContentOptions opt)
        {
            if ((opt & ContentOptions.AntiXss) == ContentOptions.AntiXss)
            {

            }
            return output;
        }

        /// <summary>
        /// When no content is passed, these overloads use the loaded content and the instance
        /// options. Passing a non-null Hashtable turns on attribute capture, and it receives the
        /// matched element's attributes.
        /// </summary>
        public string GetTagValue(string tagName)
        {
            Hashtable attributes = new Hashtable();
            return GetTagValue(content, tagName, ref attributes, options);
        }
        public string GetTagValue(string tagName, ref Hashtable attributes)
        {
            return GetTagValue(content, tagName, ref attributes, options);
        }
        public string GetTagValue(string content, string tagName)
        {
            Hashtable attributes = new Hashtable();
            return GetTagValue(content, tagName, ref attributes, options);
        }
        public string GetTagValue(string content, string tagName, ref Hashtable attributes)
        {
            return GetTagValue(content, tagName, ref attributes, options);
        }
        /// <summary>
        /// Returns the content of the first element named tagName, compared without regard to case.
        /// Plain text comes back decoded. Content with child elements comes back as rebuilt markup,
        /// with lowercase names and encoded text. A self-closing match returns "". Null means there
        /// was no match or the content was empty.
        /// </summary>
        public string GetTagValue(string content, string tagName, ref Hashtable attributes, ContentOptions opt)
        {
            StringBuilder output = new StringBuilder();
            lastErrorId = 0;
            lastErrorMsg = "";
            lastErrorXml = "";
            bool nested = false;
            Hashtable tmpAttributes = new Hashtable();

            // For a path such as "a/b/c", this looks up "a" in content, then recursively looks up
            // "b/c" in that result. The attributes reported are those from the last step.
            if (tagName.Contains("/"))
            {
                string[] xpath = tagName.Split('/');
                if (xpath.GetLength(0) > 1)
                {
                    string newContent = GetTagValue(content, xpath[0], ref attributes, opt);
                    string newTag = xpath[1];
                    for (int i = 2; i <= (xpath.GetLength(0) - 1); i++)
                        newTag += "/" + xpath[i];
                    // If an earlier step found nothing, null is passed on here. Null is wrapped
                    // into an empty root, so the whole path yields null.
                    return GetTagValue(newContent, newTag, ref attributes, opt);
                }
            }

            if (content != "")
            {
                XmlTextReader reader = new XmlTextReader(new StringReader(InitializeContent(content)));
                reader.XmlResolver = null;
                bool found = false;
                int parentDepth = -1;
                // This consumes the declaration and the root start tag, so direct children of the
                // root report Depth 1 and descendants report greater depths.
                reader.ReadStartElement();
                while (reader.Read())
                {
                    reader.MoveToElement();

                    // Attributes are gathered for every node, and only when the caller supplied a
                    // table. Keys are lowercased, so names that differ only in case collapse into
                    // one entry, and the last one wins.
                    if (attributes != null)
                    {
                        tmpAttributes.Clear();
                        if (reader.HasAttributes)
                        {
                            int i = 0;

                            // GetAttribute(i++) reads by index in the same order that
                            // MoveToNextAttribute visits, so each value matches its name.
                            while (reader.MoveToNextAttribute())
                                tmpAttributes[reader.Name.ToLower()] = reader.GetAttribute(i++);
                            reader.MoveToElement();
                        }
                    }

                    if (reader.NodeType == XmlNodeType.Element)
                    {

                        // Only the first match is taken. After that, found stays true, so a deeper
                        // element with the same name is copied into the output like any other
                        // child.
                        if (found == false && reader.Name.ToLower() == tagName.ToLower())
                        {
                            found = true;
                            // The match depth separates the descendants (Depth > parentDepth),
                            // which are copied into the output, from the closing tag at the same
                            // depth, which ends the search.
                            parentDepth = reader.Depth;

                            if (attributes != null)
                            {
                                attributes.Clear();
                                foreach (DictionaryEntry x in tmpAttributes)
                                {
                                    attributes[x.Key] = x.Value;
                                }
                            }

                            // A self-closing element yields no EndElement node, so the method
                            // returns here. Returning "" keeps it distinct from null, which means
                            // not found.
                            if (reader.IsEmptyElement)
                                return "";
                        }
                        else if (found && reader.Depth > parentDepth)
                        {
                            // This marks that child markup was written, which decides at the end
                            // whether the output is decoded or returned as markup.
                            nested = true;
                            output.Append("<" + reader.Name.ToLower());

                            if (attributes != null)
                            {
                                foreach (DictionaryEntry x in tmpAttributes)
                                {
                                    // Attribute values are encoded again so the rebuilt markup
                                    // stays well formed. Attributes are written only when the
                                    // caller passed a table.
                                    output.Append(" " + x.Key + "=\"" + System.Web.HttpUtility.HtmlEncode(x.Value.ToString()) + "\"");
                                }
                            }

                            if (reader.IsEmptyElement)
                                output.Append(" />");
                            else
                                output.Append(">");
                        }
                    }

                    if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA)
                    {
                        if (found && reader.Depth > parentDepth)
                        {
                            // Only Text and CDATA nodes are copied, so whitespace nodes such as
                            // indentation between child elements are dropped. CDATA content is
                            // encoded like ordinary text.
                            output.Append(System.Web.HttpUtility.HtmlEncode(reader.Value));
                        }
                    }

                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        // Both name and depth must match before the search ends. For tagName "a"
                        // in "<a><a>x</a></a>", the inner a sits at depth 2 and is copied, and the
                        // outer end tag at depth 1 returns "<a>x</a>".
                        if (found && reader.Name.ToLower() == tagName.ToLower() && parentDepth == reader.Depth)
                        {
                            if (!nested)
                            {
                                // Without child elements, the output is only encoded text, so
                                // decoding gives back the original characters: source "x &amp; y"
                                // returns "x & y".
                                string tmp = System.Web.HttpUtility.HtmlDecode(output.ToString());
                                return PrepareOutputContent(tmp, opt);
                            }
                            else
                            {
                                // Nested content stays encoded, so it can be parsed again, for
                                // example by the next step of a slash path.
                                return output.ToString();
                            }
                        }
                        else if (found && reader.Depth > parentDepth)
                        {
                            output.Append("</" + reader.Name.ToLower() + ">");
                        }
                    }
                }
                reader.Close();
            }
            // Malformed input is not caught in this method; the reader's XmlException reaches the
            // caller.
            return null;
        }

        public List<XmlRecord> GetTagValues(string tagName)
        {
            return GetTagValues(content, tagName, options);
        }

        public List<XmlRecord> GetTagValues(string tagName, bool ignoreAttributes)
        {
            return GetTagValues(content, tagName, options, ignoreAttributes);
        }

        public List<XmlRecord> GetTagValues(string content, string tagName)
        {
            return GetTagValues(content, tagName, options, false);
        }

        public List<XmlRecord> GetTagValues(string content, string tagName, bool ignoreAttributes)
        {
            return GetTagValues(content, tagName, options, ignoreAttributes);
        }

        public List<XmlRecord> GetTagValues(string content, string tagName, ContentOptions opt)
        {
            return GetTagValues(content, tagName, opt, false);
        }

                /// <summary>
                /// Filters the first-level records by tag name, comparing without regard to case.
                /// Document order and the original tag casing are kept, and each match is copied
                /// into a new XmlRecord.
                /// </summary>
                public List<XmlRecord> GetTagValues(string content, string tagName, Xml.ContentOptions opt, bool ignoreAttributes)
        {
            var resultList = new List<XmlRecord>();
            var recordList = BreakXml1Level(content, opt, ignoreAttributes);

            for (int i = 0; i <= (recordList.Count - 1); i++)
            {
                if (recordList[i].Tag.ToLower() == tagName.ToLower())
                    resultList.Add(new XmlRecord(recordList[i].Tag, recordList[i].Content, recordList[i].Attributes));
            }

            return resultList;

        }

        public List<XmlRecord> BreakXml1Level(string content)
        {
            return BreakXml1Level(content, options, false);
        }

                public List<XmlRecord> BreakXml1Level(string content, bool ignoreAttributes)
        {
            return BreakXml1Level(content, options, ignoreAttributes);
        }

        public List<XmlRecord> BreakXml1Level()
        {
            return BreakXml1Level(content, options, false);
        }

        public List<XmlRecord> BreakXml1Level(bool ignoreAttributes)
        {
            return BreakXml1Level(content, options, ignoreAttributes);
        }

        public List<XmlRecord> BreakXml1Level(ContentOptions opt)
        {
            return BreakXml1Level(content, opt, false);
        }
        public List<XmlRecord> BreakXml1Level(ContentOptions opt, bool ignoreAttributes)
        {
            return BreakXml1Level(content, opt, ignoreAttributes);
        }

                /// <summary>
                /// Turns each direct child of the root into a record holding its original-case tag,
                /// its content rebuilt the same way as in GetTagValue, and its attributes. Text
                /// that sits directly under the root is ignored.
                /// </summary>
                public List<XmlRecord> BreakXml1Level(string content, ContentOptions opt, bool ignoreAttributes)
        {
            Hashtable attributes = new Hashtable();
            List<XmlRecord> list = new List<XmlRecord>();

            string tag = "";
            StringBuilder output = new StringBuilder();
            Hashtable attributesCopy = null;

            lastErrorId = 0;
            lastErrorMsg = "";
            lastErrorXml = "";

            if (content != "")
            {
                XmlTextReader reader = new XmlTextReader(new StringReader(InitializeContent(content)));
                reader.XmlResolver = null;
                reader.ReadStartElement();
                while (reader.Read())
                {
                    reader.MoveToElement();

                    // When attributes are ignored, the table stays empty. The records then get
                    // empty tables, and the rebuilt nested markup carries no attributes.
                    if (!ignoreAttributes)
                    {
                        attributes.Clear();
                        if (reader.HasAttributes)
                        {
                            int i = 0;
                            while (reader.MoveToNextAttribute())
                                attributes[reader.Name.ToLower()] = reader.GetAttribute(i++);
                            reader.MoveToElement();
                        }
                    }

                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // A depth-1 element starts a new record and resets the output buffer.
                        // Everything deeper is appended to the current record.
                        if (reader.Depth == 1)
                        {
                            tag = reader.Name;
                            output = new StringBuilder();
                            // The table is cloned because the shared table is cleared on the next
                            // node read.
                            attributesCopy = (Hashtable)attributes.Clone();

                            if (reader.IsEmptyElement)
                            {
                                // The reader raises no EndElement node for a self-closing child,
                                // so its record, with "" content, is added here.
                                list.Add(new XmlRecord(tag, output.ToString(), attributesCopy));
                            }
                        }
                        else
                        {
                            output.Append("<" + reader.Name.ToLower());
                            foreach (DictionaryEntry x in attributes)
                            {
                                output.Append(" " + x.Key + "=\"" + System.Web.HttpUtility.HtmlEncode(x.Value.ToString()) + "\"");
                            }
                            if (!(reader.IsEmptyElement))
                                output.Append(">");
                            else
                            {
                                output.Append(" />");
                            }
                        }
                    }

                    if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA)
                    {
                        if (reader.Depth > 1)
                        {
                            output.Append(System.Web.HttpUtility.HtmlEncode(reader.Value));
                        }
                    }

                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        if (reader.Depth == 1)
                        {
                            string tmp = output.ToString();
                            // Content with no child markup is decoded back to plain text, while
                            // content with child elements is kept as encoded markup. Example:
                            // "<a>x &amp; y</a>" gives "x & y", while "<a><b>x</b></a>" gives
                            // "<b>x</b>".
                            if (!(tmp.Contains("<")))
                            {
                                output = new StringBuilder();
                                output.Append(System.Web.HttpUtility.HtmlDecode(PrepareOutputContent(tmp, opt)));
                            }
                            list.Add(new XmlRecord(tag, output.ToString(), attributesCopy));
                        }
                        else if (reader.Depth > 1)
                        {
                            // Closing tags of deeper elements are written in lowercase, matching
                            // their opening tags.
                            output.Append("</" + reader.Name.ToLower() + ">");
                        }
                    }
                }
                reader.Close();
            }
            // For empty content, the result is an empty list. Null content is wrapped into an
            // empty root, which also gives an empty list.
            return list;
        }

        public bool Verify()
        {
            string error = "";
            return Verify(content, ref error);
        }
        public bool Verify(ref string error)
        {
            return Verify(content, ref error);
        }
        public bool Verify(string xml)
        {
            string error = "";
            return Verify(xml, ref error);
        }

        /// <summary>
        /// Reads the whole wrapped text to its end, and any exception counts as invalid. Null or
        /// empty xml wraps to an empty root, which verifies as true.
        /// </summary>
        public bool Verify(string xml, ref string error)
        {
            XmlTextReader reader = new XmlTextReader(new StringReader(InitializeContent(xml)));
            reader.XmlResolver = null;

            try
            {
                reader.ReadStartElement();
                while (reader.Read())
                {
                    reader.MoveToElement();
                }
            }
            catch (Exception ex)
            {
                // The message is returned through error with its line number adjusted, so it
                // points into the caller's own text rather than the wrapped text.
                error = FixLineNumber(ex.Message);
                return false;
            }
            finally
            {
                reader.Close();
            }
            return true;
        }
        string FixLineNumber(string error)
        {
            if (xmlDeclarationInContent)
                return error;

            // The check pos > 0 means a "Line " found at the very start of the message is not
            // adjusted. The replacement also needs the ", position" that follows.
            int pos = error.IndexOf("Line ");
            if (pos > 0)
            {
                int end = error.IndexOf(", position",pos);
                if (end > 0)
                {
                    string line = error.Substring(pos + 5, end - pos - 5);
                    int tmpnum = Common.CheckNum(line, 0);
                    error = error.Replace("Line " + line + ", position", "Line " + (tmpnum - 2) + ", position");
                }
            }
            return error;
        }
        /// <summary>
        /// Wraps the HTML in rootElement when one is given, so a fragment with several top-level
        /// elements loads as one document. SgmlReader with the HTML DTD then reads it with
        /// lowercase names and with whitespace nodes dropped.
        /// </summary>
        public XmlDocument HtmlToXmlDocument(string html, string rootElement)
        {
            html = Common.Replace(html, "<BR>", "<BR />");

            if (rootElement != "")
            {
                html = "<" + rootElement + ">" + html + "</" + rootElement + ">";
            }

            TextReader tr = new StringReader(html);
            SgmlReader sr = new SgmlReader();
            sr.DocType = "HTML";
            sr.Dtd = HtmlReader.HtmlDtd(sr.NameTable);
            sr.WhitespaceHandling = WhitespaceHandling.None;
            sr.CaseFolding = CaseFolding.ToLower;
            sr.InputStream = tr;

            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            // With the resolver set to null, no external resources are fetched while loading.
            doc.XmlResolver = null; 
            doc.Load(sr);
            return doc;
        }
        public string HtmlToXmlString(string html, string rootElement)
        {
            XmlDocument doc = HtmlToXmlDocument(html, rootElement);
            return XmlDocumentToString(doc);
        }
        /// <summary>
        /// Writes the document with indentation and returns the text collected in the StringWriter.
        /// </summary>
        public string XmlDocumentToString(XmlDocument doc)
        {

            var stringWriter = new StringWriter();
            var xmlTextWriter = new XmlTextWriter(stringWriter);

            xmlTextWriter.Formatting = Formatting.Indented;

            doc.WriteTo(xmlTextWriter);
            string result = stringWriter.ToString();
            return result;
        }

        /// <summary>
        /// Uses the same wrapping as the other methods, so a fragment with several top-level
        /// elements loads under &lt;root&gt;. Malformed text throws from LoadXml.
        /// </summary>
        public XmlDocument StringToXmlDocument(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(InitializeContent(xml));
            return doc;
        }


        /// <summary>
        /// Appends each top-level element of newXml whose tag, compared without regard to case, is
        /// missing from existingXml. Existing elements are never changed or merged, and attributes
        /// of the added elements are dropped. For example, "&lt;a&gt;1&lt;/a&gt;" plus
        /// "&lt;a&gt;2&lt;/a&gt;&lt;b&gt;3&lt;/b&gt;" gives
        /// "&lt;a&gt;1&lt;/a&gt;&lt;b&gt;3&lt;/b&gt;".
        /// </summary>
        public string AddXml(string existingXml, string newXml)
        {
            string returnVal = existingXml;
            List<XmlRecord> existing = BreakXml1Level(existingXml);
            List<XmlRecord> add = BreakXml1Level(newXml);

            for (int i = 0; i <= (add.Count - 1); i++)
            {
                bool exists = false;
                for (int j = 0; j <= (existing.Count - 1); j++)
                {
                    if (existing[j].Tag.ToLower() == add[i].Tag.ToLower())
                    {
                        exists = true;
                        break;
                    }
                }

                // The check is only against existingXml, so two elements with the same tag in
                // newXml are both appended.
                if (!exists)
                {
                    returnVal += "<" + add[i].Tag + ">" + RecordContentToXml(add[i].Content) + "</" + add[i].Tag + ">";
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Record content that is well-formed markup is kept as is; plain text is encoded.
        /// </summary>
        private string RecordContentToXml(string value)
        {
            // Verify wraps the value in a root, so content made of several sibling elements still
            // passes. Text such as "1 < 2" fails Verify and is encoded, which keeps the appended
            // element well formed.
            if (value.Contains("<") && Verify(value))
                return value;
            return System.Web.HttpUtility.HtmlEncode(value);
        }

        /// <summary>
        /// Follows the same steps as AddXml: top-level elements of xml2 whose tags are missing from
        /// xml1 are appended to xml1.
        /// </summary>
        public string CombineDocuments(string xml1, string xml2)
        {
            string returnVal = xml1;
            List<XmlRecord> existing = BreakXml1Level(xml1);
            List<XmlRecord> add = BreakXml1Level(xml2);

            for (int i = 0; i <= (add.Count - 1); i++)
            {
                bool exists = false;
                for (int j = 0; j <= (existing.Count - 1); j++)
                {
                    if (existing[j].Tag.ToLower() == add[i].Tag.ToLower())
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    returnVal += "<" + add[i].Tag + ">" + RecordContentToXml(add[i].Content) + "</" + add[i].Tag + ">";
                }
            }
            return returnVal;
        }
    }
}
