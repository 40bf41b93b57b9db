/*
 * Renders an XRepeater and Debug.ShowControlChildren to strings and compares the markup exactly.
 * Item is a template whose Literal shows its RepeaterItem's data item in brackets. The repeater is
 * bound first to an empty query result, then to two strings.
 */
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Tests.Content;
using ValtaVik;
using Xunit;

namespace Tests.Images
{
	public class ControlTests : ImagesInRequest
	{
		public ControlTests(SiteFixture site) : base(site) { }

		private class Item : ITemplate
		{
			public void InstantiateIn(Control container)
			{
				Literal l = new Literal();
				// Text is set only during DataBind, from the naming container's data item.
				l.DataBinding += (s, e) => l.Text = "[" + ((RepeaterItem)l.NamingContainer).DataItem + "]";
				container.Controls.Add(l);
			}
		}

		private static string Render(Control c)
		{
			StringWriter w = new StringWriter();
			c.RenderControl(new HtmlTextWriter(w));
			return w.ToString();
		}

		[Fact]
		public void XRepeater_NoItemsTemplateWithoutData()
		{
			XRepeater list = new XRepeater { ID = "list", ItemTemplate = new Item() };
			XRepeater.NoItemsTemplateContainer none = new XRepeater.NoItemsTemplateContainer();
			none.Controls.Add(new LiteralControl("No sites."));
			list.NoItemsTemplate = none;
			// No site has id -1, so the source is empty and the NoItemsTemplate renders.
			list.DataSource = Db().LoadQuery("SELECT id FROM SkSites WHERE id = -1");
			list.DataBind();
			Assert.Equal("No sites.", Render(list));
			list.DataSource = new[] { "a", "b" };
			list.DataBind();
			// After rebinding to data, only the items render and the empty-list text is gone.
			Assert.Equal("[a][b]", Render(list));
		}

		[Fact]
		public void ShowControlChildren_ListsThePage()
		{
			Page page = new Page();
			HtmlForm form = new HtmlForm { ID = "form1" };
			page.Controls.Add(form);
			form.Controls.Add(new Literal { ID = "title", Text = "x" });
			form.Controls.Add(new XRepeater { ID = "list" });
			StringWriter output = new StringWriter();
			// The response now writes to output, so what ShowControlChildren writes can be read
			// back.
			HttpContext.Current = new HttpContext(HttpContext.Current.Request, new HttpResponse(output));
			Debug.ShowControlChildren(page);
			const string In = "<div style=\"padding-left: 15px\">";
			// Each control gets a line, then a padded div holding its children; a control without
			// children gets an empty div.
			Assert.Equal("__Page (__Page): System.Web.UI.Page<br />" + In + "form1 (form1): System.Web.UI.HtmlControls.HtmlForm<br />" + In +
				"title (title): System.Web.UI.WebControls.Literal<br />" + In + "</div>list (list): ValtaVik.XRepeater<br />" + In + "</div></div></div>", output.ToString());
		}
	}
}
