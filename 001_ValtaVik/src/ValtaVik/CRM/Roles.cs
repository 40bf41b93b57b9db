/*
 * Holds a role's id and name, and loads one role by id through the query cache. Load returns null
 * when no table comes back.
 */
using System.Data;

namespace ValtaVik.CRM
{
	public class Role
	{
		public int Id;
		public string Name;
		
		public Role(int id, string name)
		{
			Id = id;
			Name = name;
		}
	}
	
	public static class Roles
	{
		public static Role Load(int id)
		{
			DataTable dt = Cache.LoadQuery("SELECT [name] FROM SkCRMRoles WHERE id=" + id, "CRM/customers"); 
			if (dt != null) {
				return new Role(id, (string)dt.Rows[0]["name"]);
			}
			return null;
		}
	}
}
