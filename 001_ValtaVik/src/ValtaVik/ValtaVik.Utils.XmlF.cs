using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using Sgml;

namespace ValtaVik
{
	/// <summary>
	/// Xml Record class
	/// </summary>
	public class XmlRecord
	{
		private string tag;
		private string content;
		private System.Collections.Hashtable attributes;

		/// <summary>
		/// Class constructor
		/// </summary>
		/// <param name="tag">Xml tag</param>
		/// <param name="content">Xml content</param>
		/// <param name="attributes">Xml attributes</param>
		public XmlRecord(string tag, string content, Hashtable attributes)
		{
			this.tag = tag;
			this.content = content;
			this.attributes = attributes;
		}

		/// <summary>
		/// Gets or sets record tag
		/// </summary>
		public string Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		/// <summary>
		/// Gets or sets record content
		/// </summary>
		public string Content
		{
			get
			{
				return content;
			}
			set
			{
				content = value;
			}
		}

		/// <summary>
		/// Returns the same table given to the constructor; there is no setter, but its entries can
		/// be changed.
		/// </summary>
		public Hashtable Attributes
		{
			get
			{
				return attributes;
			}
		}
	}

	/// <summary>
	/// Xml class
	/// </summary>
	public class XmlF
	{
		/// <summary>
		/// Invalid xml error
		/// </summary>
		public const int ERROR_INVALIDXML = 1;

		#region Class properties
		/// <summary>
		/// Returns error message of last error
		/// </summary>
		public string LastErrorMsg
		{
			get
			{
				return lastErrorMsg;
			}
		}

		/// <summary>
		/// Returns xml of last error
		/// </summary>
		public string LastErrorXml
		{
			get
			{
				return lastErrorXml;
			}
		}

		/// <summary>
		/// Returns id of last error
		/// </summary>
		public int LastErrorId
		{
			get
			{
				return lastErrorId;
			}
		}

		/// <summary>
		/// Returns loaded xml
		/// </summary>
		public string LoadedXml
		{
			get
			{
				return content;
			}
		}
		#endregion


		#region Class variables
		private string content = "";

		private string lastErrorMsg = "";
		private string lastErrorXml = "";
		private int lastErrorId = 0;

		private bool xmlDeclarationInContent = false;
		/// <summary>
		/// All queries share this document, so each call with a different string replaces what was
		/// parsed before.
		/// </summary>
		private XmlDocument xDoc = new XmlDocument();
		private string xDocMd5 = "";
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public XmlF()
		{
			content = "";
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="content">Xml to load</param>
		public XmlF(string content)
		{
			this.content = content;
		}

		/// <summary>
		/// Loads xml
		/// </summary>
		/// <param name="content">Xml to load</param>
		public void LoadXml(string content)
		{
			// Only stores the text; it is parsed on the next query, so parse errors surface there.
			this.content = content;
		}

		/// <summary>
		/// Returns false for null or empty input without touching xDoc. Input without "&lt;?xml"
		/// anywhere is treated as a fragment and wrapped in a declaration plus &lt;root&gt;, so
		/// several top-level elements are allowed.
		/// </summary>
		private bool InitializeContent(string content)
		{
			if (content != null && content != "")
			{
				if (content.IndexOf("<?xml") >= 0)
				{
					// This flag is never cleared, so once a declared document is parsed,
					// FixLineNumber stops adjusting line numbers for this instance.
					xmlDeclarationInContent = true;
				}
				else
					content = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\n<root>\n" + content + "\n</root>";
			}
			else
				return false;

			// The document is reparsed only when the wrapped text changes; the hash is stored
			// after a successful parse, so a failed parse is retried next time.
			string md5 = Common.Md5Hash(content);
			if (md5 != xDocMd5)
			{
				// No external DTDs or entities are fetched while parsing.
				xDoc.XmlResolver = null;
				xDoc.LoadXml(content);
				xDocMd5 = md5;
			}

			return true;
		}

		private string PrepareOutputContent(string output)
		{
			// Text-only content is entity-decoded, e.g. "a &amp; b" becomes "a & b"; content with
			// any markup is returned as raw inner XML.
			if (output.IndexOf('<') >= 0)
				return output;
			else
				return HttpUtility.HtmlDecode(output);
		}

		/// <summary>
		/// Verifies xml
		/// </summary>
		/// <returns>Is xml valid</returns>
		public bool Verify()
		{
			string err = "";
			return Verify(content, ref err);
		}

		/// <summary>
		/// Verifies xml
		/// </summary>
		/// <param name="error">Returns error message</param>
		/// <returns>Is xml valid</returns>
		public bool Verify(ref string error)
		{
			return Verify(content, ref error);
		}

		/// <summary>
		/// Verifies xml
		/// </summary>
		/// <param name="xml">Xml to verify</param>
		/// <returns>Is xml valid</returns>
		public bool Verify(string xml)
		{
			string err = "";
			return Verify(xml, ref err);
		}

		/// <summary>
		/// Verifies xml
		/// </summary>
		/// <param name="xml">Xml to verify</param>
		/// <param name="error">Returns error message</param>
		/// <returns>Is xml valid</returns>
		public bool Verify(string xml, ref string error)
		{
			// Parses xml as given, without the <root> wrapper, so a fragment with two top-level
			// elements fails. Null is read as empty, which fails too.
			XmlTextReader reader = new XmlTextReader(new StringReader(xml ?? ""));
			reader.XmlResolver = null;
			try
			{
				// Requires the first content node to be an element; the loop then reads to the end
				// so any later well-formedness error is caught.
				reader.ReadStartElement();
				while (reader.Read())
				{
					reader.MoveToElement();
				}
			}
			catch (Exception e)
			{
				// Line numbers are adjusted by the flag from the last InitializeContent call, not
				// from this xml.
				error = FixLineNumber(e.Message);
				return false;
			}
			finally
			{
				reader.Close();
			}
			return true;
		}

		/// <summary>
		/// Returns content of the tag
		/// </summary>
		/// <param name="path">Path to the tag</param>
		/// <returns>Content of the tag</returns>
		public string GetTagValue(string path)
		{
			Hashtable attributes = null;
			return GetTagValue(content, path, ref attributes);
		}

		/// <summary>
		/// Returns content of the tag
		/// </summary>
		/// <param name="path">Path to tha tag</param>
		/// <param name="attributes">Returns tag attributes</param>
		/// <returns>Content of the tag</returns>
		public string GetTagValue(string path, ref Hashtable attributes)
		{
			return GetTagValue(content, path, ref attributes);
		}

		/// <summary>
		/// Returns content of the tag
		/// </summary>
		/// <param name="content">Xml string to process</param>
		/// <param name="path">Path to the tag</param>
		/// <returns>Content of the tag</returns>
		public string GetTagValue(string content, string path)
		{
			Hashtable attributes = null;
			return GetTagValue(content, path, ref attributes);
		}

		/// <summary>
		/// Returns content of the tag
		/// </summary>
		/// <param name="content">Xml string to process</param>
		/// <param name="path">Path to the tag</param>
		/// <param name="attributes">Returns tag attributes</param>
		/// <returns>Content of the tag</returns>
		public string GetTagValue(string content, string path, ref Hashtable attributes)
		{
			if (!InitializeContent(content))
				return null;

			// A path with "//" is split at the last one: the prefix is resolved first and its
			// inner XML becomes the content for the rest. E.g. "a//b/c" reads "b/c" inside the
			// value of "a". That inner XML is then parsed into the shared xDoc.
			if (path.Contains("//"))
			{
				content = GetTagValue(content, path.Substring(0, path.LastIndexOf("//")));
				path = path.Substring(path.LastIndexOf("//") + 2);
				if (!InitializeContent(content))
					return null;
			}

			// Expects exactly a declaration and one root element; a top-level comment, processing
			// instruction or doctype makes the lookup return null.
			if (xDoc.ChildNodes != null && xDoc.ChildNodes.Count == 2)
			{
				// path is XPath relative to the root element.
				XmlNode node = xDoc.ChildNodes[1].SelectSingleNode(path);
				if (node != null)
				{
					// Attributes are copied only into a table the caller supplies; the overloads
					// without one pass null.
					if (attributes != null && node.Attributes != null && node.Attributes.Count > 0)
					{
						for (int attId = 0; attId < node.Attributes.Count; attId++)
							attributes[node.Attributes[attId].Name] = node.Attributes[attId].Value;
					}

					return PrepareOutputContent(node.InnerXml);
				}
				else
					return null;
			}
			else
				return null;
		}

		/// <summary>
		/// Returns content of the tag as a number
		/// </summary>
		/// <param name="path">Path to the tag</param>
		/// <returns>Xml tag value as number</returns>
		public int GetTagValueInt(string path)
		{
			return Common.CheckNum(GetTagValue(path));
		}

		/// <summary>
		/// Returns content of the tag as a number
		/// </summary>
		/// <param name="path">Path to the tag</param>
		/// <param name="def">Default value</param>
		/// <returns>Xml tag value as number</returns>
		public int GetTagValueInt(string path, int def)
		{
			return Common.CheckNum(GetTagValue(path), def);
		}

		/// <summary>
		/// Returns content of the tag as a number
		/// </summary>
		/// <param name="content">Xml string to process</param>
		/// <param name="path">Path to the tag</param>
		/// <returns>Xml tag value as number</returns>
		public int GetTagValueInt(string content, string path)
		{
			return Common.CheckNum(GetTagValue(content, path));
		}

		/// <summary>
		/// Returns content of the tag as a number
		/// </summary>
		/// <param name="content">Xml string to process</param>
		/// <param name="path">Path to the tag</param>
		/// <param name="def">Default value</param>
		/// <returns>Xml tag value as number</returns>
		public int GetTagValueInt(string content, string path, int def)
		{
			return Common.CheckNum(GetTagValue(content, path), def);
		}

		/// <summary>
		/// Returns content of the multiple tags
		/// </summary>
		/// <param name="path">Path to the tag</param>
		/// <returns>Xml tags list</returns>
		public List<XmlRecord> GetTagValues(string path)
		{
			return GetTagValues(content, path);
		}

		/// <summary>
		/// Returns content of the multiple tags
		/// </summary>
		/// <param name="path">Path to the tag</param>
		/// <param name="ignoreAttributes">Ignore attributes</param>
		/// <returns>Xml tags list</returns>
		public List<XmlRecord> GetTagValues(string path, bool ignoreAttributes)
		{
			return GetTagValues(content, path, ignoreAttributes);
		}

		/// <summary>
		/// Returns content of the multiple tags
		/// </summary>
		/// <param name="content">Xml string to process</param>
		/// <param name="path">Path to the tag</param>
		/// <returns>Xml tags list</returns>
		public List<XmlRecord> GetTagValues(string content, string path)
		{
			return GetTagValues(content, path, false);
		}

		/// <summary>
		/// Returns content of the multiple tags
		/// </summary>
		/// <param name="content">Xml string to process</param>
		/// <param name="path">Path to the tag</param>
		/// <param name="ignoreAttributes">Ignore attributes</param>
		/// <returns>Xml tags list</returns>
		public List<XmlRecord> GetTagValues(string content, string path, bool ignoreAttributes)
		{
			List<XmlRecord> list = new List<XmlRecord>();
			if (!InitializeContent(content))
				return list;

			if (xDoc.ChildNodes != null && xDoc.ChildNodes.Count == 2)
			{
				XmlNode node = xDoc.ChildNodes[1];
				XmlNodeList nodeList = node.SelectNodes(path);
				if (nodeList != null && nodeList.Count > 0)
				{
					for (int i = 0; i < nodeList.Count; i++)
						list.Add(XmlNodeToXmlRecord(nodeList[i], ignoreAttributes));
				}
			}

			return list;
		}

		/// <summary>
		/// Breaks xml into one level of tags and its contents
		/// </summary>
		/// <param name="content">Xml string to process</param>
		/// <returns>Xml tags list</returns>
		public List<XmlRecord> BreakXml1Level(string content)
		{
			return BreakXml1Level(content, false);
		}

		/// <summary>
		/// Breaks xml into one level of tags and its contents
		/// </summary>
		/// <returns>Xml tags list</returns>
		public List<XmlRecord> BreakXml1Level()
		{
			return BreakXml1Level(content, false);
		}

		/// <summary>
		/// Breaks xml into one level of tags and its contents
		/// </summary>
		/// <param name="ignoreAttributes">Ignore attributes</param>
		/// <returns>Xml tags list</returns>
		public List<XmlRecord> BreakXml1Level(bool ignoreAttributes)
		{
			return BreakXml1Level(content, ignoreAttributes);
		}

		/// <summary>
		/// Breaks xml into one level of tags and its contents
		/// </summary>
		/// <param name="content">Xml string to process</param>
		/// <param name="ignoreAttributes">Ignore attributes</param>
		/// <returns>Xml tags list</returns>
		public List<XmlRecord> BreakXml1Level(string content, bool ignoreAttributes)
		{
			List<XmlRecord> list = new List<XmlRecord>();

			if (!InitializeContent(content))
				return list;

			if (xDoc.ChildNodes != null && xDoc.ChildNodes.Count == 2)
			{
				XmlNode node = xDoc.ChildNodes[1];

				// Every child is returned, including text and comment nodes, whose tags are
				// "#text" and "#comment".
				if (node.ChildNodes != null)
				{
					for (int i = 0; i < node.ChildNodes.Count; i++)
						list.Add(XmlNodeToXmlRecord(node.ChildNodes[i], ignoreAttributes));
				}
			}

			return list;
		}

		private XmlRecord XmlNodeToXmlRecord(XmlNode node, bool ignoreAttributes)
		{
			// The record always gets a table, empty when attributes are ignored or absent.
			Hashtable attributes = new Hashtable();
			if (!ignoreAttributes && node.Attributes != null)
			{
				for (int attId = 0; attId < node.Attributes.Count; attId++)
					attributes[node.Attributes[attId].Name] = node.Attributes[attId].Value;
			}

			XmlRecord record = new XmlRecord
					(node.Name, PrepareOutputContent(node.InnerXml), attributes);

			return record;
		}

		private string FixLineNumber(string error)
		{
			if (xmlDeclarationInContent)
				return error;

			int strPos = error.IndexOf("Line ");
			if (strPos > 0)
			{
				int endPos = error.IndexOf(", position", strPos);
				if (endPos > 0)
				{
					string fixLine = error.Substring(strPos + 5, endPos - strPos - 5);
					int lineNum = Common.CheckNum(fixLine, 0);
					error = error.Replace("Line " + fixLine + ", position", "Line " + (lineNum - 2) + ", position");
				}
			}
			return error;
		}

		/// <summary>
		/// Converts html to XML document object
		/// </summary>
		/// <param name="html">html string to repair</param>
		/// <param name="rootElement">root element</param>
		/// <returns></returns>
		public XmlDocument HtmlToXmlDocument(string html, string rootElement)
		{
			// <BR> is made self-closing before parsing; with a root element given, the html is
			// wrapped in it so several top-level elements still form one document.
			html = Common.Replace(html, "<BR>", "<BR />");
			if (rootElement != "")
				html = "<" + rootElement + ">" + html + "</" + rootElement + ">";

			StringReader sr = new StringReader(html);
			SgmlReader reader = new SgmlReader();
			reader.DocType = "HTML";
			reader.Dtd = HtmlReader.HtmlDtd(reader.NameTable);
			reader.WhitespaceHandling = WhitespaceHandling.None;
			// Element names come out in lower case; whitespace-only text is dropped by the reader.
			reader.CaseFolding = CaseFolding.ToLower;
			reader.InputStream = sr;

			XmlDocument document = new XmlDocument();
			document.PreserveWhitespace = true;
			document.XmlResolver = null;
			document.Load(reader);

			return document;
		}

		/// <summary>
		/// Converts XML document to string
		/// </summary>
		/// <param name="doc"></param>
		/// <returns></returns>
		public string XmlDocumentToString(XmlDocument doc)
		{
			StringWriter sw = new StringWriter();
			XmlTextWriter xw = new XmlTextWriter(sw);
			xw.Formatting = Formatting.Indented;
			doc.WriteTo(xw);
			string resultHtml = sw.ToString();

			return resultHtml;
		}

		/// <summary>
		/// Converts html string to indented xml string
		/// </summary>
		/// <param name="html">html string to repair</param>
		/// <param name="rootElement">root element</param>
		/// <returns></returns>
		public string HtmlToXmlString(string html, string rootElement)
		{
			XmlDocument document = HtmlToXmlDocument(html, rootElement);
			return XmlDocumentToString(document);
		}

		/// <summary>
		/// Creates xml document from xml and returns it
		/// </summary>
		/// <param name="xml">Xml string</param>
		/// <returns>Xml document</returns>
		public XmlDocument StringToXmlDocument(string xml)
		{
			// Returns the shared xDoc, so a later query on this instance with other content
			// changes the returned document. Null or empty input gives null.
			if (!InitializeContent(xml))
				return null;

			return xDoc;
		}

		/// <summary>
		/// Adds xml to an existing xml
		/// </summary>
		/// <param name="existingXml">Existing xml</param>
		/// <param name="newXml">New xml to add</param>
		/// <returns>Resulted xml</returns>
		public string AddXml(string existingXml, string newXml)
		{
			// Appends each top-level tag of newXml whose name is not already in existingXml,
			// ignoring case; existing tags keep their values and added tags lose their attributes.
			// E.g. "<a>1</a>" plus "<a>2</a><b>3</b>" gives "<a>1</a><b>3</b>".
			string result = existingXml;

			List<XmlRecord> existing = BreakXml1Level(existingXml);
			List<XmlRecord> insert = BreakXml1Level(newXml);
			// newXml stays parsed in xDoc; its root's children match insert by index.
			for (int i = 0; i <= insert.Count - 1; i++)
			{
				bool insertTagEntry = false;
				for (int j = 0; j <= existing.Count - 1; j++)
				{
					if (existing[j].Tag.ToLower() == insert[i].Tag.ToLower())
					{
						insertTagEntry = true;
						break;
					}
				}
				if (!insertTagEntry)
				{
					result = result + "<" + insert[i].Tag + ">" + xDoc.ChildNodes[1].ChildNodes[i].InnerXml + "</" + insert[i].Tag + ">";
				}
			}

			return result;
		}

		/// <summary>
		/// Combines xml documents.
		/// </summary>
		/// <param name="xml1">First xml</param>
		/// <param name="xml2">Second xml</param>
		/// <returns>Combined xml document</returns>
		public string CombineDocuments(string xml1, string xml2)
		{
			// Same merge as AddXml: only top-level tags missing from xml1 are added, inside the
			// root element when xml1 has its own declaration.
			string result = xml1;
			int insertPos = result == null ? 0 : result.Length;
			if (result != null && result.IndexOf("<?xml") >= 0 && result.LastIndexOf("</") >= 0)
				insertPos = result.LastIndexOf("</");

			List<XmlRecord> existing = BreakXml1Level(xml1);
			List<XmlRecord> insert = BreakXml1Level(xml2);
			// xml2 stays parsed in xDoc; its root's children match insert by index.
			for (int i = 0; i <= insert.Count - 1; i++)
			{
				bool insertTagEntry = false;
				for (int j = 0; j <= existing.Count - 1; j++)
				{
					if (existing[j].Tag.ToLower() == insert[i].Tag.ToLower())
					{
						insertTagEntry = true;
						break;
					}
				}
				if (!insertTagEntry)
				{
					string tagXml = "<" + insert[i].Tag + ">" + xDoc.ChildNodes[1].ChildNodes[i].InnerXml + "</" + insert[i].Tag + ">";
					result = (result ?? "").Insert(insertPos, tagXml);
					insertPos += tagXml.Length;
				}
			}

			return result;
		}
	}
}
