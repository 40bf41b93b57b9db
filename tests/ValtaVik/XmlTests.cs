/*
 * Tests the HTML-to-XML repair and the fragment query helpers of XmlF and Xml. Each repaired
 * string is loaded into an XmlDocument and queried with XPath, so the tests also prove the output
 * is well formed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using ValtaVik;
using Xunit;

namespace Tests.ValtaVik
{
	public class XmlTests
	{
		/// <summary>
		/// Uppercase tags, an unquoted attribute, unclosed p and li elements and a void BR make
		/// this page invalid XML on purpose.
		/// </summary>
		private const string Page = "<HTML><body><P class=x>one<BR>two<p>three &amp; four<ul><li>a<li>b</ul></body>";

		[Fact]
		public void XmlF_HtmlToXmlString_ClosesTags()
		{
			string xml = new XmlF().HtmlToXmlString(Page, "");
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			// //p matches both the P and the p tags, so tag names come out in lowercase.
			Assert.Equal(2, doc.SelectNodes("//p").Count);
			Assert.Equal("x", doc.SelectSingleNode("//p/@class").Value);
			Assert.Equal(2, doc.SelectNodes("//ul//li").Count);
			Assert.False(doc.SelectSingleNode("//br").HasChildNodes);
			Assert.Contains("three & four", doc.DocumentElement.InnerText);
			doc.LoadXml(new XmlF().HtmlToXmlString("<div><p>a<p>b<br><img src=x.png><ul><li>x<li>y</ul></div>", ""));
			Assert.Equal(2, doc.SelectNodes("//div/p").Count);
			Assert.Equal(2, doc.SelectNodes("//ul/li").Count);
			Assert.False(doc.SelectSingleNode("//img").HasChildNodes);
		}

		[Fact]
		public void Xml_HtmlToXmlDocument_WrapsInRoot()
		{
			// The i opened inside b is closed before </b>, and the loose text and br end up
			// directly under the supplied div root.
			XmlDocument doc = new Xml().HtmlToXmlDocument("<b>bold<i>both</b> plain<br>", "div");
			Assert.Equal("both", doc.SelectSingleNode("//div/b/i").InnerText);
			Assert.Equal(" plain", doc.SelectSingleNode("//div/text()").Value);
		}

		[Fact]
		public void HtmlReader_SkipsPrefixedNodes()
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(new HtmlReader("<html><body><p>a<o:p>office</o:p><br>b</body></html>"));
			// The prefixed o:p element is dropped along with its text, and br adds no text.
			Assert.Equal("ab", doc.SelectSingleNode("//p").InnerText);
		}

		[Fact]
		public void XmlF_QueriesAFragment()
		{
			XmlF x = new XmlF("<a id=\"1\"><b>x &amp; y</b></a><c>2</c><c k=\"v\">3</c>");
			Hashtable attributes = new Hashtable();
			Assert.Equal("x & y", x.GetTagValue("a/b"));
			// The attributes overload returns the inner markup still escaped, while the path call
			// above returns decoded text.
			Assert.Equal("<b>x &amp; y</b>", x.GetTagValue("a", ref attributes));
			Assert.Equal("1", attributes["id"]);
			Assert.Null(x.GetTagValue("missing"));
			List<XmlRecord> cs = x.GetTagValues("c");
			Assert.Equal(new[] { "2", "3" }, cs.ConvertAll(r => r.Content));
			Assert.Equal("v", cs[1].Attributes["k"]);
			// Top-level tags are listed in document order, with repeats included.
			Assert.Equal(new[] { "a", "c", "c" }, x.BreakXml1Level().ConvertAll(r => r.Tag));
		}

		[Theory]
		[InlineData("<a><b/></a>", true)]
		[InlineData("<a></b>", false)]
		public void XmlF_Verify(string xml, bool valid)
		{
			string error = "";
			Assert.Equal(valid, new XmlF().Verify(xml, ref error));
			Assert.Equal(valid, error == "");
		}

		[Fact]
		public void Xml_GetTagValue_PathAndAttributes()
		{
			Hashtable attributes = new Hashtable();
			Xml x = new Xml("<a><b X=\"1\">t &lt; u</b></a><b>other</b>");
			Assert.Equal("t < u", x.GetTagValue("a/b", ref attributes));
			// The attribute name X is lowercased to x, both as the key and in the returned markup.
			Assert.Equal("1", attributes["x"]);
			Assert.Equal("<b x=\"1\">t &lt; u</b>", x.GetTagValue("a"));
			Assert.Null(x.GetTagValue("z"));
		}

		[Fact]
		public void Xml_AddXmlAndCombineDocuments_AppendOnlyMissingTags()
		{
			Xml x = new Xml();
			// <A>2</A> is dropped because a tag named a already exists, matched without regard to
			// case.
			Assert.Equal("<a>1</a><b>3</b>", x.AddXml("<a>1</a>", "<A>2</A><b>3</b>"));
			Assert.Equal("<a>1</a><c>4</c>", x.CombineDocuments("<a>1</a>", "<c>4</c>"));
		}
	}
}
