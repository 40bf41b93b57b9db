using System.Xml.XPath;
using System.Xml.Xsl;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace ValtaVik
{
	public class XRepeater : Repeater
	{
		private NoItemsTemplateContainer noItemsTemplateControl = null;

		/// <summary>
		/// Write-only; if nothing is assigned, DataSource is null and there are no items, the control renders nothing
		/// at all.
		/// </summary>
		public NoItemsTemplateContainer NoItemsTemplate
		{
			set { noItemsTemplateControl = value; }
		}

		/// <summary>
		/// Only a null DataSource with no items shows the placeholder; an empty but non-null source still goes
		/// through the normal Repeater rendering.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			if(DataSource==null && Items.Count==0)
			{
				if(noItemsTemplateControl!=null)
					noItemsTemplateControl.RenderControl(writer);					// Render custom noItemsTemplateControl
			}
			else
				base.Render(writer);												// If there is a data source, fire the usual rendering
		}

		public class NoItemsTemplateContainer : Control, INamingContainer { }
	}
}// end of namespace
