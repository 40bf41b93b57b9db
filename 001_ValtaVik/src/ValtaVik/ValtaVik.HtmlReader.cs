/*
 * Reads HTML as XML nodes through SgmlReader, from either a TextReader or a string, using the HTML
 * DTD that ships inside the Sgml library. Its Read drops every element whose name has a namespace
 * prefix, together with all of its content, unless AllowNodePrefix is set.
 */
using System;
using System.Web;
using ValtaVik;
using Microsoft.Win32;
using System.IO;
using System.Xml;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Linq;
using System.Net.Mail;
using System.Net.Mime;
using CRM;
using Sgml;

namespace ValtaVik {	
	public class HtmlReader : SgmlReader {
		/// <summary>
		/// When false, Read skips any element whose name contains a colon after its first
		/// character, together with its children.
		/// </summary>
		public bool AllowNodePrefix = false;
		
		public HtmlReader(TextReader reader) {                                
			InputStream = reader;
			DocType     = "HTML";
			Dtd         = HtmlDtd(NameTable);
		}
		
		public HtmlReader(string content) {                                
			InputStream = new StringReader(content);
			DocType     = "HTML";
			Dtd         = HtmlDtd(NameTable);
		}
		
		/// <summary>
		///		SgmlReader's own HTML DTD: the package holds it as "Html.dtd", where the reader doesn't look.
		///		Left unnamed, so the reader adds no &lt;html&gt; around the callers' own root element.
		/// </summary>
		public static SgmlDtd HtmlDtd(XmlNameTable nameTable) {
			using (StreamReader dtd = new StreamReader(typeof(SgmlReader).Assembly.GetManifestResourceStream("Html.dtd")))
				return SgmlDtd.Parse(null, null, dtd, null, null, nameTable);
		}

		/// <summary>
		///		Read the next node from the stream.
		/// </summary>
		public override bool Read() {
			bool result = base.Read();
			if (result) {
				// Skip moves past the element and its subtree onto the next node, which may itself
				// be a prefixed element, so the test repeats. Reaching the end of the stream stops
				// the loop and returns false.
				while (result && NodeType == XmlNodeType.Element && !AllowNodePrefix && Name.IndexOf(':') > 0) {
					Skip();
					result = !EOF;
				}
			}
			return result;
		}
	}
}
