/*
 * Writes a control tree into the current HTTP response as HTML: each control's client ID, ID and
 * type on one line, with its children nested recursively inside indented div blocks.
 */
using System.Web;
using System.Web.UI;


namespace ValtaVik
{
    public static class Debug
    {
        public static void ShowControlChildren(Control root)
        {
            if (root != null)
            {
                HttpContext.Current.Response.Write(root.ClientID + " (" + root.ID + "): " +  root.GetType().ToString() + "<br />");
                HttpContext.Current.Response.Write("<div style=\"padding-left: 15px\">");
                foreach (Control ctrl in root.Controls)
                    ShowControlChildren(ctrl);
                HttpContext.Current.Response.Write("</div>");
            }
        }

    }
}
