using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace ValtaVik
{
	/// <summary>
	/// Writes the nodes of an XmlReader (usually an HtmlReader) as HTML into a StringBuilder. With
	/// FilterOutput set, an element whose name is not in AllowedTags is written as ReplacementTag
	/// without attributes (its content is kept) and attributes not in AllowedAttributes are
	/// dropped; comments are written only when EnableComments is set. Names are compared without
	/// case. HTML void elements (br, img, ...) are written closed, their content after them. A
	/// non-breaking space in text is written as "&amp;nbsp;".
	/// </summary>
	public class HtmlWriter : XmlTextWriter
	{
		public List<string> AllowedTags = new List<string>();
		public List<string> AllowedAttributes = new List<string>();
		public bool EnableComments = false;
		public string ReplacementTag = "span";
		public bool FilterOutput = false;

		// Elements that have no content or end tag in HTML.
		private static readonly string[] voidTags = new string[] { "area", "base", "basefont", "br", "col", "embed", "hr", "img", "input", "link", "meta", "param", "source", "track", "wbr" };

		public HtmlWriter(StringBuilder output) : base(new StringWriter(output))
		{
			// HTML names like "o:p" or "xmlns:o" carry no XML namespace here.
			Namespaces = false;
		}

		/// <summary>
		/// Writes the reader's current node with all its content and moves the reader past it.
		/// </summary>
		public override void WriteNode(XmlReader reader, bool defattr)
		{
			// For each element open in the reader: true when it was written closed already (an
			// HTML void element such as img, whose following nodes the reader may put inside it).
			Stack<bool> closed = new Stack<bool>();
			int depth = reader.NodeType == XmlNodeType.None ? -1 : reader.Depth;
			do
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						string name = reader.Name;
						bool empty = reader.IsEmptyElement;
						if (IsTagAllowed(name))
						{
							WriteStartElement(name);
							WriteAllowedAttributes(reader, defattr);
							if (IsVoidTag(name)) WriteEndElement();
							else if (empty) WriteFullEndElement();
							if (!empty) closed.Push(IsVoidTag(name));
						}
						else
						{
							WriteStartElement(ReplacementTag);
							if (empty) WriteFullEndElement();
							else closed.Push(false);
						}
						break;
					case XmlNodeType.EndElement:
						if (closed.Count == 0 || !closed.Pop()) WriteFullEndElement();
						break;
					case XmlNodeType.Text:
					case XmlNodeType.CDATA:
					case XmlNodeType.Whitespace:
					case XmlNodeType.SignificantWhitespace:
						WriteHtmlText(reader.Value);
						break;
					case XmlNodeType.EntityReference:
						WriteEntityRef(reader.Name);
						break;
					case XmlNodeType.Comment:
						// HTML comments may hold "--", which XML comments may not.
						if (EnableComments) WriteRaw("<!--" + reader.Value + "-->");
						break;
					default:
						// Declarations, document types and processing instructions are not written.
						break;
				}
			}
			while (reader.Read() && (depth < reader.Depth || (depth == reader.Depth && reader.NodeType == XmlNodeType.EndElement)));
		}

		private void WriteAllowedAttributes(XmlReader reader, bool defattr)
		{
			if (!reader.MoveToFirstAttribute()) return;

			HashSet<string> written = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			do
			{
				if (!defattr && reader.IsDefault) continue;
				string name = reader.Name;
				if (!IsAttributeAllowed(name) || !written.Add(name)) continue;
				WriteAttributeString(name, reader.Value);
			}
			while (reader.MoveToNextAttribute());

			reader.MoveToElement();
		}

		private void WriteHtmlText(string text)
		{
			string[] parts = text.Split('\u00A0');
			for (int i = 0; i < parts.Length; i++)
			{
				if (i > 0) WriteRaw("&nbsp;");
				if (parts[i] != "") WriteString(parts[i]);
			}
		}

		private bool IsTagAllowed(string name)
		{
			return !FilterOutput || Contains(AllowedTags, name);
		}

		private bool IsAttributeAllowed(string name)
		{
			return !FilterOutput || Contains(AllowedAttributes, name);
		}

		private static bool IsVoidTag(string name)
		{
			return Array.IndexOf(voidTags, name.ToLowerInvariant()) >= 0;
		}

		private static bool Contains(List<string> names, string name)
		{
			for (int i = 0; i < names.Count; i++)
			{
				if (string.Equals(names[i], name, StringComparison.OrdinalIgnoreCase)) return true;
			}
			return false;
		}
	}
}
