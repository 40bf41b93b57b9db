/*
 * Holds one language's id, code and name as a fixed record: the constructor stores all three
 * values once, with no checks, and the read-only properties return them unchanged.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace ValtaVik
{
	public class LanguageData
	{
		private int id;
		private string code;
		private string name;

		public LanguageData(int id, string code, string name)
		{
			this.id = id;
			this.code = code;
			this.name = name;
		}

		#region public Properties
		public int Id { get { return id; } }
		public string Code { get { return code; } }
		public string Name { get { return name; } }
		#endregion

	} // class
} // namespace
